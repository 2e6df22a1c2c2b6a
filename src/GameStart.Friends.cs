using UnityEngine;

public static partial class GameStart
{
    // The friends part: OperWWW, LBSOper and CtrlTips on UI/Friends, the panels under it (hidden until shown),
    // three radar markers, and the buy frame under UI/Frames.
    static partial void BuildFriends()
    {
        if (Find("UI") == null) Add(null, "UI");
        const string F = "UI/Friends";
        GameObject root = Add("UI", "Friends");
        root.AddComponent<OperWWW>();
        root.AddComponent<LBSOper>();
        CtrlTips ctrl = root.AddComponent<CtrlTips>();

        // 收件箱: three lists of eight rows, each list a UIPanel
        string E = F + "/Email";
        Email email = FrPanel<Email>(F, "Email");
        FrField<UIToggle>(email, E, "toggle1");
        FrLabels(email, E, "giftnum");
        FrRows<MsgItem>(email, E, "MsgList", "MsgListT", "MsgListP", "MsgItems", "lbnick", "lbmsg", "lbtime");
        GiftListItem[] giftRows = FrRows<GiftListItem>(email, E, "GiftList", "GiftListT", "GiftListP", "GiftListItems", "icoimg", "lbnick", "lbname", "lbtime");
        FrRows<SendGiftItem>(email, E, "SendGiftList", "SendGiftListT", "SendGiftListP", "SendGiftListItems", "icoimg", "lbnick", "lbname", "lbtime");

        // 收到的礼物
        string T = F + "/GiftTip";
        GiftTip tip = FrPanel<GiftTip>(F, "GiftTip");
        FrField<UITexture>(tip, T, "headimg");
        FrField<UISprite>(tip, T, "spvip");
        FrLabels(tip, T, "lbnick", "lbid", "lbcoin", "lbtime", "lbGiftName", "lbdesc");
        FrField<UITexture>(tip, T, "icoimg");
        Set(tip, "guaguaka", Add(T, "guaguaka"));
        foreach (GiftListItem row in giftRows) Set(row, "giftTip", tip);

        // 送礼: six gift rows, the confirmation and the no-money popup
        string G = F + "/Gift";
        Gift gift = FrPanel<Gift>(F, "Gift");
        Set(gift, "gift", Add(G, "gift"));
        GiftItem[] items = new GiftItem[6];
        for (int i = 0; i < 6; i++)
        {
            items[i] = FrRow<GiftItem>(G + "/gift", i, 80, "icoimg", "lbname");
            Set(items[i], "gift", gift);
        }
        Set(gift, "myGiftItem", items);
        Set(gift, "Confirm", Add(G, "Confirm"));
        FrLabels(gift, G + "/Confirm", "lbGiftName");
        Set(gift, "nomoney", Add(G, "nomoney"));
        FrLabels(gift, G + "/nomoney", "lbnomoeny");

        // 好友信息: six received-gift slots, each an icon with its count
        string I = F + "/InfoTip";
        InfoTip info = FrPanel<InfoTip>(F, "InfoTip");
        FrLabels(info, I, "lbnick", "lbcharm", "lbcoin", "lbsign");
        FrField<UITexture>(info, I, "txhead");
        FrField<UISprite>(info, I, "spvipnum");
        FrField<UISprite>(info, I, "spmenlv");
        UITexture[] tx = new UITexture[6];
        UILabel[] lb = new UILabel[6];
        for (int i = 0; i < 6; i++)
        {
            tx[i] = Add<UITexture>(I, "gift" + i);
            tx[i].transform.localPosition = new Vector3(60 * i - 150, -150, 0);
            tx[i].gameObject.SetActive(false);
            lb[i] = Add<UILabel>(I + "/gift" + i, "num");
        }
        Set(info, "txgiftrec", tx);
        Set(info, "lbgiftrec", lb);

        // 雷达升级: page 0 the offer, 1 this level and the next, 2 the costs
        string L = F + "/LeiDaUp";
        LeiDaUp up = FrPanel<LeiDaUp>(F, "LeiDaUp");
        GameObject[] pages = new GameObject[3];
        for (int i = 0; i < 3; i++) pages[i] = Add(L, "Page" + i);
        Set(up, "Panels", pages);
        FrLabels(up, L + "/Page0", "lbshengji");
        FrLabels(up, L + "/Page1", "lbV", "lbF", "lbC", "lbL", "lbCaiShen", "lbF1", "lbC1", "lbL1", "lbCaiShen1");
        GameObject[] arr = new GameObject[4];
        for (int i = 0; i < 4; i++) arr[i] = Add(L + "/Page1", "arr" + i);
        Set(up, "arr", arr);
        FrLabels(up, L + "/Page2", "lbV1", "lbmem", "lbcoin", "lblaidou");
        Set(up, "nomoney", Add(L, "nomoney"));
        FrLabels(up, L + "/nomoney", "lbnomoney");

        // 好友操作: five buttons
        FriendBtns btns = FrPanel<FriendBtns>(F, "FriendBtns");
        for (int i = 0; i < 5; i++)
        {
            UISprite b = Add<UISprite>(F + "/FriendBtns", "btn" + i);
            b.spriteName = "btn" + i;
            b.transform.localPosition = new Vector3(0, -60 * i, 0);
        }

        // 雷达上的人
        Add(F, "Radar");
        for (int i = 0; i < 3; i++)
        {
            LbsPlayerItem m = Add<LbsPlayerItem>(F + "/Radar", "Marker" + i);
            UISprite bg = Add<UISprite>(F + "/Radar/Marker" + i, "bg");
            bg.spriteName = "point";
            Set(m, "bg", bg);
            // no nearby player known yet, as InitItem(null) leaves it
            m.gameObject.SetActive(false);
        }

        // 购买道具
        UIFrmShopBuyItem buy = FrPanel<UIFrmShopBuyItem>("UI/Frames", "ShopBuyItem");
        FrField<UITexture>(buy, "UI/Frames/ShopBuyItem", "icoimg");
        FrLabels(buy, "UI/Frames/ShopBuyItem", "lbname", "lbprice");

        Set(ctrl, "infoTip", info);
        Set(ctrl, "gift", gift);
        Set(ctrl, "email", email);
    }

