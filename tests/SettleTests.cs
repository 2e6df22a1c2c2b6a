/*
 * Drives the game scene through a test peer that plays the server, sending numbered messages, and
 * checks what the table and UI then show: a win laid down with its score popups, a reveal of every
 * hand, the settlement rows and pay hint, a rebuilt table after reconnect, and the hand name and
 * fan that GameHuRet derives from flag bits. Seated and then Dealt build the state in order (room
 * list, desk, stakes, deal), stepping frames so each step settles before the next message. Text
 * and Faces read labels and tile textures, and Text returns null for hidden labels, which the
 * tests use to check that rows are gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Win, reveal, settlement, reconnect through the server's messages; the hand's name and fan.
[Collection("scene")]
public class SettleTests
{
    /// <summary>
    /// Operation codes cast to byte so they can sit among the other bytes of a message payload.
    /// </summary>
    const byte C = (byte)PaiOper.OPER_CHUPAI, P = (byte)PaiOper.OPER_PENG, A = (byte)PaiOper.OPER_AGANG, H = (byte)PaiOper.OPER_HU;

    /// <summary>
    /// Boxes each int as a byte, so Send receives byte-typed objects rather than ints.
    /// </summary>
    static object[] Bytes(params int[] b) { return b.Select(x => (object)(byte)x).ToArray(); }

    static object[] Join(params object[] parts)
    {
        // Flattens one level: an object[] part is spliced in and anything else stays one element,
        // so Join((byte)2, Bytes(1, 2), 3L) gives [2, 1, 2, 3L]; a byte[] is not an object[] and
        // would stay one element.
        return parts.SelectMany(p => p is object[] a ? a : new[] { p }).ToArray();
    }

    // own site 0 at a desk in room 1 (limit 1000) of two
    static NetPeer Seated()
    {
        NetPeer peer = new NetPeer();
        peer.EnterRoom();
        // Room 1's limit of 1000 is what the settlement's pay hint later compares the own coins
        // against.
        peer.Send(2, 1, Join((byte)2, 1, 0, (byte)1, 1000L, 2, 0, (byte)1, 5000L));
        peer.SendDesk(0, 0);
        return peer;
    }

    // stakes (base 30, piao 2), then the own deal
    static NetPeer Dealt()
    {
        NetPeer peer = Seated();
        peer.Send(4, 12, 10, 2, 3, 0);
        // Dealing 13 tiles to the own site 0; 12 seconds at the default 50 fps runs 600 frames, so
        // the deal has finished before a test sends its first play.
        peer.Send(4, 10, Join(Bytes(0, 0, 2, 3, 4, 5, 0, 13, 11, 12, 13, 14, 15, 16, 17, 17, 17, 22, 23, 24, 29)));
        Scene.Step(12f);
        return peer;
    }

    static string Next(NetPeer peer, string prefix)
    {
        string m;
        // Skips every message without the prefix, so a test can ignore replies that arrive in
        // between.
        while (!(m = peer.Recv()).StartsWith(prefix)) { }
        return m;
    }

    static string Text(string path)
    {
        Transform t = GameStart.Find(path);
        // A label that is not active in the hierarchy reads as null, so tests assert null for
        // hidden rows.
        return t.gameObject.activeInHierarchy ? t.GetComponent<UILabel>().text : null;
    }

    static string[] Faces(string anchor)
    {
        // Only children that are active themselves count, in child order; each needs an "mj" child
        // holding the tile renderer.
        return GameStart.Find(anchor).Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.Find("mj").GetComponent<Renderer>().material.mainTexture.name).ToArray();
    }

    // seat 1 draws itself a 平胡; popups (fan 1 + gangs + piao 1) x base 10 x wealth 2
    [Fact]
    public void WinLaysTheHandDownAndShowsTheScores()
    {
        using (NetPeer peer = Dealt())
        {
            peer.Send(4, 21, Bytes(1, H, 25, 4));
            // A win lays seat 1's standing tiles flat, turned 90 degrees about X.
            Assert.All(GameStart.Find("Table/Hands/1").Cast<Transform>().Where(t => t.gameObject.activeSelf),
                t => Assert.Equal(Quaternion.Euler(90, 0, 0), t.Find("mj").localRotation));
            // site 2 pays one exposed kong, site 3 one concealed
            peer.Send(4, 48, Join(10, 2, 1, 0, Bytes(0, 0, 0, 0, 1), 0x1L, 0x40000000L, 0L, Bytes(0, 0, 3, 0, 0, 0, 2, 1, 0, 3, 0, 1, 25)));
            Scene.Step(1f);
            string[] rows = { "user0", "user1", "user2", "user3" };
            // Tracing the formula: site 0 pays (1+0+1)x10x2 = 40, the exposed kong adds 1 for site
            // 2's 60, the concealed kong 2 for site 3's 80, and the winner's 180 is their sum.
            Assert.Equal(new[] { "-40", "+180", "-60", "-80" }, rows.Select(u => Text("UI/Game/Suanfen/" + u + "/first/defen")));
            Assert.True(GameStart.Find("UI/Game/Suanfen/user1/first/hu_jiben").gameObject.activeInHierarchy);
            Assert.Equal(new[] { "pai_25" }, Faces("Table/Flowers/1"));
            Scene.Step(1.5f);
            // After 1.5 more seconds the popups hide again, so every score reads null.
            Assert.All(rows, u => Assert.Null(Text("UI/Game/Suanfen/" + u + "/first/defen")));
            Assert.Empty(Engine.Errors);
        }
    }

    // all four seats' hands, the wall left and seat 1's concealed kong
    [Fact]
    public void RevealShowsHandsWallAndConcealedKongs()
    {
        using (NetPeer peer = Dealt())
        {
            peer.Send(4, 21, Bytes(1, A, 0, 0));
            Scene.Step(0.5f);
            // Before the reveal, three of seat 1's concealed-kong tiles lie face down.
            Assert.Equal(3, Faces("Table/Melds/1").Count(f => f == "pai_back"));
            List<object> f = new List<object> { (byte)4, (byte)0, (byte)0 };
            // Seats 1 to 3 each get ten copies of tile 20+site, so site 2 shows ten pai_22.
            for (int site = 1; site < 4; site++) f.AddRange(Bytes(site, 10, 20 + site, 10));
            f.Add((byte)55);
            // 55 wall tiles cycle through 31..39 via 31 + k % 9, so every wall face starts with
            // pai_3.
            f.AddRange(Enumerable.Range(0, 55).Select(k => (object)(byte)(31 + k % 9)));
            f.AddRange(Bytes(4, 0, 0, 1, 1, 27, 2, 0, 3, 0));
            peer.Send(4, 49, f.ToArray());
            Scene.Step(2f);
            Assert.Equal(Enumerable.Repeat("pai_27", 4), Faces("Table/Melds/1"));
            Assert.Equal(10, Faces("Table/Hands/2").Count(x => x == "pai_22"));
            Assert.Equal(55, new[] { 0, 1, 2, 3 }.Sum(w => Faces("Table/Wall/" + w).Count(x => x.StartsWith("pai_3"))));
            // a reveal of fewer seats: site 3's hand and site 1's kong; site 2 keeps its faces and its pung
            peer.Send(4, 21, Bytes(2, P, 25, 0));
            Scene.Step(1f);
            // Captured before the single-seat reveal, to prove that a seat left out keeps its
            // faces.
            string[] west = Faces("Table/Hands/2");   // the pung hid two tiles at random
            peer.Send(4, 49, Join(Bytes(1, 3, 10, 28, 10, 55), Enumerable.Repeat((object)(byte)31, 55).ToArray(), Bytes(1, 1, 1, 29)));
            Scene.Step(2f);
            Assert.Equal(Enumerable.Repeat("pai_29", 4), Faces("Table/Melds/1"));
            Assert.Equal(Enumerable.Repeat("pai_25", 3), Faces("Table/Melds/2"));
            Assert.Equal(10, Faces("Table/Hands/3").Count(x => x == "pai_28"));
            Assert.Equal(west, Faces("Table/Hands/2"));
            Assert.Empty(Engine.Errors);
        }
    }

    // own 清碰 on site 2's discard, seat 1's self-drawn 平胡; site 2 a flower pig, site 3 not ting
    [Fact]
    public void SettlementShowsRowsThenAsksForTheNextHandAndThePayHint()
    {
        FrWeb web = new FrWeb();   // daily tasks 31 (a 清碰 win) and 25 (a 碰碰胡 win) open
        web["daytask.php"] = "{'data':[{'id':'31','type1':'3','type2':'1','state':'0'},{'id':'25','type1':'2','type2':'5','state':'0'}]}";
        string oldUrl = GameConfig.URL_Daytask;
        // Points daily tasks at the fake web server; the loopback address is put back after the
        // test.
        GameConfig.URL_Daytask = web.Url + "daytask.php";
        using (NetPeer peer = Dealt())
        {
            // Waits until both tasks have loaded, so the win can be checked against them.
            NetPeer.Until(() => DayTaskWWW.CurDayTask.Count == 2);
            peer.Send(2, 75, 3, 2, 0, 1002, 1002, 0, 0, "");               // seat 1 doubles
            peer.Send(4, 21, Bytes(0, H, 26, 2));
            peer.Send(4, 48, Join(10, 2, 1, 0, Bytes(0, 0, 0, 0, 0), 0x4L, 0x1L, 0L, Bytes(0, 0, 1, 2, 0, 0, 26)));
            // rows: scores by site (a loss of 200 is the byte 56, of 3 is 253), winner, type, pao site, hu flags
            peer.Send(4, 50, Join(Bytes(0, 0), 10, 2, 1, 0, Bytes(0, 0, 0, 2),
                Bytes(0, 0, 253, 0, 0, 0, 0), 0x4L, 0x1L, Bytes(56, 0, 253, 253, 1, 0, 0), 0x1L, 0x40000000L,
                Bytes(2, 2, 3, 4, 1, 2, 3, 0), -1500L, 1700L, -150L, -50L));
            peer.Send(4, 100, (byte)1);                                      // the server asks for 4_100
            peer.Send(3, 4, Join(Bytes(0, 0), 1001, "p0", 500L, (byte)10, 1, 0)); // own coins after the hand
            // Seven seconds lets the settlement frame appear and fill its rows.
            Scene.Step(7f);
            string F = "UI/Game/FenFrm/Item";
            Func<int, int, string> row = (i, l) => Text(F + i + "/Line" + l + "/txt00") + " " + Text(F + i + "/Line" + l + "/txt01");
            Assert.Equal(new[] { "清碰 +120", "输分 -6030", "查花猪 查叫 +510" }, new[] { row(0, 1), row(0, 2), row(0, 3) });
            Assert.Equal(new[] { "平胡 +6270", "输分 0", "查花猪 查叫 +630" }, new[] { row(1, 0), row(1, 2), row(1, 3) });
            Assert.Equal(new[] { "输分 -240", "花猪  -990" }, new[] { row(2, 2), row(2, 3) });
            Assert.Equal(new[] { "输分 -120", " 未听牌 -150" }, new[] { row(3, 2), row(3, 3) });
            Assert.Equal(new[] { "-1500", "+1700", "-150", "-50" }, Enumerable.Range(0, 4).Select(i => Text(F + i + "/Defen")));
            Assert.True(GameStart.Find(F + "0/Dafei").GetComponent<UISprite>().enabled);   // broke: 2000 - 1500 < 1000
            // Only seat 1, which doubled through 2_75, shows a doubling label; the other rows hide
            // it.
            Assert.Equal(new[] { null, "2倍开始", null, null }, Enumerable.Range(0, 4).Select(i => Text(F + i + "/Jiabei")));
            Scene.Step(2f);
            // The client answers the server's 4_100 request with 01.
            Assert.Equal("4 100 01", Next(peer, "4 100"));
            // Waits for the client to report the completed 清碰 task 31 to the web server.
            NetPeer.Until(() => web.Has("&arr8=31"));
            Assert.Equal(("关闭", "分享"), (Text("UI/Game/FenFrm/Close"), Text("UI/Game/FenFrm/Share")));
            Scene.Step(5f);
            Assert.False(GameStart.Find("UI/Game/FenFrm").gameObject.activeSelf);
            // The 500 coins from the 3_4 update fall below the room limit of 1000, so the pay hint
            // opens.
            Assert.Equal(("进入房间需要1000金币", "您现有500金币"), (Text("UI/Frames/PayOne/Need"), Text("UI/Frames/PayOne/Have")));
            // Opening the record reshows the closed settlement with its scores.
            uiBtnFunction.Self.sm_zhanji_click();
            Scene.Step(1f);
            Assert.Equal(("关闭", "分享", "+1700"), (Text("UI/Game/FenFrm/Close"), Text("UI/Game/FenFrm/Share"), Text(F + "1/Defen")));
            Assert.Empty(Engine.Errors);
        }
        GameConfig.URL_Daytask = oldUrl;
    }

    // own turn (waitfor 1), own pung of 33, seat 1's concealed kong, seat 2 won on 24 and deals; then waitfor 2 passes
    [Fact]
    public void ReconnectRebuildsTheTable()
    {
        using (NetPeer peer = Seated())
        {
            peer.Send(3, 4, Join(Bytes(0, 1), 1002, "p1", 2001L, (byte)10, 2, 0));
            peer.Send(3, 4, Join(Bytes(0, 0), 1001, "p0", 2000L, (byte)10, 1, 1));
            // A count of 11, then 11 records of four bytes each (operation, site, tile, flag); the
            // four A records rebuild seat 1's one concealed kong.
            object[] records = Bytes(11, C, 1, 31, 0, C, 2, 28, 0, P, 3, 33, 0, P, 0, 33, 0, P, 0, 33, 0,
                A, 1, 37, 0, A, 1, 37, 0, A, 1, 37, 0, A, 1, 37, 0, H, 2, 24, 4, C, 3, 35, 0);
            // After the own count 11 come the other seats' counts 10, 13, 13, then tile-count
            // pairs: 21x2, 22, 23, 24, 25x3, 26, 27, 29 total 11, the own hand asserted below.
            object[] hand = Join((byte)0, 10, 0, 1, Bytes(11, 10, 13, 13, 21, 2, 22, 1, 23, 1, 24, 1, 25, 3, 26, 1, 27, 1, 29, 1, 3, 5, 0, 0, 0, 0, 0));
            peer.Send(4, 60, Join(hand, records, Bytes(1, 40, 2), 2, Bytes(29, 40)));
            Scene.Step(0.5f);
            Assert.Equal(new byte[] { 21, 21, 22, 23, 24, 25, 25, 25, 26, 27, 29 },
                GameRun.Self.playerHandsPai.MyPaiArr.Where(p => p.Visible).Select(p => p.PaiVal).OrderBy(v => v));
            Assert.Equal(new[] { 10, 13, 13 }, new[] { 1, 2, 3 }.Select(i => Faces("Table/Hands/" + i).Length));
            Assert.Equal(new[] { "pai_33", "pai_33", "pai_33" }, Faces("Table/Melds/0"));
            Assert.Equal(new[] { "pai_back", "pai_back", "pai_back", "pai_37" }, Faces("Table/Melds/1"));
            Assert.Equal(new[] { "pai_31", "pai_28", "pai_35" }, new[] { 1, 2, 3 }.Select(i => Faces("Table/Discards/" + i).Single()));
            Assert.Equal(new[] { "pai_24" }, Faces("Table/Flowers/2"));
            Assert.True(GameStart.Find("Table/Seat/Zhuang2").gameObject.activeSelf);
            Assert.Equal(("2倍", "你已被禁言", "20"), (Text("UI/Game/Userinfo/User1/Bei"), Text("UI/Game/Chat/NoChat"), Text("UI/Game/BtnFunction/Menu/Dijin")));
            Assert.False(GameRun.Self.ishuanpai);
            Assert.True(GameStart.Find("UI/Game/GameOper/btnTing").gameObject.activeInHierarchy);
            Assert.True(uiDaojishi.Self.gameObject.activeSelf);
            // A second 4_60 with waitfor 2 makes the client pass on its own; the reply's hex is
            // 00, the GUO code, 00, 00.
            peer.Send(4, 60, Join(hand, Bytes(1, C, 3, 35, 0, 2, 40, 2), 2, Bytes(0, 40)));
            Assert.Equal("4 21 00-" + ((byte)PaiOper.OPER_GUO).ToString("X2") + "-00-00", Next(peer, "4 21"));
            Assert.Empty(Engine.Errors);
        }
    }

    // the hand's name, fan and way from the server's flags, while the table runs
    [Fact]
    public void HuNameAndFanFromTheFlags()
    {
        Scene.Load();
        Scene.Step(0.1f);
        const long QIDUI = 0x80, PPH = 0x4, WIN = 0x8000;                         // hutype0
        const long ZIMO = 0x40000000, GANGKAI = 0x10000000, GANGPAO = 0x2000, QIANGGANG = 0x04000000,
            JYS = 0x400000, YAOJIU = 0x800000, LONG1 = 0x200000, GENG2 = 0x20000, QYS = 0x1;  // hutype1
        var want = new (long, long, string, string, int)[]
        {
            (QIDUI, QYS | ZIMO, "清七对 自摸", "16番", 16),
            (QIDUI, LONG1 | GANGKAI, "龙七对 杠开", "8番", 8),
            (PPH, GENG2 | GANGPAO, "碰碰胡带2根 杠跑", "2番", 2),
            (WIN, QIANGGANG, "平胡 抢杠", "1番", 1),
            (PPH, JYS, "将对", "8番", 8),            // 将一色 flag
            (QIDUI, YAOJIU, "幺九七对", "128番", 128), // 幺九 with seven pairs
        };
        foreach (var (h0, h1, name, fan, sum) in want)
        {
            GameHuRet ret = new GameHuRet();
            // Init reads both flag words; each case expects exactly one fan entry and its total.
            ret.Init(h0, h1, 0);
            Assert.Equal((name, fan, sum), (ret.GetHuName(), ret.hufanshu.Single(), ret.zongfanshu));
        }
        Assert.Empty(Engine.Errors);
    }
}
