/*
 * The start's table UI part (Scene/UI): the panels over the table. Paths, for the Build hooks that
 * run later and wire what their classes need:
 *   UI/Camera        Camera (orthographic), InitByScreenSize
 *   UI/Fps           VelnetraShowFps
 *   UI/Game          uiGameMain (the game frame), holding the panels below
 *   UI/Game/Daojishi      uiDaojishi: Bar (root), Bar/Cover, Bar/Num
 *   UI/Game/MainOper      uiMainOper: buttons Begin, Ready, Leave, UnAuto, Share, Start, Pay, Back,
 *                         Huan (Huan/Ok, Huan/ReChoose) = btnArr 0..8, each with a Label; HuanTip
 *   UI/Game/GameBegin     uiGameBegin: Back, Bg0..3, User0..3 (uiUserItem), Rank0..3, Jiabei (uiJiabeiFrm)
 *   UI/Game/Suanfen       uiSuanfen: user0..3/first|second|thirdly/defen|hu_jiben|hu_pengpeng|hu_qingpeng|hu_qingyise
 *   UI/Game/HuPai         uiHuPai
 *   UI/Game/FenFrm        uiFenFrm + TweenTransform (FenFrmFrom to FenFrmTo): Dijin, Piao, Close, Share,
 *                         Item0..3 (uiSfItem: Nick, Line0..3/txt00|txt01, Defen, Dafei, Jiabei)
 *   UI/Game/FenItem       uiFenItem: Label
 *   UI/Game/BtnFunction   uiBtnFunction: Menu/Fun/Ico, Menu/Other/(Back, Pay, 3D, Pic, Share, Zhanji),
 *                         Menu/Dijin, Menu/DijinEnd, Menu/Piao, Menu/Time, DijinAni, ShareIcon/Text0|Text1
 *   UI/Game/EffObj        uiEffObj: User0..3 (uiUserEff: Send, Rec, Fen, Flower, Slipper, FlowerEff,
 *                         SlipperEff, Mute, MuteEff)
 *   UI/Game/Laba          uiGameLaba: Back, Msg (TweenPosition)
 *   UI/Game/Userinfo      uiUserinfo
 *   UI/Game/GameOper      uiGameOper
 *   UI/Game/Chat          UIFrmGameChat
 * Seat i of the UI: 0 bottom, 1 right, 2 top, 3 left.
 */
using UnityEngine;

public static partial class GameStart
{
    static readonly Vector3[] tableUiSeat = { new Vector3(0, -150, 0), new Vector3(300, 0, 0), new Vector3(0, 150, 0), new Vector3(-300, 0, 0) };

    static partial void BuildTableUI()
    {
        if (Find("UI") == null) Add(null, "UI");
        Camera cam = Add<Camera>("UI", "Camera");
        cam.orthographic = true;
        cam.gameObject.AddComponent<InitByScreenSize>();
        Add<VelnetraShowFps>("UI", "Fps");
        Add<uiGameMain>("UI", "Game");

        // 倒计时
        uiDaojishi djs = Add<uiDaojishi>("UI/Game", "Daojishi");
        Transform bar = Add("UI/Game/Daojishi", "Bar").transform;
        UISprite cover = TableSprite("UI/Game/Daojishi/Bar", "Cover", 0, 0, "daojishi_bar");
        cover.width = 8;
        Set(djs, "cover", cover);
        Set(djs, "txtNum", TableLabel("UI/Game/Daojishi/Bar", "Num", 0, 30, ""));
        Set(djs, "root", bar);

        // 主操作按钮 btnArr 0..8
        uiMainOper oper = Add<uiMainOper>("UI/Game", "MainOper");
        string[] names = { "Begin", "Ready", "Leave", "UnAuto", "Share", "Start", "Pay", "Back", "Huan" };
        string[] texts = { "开始游戏", "继续游戏", "换桌", "取消托管", "分享", "开始游戏", "快速充值", "返回大厅", null };
        float[] xs = { 0, -130, 130, 0, 0, 0, -260, 260, 0 };
        GameObject[] btns = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            btns[i] = Add("UI/Game/MainOper", names[i]);
            btns[i].transform.localPosition = new Vector3(xs[i], i == 4 ? -130 : -60, 0);
            if (texts[i] != null) TableLabel("UI/Game/MainOper/" + names[i], "Label", 0, 0, texts[i]);
        }
        TableLabel("UI/Game/MainOper/Huan", "Ok", -70, 0, "换牌");
        TableLabel("UI/Game/MainOper/Huan", "ReChoose", 70, 0, "重选");
        Set(oper, "btnArr", btns);
        Set(oper, "btnTxtArr", Find("UI/Game/MainOper/Leave/Label").GetComponent<UILabel>());
        Set(oper, "lbhuanpai", TableLabel("UI/Game/MainOper", "HuanTip", 0, 0, ""));

