using UnityEngine;

public static partial class GameStart
{
    // The frames: UIManage on Scene/UI/Frames serves every UIFrmBase created under it.
    static partial void BuildFrames()
    {
        if (Find("UI") == null) Add(null, "UI");
        GameObject frames = Find("UI/Frames") != null ? Find("UI/Frames").gameObject : Add("UI", "Frames");
        frames.AddComponent<UIManage>();

        UIFrmTips tips = Add<UIFrmTips>("UI/Frames", "Tips");
        Set(tips, "txtMsg", Add<UILabel>("UI/Frames/Tips", "txt"));
        UISprite wait = Add<UISprite>("UI/Frames/Tips", "wait");
        wait.spriteName = "wait";
        Set(tips, "objWait", wait.gameObject);
        tips.gameObject.SetActive(false);

        UIFrmGirlTips girl = Add<UIFrmGirlTips>("UI/Frames", "GirlTips");
        Set(girl, "txtMsg", Add<UILabel>("UI/Frames/GirlTips", "txt"));
        Set(girl, "btnOne", FrmLabel("UI/Frames/GirlTips", "btnOne", "确定").gameObject);
        Set(girl, "btnOk", FrmLabel("UI/Frames/GirlTips", "btnOk", "确定").gameObject);
        Set(girl, "btnCancel", FrmLabel("UI/Frames/GirlTips", "btnCancel", "取消").gameObject);
        girl.gameObject.SetActive(false);

        OperWWW.Room_AdName = new string[] { "false", "false", "false", GameConfig.TableAdName };
    }

    static UILabel FrmLabel(string parent, string name, string text)
    {
        UILabel lb = Add<UILabel>(parent, name);
        lb.text = text;
        return lb;
    }
}
