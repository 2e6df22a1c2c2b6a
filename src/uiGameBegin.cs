/*
 * Runs the table opening sequence. ShowReady shows only the local seat, with the other seats'
 * backgrounds. Show fills seats 1 to 3, and playani then fades in the backdrop, prepares the stake
 * announcement, opens the doubling frame, marks the three richest players and starts a 3 s
 * countdown of type 5. That countdown's timeout calls HideJiabei. Hide fades out, plays the stake
 * animation and hands the seats back to uiUserinfo.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class uiGameBegin : MonoBehaviour
{
    private static uiGameBegin self = null;
    public static uiGameBegin Self { get { return uiGameBegin.self; } }
    [SerializeField]
    uiUserItem[] userArr;

    [SerializeField]
    uiJiabeiFrm jiabeiFrm;
    [SerializeField]
    UISprite backColor;
    [SerializeField]
    GameObject[] bgArr;
    [SerializeField]
    UILabel[] pMoneyIndex;

    public void ShowReady()
    {
		// It runs only while inactive, so repeated calls do not rebuild the view.
		if (!this.gameObject.activeSelf) {
			UIManage.Self.GetFrm<UIFrmTips>().Hide();
			this.gameObject.SetActive (true);
			byte idx = 0;
			for (byte i = 1; i < 4; i++) {
				uiUserinfo.Self.HideUser(i);
				bgArr [i].SetActive (true);
				userArr [i].Hide (false);
			}
			userArr [idx].SetUser (idx);
			userArr [idx].ShowUser (idx);
            foreach (UILabel item in pMoneyIndex)
            {
                item.gameObject.SetActive(false);
            }
		}
    }
    void Awake()
    {
        if (uiGameBegin.self == null)
        {
            uiGameBegin.self = this;
        }
        // The backdrop is 10 units larger than the normal screen in each direction so no edge
        // shows.
        backColor.width = UIFrmBase.normalScreenWidth + 10;
        backColor.height = UIFrmBase.normalScreenHeight + 10;

        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        for (int i = 1; i < 4; i++)
        {
            userArr[i].SetUser((byte)i);
        }
        StartCoroutine(playani());
    }

    IEnumerator playani()
    {
            backColor.alpha = 0f;
            // From and to are set again after Begin, so after 0.5 s the backdrop fades from 0 to
            // 0.6.
            TweenAlpha tw = TweenAlpha.Begin(backColor.gameObject, 0.5f, 0.6f);
            tw.delay = 0.5f;
            tw.from = 0.0f;
            tw.to = 0.6f;
            uiBtnFunction.Self.ShowDijin();
            for (int i = 1; i < 4; i++)
            {
                bgArr[i].SetActive(false);
                userArr[i].ShowUser((byte)i);
            }
            yield return new WaitForSeconds(0.5f);
            jiabeiFrm.Show();
            List<tmpMoney> coins = new List<tmpMoney>();
            yield return new WaitForSeconds(0.5f);
            for (byte i = 0; i < 4; i++)
            {
                coins.Add(new tmpMoney(i, Desk.Players[i].m_Coin0));
            }
            // Sorts by coin, highest first. Example: coins 500, 900, 100, 300 give seats 1, 0, 3
            // ranks 1 to 3, and seat 2 gets no label.
            coins.Sort((a,b)=>{return b.coin.CompareTo(a.coin) ;});
            for (byte i = 0; i < 3; i++)
            {
                pMoneyIndex[coins[i].index].gameObject.SetActive(true);
                if (i == 0)
                {
                    // The top rank uses strCaifuIndex and the next two use strCaifuIndex1, each
                    // formatted with the rank number.
                    pMoneyIndex[coins[i].index].text = string.Format(ConstString.Constring.strCaifuIndex, i + 1);
                }
                else
                {
                    pMoneyIndex[coins[i].index].text = string.Format(ConstString.Constring.strCaifuIndex1, i + 1);
                }
                yield return new WaitForSeconds(0.2f);
            }
            uiDaojishi.Self.ShowOper(5, 3, true);
    }

	public void Hide()
	{
        this.StartCoroutine(hideani());
	}

    IEnumerator hideani()
    {
        float time = 0.5f;
        TweenAlpha tw = TweenAlpha.Begin(backColor.gameObject, time, 0f);
        tw.delay = 0f;
        uiBtnFunction.Self.ShowDijinAni();
        for (int i = 0; i < 4; i++)
        {
            userArr[i].Hide();
        }
        // Seat info comes back only after the 0.5 s fade-out.
        yield return new WaitForSeconds(time);
        for (int i = 0; i < 4; i++)
        {
            uiUserinfo.Self.ShowUserInfo((byte)i);
        }
        this.gameObject.SetActive(false);
    }

    public void HideJiabei()
    {
        jiabeiFrm.Hide();
        uiDaojishi.Self.Hide();
    }
    /// <summary>
    /// Pairs a seat index with its coin count for sorting.
    /// </summary>
    public class tmpMoney
    {
        public int index;
        public long coin;
        public tmpMoney(int i, long c)
        {
            this.index = i;
            this.coin = c;
        }
    }

}
