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
        Assert.True(Hu(11, 12, 13, 14, 15, 16, 17, 17, 17, 22, 23, 24, 29, 29));
        // seven pairs, a quad counting as two
        Assert.True(Hu(11, 11, 13, 13, 15, 15, 15, 15, 22, 22, 26, 26, 29, 29));
        // a run across suits (18 19 21) is no set
        Assert.False(Hu(11, 12, 13, 14, 15, 16, 18, 19, 21, 22, 23, 24, 29, 29));
        // a missing-suit tile blocks the win: same shape with 33 34 35 instead of 22 23 24
        Assert.False(Hu(11, 12, 13, 14, 15, 16, 17, 17, 17, 33, 34, 35, 29, 29));
        // with the 20s missing the first hand does not win either
        MJHelper h = Hand(11, 12, 13, 14, 15, 16, 17, 17, 17, 22, 23, 24, 29, 29);
        h.QueHuase = 3;
        h.CheckhuOper(11);
        Assert.Empty(h.CurrOper);
    }

    [Fact]
    public void TingMaps()
    {
        // 11..19, 22 23, 25 25 and the drawn 31 of the missing suit: only discarding 31 waits, on 21 and 24
        MJHelper h = Hand(11, 12, 13, 14, 15, 16, 17, 18, 19, 22, 23, 25, 25, 31);
        h.CheckOperZimo(31, 50);
        PlayerOper ting = h.CurrOper.Single(p => p.Oper == PaiOper.OPER_TING);
        Assert.Equal(new byte[] { 31 }, ting.tingPaiDic.Keys.ToArray());
        Assert.Equal(new byte[] { 21, 24 }, ting.tingPaiDic[31].ToArray());
        // 18 19 waits on 17 only, never on 20 or 21 of the next suit
        h = Hand(11, 11, 11, 12, 13, 14, 22, 22, 22, 26, 27, 28, 18, 19);
        h.CheckOperZimo(19, 50);
        ting = h.CurrOper.Single(p => p.Oper == PaiOper.OPER_TING);
        Assert.Equal(new byte[] { 17 }, ting.tingPaiDic[11].ToArray());
        Assert.DoesNotContain(ting.tingPaiDic.Values, w => w.Contains(20) || w.Contains(21));
    }

    [Fact]
    public void KongConditions()
    {
        // four in hand: an gang, but not on the last tile, nor of the missing suit
        MJHelper h = Hand(12, 12, 12, 12, 14, 15, 16, 21, 22, 23, 35, 35, 35);
        h.AddPai(PaiOper.OPER_FAPAI, 35);
        h.CheckOperZimo(35, 10);
        Assert.Equal(new[] { new { o = PaiOper.OPER_AGANG, p = (byte)12 } },
            h.CurrOper.Where(p => p.Oper != PaiOper.OPER_TING).Select(p => new { o = p.Oper, p = p.Pai }));
        h.CheckOperZimo(35, 0);
        Assert.DoesNotContain(PaiOper.OPER_AGANG, Opers(h));
        // a peng and its fourth tile (drawn or held): bu gang; after the own peng no hu is asked
        h = Hand(14, 14, 17, 21, 22, 23, 24, 25, 26, 27, 27, 28, 29);
        h.Oper(2, PaiOper.OPER_CHUPAI, 14, 0);
        h.Oper(0, PaiOper.OPER_PENG, 14, 0);
        h.Oper(0, PaiOper.OPER_CHUPAI, 17, 0);
        h.AddPai(PaiOper.OPER_FAPAI, 14);
        h.CheckOperZimo(14, 5);
        Assert.Contains(PaiOper.OPER_BGANG, Opers(h));
        h.CheckOperNoHu(5);
        Assert.Contains(PaiOper.OPER_BGANG, Opers(h));
        Assert.DoesNotContain(PaiOper.OPER_HU, Opers(h));
        // after the own win: a kong only when the winning tiles stay the same
        h = Hand(21, 21, 21, 13, 14, 15, 22, 23, 24, 26, 27, 28, 17);
        h.AddPai(PaiOper.OPER_FAPAI, 21);
        h.CheckhuOper(21);
        h.CheckHuGang(21, new List<byte> { 17 });
        Assert.Equal(new[] { PaiOper.OPER_AGANG }, Opers(h));
        h = Hand(21, 21, 21, 22, 23, 13, 14, 15, 16, 17, 18, 26, 26);
        h.AddPai(PaiOper.OPER_FAPAI, 21);
        h.CheckhuOper(21);
        h.CheckHuGang(21, new List<byte> { 24 });
        Assert.DoesNotContain(PaiOper.OPER_AGANG, Opers(h));
    }

    [Fact]
    public void DeskNoShow()
    {
        MJHelper h = Hand(15, 15, 16, 18);
        h.Oper(1, PaiOper.OPER_CHUPAI, 15, 0);      // a discard
        Assert.Equal(1, h.GetDeskNoShow(15));
        h.Oper(3, PaiOper.OPER_CHUPAI, 17, 0);
        h.Oper(2, PaiOper.OPER_PENG, 17, 0);        // two more from the claimer's hand
        Assert.Equal(1, h.GetDeskNoShow(17));
        h.Oper(1, PaiOper.OPER_AGANG, 19, 0);       // another's concealed kong shows one
        Assert.Equal(3, h.GetDeskNoShow(19));
        h.Oper(0, PaiOper.OPER_CHUPAI, 16, 0);      // the own discard moves from hand to table
        Assert.Equal(3, h.GetDeskNoShow(16));
        h.Oper(2, PaiOper.OPER_HU, 18, 4);          // another's self-drawn win shows its tile
        Assert.Equal(2, h.GetDeskNoShow(18));
    }
}
