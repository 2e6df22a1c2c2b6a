using UnityEngine;

public static partial class GameStart
{
    // 金币提示框 UI/Frames/PayOne: UIManage.GetFrm<UIFrmPayOne> finds it under UI/Frames
    static partial void BuildSettle()
    {
        if (Find("UI/Frames") == null) Add("UI", "Frames");
        UIFrmPayOne pay = Add<UIFrmPayOne>("UI/Frames", "PayOne");
        Set(pay, "lbNeed", FrmLabel("UI/Frames/PayOne", "Need", ""));
        Set(pay, "lbHave", FrmLabel("UI/Frames/PayOne", "Have", ""));
        FrmLabel("UI/Frames/PayOne", "Close", "关闭").transform.localPosition = new Vector3(0, -60, 0);
        Find("UI/Frames/PayOne/Have").localPosition = new Vector3(0, -30, 0);
        pay.gameObject.SetActive(false);
    }
}
