/*
 * The start's frames part: UIManage on UI/Frames serves every UIFrmBase under UI (a frame of
 * another part only needs to be created under UI/Frames), the tips frames (hidden until shown):
 *   UI/Frames/Tips        UIFrmTips: txt, wait
 *   UI/Frames/GirlTips    UIFrmGirlTips: txt, btnOne (one button), btnOk and btnCancel (two)
 * and the inner parts of the table UI's panels:
 *   UI/Game/Userinfo/User0..3   Nick, Coin, Ready, Bei, Que
 *   UI/Game/GameBegin/User0..3  Nick, Coin;  UI/Game/GameBegin/Jiabei: Label
 *   UI/Game/Chat                Btn, NoChat
 */
using UnityEngine;

public static partial class GameStart
{
    static partial void BuildFrames()
    {
        if (Find("UI") == null) Add(null, "UI");
        GameObject frames = Find("UI/Frames") != null ? Find("UI/Frames").gameObject : Add("UI", "Frames");
        frames.AddComponent<UIManage>();

        UIFrmTips tips = Add<UIFrmTips>("UI/Frames", "Tips");
        Set(tips, "txtMsg", TableLabel("UI/Frames/Tips", "txt", 0, 0, ""));
        Set(tips, "objWait", TableSprite("UI/Frames/Tips", "wait", 0, 40, "wait").gameObject);
        tips.gameObject.SetActive(false);

        UIFrmGirlTips girl = Add<UIFrmGirlTips>("UI/Frames", "GirlTips");
        Set(girl, "txtMsg", TableLabel("UI/Frames/GirlTips", "txt", 0, 40, ""));
        Set(girl, "btnOne", TableLabel("UI/Frames/GirlTips", "btnOne", 0, -60, "确定").gameObject);
        Set(girl, "btnOk", TableLabel("UI/Frames/GirlTips", "btnOk", -80, -60, "确定").gameObject);
        Set(girl, "btnCancel", TableLabel("UI/Frames/GirlTips", "btnCancel", 80, -60, "取消").gameObject);
        girl.gameObject.SetActive(false);

        // 四个座位的玩家信息与开局卡片
        uiUserinfo info = Find("UI/Game/Userinfo").GetComponent<uiUserinfo>();
        GameObject[] users = new GameObject[4];
        UILabel[] nicks = new UILabel[4], coins = new UILabel[4], beis = new UILabel[4];
        GameObject[] readys = new GameObject[4];
        UISprite[] ques = new UISprite[4];
        for (int i = 0; i < 4; i++)
        {
            string user = "UI/Game/Userinfo/User" + i;
            users[i] = Add("UI/Game/Userinfo", "User" + i);
            users[i].transform.localPosition = tableUiSeat[i] * 1.3f;
            nicks[i] = TableLabel(user, "Nick", 0, 15, "");
            coins[i] = TableLabel(user, "Coin", 0, -15, "");
            readys[i] = TableSprite(user, "Ready", 0, 45, "ready").gameObject;
            beis[i] = TableLabel(user, "Bei", 60, 15, "");
            ques[i] = TableSprite(user, "Que", 60, -15, "que0");

            string item = "UI/Game/GameBegin/User" + i;
            uiUserItem card = Find(item).GetComponent<uiUserItem>();
            Set(card, "txtNick", TableLabel(item, "Nick", 0, 15, ""));
            Set(card, "txtCoin", TableLabel(item, "Coin", 0, -15, ""));
        }
        Set(info, "userArr", users);
        Set(info, "nickArr", nicks);
        Set(info, "coinArr", coins);
        Set(info, "readyArr", readys);
        Set(info, "beiArr", beis);
        Set(info, "queArr", ques);
        TableLabel("UI/Game/GameBegin/Jiabei", "Label", 0, 0, "加倍");

        UIFrmGameChat chat = Find("UI/Game/Chat").GetComponent<UIFrmGameChat>();
        chat.transform.localPosition = new Vector3(380, -150, 0);
        Set(chat, "btnChat", TableLabel("UI/Game/Chat", "Btn", 0, 0, "聊天").gameObject);
        Set(chat, "txtNoChat", TableLabel("UI/Game/Chat", "NoChat", -200, 0, ""));

        OperWWW.Room_AdName = new string[] { "false", "false", "false", GameConfig.TableAdName };
    }

    static UILabel FrmLabel(string parent, string name, string text)
    {
        UILabel lb = Add<UILabel>(parent, name);
        lb.text = text;
        return lb;
    }
}
