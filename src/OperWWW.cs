using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 好友和礼物的请求: each posts a form to a page under GameConfig.WebUrl and reads the JSON answer
/// (README, "Friends, gifts and radar").
/// </summary>
public class OperWWW : MonoBehaviour
{
    private static OperWWW self;
    public static OperWWW Self { get { return self; } }

    // 桌面广告名 ("false": none)
    public static string[] Room_AdName;

    public event MyGiftOperHandler event_mygiftoper;

    // 送出的礼物 (GiftList)
    public List<object> SendList_OnTime = new List<object>();

    class Answer
    {
        public int ret;
        public string desc;
    }

    class FriendAnswer : Answer
    {
        public List<MyFriendStore> friends;
        public List<MyMsg> msgs;
    }

    class GiftAnswer : Answer
    {
        public List<GiftList> gifts;
    }

    class GiftRecAnswer : Answer
    {
        public List<giftrec> gifts;
    }

    class ListAnswer
    {
        public List<ItemSrc> items;
        public List<ShopItem> shop;
        public List<int> giftstore;
    }

    void Awake()
    {
        self = this;
    }

    /// <summary>arr0 = oper, arr1 = the account, arr2.. = the values</summary>
    public static WWWForm Form(int oper, params string[] vals)
    {
        WWWForm form = new WWWForm();
        form.AddField("arr0", oper);
        form.AddField("arr1", GameConfig.Account);
        for (int i = 0; i < vals.Length; i++)
        {
            form.AddField("arr" + (i + 2), vals[i]);
        }
        return form;
    }

    /// <summary>Posts the form and hands the answer to done, null when the request failed.</summary>
    public static IEnumerator Post(string page, WWWForm form, Action<string> done)
    {
        WWW www = new WWW(GameConfig.WebUrl + page, form);
        yield return www;
        if (www.error != null || www.text == string.Empty)
        {
            Debug.Log(page + ": " + www.error);
            done(null);
        }
        else
        {
            done(www.text);
        }
    }

    /// <summary>道具 (with the bag's counts)、商城和礼物商店: loaded once at the start</summary>
    public void GetLists()
    {
        StartCoroutine(Post("config.php", Form(0), delegate(string text)
        {
            if (text == null)
            {
                return;
            }
            ListAnswer ret = JsonMapper.ToObject<ListAnswer>(text);
            GameConfig.SrcItemList = new SrcItemConfig();
            GameConfig.SrcItemList.items = ret.items;
            GameConfig.ShopList = ret.shop;
            giftstore.mygiftstore = new List<ItemSrc>();
            foreach (int id in ret.giftstore)
            {
                giftstore.mygiftstore.Add(GameConfig.SrcItemList.GetSrcItemById(id));
            }
            Desk.Players[0].Bag = new PlayerBag();
        }));
    }

    /// <summary>好友: 1 the list with the messages, 2 ask uid to be a friend, 3 remove uid; reload: the list again after a success</summary>
    public void friendOper(int oper, string uid, string msg, bool reload)
    {
        StartCoroutine(Post("friend.php", Form(oper, uid, msg), delegate(string text)
        {
            if (text == null)
            {
                return;
            }
            FriendAnswer ret = JsonMapper.ToObject<FriendAnswer>(text);
            if (oper == 1)
            {
                if (ret.ret == 1)
                {
                    MyFriendStore.myfriendlist = ret.friends;
                    MyFriendStore.myMsgList = new List<object>(ret.msgs);
                }
                return;
            }
            UIManage.Self.ShowAllSuccesTips(ret.desc, 3);
            if (ret.ret == 1 && reload)
            {
                friendOper(1, string.Empty, string.Empty, false);
            }
        }));
    }

    /// <summary>收到的礼物: 3 the list (event 3), 4 accept gift autoid of item toolid (event 4, newcount = toolid)</summary>
    public void giftOper(int oper, string autoid, int toolid)
    {
        StartCoroutine(Post("gift.php", Form(oper, autoid, toolid.ToString()), delegate(string text)
        {
            if (oper == 4)
            {
                UIManage.Self.GetFrm<UIFrmTips>().Hide();   // 刮刮卡的等待提示
            }
            if (text == null)
            {
                return;
            }
            GiftAnswer ret = JsonMapper.ToObject<GiftAnswer>(text);
            if (oper == 3 && ret.ret == 1)
            {
                GiftList.giftlist = ret.gifts;
            }
            if (event_mygiftoper != null)
            {
                event_mygiftoper(oper, ret.ret, ret.desc, oper == 4 ? toolid : GiftList.giftlist.Count);
            }
        }));
    }

    /// <summary>送礼: 1 send gift (a GiftList: the receiver's uid, toolid) and show the answer, 3 the sent list (event 100)</summary>
    public void SendGiftLocal(object gift, int oper)
    {
        GiftList g = gift as GiftList;
        WWWForm form = g == null ? Form(oper) : Form(oper, g.uid, g.toolid);
        StartCoroutine(Post("sendgift.php", form, delegate(string text)
        {
            if (text == null)
            {
                return;
            }
            GiftAnswer ret = JsonMapper.ToObject<GiftAnswer>(text);
            if (oper != 3)
            {
                UIManage.Self.ShowAllSuccesTips(ret.desc, 3);
                return;
            }
            if (ret.ret == 1)
            {
                SendList_OnTime = new List<object>(ret.gifts);
            }
            if (event_mygiftoper != null)
            {
                event_mygiftoper(100, ret.ret, ret.desc, SendList_OnTime.Count);
            }
        }));
    }

    /// <summary>礼物统计: 2 the gifts uid received, shown on the friend's info</summary>
    public void get_send_giftOper(int oper, object a, string uid, string b)
    {
        StartCoroutine(Post("giftrec.php", Form(oper, uid, b), delegate(string text)
        {
            UiFrmNewLBS.isLock = false;
            if (text == null)
            {
                return;
            }
            GiftRecAnswer ret = JsonMapper.ToObject<GiftRecAnswer>(text);
            if (ret.ret == 1)
            {
                CtrlTips.Self.ShowGiftRec(ret.gifts);
            }
        }));
    }

    /// <summary>时间: t in seconds since 1970, in local time</summary>
    public string showTimestr(string t, int type)
    {
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(t)).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
    }
}
