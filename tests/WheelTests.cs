using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class WheelTests
{
    static ZPXiaZhuFrm Load()
    {
        Scene.Load();
        Engine.Step(0.02f);
        Engine.Errors.Clear();
        return GameStart.Find("Wheel/XiaZhu").GetComponent<ZPXiaZhuFrm>();
    }

    static string Text(string path)
    {
        return GameStart.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void CountdownShowsTimerThenWaitAndRaisesEachValue()
    {
        ZPXiaZhuFrm frm = Load();
        List<int> got = new List<int>();
        frm.eventTimeOver += v => got.Add(v);
        frm.Setlbtimereduce(10, 5, 1000000, 500000);
        List<string> timer = new List<string>(), tip = new List<string>();
        UISprite light = GameStart.Find("Wheel/XiaZhu/Light0").GetComponent<UISprite>();
        List<Color> colors = new List<Color>();
        for (int i = 0; i < 34; i++)
        {
            if (i % 2 == 0)
            {
                timer.Add(Text("Wheel/XiaZhu/Timer"));
                tip.Add(Text("Wheel/XiaZhu/Tip"));
            }
            colors.Add(light.color);
            Engine.Step(0.5f);
        }
        Assert.Equal(new[] { "10", "9", "8", "7", "6", "5", "4", "3", "2", "1", "0" }, timer.GetRange(0, 11));
        Assert.Equal("等待开奖 5", tip[10]);
        Assert.Equal("等待开奖 0", tip[15]);
        Assert.Equal(new[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, -1, -2, -3, -4, -5, -6 }, got);
        // 灯每半秒换色, 两秒一轮; 三组颜色不同
        Assert.NotEqual(colors[0], colors[1]);
        Assert.Equal(colors[0], colors[4]);
        Assert.NotEqual(light.color, GameStart.Find("Wheel/XiaZhu/Light4").GetComponent<UISprite>().color);
    }

    [Fact]
    public void BetsCountUpWithinCapAndBalance()
    {
        ZPXiaZhuFrm frm = Load();
        frm.Setlbtimereduce(10, 5, 1000000, 500000);
        frm.SetEdu(5);
        frm.XiazhuCount2();
        frm.XiazhuCount2();
        frm.XiazhuCount6();
        Assert.Equal("2", Text("Wheel/XiaZhu/Bet2"));
        Assert.Equal(new Color(0, 1, 0), GameStart.Find("Wheel/XiaZhu/Bet2").GetComponent<UILabel>().color);
        Assert.Equal("下注总额 5万 X 3 = 15万", Text("Wheel/XiaZhu/Total"));
        Assert.Equal("850000", Text("Wheel/XiaZhu/MyInfo/Money"));
        frm.XiaZhuClear();
        Assert.Equal("0", Text("Wheel/XiaZhu/Bet2"));
        Assert.Equal(Color.white, GameStart.Find("Wheel/XiaZhu/Bet2").GetComponent<UILabel>().color);
        frm.SetLock(true);
        frm.XiazhuCount0();
        Assert.Equal("0", Text("Wheel/XiaZhu/Bet0"));
        Assert.NotNull(GameObject.Find("Scene/Wheel/XiaZhu/Stop"));
        frm.init();
        frm.XiazhuCount0();
        Assert.Equal("1", Text("Wheel/XiaZhu/Bet0"));
        frm.Setlballcoin(123456);
        Assert.Equal("奖池：12.3456万", Text("Wheel/XiaZhu/Pool"));
        Assert.Empty(Engine.Errors);
    }

    // 提示框显示的文字; 走过提示的三秒
    static bool Tipped(string msg)
    {
        bool shown = Engine.Dump("Scene/UI").Contains(msg);
        Engine.Step(4f);
        return shown;
    }

    [Fact]
    public void BetChecksCapBeforeBalanceAmountAgainstTotalRepeatAgainstOldRound()
    {
        ZPXiaZhuFrm frm = Load();
        UIGameZP zp = frm.myUiGameZp;
        // 封顶先于余额: 两者都不够时只提示封顶
        frm.SetValues(100000, 100000);
        frm.SetEdu(5);
        frm.XiazhuCount0();
        frm.XiazhuCount0();
        frm.XiazhuCount0();
        Assert.Equal(2, zp.XiaZhuZongCount);
        Assert.True(Tipped("您的投注值已封顶"));
        // 余额不足
        frm.SetValues(100000, 1000000);
        frm.XiazhuCount1();
        Assert.Equal(2, zp.XiaZhuZongCount);
        Assert.True(Tipped("您的金币余额不足"));
        // 额度按当前总注数检查: 2注 x 10万 > 封顶
        frm.SetValues(1000000, 150000);
        frm.SetEdu(10);
        Assert.Equal(5, zp.XiazhuEdu);
        Assert.True(Tipped("您的投注值已封顶"));
        frm.SetEdu(1);
        Assert.Equal(1, zp.XiazhuEdu);
        Assert.Equal("下注总额 1万 X 2 = 2万", Text("Wheel/XiaZhu/Total"));
        zp.top = 0;
        frm.SetEdu(10);
        Assert.True(Tipped("您的金币少于10万，不能下注"));
        // 重复按上一轮: 额度5, 3注 = 15万
        zp.top = 1;
        zp.XiazhuEduOld = 5;
        zp.XiaZhuZongCountOld = 3;
        zp.XiazhuCountsOld = new[] { 0, 2, 0, 0, 0, 0, 1 };
        frm.SetValues(140000, 1000000);
        frm.XiaZhuRepeat();
        Assert.Equal(0, zp.XiaZhuZongCount);
        Assert.Equal("0", Text("Wheel/XiaZhu/Bet1"));
        Assert.True(Tipped("您的金币余额不足"));
        frm.SetValues(150000, 1000000);
        frm.XiaZhuRepeat();
        Assert.Equal(5, zp.XiazhuEdu);
        Assert.Equal("2", Text("Wheel/XiaZhu/Bet1"));
        Assert.Equal("1", Text("Wheel/XiaZhu/Bet6"));
        Assert.Equal("下注总额 5万 X 3 = 15万", Text("Wheel/XiaZhu/Total"));
        Assert.Equal("0", Text("Wheel/XiaZhu/MyInfo/Money"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LeaderboardFillsFiveRows()
    {
        Load();
        GameStart.Find("Wheel/PaiHang").GetComponent<ZPpaihangbangFrm>().Setpaihangb(
            new[] { "a", "b", "c", "d", "e" }, new[] { "50万", "40万", "30万", "20万", "10万" });
        Assert.Equal("[63B7AB]1 a[-]\n    [C2F3EC]50万[-]", Text("Wheel/PaiHang/Row0"));
        Assert.Equal("[63B7AB]5 e[-]\n    [C2F3EC]10万[-]", Text("Wheel/PaiHang/Row4"));
    }

    [Fact]
    public void DragBoxStaysInRangeAndResizes()
    {
        Load();
        Transform box = GameStart.Find("Wheel/DragBox");
        box.localPosition = new Vector3(1000, -1000, 0);
        Engine.Step(0.02f);
        Assert.Equal(new Vector3(280, -200, 0), box.localPosition);
        GameStart.Find("Wheel/DragScale").GetComponent<UIScrollBar>().value = 1;
        box.GetComponent<DragRange>().sm_ScaleVal();
        Engine.Step(0.02f);
        Assert.Equal(new Vector3(80, 0, 0), box.localPosition);
        Assert.Equal(480, box.GetComponent<UISprite>().width);
        Assert.Equal(new Vector3(480, 480, 0), box.GetComponent<BoxCollider>().size);
    }
}
