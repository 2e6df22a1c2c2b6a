using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class RulesTests
{
    // a helper holding the given hand, the missing suit 4 (the 30s)
    static MJHelper Hand(params byte[] pai)
    {
        MJHelper h = new MJHelper();
        h.QueHuase = 4;
        h.AddPai(new List<byte>(pai));
        return h;
    }

    static List<PaiOper> Opers(MJHelper h)
    {
        return h.CurrOper.Select(p => p.Oper).ToList();
    }

    static bool Hu(params byte[] pai)
    {
        MJHelper h = Hand(pai);
        h.CheckhuOper(pai[0]);
        return Opers(h).Contains(PaiOper.OPER_HU);
    }

    [Fact]
    public void WinningShapes()
    {
        // four sets and a pair
        Assert.True(Hu(21, 22, 23, 24, 25, 26, 27, 27, 27, 32, 33, 34, 39, 39));
        // seven pairs, a quad counting as two
        Assert.True(Hu(21, 21, 23, 23, 25, 25, 25, 25, 32, 32, 36, 36, 39, 39));
        // a run across suits (28 29 31) is no set
        Assert.False(Hu(21, 22, 23, 24, 25, 26, 28, 29, 31, 32, 33, 34, 39, 39));
        // a missing-suit tile blocks the win: same shape with 43 44 45 instead of 32 33 34
        Assert.False(Hu(21, 22, 23, 24, 25, 26, 27, 27, 27, 43, 44, 45, 39, 39));
        // with the 20s missing the first hand does not win either
        MJHelper h = Hand(21, 22, 23, 24, 25, 26, 27, 27, 27, 32, 33, 34, 39, 39);
        h.QueHuase = 3;
        h.CheckhuOper(21);
        Assert.Empty(h.CurrOper);
    }

    [Fact]
    public void TingMaps()
    {
        // 21..29, 32 33, 35 35 and the drawn 41 of the missing suit: only discarding 41 waits, on 31 and 34
        MJHelper h = Hand(21, 22, 23, 24, 25, 26, 27, 28, 29, 32, 33, 35, 35, 41);
        h.CheckOperZimo(41, 50);
        PlayerOper ting = h.CurrOper.Single(p => p.Oper == PaiOper.OPER_TING);
        Assert.Equal(new byte[] { 41 }, ting.tingPaiDic.Keys.ToArray());
        Assert.Equal(new byte[] { 31, 34 }, ting.tingPaiDic[41].ToArray());
        // 28 29 waits on 27 only, never on 30 or 31 of the next suit
        h = Hand(21, 21, 21, 22, 23, 24, 32, 32, 32, 36, 37, 38, 28, 29);
        h.CheckOperZimo(29, 50);
        ting = h.CurrOper.Single(p => p.Oper == PaiOper.OPER_TING);
        Assert.Equal(new byte[] { 27 }, ting.tingPaiDic[21].ToArray());
        Assert.DoesNotContain(ting.tingPaiDic.Values, w => w.Contains(30) || w.Contains(31));
    }

    [Fact]
    public void KongConditions()
    {
        // four in hand: an gang, but not on the last tile, nor of the missing suit
        MJHelper h = Hand(22, 22, 22, 22, 24, 25, 26, 31, 32, 33, 45, 45, 45);
        h.AddPai(PaiOper.OPER_FAPAI, 45);
        h.CheckOperZimo(45, 10);
        Assert.Equal(new[] { new { o = PaiOper.OPER_AGANG, p = (byte)22 } },
            h.CurrOper.Where(p => p.Oper != PaiOper.OPER_TING).Select(p => new { o = p.Oper, p = p.Pai }));
        h.CheckOperZimo(45, 0);
        Assert.DoesNotContain(PaiOper.OPER_AGANG, Opers(h));
        // a peng and its fourth tile (drawn or held): bu gang; after the own peng no hu is asked
        h = Hand(24, 24, 27, 31, 32, 33, 34, 35, 36, 37, 37, 38, 39);
        h.Oper(2, PaiOper.OPER_CHUPAI, 24, 0);
        h.Oper(0, PaiOper.OPER_PENG, 24, 0);
        h.Oper(0, PaiOper.OPER_CHUPAI, 27, 0);
        h.AddPai(PaiOper.OPER_FAPAI, 24);
        h.CheckOperZimo(24, 5);
        Assert.Contains(PaiOper.OPER_BGANG, Opers(h));
        h.CheckOperNoHu(5);
        Assert.Contains(PaiOper.OPER_BGANG, Opers(h));
        Assert.DoesNotContain(PaiOper.OPER_HU, Opers(h));
        // after the own win: a kong only when the winning tiles stay the same
        h = Hand(31, 31, 31, 23, 24, 25, 32, 33, 34, 36, 37, 38, 27);
        h.AddPai(PaiOper.OPER_FAPAI, 31);
        h.CheckhuOper(31);
        h.CheckHuGang(31, new List<byte> { 27 });
        Assert.Equal(new[] { PaiOper.OPER_AGANG }, Opers(h));
        h = Hand(31, 31, 31, 32, 33, 23, 24, 25, 26, 27, 28, 36, 36);
        h.AddPai(PaiOper.OPER_FAPAI, 31);
        h.CheckhuOper(31);
        h.CheckHuGang(31, new List<byte> { 34 });
        Assert.DoesNotContain(PaiOper.OPER_AGANG, Opers(h));
    }

    [Fact]
    public void DeskNoShow()
    {
        MJHelper h = Hand(25, 25, 26, 28);
        h.Oper(1, PaiOper.OPER_CHUPAI, 25, 0);      // a discard
        Assert.Equal(1, h.GetDeskNoShow(25));
        h.Oper(3, PaiOper.OPER_CHUPAI, 27, 0);
        h.Oper(2, PaiOper.OPER_PENG, 27, 0);        // two more from the claimer's hand
        Assert.Equal(1, h.GetDeskNoShow(27));
        h.Oper(1, PaiOper.OPER_AGANG, 29, 0);       // another's concealed kong shows one
        Assert.Equal(3, h.GetDeskNoShow(29));
        h.Oper(0, PaiOper.OPER_CHUPAI, 26, 0);      // the own discard moves from hand to table
        Assert.Equal(3, h.GetDeskNoShow(26));
        h.Oper(2, PaiOper.OPER_HU, 28, 4);          // another's self-drawn win shows its tile
        Assert.Equal(2, h.GetDeskNoShow(28));
    }
}
