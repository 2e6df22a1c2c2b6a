/*
 * Tests the friend panels under UI/Friends (mailbox, gift sending, gift tip, player info, friend
 * buttons, radar upgrade and radar markers) against FrWeb, a loopback HTTP server whose answers
 * each test sets page by page. Start empties the static stores, points GameConfig.WebUrl at the
 * server and fills config.php, friend.php and lbs.php. It then loads the scene and waits until
 * gifts, friends, and either the radar info or its failure flag have arrived. Tests then set
 * further pages, click through components and call Until to step frames until a label, a tip or a
 * logged request appears. Each request is logged as its page plus the URL-decoded form body, so
 * web.Got checks both what was asked and with which fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

// A loopback web server: answers each page with the JSON set for it (' for ") and keeps "page fields" of each request.
class FrWeb
{
    /// <summary>
    /// Written by the server thread and read by the test thread, so every access goes through lock
    /// (this).
    /// </summary>
    readonly HttpListener http = new HttpListener();
    readonly Dictionary<string, string> answers = new Dictionary<string, string>();
    readonly List<string> requests = new List<string>();
    public readonly string Url;

    /// <summary>
    /// Starts serving at once; one instance lives for the whole test class.
    /// </summary>
    public FrWeb()
    {
        // Binding to port 0 finds a free port, which is released and then handed to HttpListener.
        TcpListener t = new TcpListener(IPAddress.Loopback, 0);
        t.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)t.LocalEndpoint).Port + "/";
        t.Stop();
        http.Prefixes.Add(Url);
        http.Start();
        // A background thread handles one request at a time; any exception, such as GetContext
        // failing once the listener is closed, ends the loop, and IsBackground lets the process
        // exit while it still waits.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = http.GetContext();
                    // The page is the path without its leading slash, for example "gift.php",
                    // matching the keys set through the indexer.
                    string page = c.Request.Url.AbsolutePath.TrimStart('/'), ans;
                    string body = WebUtility.UrlDecode(new StreamReader(c.Request.InputStream).ReadToEnd());
                    // A page with no answer set is still logged and gets an empty body.
                    lock (this) { requests.Add(page + " " + body); answers.TryGetValue(page, out ans); }
                    byte[] b = Encoding.UTF8.GetBytes(ans ?? "");
                    c.Response.OutputStream.Write(b, 0, b.Length);
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Set-only, so tests write JSON with single quotes and the stored answer has double quotes.
    /// </summary>
    public string this[string page] { set { lock (this) answers[page] = value.Replace('\'', '"'); } }
    /// <summary>
    /// Got matches the start of a logged line, so a request can be checked by page and leading
    /// fields; Has matches anywhere in it.
    /// </summary>
    public bool Got(string request) { lock (this) return requests.Exists(r => r.StartsWith(request)); }
    public void Clear() { lock (this) { requests.Clear(); answers.Clear(); } }
    public bool Has(string part) { lock (this) return requests.Exists(r => r.Contains(part)); } // added for settle
}

[Collection("scene")]
public class FriendsTests
{
    const string F = "UI/Friends/";
    /// <summary>
    /// Builds one radar level; god repeats the level and get_num is fixed at 3.
    /// </summary>
    static string Lv(int l, int f, int r, int v, long jb, long ld)
    {
        return "{'level':" + l + ",'friends_limit':" + f + ",'get_num':3,'radii':" + r + ",'god':" + l + ",'vip':" + v + ",'jb':" + jb + ",'ld':" + ld + "}";
    }
    /// <summary>
    /// Level 1 now, and an upgrade to level 2 that asks vip 2, 150000 jb and 30 ld, the numbers the
    /// radar upgrade test works against.
    /// </summary>
    static readonly string Radar = "{'ret':1,'desc':'ok','level':" + Lv(1, 20, 1, 1, 50000, 10) + ",'uplevel':" + Lv(2, 30, 2, 2, 150000, 30) + "}";

    static readonly FrWeb web = new FrWeb();

    static void Start(string lbs)
    {
        // These stores are static and outlive Scene.Load, so they are emptied first and the wait
        // at the end sees only what this load fetched.
        LeiDaStore.MyLeidaInfo = null;
        giftstore.mygiftstore.Clear();
        MyFriendStore.myfriendlist.Clear();
        UiFrmNewLBS.isLock = LBSOper.LeiDa_Fail = false;
        web.Clear();
        GameConfig.WebUrl = web.Url;
        string items = "", msgs = "";
        // Items g1 to g4 with descriptions d1 to d4; only item 1 is owned, with a count of 2.
        for (int i = 1; i < 5; i++) items += ",{'Srcid':" + i + ",'SrcName':'g" + i + "','SrcDesc2':'d" + i + "','Count':" + (i == 1 ? 2 : 0) + "}";
        // Ten messages m0 to m9, all from uid 101, the one friend that friend.php returns.
        for (int i = 0; i < 10; i++) msgs += ",{'uid':'101','nick':'m" + i + "','msg':'hi','sendt':'1700000000'}";
        // item 2: a beans offer before a gold one, 3: paid on sending, 4: beans only
        web["config.php"] = "{'items':[" + items.Substring(1) + "],'shop':[{'Srcid':2,'ShopType':1,'CoinType':1,'CoinVal':50},{'Srcid':2,'ShopType':1,'CoinType':0,'CoinVal':5000},"
            + "{'Srcid':3,'ShopType':4,'CoinType':0,'CoinVal':10000},{'Srcid':4,'ShopType':1,'CoinType':1,'CoinVal':20}],'giftstore':[1,2,3,4]}";
        web["friend.php"] = "{'ret':1,'friends':[{'uid':'101','nick':'bob','head':'1','newhead':'','charm':'12','coin':'900','sign':'yo','level':'0','MemLv':60}],'msgs':[" + msgs.Substring(1) + "]}";
        web["lbs.php"] = lbs;
        Scene.Load();
        Engine.Errors.Clear();  // what the other parts log while waking; these tests check what follows
        // The radar either arrives or sets LeiDa_Fail, as when lbs.php answers ret 0.
        Until(() => giftstore.mygiftstore.Count > 0 && MyFriendStore.myfriendlist.Count > 0 && (LeiDaStore.MyLeidaInfo != null || LBSOper.LeiDa_Fail));
    }

    static void Until(Func<bool> done)
    {
        // Up to 400 rounds, each sleeping 5 ms for the server thread and stepping one 0.02 s
        // frame; the condition is then asserted together with an empty error log.
        for (int i = 0; i < 400 && !done(); i++) { Thread.Sleep(5); Engine.Step(0.02f); }
        Assert.True(done());
        Assert.Empty(Engine.Errors);
    }
    /// <summary>
    /// Same quote swap as FrWeb's indexer.
    /// </summary>
    static T J<T>(string json) { return JsonMapper.ToObject<T>(json.Replace('\'', '"')); }
    static T Comp<T>(string path) { return GameStart.Find(F + path).GetComponent<T>(); }
    static string Lbl(string path) { return Comp<UILabel>(path).text; }
    static bool On(string path) { return GameStart.Find(F + path).gameObject.activeInHierarchy; }
    /// <summary>
    /// Engine.Dump of the node, which the tests search for sprite and texture names.
    /// </summary>
    static string Shows(string path) { return Engine.Dump("Scene/" + F + path); }
    static string Tip()
    {
        UILabel l = UIManage.Self.GetFrm<UIFrmTips>().GetComponentInChildren<UILabel>();
        // Null when the tips frame holds no label.
        return l == null ? null : l.text;
    }
    static ConstString S { get { return ConstString.Constring; } }

    [Fact]
    public void MailboxShowsRowsAndPagesByFour()
    {
        Start(Radar);
        // One received gift of tool 2 with autoid 5 from amy.
        web["gift.php"] = "{'ret':1,'gifts':[{'autoid':'5','uid':'9','nick':'amy','toolid':'2','sendt':'1700000000'}]}";
        web["sendgift.php"] = "{'ret':1,'gifts':[{'uid':'9','nick':'eve','toolid':'3','sendt':'1700000000'}]}";
        Email email = Comp<Email>("Email");
        Func<int, string> nick = i => Lbl("Email/MsgList/Item" + i + "/lbnick");
        email.Show(0);
        // Show(0) fills the eight message rows from the top, so row 7 holds m7.
        Assert.Equal("m7", nick(7));
        // The gift count label appears once gift.php has answered with its one gift.
        Until(() => On("Email/giftnum"));
        Assert.Equal("1", Lbl("Email/giftnum"));
        // past the top the eight rows show 4..11 (of 10: two hidden), past the bottom 0..7
        GameObject row = GameStart.Find(F + "Email/MsgList/Item0").gameObject;
        // Moves the list's parent by dy, then sends the drag to a row so the list can refill its
        // rows.
        Action<float> drag = dy => { row.transform.parent.localPosition += new Vector3(0, dy, 0); row.SendMessage("OnDrag", new Vector2(0, dy)); };
        drag(260);
        // Rows start at m4 and row 5 holds m9, the last message, so rows 6 and 7 are hidden.
        Assert.Equal("m4 m9", nick(0) + " " + nick(5));
        Assert.False(On("Email/MsgList/Item6"));
        // Dragging up again stays at m4.
        drag(260);
        Assert.Equal("m4", nick(0));
        drag(-300);
        Assert.Equal("m0 m7", nick(0) + " " + nick(7));
        drag(300);
        // Showing again and dragging up gives m4 once more.
        email.Show(0);
        drag(260);
        Assert.Equal("m4", nick(0));
        email.sm_click_gift();
        // One row for the one received gift.
        Assert.True(On("Email/GiftList/Item0") && !On("Email/GiftList/Item1"));
        email.sm_click_Sendgift();
        Until(() => On("Email/SendGiftList/Item0"));
        // The sent gift is tool 3, shown by its item name g3.
        Assert.Equal("g3", Lbl("Email/SendGiftList/Item0/lbname"));
        email.close();
        Assert.False(On("Email"));
    }

    [Fact]
    public void GiftPanelTakesSendGiftsFourBranchesAndSends()
    {
        Start(Radar);
        web["sendgift.php"] = "{'ret':1,'desc':'sent'}";
        Gift gift = Comp<Gift>("Gift");
        Desk.Players[0].m_Coin0 = 20000;
        // Gift for bob: the four giftstore entries fill rows 0 to 3 and row 4 stays hidden.
        CtrlTips.Self.ShowInfo(MyFriendStore.myfriendlist[0]);
        CtrlTips.Self.ShowGift();
        Assert.True(On("Gift/gift/Item3") && !On("Gift/gift/Item4"));
        Action<int> choose = i => GameStart.Find(F + "Gift/gift/Item" + i).SendMessage("OnClick");
        Func<string> price = () => GameStart.Find("UI/Frames/ShopBuyItem/lbprice").GetComponent<UILabel>().text;
        // Item 1 is owned, so the choice goes straight to a confirm naming the gift and bob.
        choose(0);
        Assert.Equal(string.Format(S.gifttips, "g1", "bob"), Lbl("Gift/Confirm/lbGiftName"));
        gift.sm_confirm();
        Until(() => Tip() == "sent");
        // The request names tool 1 and bob's uid 101.
        Assert.True(web.Got("sendgift.php arr0=1&arr1=player1&arr2=101&arr3=1"));
        choose(1);
        // Item 2 is not owned; its CoinType 0 offer of 5000 is shown, not the CoinType 1 offer
        // listed before it.
        Assert.Equal("5000" + ConstString.CoinName[0], price());
        choose(3);
        // Item 4 has only a CoinType 1 offer, priced 20.
        Assert.Equal("20" + ConstString.CoinName[1], price());
        choose(2);
        // Item 3 is paid on sending: with 20000 coins its 10000 price passes and the confirm
        // opens.
        Assert.True(On("Gift/Confirm"));
        gift.sm_cancel();
        Desk.Players[0].m_Coin0 = 9999;
        // At 9999 coins the confirm stays shut and the lack-of-money panel names CoinName[0].
        choose(2);
        Assert.False(On("Gift/Confirm"));
        Assert.Equal(ConstString.CoinName[0] + S.strBuZu, Lbl("Gift/nomoney/lbnomoeny"));
        // The gift list can target any uid and nick, here 77 and amy, not just a stored friend.
        CtrlTips.Self.ShowGift_List("77", "amy");
        choose(0);
        gift.sm_confirm();
        Until(() => web.Got("sendgift.php arr0=1&arr1=player1&arr2=77&arr3=1"));
    }

    [Fact]
    public void GiftTipShowsFormatsCoinsAndAccepts()
    {
        Start(Radar);
        GiftTip tip = Comp<GiftTip>("GiftTip");
        GiftList g = J<GiftList>("{'autoid':'5','uid':'9','nick':'amy','Toux':'3','newhead':'','menlv':'2','toolid':'1','sendt':'1700000000'}");
        // Per the expected strings, coins under 10000 stay as they are and larger ones are
        // shortened to one decimal with a unit.
        foreach (string c in new[] { "9999 9999", "10000 1万", "15000 1.5万", "123456789 1.2亿" })
        {
            g.coin = c.Split(' ')[0];
            tip.Show(g);
            Assert.Equal(c.Split(' ')[1], Lbl("GiftTip/lbcoin"));
        }
        // menlv 2 gives icotxt2 and toolid 1 gives the item1 texture.
        Assert.Contains("sprite icotxt2", Shows("GiftTip/spvip"));
        Assert.Contains("texture item1", Shows("GiftTip/icoimg"));
        web["gift.php"] = "{'ret':0,'desc':'gone'}";
        // With ret 0 the server's desc becomes the tip and the gift tip stays open; the request
        // carries autoid 5.
        tip.sm_click_Shouqu();
        Until(() => Tip() == "gone");
        Assert.True(On("GiftTip") && web.Got("gift.php arr0=4&arr1=player1&arr2=5&arr3=1"));
        web["gift.php"] = "{'ret':1,'desc':'','gifts':[]}";
        // With ret 1 the tip closes, the received text uses d1, tool 1's SrcDesc2, and a gift.php
        // arr0=3 request follows.
        tip.sm_click_guaguaka();
        Until(() => !On("GiftTip"));
        Assert.Equal(string.Format(S.strShouLiwu, "d1"), Tip());
        Until(() => web.Got("gift.php arr0=3"));
        tip.sm_click_add();
        Until(() => web.Got("friend.php arr0=2&arr1=player1&arr2=9"));
        // Uid 9 is not a friend, so returning a gift opens the Gift panel; for uid 101 it opens
        // bob's InfoTip instead.
        tip.sm_click_Huizeng();
        Assert.True(On("Gift") && !On("InfoTip"));
        g.uid = "101";
        tip.Show(g);
        tip.sm_click_Huizeng();
        Assert.Equal("bob", Lbl("InfoTip/lbnick"));
    }

    [Fact]
    public void InfoShowsPlayersAndTheirGifts()
    {
        Start(Radar);
        MyLBSFrind p = J<MyLBSFrind>("{'uid':'7','nick':'eve','head':'2','newhead':'','charm':'3','coin':'900','sign':'s','viplv':'1','MemLv':120}");
        // viplv 1 gives icotxt1 and MemLv 120 gives lv4; the second gift record shows its count as
        // X1.
        Comp<InfoTip>("InfoTip").ShowLBSinfo(p, J<List<giftrec>>("[{'id':'1','num':'3'},{'id':'2','num':'1'}]"));
        Assert.Equal("eve", Lbl("InfoTip/lbnick"));
        Assert.Contains("sprite icotxt1", Shows("InfoTip/spvipnum"));
        Assert.Contains("sprite lv4", Shows("InfoTip/spmenlv"));
        Assert.Equal("X1", Lbl("InfoTip/gift1/num"));
        // Bob has no viplv and no gift records, so the vip sprite and the gift rows are hidden,
        // and his MemLv of 60 gives lv3.
        CtrlTips.Self.ShowInfo(MyFriendStore.myfriendlist[0]);
        Assert.False(On("InfoTip/spvipnum") || On("InfoTip/gift0"));
        Assert.Contains("sprite lv3", Shows("InfoTip/spmenlv"));
    }

    [Fact]
    public void FriendButtonsWaitForTheAnswer()
    {
        Start(Radar);
        web["giftrec.php"] = "{'ret':1,'gifts':[{'id':'4','num':'2'}]}";
        FriendBtns btns = Comp<FriendBtns>("FriendBtns");
        MyFriendStore bob = MyFriendStore.myfriendlist[0];
        btns.Show(bob);
        // btn0 sends lbs.php arr0=8 and sets UiFrmNewLBS.isLock; the btn1, btn2 and btn4 clicks
        // made before the answer open nothing.
        btns.sm_click_btn0();
        btns.Show(bob);
        btns.sm_click_btn1();
        btns.sm_click_btn2();
        btns.sm_click_btn4();
        Assert.True(On("FriendBtns") && !On("InfoTip") && !On("Email"));
        Until(() => !UiFrmNewLBS.isLock);
        Assert.True(web.Got("lbs.php arr0=8&arr1=player1&arr2=0&arr3=101"));
        btns.sm_click_btn1();
        // Once unlocked, btn1 asks giftrec.php for bob and fills InfoTip's gift rows.
        Until(() => On("InfoTip/gift0"));
        Assert.True(web.Got("giftrec.php arr0=2&arr1=player1&arr2=101"));
        btns.Show(bob);
        btns.sm_click_btn2();
        Assert.True(On("Email/MsgList/Item0"));
        btns.Show(bob);
        btns.sm_click_btn3();
        Assert.True(On("Gift/gift"));
        btns.Show(bob);
        // btn4 only deletes after the girl tip is confirmed, sending friend.php arr0=3 with uid
        // 101.
        btns.sm_click_btn4();
        UIManage.Self.GetFrm<UIFrmGirlTips>().sm_ok_click();
        Until(() => web.Got("friend.php arr0=3&arr1=player1&arr2=101"));
    }

    [Fact]
    public void RadarUpgradeChecksAndSends()
    {
        Start(Radar);
        LeiDaUp up = Comp<LeiDaUp>("LeiDaUp");
        up.Show(1);
        Assert.Equal(string.Format(S.strLeiDaUp2, 1, 2), Lbl("LeiDaUp/Page1/lbV"));
        // Radii 1 and 2 show as 1.564 km and 3.128 km.
        Assert.Equal("1.564km 3.128km", Lbl("LeiDaUp/Page1/lbL") + " " + Lbl("LeiDaUp/Page1/lbL1"));
        up.Show(2);
        // The 150000 jb of the upgrade shows as 15 with coinScale[4].
        Assert.Equal("15" + ConstString.coinScale[4] + ConstString.CoinName[0], Lbl("LeiDaUp/Page2/lbcoin"));
        Player me = Desk.Players[0];
        me.m_Coin6 = 10;        // member level 1 of the 2 asked
        me.m_Coin0 = 100000;
        up.sm_click_btn1();
        Assert.Equal(S.strHuiYuan + S.strMenRank + S.strWeiDaDao, Tip());
        me.m_Coin6 = 50;
        up.sm_click_btn1();     // 100000 of the 150000 asked
        Assert.Equal(ConstString.CoinName[0] + S.strBuZu, Lbl("LeiDaUp/nomoney/lbnomoney"));
        // btn2 stops on CoinName[1] instead.
        up.sm_click_btn2();
        Assert.Equal(ConstString.CoinName[1] + S.strBuZu, Lbl("LeiDaUp/nomoney/lbnomoney"));
        // None of the failed checks reached the server.
        Assert.False(web.Got("lbs.php arr0=7"));
        // Level 2 as both the current and the upgrade level leaves nothing to upgrade.
        web["lbs.php"] = "{'ret':1,'desc':'up','level':" + Lv(2, 30, 2, 2, 150000, 30) + ",'uplevel':" + Lv(2, 30, 2, 2, 150000, 30) + "}";
        me.m_Coin0 = 150000;
        up.sm_click_btn1();
        Until(() => Tip() == "up");
        Assert.True(web.Got("lbs.php arr0=7&arr1=player1&arr2=0"));
        up.Show(1);
        Assert.Equal(S.strLeiDaMax, Lbl("LeiDaUp/Page1/lbV"));
        // At the top level, page 1 shows strLeiDaMax and hides the arrow.
        Assert.False(On("LeiDaUp/Page1/arr0"));
        // no radar info: the failure tip's first button asks again
        Start("{'ret':0}");
        // Start waited for this flag because lbs.php answered ret 0.
        Assert.True(LBSOper.LeiDa_Fail);
        Comp<LeiDaUp>("LeiDaUp").Show(1);
        web["lbs.php"] = Radar;
        UIManage.Self.GetFrm<UIFrmGirlTips>().sm_ok_click();
        Until(() => !LBSOper.LeiDa_Fail && LeiDaStore.MyLeidaInfo != null);
    }

    [Fact]
    public void MarkersTakeThePlayersPlaceAndColour()
    {
        Start(Radar);
        LbsPlayerItem m = Comp<LbsPlayerItem>("Radar/Marker0");
        UISprite bg = Comp<UISprite>("Radar/Marker0/bg");
        MyLBSFrind p = J<MyLBSFrind>("{'sex':1,'QPSVIP':0,'posV2':{'x':30,'y':-20}}");
        // posV2 becomes the marker's local position and sex 1 gives Color_Nan.
        m.InitItem(1, p);
        Assert.Equal(new Vector3(30, -20, 0), m.transform.localPosition);
        Assert.Equal(dataStore.Color_Nan, bg.color);
        p.sex = 2;
        // InitItem is repeated, up to 200 times, until bg's depth reaches 180; the call after that
        // sets it to 10.
        for (int i = 0; i < 200 && bg.depth != 180; i++) m.InitItem(1, p);
        Assert.Equal(dataStore.Color_Nv, bg.color);
        m.InitItem(1, p);
        Assert.Equal(10, bg.depth);
        // With the first argument 2, sex 2 still gives Color_Nan.
        m.InitItem(2, p);
        Assert.Equal(dataStore.Color_Nan, bg.color);
        // A null player hides the marker.
        m.InitItem(1, null);
        Assert.False(m.gameObject.activeSelf);
    }
}
