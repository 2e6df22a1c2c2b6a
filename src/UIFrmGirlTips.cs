using UnityEngine;

/// <summary>
/// 美女提示框: 文字和一个(btnType 1)或两个(btnType 2)按钮; 按钮回答 OnOperRet (0 第一个, 1 第二个) 并关闭, 关闭时发出 eventFrmHide
/// </summary>
public class UIFrmGirlTips : UIFrmBase
{
    public event FrmHideHandler eventFrmHide;
    public event OperRetHandler OnOperRet;

    [SerializeField]
    UILabel txtMsg;
    [SerializeField]
    GameObject btnOne;
    [SerializeField]
    GameObject btnOk;
    [SerializeField]
    GameObject btnCancel;

    // type: the girl's look; no art here
    public void Show(int type, string msg, int btnType)
    {
        base.Show();
        txtMsg.text = msg;
        btnOne.SetActive(btnType == 1);
        btnOk.SetActive(btnType == 2);
        btnCancel.SetActive(btnType == 2);
    }

    public void sm_ok_click()
    {
        OperRet(0);
    }

    public void sm_cancel_click()
    {
        OperRet(1);
    }

    // 一次显示的回答: 回答后清掉订阅
    void OperRet(int val)
    {
        OperRetHandler ret = OnOperRet;
        FrmHideHandler hide = eventFrmHide;
        OnOperRet = null;
        eventFrmHide = null;
        if (ret != null) ret(val);
        Hide();
        if (hide != null) hide();
    }
}
