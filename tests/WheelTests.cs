/*
 * Checks the wheel betting frame ZPXiaZhuFrm, the leaderboard and the drag box in a freshly loaded
 * scene whose first player holds 1,000,000 coins. Load steps one frame and clears errors, so each
 * fact's Assert.Empty covers only its own calls. T reads a label under Wheel/XiaZhu. Tipped looks
 * for a message in the UI dump and then lets the tip's time run out, so the next tip starts clean.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class WheelTests
{
    static ZPXiaZhuFrm Load()
    {
        Scene.Load();
        // The coins are set before the first step, so the frame reads them from the start.
        Desk.Players[0].m_Coin0 = 1000000;
        Engine.Step(0.02f);
        Engine.Errors.Clear();
        return GameStart.Find("Wheel/XiaZhu").GetComponent<ZPXiaZhuFrm>();
    }

    // a label's text under Wheel/XiaZhu
    static string T(string name) { return GameStart.Find("Wheel/XiaZhu/" + name).GetComponent<UILabel>().text; }

    // the tip frame shows msg; then its three seconds pass
    static bool Tipped(string msg)
    {
        // The dump is read before stepping; four seconds outlast the three-second tip.
        bool shown = Engine.Dump("Scene/UI").Contains(msg);
        Engine.Step(4f);
        return shown;
    }

    [Fact]
    public void CountdownShowsTimerThenWaitAndRaisesEachValue()
    {
        ZPXiaZhuFrm frm = Load();
        List<int> got = new List<int>();
        frm.eventTimeOver += v => got.Add(v);
        frm.Setlbtimereduce(10, 5, 1000000, 500000);
        List<string> shown = new List<string>();
        List<Color> colors = new List<Color>();
        for (int i = 0; i < 34; i++)
        {
            // Sampled every second (every second 0.5 s step), so the ten bet seconds, then the
            // five wait seconds, each show once.
            if (i % 2 == 0) shown.Add(T("Timer") + "|" + T("Tip"));
            colors.Add(GameStart.Find("Wheel/XiaZhu/Light0").GetComponent<UISprite>().color);
            Engine.Step(0.5f);
        }
        Assert.Equal(new[] { "10|", "9|", "8|", "7|", "6|", "5|", "4|", "3|", "2|", "1|", "0|等待开奖 5",
            "0|等待开奖 4", "0|等待开奖 3", "0|等待开奖 2", "0|等待开奖 1", "0|等待开奖 0" }, shown.GetRange(0, 16));
        // Raised once a second, counting on below zero through the wait: 9 down to 0, then -1 to
        // -6.
        Assert.Equal(new[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, -1, -2, -3, -4, -5, -6 }, got);
        // a new colour each half second, a round in two; the groups differ
        Assert.NotEqual(colors[0], colors[1]);
        // Four half-second steps bring the first light's colour round again.
        Assert.Equal(colors[0], colors[4]);
        Assert.NotEqual(colors[33], GameStart.Find("Wheel/XiaZhu/Light4").GetComponent<UISprite>().color);
    }

    [Fact]
    public void BetsCountUpClearLockAndPool()
    {
        ZPXiaZhuFrm frm = Load();
        frm.Setlbtimereduce(10, 5, 1000000, 500000);
        frm.SetEdu(5);
        frm.XiazhuCount2();
        frm.XiazhuCount2();
        frm.XiazhuCount6();
        // Two bets on 2 and one on 6 at 5万 each make 15万, and 1,000,000 less 150,000 leaves
        // 850000.
        Assert.Equal("2|下注总额 5万 X 3 = 15万|850000", T("Bet2") + "|" + T("Total") + "|" + T("MyInfo/Money"));
        Assert.Equal(new Color(0, 1, 0), GameStart.Find("Wheel/XiaZhu/Bet2").GetComponent<UILabel>().color);
        frm.XiaZhuClear();
        Assert.Equal(Color.white, GameStart.Find("Wheel/XiaZhu/Bet2").GetComponent<UILabel>().color);
        // While locked a bet changes nothing, and the Stop object is present.
        frm.SetLock(true);
        frm.XiazhuCount0();
        Assert.Equal("0|0", T("Bet2") + "|" + T("Bet0"));
        Assert.NotNull(GameObject.Find("Scene/Wheel/XiaZhu/Stop"));
        frm.init();
        frm.XiazhuCount0();
        frm.Setlballcoin(123456);
        // The pool of 123456 is shown divided by 10,000 as 12.3456万.
        Assert.Equal("1|奖池：12.3456万", T("Bet0") + "|" + T("Pool"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BetChecksCapBeforeBalanceAmountAgainstTotalRepeatAgainstOldRound()
    {
        ZPXiaZhuFrm frm = Load();
        UIGameZP zp = frm.myUiGameZp;
        // the cap before the balance
        frm.SetValues(100000, 100000);
        frm.SetEdu(5);
        for (int i = 0; i < 3; i++) frm.XiazhuCount0();
        Assert.Equal(2, zp.XiaZhuZongCount);
        Assert.True(Tipped("您的投注值已封顶"));
        frm.SetValues(100000, 1000000);
        frm.XiazhuCount1();
        Assert.Equal(2, zp.XiaZhuZongCount);
        Assert.True(Tipped("您的金币余额不足"));
        // the amount against the current total: 2 x 10万 > cap
        frm.SetValues(1000000, 150000);
        frm.SetEdu(10);
        // Two bets at 10万 would make 20万, over the 15万 cap, so the amount stays at 5.
        Assert.Equal(5, zp.XiazhuEdu);
        Assert.True(Tipped("您的投注值已封顶"));
        frm.SetEdu(1);
        // With an amount of 1 the two bets re-price to 1万 X 2 = 2万.
        Assert.Equal("下注总额 1万 X 2 = 2万", T("Total"));
        // under 100k gold the cap tells so
        Desk.Players[0].m_Coin0 = 99999;
        frm.SetEdu(10);
        Assert.True(Tipped("您的金币少于10万，不能下注"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RepeatBetsTheLastRoundOnceItsCountdownEnds()
    {
        ZPXiaZhuFrm frm = Load();
        frm.Setlbtimereduce(10, 5, 1000000, 1000000);
        frm.SetEdu(5);
        for (int i = 0; i < 5; i++) frm.XiazhuCount1();
        frm.XiazhuCount6();
        // Sixteen seconds pass the round's 10 s bets and 5 s wait, ending it.
        Scene.Step(16f, 10);
        // round 2: its own bets, then repeat against the balance
        frm.Setlbtimereduce(10, 5, 290000, 1000000);
        frm.SetEdu(1);
        frm.XiazhuCount0();
        frm.XiaZhuRepeat();
        // Repeating needs five bets on 1 and one on 6 at 5万, 30万, more than the 29万 balance, so
        // nothing is placed.
        Assert.Equal("0", T("Bet1"));
        Assert.True(Tipped("您的金币余额不足"));
        frm.SetValues(300000, 1000000);
        frm.XiaZhuRepeat();
        // A repeat replaces this round's bet on 0 with the old round's bets and amount, using the
        // whole 30万 balance.
        Assert.Equal("0|5|1|下注总额 5万 X 6 = 30万|0", T("Bet0") + "|" + T("Bet1") + "|" + T("Bet6") + "|" + T("Total") + "|" + T("MyInfo/Money"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LeaderboardFillsFiveRows()
    {
        Load();
        GameStart.Find("Wheel/PaiHang").GetComponent<ZPpaihangbangFrm>().Setpaihangb(
            new[] { "a", "b", "c", "d", "e" }, new[] { "5", "4", "3", "2", "1" });
        // Each row shows rank and name, then the score, each in its own colour tag.
        Assert.Equal("[63B7AB]1 a[-]\n    [C2F3EC]5[-]", GameStart.Find("Wheel/PaiHang/Row0").GetComponent<UILabel>().text);
        Assert.Equal("[63B7AB]5 e[-]\n    [C2F3EC]1[-]", GameStart.Find("Wheel/PaiHang/Row4").GetComponent<UILabel>().text);
    }

    [Fact]
    public void DragBoxStaysInRangeAndResizes()
    {
        Load();
        Transform box = GameStart.Find("Wheel/DragBox");
        box.localPosition = new Vector3(1000, -1000, 0);
        Engine.Step(0.02f);
        // The box is pulled back inside its range, to (280, -200).
        Assert.Equal(new Vector3(280, -200, 0), box.localPosition);
        GameStart.Find("Wheel/DragScale").GetComponent<UIScrollBar>().value = 1;
        Engine.Step(0.02f);
        // At the scroll bar's full value the box widens to 480 and moves to (80, 0).
        Assert.Equal(new Vector3(80, 0, 0), box.localPosition);
        Assert.Equal(480, box.GetComponent<UISprite>().width);
    }
}