    // the hall had loaded these before the friend panels opened
    static partial void LoadFriends()
    {
        OperWWW.Self.GetLists();
        OperWWW.Self.friendOper(1, string.Empty, string.Empty, false);
        LBSOper.Self.lbsLeidaOper(6, 0, string.Empty);
    }

    static T FrPanel<T>(string parent, string name) where T : Component
    {
        T p = Add<T>(parent, name);
        p.gameObject.SetActive(false);
        return p;
    }

    // a child named after the field of owner it fills
    static T FrField<T>(Component owner, string path, string field) where T : Component
    {
        T c = Add<T>(path, field);
        Set(owner, field, c);
        return c;
    }

    static void FrLabels(Component owner, string path, params string[] fields)
    {
        for (int i = 0; i < fields.Length; i++)
        {
            FrField<UILabel>(owner, path, fields[i]).transform.localPosition = new Vector3(0, -30 * i, 0);
        }
    }

    // row i under path, its labels (textures for "ico..") as children named after their fields
    static T FrRow<T>(string path, int i, int height, params string[] fields) where T : Component
    {
        T row = Add<T>(path, "Item" + i);
        row.transform.localPosition = new Vector3(0, -height * i, 0);
        for (int k = 0; k < fields.Length; k++)
        {
            if (fields[k].StartsWith("ico")) FrField<UITexture>(row, path + "/Item" + i, fields[k]);
            else FrField<UILabel>(row, path + "/Item" + i, fields[k]).transform.localPosition = new Vector3(100 * k, 0, 0);
        }
        return row;
    }

    // a list of the mailbox: a UIPanel with eight rows that page through it
    static T[] FrRows<T>(Email email, string path, string name, string transField, string panelField, string rowsField, params string[] fields) where T : Component
    {
        UIPanel list = Add<UIPanel>(path, name);
        Set(email, transField, list.transform);
        Set(email, panelField, list);
        T[] rows = new T[8];
        for (int i = 0; i < 8; i++)
        {
            rows[i] = FrRow<T>(path + "/" + name, i, 60, fields);
            Set(rows[i], "email", email);
        }
        Set(email, rowsField, rows);
        return rows;
    }
}
