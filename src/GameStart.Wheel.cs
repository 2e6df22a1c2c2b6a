/*
 * The start's prize-wheel part: the betting panel (seven bet labels, twelve lights, the timer, tip,
 * total, pool and amount labels, the stop/wait/go marks, the amount buttons and the balance), the
 * leaderboard with five rows, and the drag box with its scale bar. Under Scene/Wheel, outside any
 * panel, so a drag moves the box itself.
 */
using UnityEngine;

public static partial class GameStart
{
    static partial void BuildWheel()
    {
        Add(null, "Wheel");
        UIGameZP zp = Add<UIGameZP>("Wheel", "XiaZhu");
        ZPXiaZhuFrm frm = zp.gameObject.AddComponent<ZPXiaZhuFrm>();
        frm.myUiGameZp = zp;
        Set(frm, "lbxiazhu", WheelLabel("Wheel/XiaZhu", "Total", 0, -180, ""));
        Set(frm, "lballcoin", WheelLabel("Wheel/XiaZhu", "Pool", 0, 200, ""));
        Set(frm, "lbtimereduce", WheelLabel("Wheel/XiaZhu", "Timer", 0, 150, ""));
        Set(frm, "lbedu", WheelLabel("Wheel/XiaZhu", "Edu", 250, -180, "额度\n1万"));
        frm.lbTip = WheelLabel("Wheel/XiaZhu", "Tip", 0, 120, "");
        UILabel[] bets = new UILabel[7];
        for (int i = 0; i < 7; i++)
            bets[i] = WheelLabel("Wheel/XiaZhu", "Bet" + i, -240 + i * 80, -120, "0");
        Set(frm, "lbxiazhuC", bets);
        UISprite[] lights = new UISprite[12];
        for (int i = 0; i < 12; i++)
        {
            lights[i] = Add<UISprite>("Wheel/XiaZhu", "Light" + i);
            lights[i].spriteName = "zp_light";
            lights[i].transform.localPosition = new Vector3(-275 + i * 50, 240, 0);
        }
        Set(frm, "spLights", lights);
        Set(frm, "lbStop", WheelMark("Stop", "zp_stop"));
        Set(frm, "lbWait", WheelMark("Wait", "zp_wait"));
        Set(frm, "lbGo", WheelMark("Go", "zp_go"));

        // 额度按钮 1, 5, 10 万, 1万 marked
        ZPEduFrm edu = Add<ZPEduFrm>("Wheel/XiaZhu", "EduFrm");
        edu.transform.localPosition = new Vector3(250, -120, 0);
        GameObject[] marks = new GameObject[3];
        int[] edus = { 1, 5, 10 };
        for (int i = 0; i < 3; i++)
        {
            WheelLabel("Wheel/XiaZhu/EduFrm", "Edu" + edus[i], 0, -40 * i, edus[i] + "万");
            marks[i] = Add<UISprite>("Wheel/XiaZhu/EduFrm/Edu" + edus[i], "Mark").gameObject;
            marks[i].GetComponent<UISprite>().spriteName = "zp_edu_on";
            marks[i].SetActive(i == 0);
        }
        Set(edu, "myXiaZhuFrm", frm);
        Set(edu, "marks", marks);
        Set(frm, "myEduFrm", edu);
        UIZPMyInfo info = Add<UIZPMyInfo>("Wheel/XiaZhu", "MyInfo");
        info.transform.localPosition = new Vector3(-250, -180, 0);
        Set(info, "lbMoney", WheelLabel("Wheel/XiaZhu/MyInfo", "Money", 0, 0, ""));
        Set(frm, "myInfo", info);

        // 排行榜
        ZPpaihangbangFrm phb = Add<ZPpaihangbangFrm>("Wheel", "PaiHang");
        phb.transform.localPosition = new Vector3(360, 100, 0);
        UILabel[] rows = new UILabel[5];
        for (int i = 0; i < 5; i++)
            rows[i] = WheelLabel("Wheel/PaiHang", "Row" + i, 0, -50 * i, "");
        Set(phb, "lbpaihangbangs", rows);

        // 可拖动缩放的框, 80 x 80, the scale bar at 0
        GameObject box = Add("Wheel", "DragBox");
        box.AddComponent<BoxCollider>().size = new Vector3(80, 80, 0);
        UISprite sp = box.AddComponent<UISprite>();
        sp.spriteName = "drag_box";
        sp.width = 80;
        sp.height = 80;
        UIScrollBar scb = Add<UIScrollBar>("Wheel", "DragScale");
        scb.value = 0;
        DragRange range = box.AddComponent<DragRange>();
        Set(range, "scb", scb);
        scb.onChange.Add(new EventDelegate(range.sm_ScaleVal));
    }

    static UILabel WheelLabel(string parent, string name, float x, float y, string text)
    {
        UILabel lb = Add<UILabel>(parent, name);
        lb.transform.localPosition = new Vector3(x, y, 0);
        lb.text = text;
        return lb;
    }

    // 下注面板上的标记, 开始时隐藏
    static GameObject WheelMark(string name, string sprite)
    {
        UISprite sp = Add<UISprite>("Wheel/XiaZhu", name);
        sp.spriteName = sprite;
        sp.gameObject.SetActive(false);
        return sp.gameObject;
    }
}
