using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友弹窗: opens the tips panels for the friend shown (info, messages, gifts, removal) and sends the gifts chosen.
/// </summary>
public class CtrlTips : MonoBehaviour
{
    private static CtrlTips self;
    public static CtrlTips Self { get { return self; } }

    [SerializeField]
    private InfoTip infoTip;
    [SerializeField]
    private Gift gift;
    [SerializeField]
    private Email email;

    private MyFriendStore curFriend;
    // ShowGift_List 的对象
    private string listUid = string.Empty;
    private string listNick = string.Empty;

    void Awake()
    {
        self = this;
    }

    public void ShowInfo(MyFriendStore f)
    {
        curFriend = f;
        infoTip.Showinfo(f, new List<giftrec>());
    }

    // a row's sender or receiver: the info when it is a friend
    public void ShowFriend(string uid)
    {
        foreach (MyFriendStore f in MyFriendStore.myfriendlist)
        {
            if (f.uid == uid)
            {
                ShowInfo(f);
            }
        }
    }

    // get_send_giftOper's answer
    public void ShowGiftRec(List<giftrec> gifts)
    {
        infoTip.Showinfo(curFriend, gifts);
    }

    public void ShowMsg()
    {
        email.Show(0);
    }

    public void ShowGift()
    {
        gift.Show(false, curFriend.nick);
    }

    public void ShowGift_List(string uid, string nick)
    {
        listUid = uid;
        listNick = nick;
        gift.Show(true, nick);
    }

    // 0: 删除好友
    public void ShowConfirm(int type)
    {
        UIFrmGirlTips tips = UIManage.Self.GetFrm<UIFrmGirlTips>();
        tips.Show(3, string.Format(ConstString.Constring.strDelFriend, curFriend.nick), 2);
        tips.OnOperRet += girlTip_OnOperRet;
    }

    void girlTip_OnOperRet(int val)
    {
        if (val == 0)
        {
            OperWWW.Self.friendOper(3, curFriend.uid, string.Empty, true);
        }
    }

    public void SendGift(ItemSrc item)
    {
        Send(curFriend.uid, curFriend.nick, item);
    }

    public void SendGift_List(ItemSrc item)
    {
        Send(listUid, listNick, item);
    }

    void Send(string uid, string nick, ItemSrc item)
    {
        GiftList g = new GiftList();
        g.uid = uid;
        g.nick = nick;
        g.toolid = item.Srcid.ToString();
        OperWWW.Self.SendGiftLocal(g, 1);
    }
}
