/*
 * A pop-up row of action buttons for one friend entry. Show stores the friend and shows the row,
 * and each button hides the row and passes the stored friend to LBSOper, OperWWW or CtrlTips.
 */
using UnityEngine;

public class FriendBtns : MonoBehaviour {
    [SerializeField]
    private UISprite NewMsg;
    private MyFriendStore tempval;
    /// <summary>
    /// A null value hides the row but leaves the friend stored earlier in tempval.
    /// </summary>
    public void Show(MyFriendStore val)
    {
        if (val != null)
        {
            this.gameObject.SetActive(true);
            tempval = val;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Buttons 0 and 1 check UiFrmNewLBS.isLock and set it before sending a request. Buttons 2 and
    /// 4 only check it, and button 3 does not look at it.
    /// </summary>
    public void sm_click_btn0()
    {
        if (!UiFrmNewLBS.isLock)
        {
            UiFrmNewLBS.isLock = true;
            this.gameObject.SetActive(false);
            LBSOper.Self.lbsLeidaOper(8, 0, tempval.uid);
        }


    }

    public void sm_click_btn1()
    {
        if (!UiFrmNewLBS.isLock)
        {
            UiFrmNewLBS.isLock = true;
            CtrlTips.Self.ShowInfo(tempval);
            this.gameObject.SetActive(false);
            OperWWW.Self.get_send_giftOper(2, null, tempval.uid, string.Empty);
        }


    }

    public void sm_click_btn2()
    {
        if (!UiFrmNewLBS.isLock)
        {
            CtrlTips.Self.ShowInfo(tempval);
            this.gameObject.SetActive(false);
            CtrlTips.Self.ShowMsg();
        }


    }

    public void sm_click_btn3()
    {
        CtrlTips.Self.ShowInfo(tempval);
        this.gameObject.SetActive(false);
        CtrlTips.Self.ShowGift();

    }

    public void sm_click_btn4()
    {
        if (!UiFrmNewLBS.isLock)
        {
            CtrlTips.Self.ShowInfo(tempval);
            this.gameObject.SetActive(false);
            CtrlTips.Self.ShowConfirm(0);
        }

    }
}
