/*
 * Shows a countdown bar for a timed action. ShowOper starts it with an operation type and a
 * duration. FixedUpdate widens the cover sprite as time passes and, in the last five seconds, pops
 * a number with a tick sound. When time runs out, it calls the timeout handler for currOperType
 * and hides itself. Two timeouts of type 1 or 2 outside auto mode switch on auto mode, where each
 * countdown lasts one second and shows no numbers; setting IsAutoState resets that count.
 */
using UnityEngine;
public class uiDaojishi : MonoBehaviour
{
    private static uiDaojishi self = null;
    public static uiDaojishi Self { get { return uiDaojishi.self; } }

    [SerializeField]
    UISprite cover;
    [SerializeField]
    UILabel txtNum;
    [SerializeField]
    Transform root;
    public bool IsAutoState
    {
        set
        {
            outTimeCount = 0;
            isAutoState = value;
        }
    }
    bool isAutoState = false;
    /// <summary>
    /// Counts timeouts of operation types below 3 since the last IsAutoState set; a second one
    /// turns on auto mode.
    /// </summary>
    int outTimeCount = 0;
    GameObject objTxt;
    GameObject objself;
    float   expAniTime = 1.0f;
    bool flgAni = false;
    float passTime = 0.0f;
    int lastLeftTime = 0;
    [HideInInspector]
    public byte currOperType = 0;

    void Awake()
    {
        if (uiDaojishi.self == null)
        {
            uiDaojishi.self = this;
        }
        objself = this.gameObject;
        objTxt = txtNum.gameObject;
        Hide();
    }

    public void ShowOper(byte oper, float tm)
    {
        ShowOper(oper, tm, false);
    }

    /// <summary>
    /// With up set, the bar sits 20 units higher.
    /// </summary>
    public void ShowOper(byte oper, float tm,bool up)
    {
        if (up)
        {
            root.localPosition = new Vector3(-125f, 120f, 0f);
        }
        else
        {
            root.localPosition = new Vector3(-125f, 100f, 0f);
        }
        objself.SetActive(true);
        flgAni = true;
        objTxt.SetActive(false);
        if (!isAutoState)
        {
            expAniTime = tm;
        }
        else
        {
            expAniTime = 1;
        }
        passTime = 0f;
        // Resetting to 0 means a countdown under one second never shows a number, since left
        // starts at 0 and equals it.
        lastLeftTime = 0;
        currOperType = oper;
    }

    /// <summary>
    /// Extra time is added only while a countdown is running.
    /// </summary>
    public void ShowOperAddTime(float tm)
    {
        if (flgAni)
        {
            expAniTime += tm;
        }
    }

    public void Hide()
    {
        objself.SetActive(false);
        flgAni = false;

    }

    void FixedUpdate()
    {
        if (flgAni)
        {
            passTime += Time.deltaTime;
            if (passTime < expAniTime)
            {
                // Example: with expAniTime 10 and passTime 6.3, left is 3 and shows "4"; the cover
                // width is Lerp(8, 190, 0.63), about 122.
                int left = (int)(expAniTime - passTime);
                cover.width = (int)Mathf.Lerp(8, 190, passTime / expAniTime);
                if (left < 5 && !isAutoState && lastLeftTime != left)
                {
                    txtNum.text = (left + 1).ToString();
					txtNum.alpha = 1;
                    objTxt.SetActive(true);
                    objTxt.transform.localScale = Vector3.one;
                    TweenScale.Begin(objTxt, 0.5f, new Vector3(2.0f, 2.0f, 2.0f));
                    TweenAlpha.Begin(objTxt, 0.5f, 0.0f);
                    SoundHelper.Self.PlaySound("second");
                    lastLeftTime = left;
                }
            }
            else
            {
                switch (currOperType)
                {
					case 1:
                        uiGameOper.Self.DaojishiOver();
                        PaiArr.ReColor();
						break;
					case 2:
						GameRun.Self.DaojishiOver();
                        PaiArr.ReColor();
						break;
					// Type 3 sends SendMsg_3_1(2,0,0) only when the local player's state is
					// nonzero, and at desk type 1 only when the local player is not the owner; it
					// shows game operation 1 in every case.
					case 3:
						if(Desk.Players[0].State != 0)
						{
							if(Desk.DeskType == 0)
							{
								MessageLogic.SendMsg_3_1(2,0,0);
							}
							else if(Desk.DeskType == 1)
							{
								if(Desk.Owner != Desk.Players[0].Uid)
								{
									MessageLogic.SendMsg_3_1(2,0,0);
								}
							}
						}
						uiMainOper.Self.ShowGameOper(1);
						break;
					case 4:
						GameRun.Self.HuanPaijishiOver();
						break;
					case 5:
						uiGameBegin.Self.HideJiabei();
						break;
                }

                if (!isAutoState)
                {
                    // Only types 1 and 2 count toward auto mode.
                    if (currOperType < 3)
                    {
                        outTimeCount++;
                        if (outTimeCount > 1)
                        {
                            uiMainOper.Self.ShowGameOper(3);
                            isAutoState = true;
                        }
                    }
                }
                Hide();
            }
        }
    }
}
