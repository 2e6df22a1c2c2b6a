using UnityEngine;

/// <summary>
/// 消息行 of the mailbox: a click shows the sender's info when the sender is a friend
/// </summary>
public class MsgItem : MonoBehaviour
{
    [SerializeField]
    private UILabel lbnick;
    [SerializeField]
    private UILabel lbmsg;
    [SerializeField]
    private UILabel lbtime;
    [SerializeField]
    private Email email;
    private MyMsg tempval;

    public void Show(object msg)
    {
        tempval = msg as MyMsg;
        if (tempval == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        lbnick.text = tempval.nick;
        lbmsg.text = tempval.msg;
        lbtime.text = OperWWW.Self.showTimestr(tempval.sendt, 0);
    }

    void OnClick()
    {
        CtrlTips.Self.ShowFriend(tempval.uid);
    }

    void OnDrag()
    {
        email.DragMsg();
    }
}
