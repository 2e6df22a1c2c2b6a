/*
 * Drives the seat markers: a colour pulse on the active seat, a dealer marker that replaces a
 * seat's normal marker, and a two-digit remaining-tile counter drawn by shifting a texture. Init,
 * which Start calls, returns all three to their starting state.
 */
using UnityEngine;

public class CtrDeskSeat : MonoBehaviour 
{
    [SerializeField]
    private TweenColor[] twColor;
    [SerializeField]
    private GameObject[] ziArr;
    [SerializeField]
    private GameObject[] zhuangArr;
    [SerializeField]
    private Renderer[] leftNum;

    private int CurrOperIndex = -1;
    private bool bShowLeft = true;

    /// <summary>
    /// Horizontal texture offset for each digit, indexed by the digit 0 to 9.
    /// </summary>
    private float[] offset = new float[] { 0.88f, 0, 0.1f, 0.192f, 0.292f, 0.388f, 0.485f, 0.585f, 0.685f, 0.785f };

    public void ShowZhuang(int zhuangIndex)
    {
        // Only this seat is changed; a marker set for an earlier dealer stays until Init runs.
        ziArr[zhuangIndex].SetActive(false);
        zhuangArr[zhuangIndex].SetActive(true);
    }

    void Start()
    {
        Init();
    }

    //初始化
    public void Init()
    {
        foreach(GameObject tmp in ziArr)
        {
            if(!tmp.activeSelf)
                tmp.SetActive(true);
        }

        foreach (GameObject tmp in zhuangArr)
        {
            if( tmp.activeSelf)
                tmp.SetActive(false);
        }

		// Running tweens are not stopped; they are played once more with a short 0.1 s duration,
		// so any pulse settles.
		foreach(TweenColor tmp in twColor){
			if(tmp.enabled){
				tmp.style = UITweener.Style.Once;
				tmp.PlayForward();
				tmp.duration = 0.1f;
			}
		}

		hideLeft ();
        // -1 means no seat is highlighted, so the next ShowOper has no earlier pulse to wind down.
        CurrOperIndex = -1;
    }

    /// <summary>
    /// 展示指定角标的动画
    /// </summary>
    public void ShowOper(int operindex)
    {
        // A repeated call for the seat already highlighted does nothing, so its pulse is not
        // restarted.
        if (CurrOperIndex != operindex)
        {
            if (CurrOperIndex > -1)
            {
                //关闭现有动画
                twColor[CurrOperIndex].style = UITweener.Style.Once;
                twColor[CurrOperIndex].PlayForward();
                twColor[CurrOperIndex].duration = 0.1f;
            }

            twColor[operindex].style = UITweener.Style.PingPong;
            twColor[operindex].PlayForward();
            twColor[operindex].duration = 0.6f;
            CurrOperIndex = operindex;

        }


    }

    /// <summary>
    /// 展示剩余牌的数量
    /// </summary>
	public void ShowLeft(int num)
	{
        // Values outside 0 to 99 do not fit in two digits, so the counter is hidden.
        if (num > 99 || num < 0)
        {
            hideLeft();
            return;
		}

        if (!bShowLeft)
        {
            bShowLeft = true;
            foreach(Renderer tmp in leftNum)
            {
                tmp.gameObject.SetActive(bShowLeft);
            }
        }
        // Example: 37 puts 7 on leftNum[0] and 3 on leftNum[1].
        int num1 = num % 10;
        int num2 = num / 10;

		leftNum[0].material.SetTextureOffset ("_MainTex", new Vector2 (offset [num1], 0));
		leftNum[1].material.SetTextureOffset ("_MainTex",  new Vector2 (offset [num2], 0));
	}

	//剩余牌超出显示范围，关闭展示
	void hideLeft(){

		if (bShowLeft)
        {
            bShowLeft = false;
            foreach (Renderer tmp in leftNum)
            {
                tmp.gameObject.SetActive(bShowLeft);
            }
        }
	}

    
}