        // 开局: 四个玩家, 财富排名, 加倍框
        uiGameBegin begin = Add<uiGameBegin>("UI/Game", "GameBegin");
        Set(begin, "backColor", TableSprite("UI/Game/GameBegin", "Back", 0, 0, "begin_back"));
        GameObject[] bgs = new GameObject[4];
        uiUserItem[] users = new uiUserItem[4];
        UILabel[] ranks = new UILabel[4];
        for (int i = 0; i < 4; i++)
        {
            bgs[i] = TableSprite("UI/Game/GameBegin", "Bg" + i, tableUiSeat[i].x, tableUiSeat[i].y, "begin_wait").gameObject;
            users[i] = Add<uiUserItem>("UI/Game/GameBegin", "User" + i);
            users[i].transform.localPosition = tableUiSeat[i];
            ranks[i] = TableLabel("UI/Game/GameBegin", "Rank" + i, tableUiSeat[i].x, tableUiSeat[i].y - 60, "");
        }
        Set(begin, "bgArr", bgs);
        Set(begin, "userArr", users);
        Set(begin, "pMoneyIndex", ranks);
        Set(begin, "jiabeiFrm", Add<uiJiabeiFrm>("UI/Game/GameBegin", "Jiabei"));

        // 胡牌得分: user0..3 各三行
        uiSuanfen suanfen = Add<uiSuanfen>("UI/Game", "Suanfen");
        string[] rows = { "first", "second", "thirdly" };
        string[] hus = { "hu_jiben", "hu_pengpeng", "hu_qingpeng", "hu_qingyise" };
        Transform[] use = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            string user = "UI/Game/Suanfen/user" + i;
            use[i] = Add("UI/Game/Suanfen", "user" + i).transform;
            use[i].localPosition = tableUiSeat[i];
            for (int j = 0; j < 3; j++)
            {
                GameObject row = Add(user, rows[j]);
                row.transform.localPosition = new Vector3(0, 40 * j, 0);
                TableLabel(user + "/" + rows[j], "defen", 60, 0, "").gameObject.SetActive(false);
                foreach (string hu in hus)
                    TableSprite(user + "/" + rows[j], hu, 0, 0, hu).gameObject.SetActive(false);
                row.SetActive(false);
            }
        }
        Set(suanfen, "use", use);
        Set(suanfen, "huPaiFrm", Add<uiHuPai>("UI/Game", "HuPai"));

        // 算分框, 从上方飞入
        Add("UI/Game", "FenFrmFrom").transform.localPosition = new Vector3(0, 600, 0);
        Add("UI/Game", "FenFrmTo");
        uiFenFrm fen = Add<uiFenFrm>("UI/Game", "FenFrm");
        TweenTransform tw = fen.gameObject.AddComponent<TweenTransform>();
        tw.from = Find("UI/Game/FenFrmFrom");
        tw.to = Find("UI/Game/FenFrmTo");
        Set(fen, "txtDijin", TableLabel("UI/Game/FenFrm", "Dijin", -200, 220, ""));
        Set(fen, "lbdaipiao", TableLabel("UI/Game/FenFrm", "Piao", 0, 220, ""));
        Set(fen, "btnClose", TableLabel("UI/Game/FenFrm", "Close", 380, 220, "关闭").gameObject);
        Set(fen, "btnShared", TableLabel("UI/Game/FenFrm", "Share", 0, -220, "分享").gameObject);
        uiSfItem[] items = new uiSfItem[4];
        for (int i = 0; i < 4; i++)
        {
            string item = "UI/Game/FenFrm/Item" + i;
            items[i] = Add<uiSfItem>("UI/Game/FenFrm", "Item" + i);
            items[i].transform.localPosition = new Vector3(-300 + 200 * i, 0, 0);
            GameObject[] lines = new GameObject[4];
            for (int j = 0; j < 4; j++)
            {
                lines[j] = Add(item, "Line" + j);
                lines[j].transform.localPosition = new Vector3(-60, 120 - 70 * j, 0);
                TableLabel(item + "/Line" + j, "txt00", 0, 0, "");
                TableLabel(item + "/Line" + j, "txt01", 120, 0, "");
            }
            Set(items[i], "objItem", lines);
            Set(items[i], "lbNick", TableLabel(item, "Nick", 0, 180, ""));
            Set(items[i], "txtDefen", TableLabel(item, "Defen", 0, -170, ""));
            Set(items[i], "imgDafei", TableSprite(item, "Dafei", 0, 0, "sf_dafei"));
            Set(items[i], "lbJiabei", TableLabel(item, "Jiabei", 45, 120, ""));
        }
        Set(fen, "itemArr", items);
        Set(suanfen, "suanFenFrm", fen);

        uiFenItem fenItem = Add<uiFenItem>("UI/Game", "FenItem");
        Set(fenItem, "lbTxt", TableLabel("UI/Game/FenItem", "Label", 0, 0, ""));

        BuildTableMenu();
        BuildTableEff();

        // 喇叭
        uiGameLaba laba = Add<uiGameLaba>("UI/Game", "Laba");
        laba.transform.localPosition = new Vector3(0, 180, 0);
        Set(laba, "backimg", TableSprite("UI/Game/Laba", "Back", 0, 0, "laba_back"));
        UILabel msg = TableLabel("UI/Game/Laba", "Msg", 0, 0, "");
        msg.gameObject.AddComponent<TweenPosition>().enabled = false;
        Set(laba, "txtmsg", msg);

        Add<uiUserinfo>("UI/Game", "Userinfo");
        Add<uiGameOper>("UI/Game", "GameOper");
        Add<UIFrmGameChat>("UI/Game", "Chat");
    }

    // 功能菜单 (右上角) 与底金
    static void BuildTableMenu()
    {
        uiBtnFunction fun = Add<uiBtnFunction>("UI/Game", "BtnFunction");
        GameObject menu = Add("UI/Game/BtnFunction", "Menu");
        menu.transform.localPosition = new Vector3(380, 220, 0);
        Add("UI/Game/BtnFunction/Menu", "Fun");
        Set(fun, "icoBtnFun", TableSprite("UI/Game/BtnFunction/Menu/Fun", "Ico", 0, 0, "btn_fun").gameObject);
        GameObject other = Add("UI/Game/BtnFunction/Menu", "Other");
        other.transform.localPosition = new Vector3(-36f, -22.5f, 0f);
        Set(fun, "transOther", other);
        Set(fun, "hidePos", new Vector3(-36f, 300f, 0f));
        string[] names = { "Back", "3D", "Pic", "Share", "Zhanji" };
        string[] texts = { "返回", "3D", "截图", "分享", "战绩" };
        for (int i = 0; i < names.Length; i++)
            TableLabel("UI/Game/BtnFunction/Menu/Other", names[i], 0, -40 * i, texts[i]);
        UILabel lb3d = Find("UI/Game/BtnFunction/Menu/Other/3D").GetComponent<UILabel>();
        Set(fun, "lb3dAni", lb3d.gameObject);
        // 3D 开着: the colour sm_3d_click gives it while on
        lb3d.color = new Color32(255, 253, 98, 255);
        Set(fun, "imgPay", TableSprite("UI/Game/BtnFunction/Menu/Other", "Pay", 0, -200, "pay_2"));
        Set(fun, "txtCurrShow", TableLabel("UI/Game/BtnFunction/Menu", "Dijin", -150, 0, ""));
        Add("UI/Game/BtnFunction/Menu", "DijinEnd").transform.localPosition = new Vector3(-150, 0, 0);
        Set(fun, "transEnd", Find("UI/Game/BtnFunction/Menu/DijinEnd"));
        Set(fun, "lbdaipiao", TableLabel("UI/Game/BtnFunction/Menu", "Piao", -150, -30, ""));
        Set(fun, "timelb", TableLabel("UI/Game/BtnFunction/Menu", "Time", -260, 0, ""));
        Set(fun, "txtAni", TableLabel("UI/Game/BtnFunction", "DijinAni", 0, -165, ""));
        Add("UI/Game/BtnFunction", "ShareIcon");
        Set(fun, "ShareIcon", Find("UI/Game/BtnFunction/ShareIcon").gameObject);
        Set(fun, "shareText", new UILabel[] { TableLabel("UI/Game/BtnFunction/ShareIcon", "Text0", 0, 20, ""),
                                              TableLabel("UI/Game/BtnFunction/ShareIcon", "Text1", 0, -20, "") });
    }

    // 道具特效: 每个座位一个 uiUserEff, objArr 0 花 1 拖鞋 2 花特效 3 拖鞋特效 4 禁言 5 禁言特效
    static void BuildTableEff()
    {
        uiEffObj eff = Add<uiEffObj>("UI/Game", "EffObj");
        string[] objs = { "Flower", "Slipper", "FlowerEff", "SlipperEff", "Mute", "MuteEff" };
        uiUserEff[] users = new uiUserEff[4];
        for (int i = 0; i < 4; i++)
        {
            string user = "UI/Game/EffObj/User" + i;
            users[i] = Add<uiUserEff>("UI/Game/EffObj", "User" + i);
            users[i].transform.localPosition = tableUiSeat[i];
            users[i].transSend = Add(user, "Send").transform;
            users[i].transRec = Add(user, "Rec").transform;
            users[i].piaofen = TableLabel(user, "Fen", 0, 0, "");
            GameObject[] arr = new GameObject[objs.Length];
            for (int j = 0; j < objs.Length; j++)
            {
                arr[j] = Add(user, objs[j]);
                if (j == 3 || j == 5)
                    arr[j].AddComponent<UITexture>().mainTexture = new Texture2D(1, 1) { name = "eff_" + objs[j].Replace("Eff", "").ToLower() };
            }
            Set(users[i], "objArr", arr);
        }
        Set(eff, "userArr", users);
    }

    static UILabel TableLabel(string parent, string name, float x, float y, string text)
    {
        UILabel lb = Add<UILabel>(parent, name);
        lb.transform.localPosition = new Vector3(x, y, 0);
        lb.text = text;
        return lb;
    }

    static UISprite TableSprite(string parent, string name, float x, float y, string sprite)
    {
        UISprite sp = Add<UISprite>(parent, name);
        sp.transform.localPosition = new Vector3(x, y, 0);
        sp.spriteName = sprite;
        return sp;
    }
}
