/*
 * Runs the in-game function bar: a toggle button slides the button panel in and out, and other
 * buttons leave the table, open recharge, switch the 3D animation, show the score record, and take
 * or share screenshots. Other code reaches it through the static Self, which the first instance
 * sets in Start. Init resets the labels and collapses the panel. For the base stake, ShowDijin
 * must run first to place the announcement label, then ShowDijinAni moves it to transEnd and grows
 * the stake and daipiao labels into place; ReShow sets the same labels without animation. A
 * screenshot hides the panel, captures the screen to persistent storage, polls for the file, then
 * passes its path to a static Java method.
 */
using UnityEngine;
using System.Collections;
using System;
public class uiBtnFunction : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance to run Start; later instances do not replace it.
    /// </summary>
    private static uiBtnFunction self = null;
    public static uiBtnFunction Self { get { return uiBtnFunction.self; } }
    [SerializeField]
    private GameObject icoBtnFun;
    [SerializeField]
    private GameObject transOther;
    [SerializeField]
    private UILabel[] shareText;
    [SerializeField]
    private GameObject ShareIcon;
    /// <summary>
    /// True while the panel is collapsed; Hide and Show only start tweens when this changes, so
    /// repeated calls do not restart them.
    /// </summary>
    private bool isHideState = false;
    /// <summary>
    /// Set while a screenshot coroutine is running, so a second click during capture does nothing.
    /// </summary>
    private bool isOnclick = false;
    [SerializeField]
    Vector3 hidePos = Vector3.zero;
    bool flg3dAni = false;
    [SerializeField]
    GameObject lb3dAni;
    [SerializeField]
    UILabel txtAni;
    [SerializeField]
    UILabel txtCurrShow;
    [SerializeField]
    Transform transEnd;
    float ani_time = 0.2f;
    string shotName = string.Empty;
    [SerializeField]
    UILabel timelb;
    [SerializeField]
    UISprite imgPay;
    [SerializeField]
    UILabel lbdaipiao;
    /// <summary>
    /// Starts at 5, so the clock label is filled on the first frame with a positive deltaTime.
    /// </summary>
    float timetick = 5f;
    void Start()
    {
        if (uiBtnFunction.self == null)
        {
            uiBtnFunction.self = this;
        }
        Init();


        ShareIcon.SetActive(false);
    }

    public void Init()
    {
        // The payment button sprite depends only on whether the local player in seat 0 has a VIP
        // level above zero.
        if (Desk.Players[0].VipLevel > 0)
        {
            imgPay.spriteName = "pay_1";
        }
        else
        {
            imgPay.spriteName = "pay_2";
        }
        txtAni.gameObject.SetActive(false);
        txtCurrShow.gameObject.SetActive(false);
        lbdaipiao.gameObject.SetActive(false);
        // At startup isHideState is false, so this first call collapses the panel.
        Hide();
    }

    /// <summary>
    /// Restores the stake and daipiao labels at full size without animation; Init first hides all
    /// three labels and collapses the panel.
    /// </summary>
    public void ReShow()
    {
        Init();
        int dijin = GameRun.Self.currDeskData.DeskDijin;
        txtCurrShow.text = dijin.ToString();
        txtCurrShow.gameObject.SetActive(true);
        txtCurrShow.transform.localScale = new Vector3(1f, 1f, 1f);

        lbdaipiao.text = GameRun.Self.currDeskData.daipiao.ToString();
        lbdaipiao.gameObject.SetActive(true);
        lbdaipiao.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Sets up the announcement at a fixed spot below centre and hides the small labels, so playani
    /// can reveal them after the announcement moves.
    /// </summary>
    public void ShowDijin()
    {
        int dijin = GameRun.Self.currDeskData.DeskDijin;
        txtAni.gameObject.SetActive(true);
        txtAni.text = string.Format(ConstString.Constring.strcurrDiJin,dijin);
        txtAni.transform.localPosition = new Vector3(0f, -165f, 0f);
        txtAni.transform.localScale = new Vector3(1f, 1f, 1f);
        txtCurrShow.text = dijin.ToString();
        txtCurrShow.gameObject.SetActive(false);
        lbdaipiao.gameObject.SetActive(false);
    }
    //底金动画
    public void ShowDijinAni()
    {
        StartCoroutine(playani());
    }

    IEnumerator playani()
	{
        // The 0.4 s move ends before the 0.5 s wait, so the announcement is hidden only after it
        // reaches transEnd.
        TweenTransform.Begin(txtAni.gameObject, 0.4f, transEnd);
        yield return new WaitForSeconds(0.5f);
        txtAni.gameObject.SetActive(false);

        int dijin = GameRun.Self.currDeskData.DeskDijin;
        txtCurrShow.text = dijin.ToString();
        txtCurrShow.gameObject.SetActive(true);
        // Starting at scale 0.01 and tweening to 1 over 0.3 s makes the label grow into place.
        txtCurrShow.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        TweenScale.Begin(txtCurrShow.gameObject,0.3f,new Vector3(1f,1f,1f));

        lbdaipiao.text = GameRun.Self.currDeskData.daipiao.ToString();
        lbdaipiao.gameObject.SetActive(true);
        lbdaipiao.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        TweenScale.Begin(lbdaipiao.gameObject, 0.3f, new Vector3(1f, 1f, 1f));
	}

    public void Hide()
    {
        if (!isHideState)
        {
            TweenPosition.Begin(transOther, ani_time, hidePos);
            // Collapsed, the toggle icon turns to 270 degrees; Show turns it back to 90.
            TweenRotation.Begin(icoBtnFun, ani_time, Quaternion.Euler(0f, 0f, 270f));
            isHideState = true;
        }
    }

    public void Show()
    {
        if (isHideState)
        {
            // Show always returns the panel to this fixed position, whatever hidePos is set to.
            TweenPosition.Begin(transOther, ani_time, new Vector3(-36f, -22.5f, 0f));
            TweenRotation.Begin(icoBtnFun, ani_time, Quaternion.Euler(0f, 0f, 90f));

            isHideState = false;
        }
    }

    public void sm_btnFun_click()
    {
        if (isHideState)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Logs the click, then refuses to leave while a game is in progress and shows a tip instead.
    /// Otherwise it collapses the panel and leaves; only state 20 sends SendMsg_4_1(false) before
    /// leaving.
    /// </summary>
    public void sm_btnBack_click()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_LeaveGame");
        if (MessageLogic.IsInGameing == true)
        {
            UIManage.Self.GetFrm<UIFrmGirlTips>().Show(2, ConstString.Constring.strNoLeave, 1);
            Hide();
        }
        else
        {
            Hide();

            if (Desk.Players[0].State == 0)
            {
                UIManage.Self.LeaveGame();
                return;
            }

            if (Desk.Players[0].State == 20)
            {
                GameMsg.Self.SendMsg_4_1(false);
                UIManage.Self.LeaveGame();
                return;
            }

            UIManage.Self.LeaveGame();
        }
    }

    void Update()
    {
       
        timetick += Time.deltaTime;
        if(timetick>5)
        {
            // Shows local time as hours and minutes in 24-hour form.
            timelb.text = DateTime.Now.ToString("HH:mm");
        }
    }

    public void sm_kchong_click()
    {

        UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 3,Room.RoomList[0]);
    }

    public void sm_3d_click()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null, "Game click_3D");
        // The call gets the flag's value before the flip, then the label is tinted white when the
        // flag turns true and yellow when it turns false.
        GameRun.Self.G_Open3DAni(flg3dAni);
        flg3dAni = !flg3dAni;
        if (flg3dAni)
        {
            TweenColor.Begin(lb3dAni, 0.1f, new Color32(255,255,255,255));
        }
        else
        {
            TweenColor.Begin(lb3dAni, 0.1f, new Color32(255, 253, 98, 255));
        }
    }

    public void sm_pic_click()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_Screenshot");

        // Passing false makes the Java side get the file through printScreen; sm_share_click
        // passes true and uses CaptureScreenshot instead.
        StartCoroutine(Screenshot(false));
    }

    public void sm_share_click()
    {
        StartCoroutine(Screenshot(true));
    }

    IEnumerator pcScreenshot(bool isshare)
    {
        Application.CaptureScreenshot(DateTime.Now.ToString("tmp"));
        yield return new WaitForEndOfFrame();

        Debug.LogError( System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures));
    }

    public void sm_zhanji_click()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], null, "Game click_ZhanJi");

        uiSuanfen.Self.ShowSuanfen(true);
    }

    public void sm_duanyu()
    {
    }

    /// <summary>
    /// Asks the Java class named by HallConfig.packageName for its share string and splits it on
    /// '|'. Returns null when the class can't be resolved or the call throws.
    /// </summary>
    string[] getShareString()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
        {
            IntPtr ptr = jc.GetRawClass();
            if (ptr == IntPtr.Zero)
            {
                return null;
            }
            else
            {
                try
                {
                    return jc.CallStatic<String>("getShareString").Split('|');
                }
                catch (System.Exception e)
                { }
            }
        }
        return null;
    }

    /// <summary>
    /// The share texts are fetched only on the first screenshot, even when that fetch returns
    /// nothing.
    /// </summary>
    bool haveInitStr = false;
    IEnumerator Screenshot(bool isshare)
    {
        // A capture already running ends this call at once.
        if (isOnclick)
            yield break;
        ShareIcon.SetActive(true);
        if (!haveInitStr)
        {
            haveInitStr = true;
            //赋值文本
            if (Application.platform == RuntimePlatform.Android)
            {
                string[] ret = getShareString();
                // At least two parts are needed; with fewer, the labels keep their existing text.
                if (ret != null && ret.Length > 1)
                {
                    shareText[0].text = ret[0];
                    shareText[1].text = ret[1];
                }
            }
        }
        // The panel's visibility is saved so that both exits below can restore it after it is kept
        // out of the shot.
        bool tmpvis = transOther.activeSelf;
        transOther.SetActive(false);
        isOnclick = true;
        shotName = GameConfig.GameName + ".png";
        // Removing the old file lets the polling loop tell the new capture apart; File.Delete does
        // not throw when the file is absent.
        System.IO.File.Delete(Application.persistentDataPath + "/" + shotName);
        Application.CaptureScreenshot(shotName);
        
        // ShareIcon stays active through the captured frame and is switched off afterwards.
        yield return new WaitForEndOfFrame();
        ShareIcon.SetActive(false);

        // Truncated to whole seconds: if Time.time is 10.7 here, btime is 10 and the loop gives up
        // once Time.time passes 12, about 1.3 s later.
        int btime = (int)Time.time;
        while (true)
        {
            if (System.IO.File.Exists(Application.persistentDataPath + "/" + shotName))
                break;
            if(Time.time - btime>2)
            {
                isOnclick = false;
                transOther.SetActive(tmpvis);
                yield break;
            }
            // Polls every 0.1 s for the file under persistentDataPath.
            yield return new WaitForSeconds(0.1f);
        }
       
        isOnclick = false;
        transOther.SetActive(tmpvis);

        using (AndroidJavaClass jc = new AndroidJavaClass(HallConfig.packageName))
        {
            IntPtr ptr = jc.GetRawClass();
            if (ptr == IntPtr.Zero)
            {
                // Without the Java class the file is left on disk and not passed on.
                yield break;
            }
            else
            {
                try
                {
                    if (isshare)
                    {
                        jc.CallStatic("CaptureScreenshot", Application.persistentDataPath + "/" + shotName);
                    }
                    else
                    {
                        jc.CallStatic("printScreen", Application.persistentDataPath + "/" + shotName);
                    }
                }
                catch (System.Exception e)
                { }
            }
        }
    }
}
