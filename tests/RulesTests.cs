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

    [Fact]
    public void OwnDrawOffersKongHuAndTing()
    {
        using (NetPeer peer = Table(22, 22, 22, 24, 25, 26, 31, 32, 33, 34, 35, 38, 38))
        {
            peer.Send(4, 20, (byte)0, 0, (byte)22, 50);
            Scene.Step(0.5f);
            Assert.Equal("oper_agang pai_22 oper_guo oper_ting", Shown(Bar, "sprite "));
            // ting: hovering 22 shows its waits 33 (one in hand) and 36 with the unseen counts
            uiGameOper.Self.sm_Ting_click();
            GameRun.Self.playerHandsPai.FindPai(22, 0).SendMessage("OnHover", true);
            Assert.Equal("pai_33 \"3\" pai_36 \"4\"", Shown(Bar + "Ting", "sprite ", "label "));
            Claim(peer, PaiOper.OPER_AGANG, 22);
            Assert.Equal("pai_back pai_back pai_back pai_22", Shown("Scene/Table/Melds/0", "texture "));
            Assert.Null(GameRun.Self.playerHandsPai.FindPai(22, 0));
            // the replacement tile wins
            peer.Send(4, 20, (byte)0, (int)PaiOper.OPER_AGANG, (byte)36, 49);
            Scene.Step(1f);
            Assert.Equal("oper_hu pai_36 oper_guo oper_ting", Shown(Bar, "sprite "));
            uiGameOper.Self.sm_Oper_click(0);
            Assert.Equal(Oper(PaiOper.OPER_HU, 36), peer.Recv());
            // the next hand's pung in the kong's place shows its faces
            peer.Send(4, 10, Deal(22, 22, 23, 24, 25, 26, 31, 32, 33, 34, 35, 38, 38));
            Scene.Step(14f);
            Discard(peer, 2, 22);
            peer.Send(4, 21, (byte)0, (byte)PaiOper.OPER_PENG, (byte)22, (byte)0);
            Scene.Step(0.5f);
            Assert.Equal("pai_22 pai_22 pai_22", Shown("Scene/Table/Melds/0", "texture "));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void ClaimsOnOthersTiles()
    {
        using (NetPeer peer = Table(23, 23, 26, 27, 28, 31, 32, 33, 37, 38, 41, 41, 41))
        {
            Draw(peer, 39, 41);
            Discard(peer, 1, 41);
            Assert.Equal("", Shown(Bar, "sprite "));                  // the missing suit: no peng
            Discard(peer, 1, 23);
            Assert.Equal("oper_peng pai_23 oper_guo", Shown(Bar, "sprite ")); // no hu with 41 41
            Scene.Step(8f);
            Assert.Equal(Oper(PaiOper.OPER_GUO, 0), peer.Recv());      // the countdown passes
            Discard(peer, 2, 23);
            Claim(peer, PaiOper.OPER_PENG, 23);
            Assert.Equal("pai_23 pai_23 pai_23", Shown("Scene/Table/Melds/0", "texture "));
            Assert.Null(GameRun.Self.playerHandsPai.FindPai(23, 0));
            Assert.Equal("", Shown("Scene/Table/Discards/2", "texture "));
            Click(peer, 41);
            Draw(peer, 39, 41);
            // waiting on 36 and 39: a 39 offers hu and peng; pass
            Discard(peer, 3, 39);
            Assert.Equal("oper_hu pai_39 oper_peng pai_39 oper_guo oper_ting", Shown(Bar, "sprite "));
            uiGameOper.Self.sm_Guo_click();
            Assert.Equal(Oper(PaiOper.OPER_GUO, 0), peer.Recv());
            // another's bu gang on 36: rob the kong
            peer.Send(4, 21, (byte)1, (byte)PaiOper.OPER_PENG, (byte)36, (byte)3);
            peer.Send(4, 21, (byte)1, (byte)PaiOper.OPER_BGANG, (byte)36, (byte)0);
            Scene.Step(0.5f);
            Assert.Equal("oper_hu pai_36 oper_guo oper_ting", Shown(Bar, "sprite "));
            uiGameOper.Self.sm_Oper_click(0);
            Assert.Equal(Oper(PaiOper.OPER_HU, 36), peer.Recv());
            Assert.Empty(Engine.Errors);
        }
    }

    // a table in play: the own site 0 dealt 13 tiles (site 1 deals), the missing suit the 40s
    static NetPeer Table(params byte[] hand)
    {
        NetPeer peer = new NetPeer();
        peer.EnterRoom();
        peer.SendDesk(0, 0);
        peer.Send(4, 10, Deal(hand));
        Scene.Step(14f);
        Assert.Equal("4 10 00", peer.Recv());
        peer.Send(4, 15, (byte)0, (byte)3);
        return peer;
    }

    // a 4_10 dealing the own site 0 the hand (site 1 deals)
    static object[] Deal(params byte[] hand)
    {
        List<object> deal = new List<object> { (byte)0, (byte)1, (byte)3, (byte)4, (byte)2, (byte)5, (byte)0, (byte)hand.Length };
        deal.AddRange(hand.Select(b => (object)b));
        return deal.ToArray();
    }

    const string Bar = "Scene/UI/Game/GameOper/";

    // what the screen shows under a path: the sprite, texture or label of each visible object
    static string Shown(string path, params string[] kinds)
    {
        List<string> ret = new List<string>();
        foreach (string l in Engine.Dump(path).Split('\n'))
            foreach (string k in kinds)
                if (l.Contains(k)) ret.Add(l.Substring(l.IndexOf(k) + k.Length));
        return string.Join(" ", ret);
    }

    // the bar's first option chosen, its 4_21 sent and echoed
    static void Claim(NetPeer peer, PaiOper oper, byte val)
    {
        uiGameOper.Self.sm_Oper_click(0);
        Assert.Equal(Oper(oper, val), peer.Recv());
        peer.Send(4, 21, (byte)0, (byte)oper, val, (byte)0);
        Scene.Step(0.5f);
    }

    // the own tile tapped, its 4_21 sent and echoed
    static void Click(NetPeer peer, byte val)
    {
        GameRun.Self.playerHandsPai.FindPai(val, 0).SendMessage("OnClick");
        Assert.Equal(Oper(PaiOper.OPER_CHUPAI, val), peer.Recv());
        peer.Send(4, 21, (byte)0, (byte)PaiOper.OPER_CHUPAI, val, (byte)0);
    }

    static void Draw(NetPeer peer, byte val, byte discard)
    {
        peer.Send(4, 20, (byte)0, 0, val, 40);
        Scene.Step(0.5f);
        Click(peer, discard);
    }

    static void Discard(NetPeer peer, byte site, byte val)
    {
        peer.Send(4, 21, site, (byte)PaiOper.OPER_CHUPAI, val, (byte)0);
        Scene.Step(0.5f);
    }

    static string Oper(PaiOper oper, byte pai)
    {
        return "4 21 " + NetPeer.Hex(new byte[] { 0, (byte)oper, pai, 0 });
    }
}
