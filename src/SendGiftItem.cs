using UnityEngine;

/// <summary>
/// 送出的礼物行 of the mailbox, shown as a received one: a click shows the receiver's info when the receiver is a friend
/// </summary>
public class SendGiftItem : GiftListItem
{
    public void Show(object g)
    {
        base.Show(g as GiftList);
    }

    void OnClick()
    {
        CtrlTips.Self.ShowFriend(tempval.uid);
    }

    void OnDrag()
    {
        email.DragSendGift();
    }
}
