/*
 * Plays table scenes through a NetPeer that enters a room, takes desk 0, sends server frames as
 * class, sub-command and bytes, and reads the client's replies as hex text such as "4 21
 * 00-02-2F-00". Deal sends a 4_10 deal and steps the scene until the deal has played out. The
 * helpers then count the visible own tiles and the active children under each seat anchor, and
 * read texture names to check walls, hands, discards and faces. The facts cover stakes and
 * dealing, the three-tile exchange and its timeout, the missing suit, drawing and discarding, a
 * drawn game, both cameras, and the sweep pushers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The tiles on the table, from the start through the game server's messages.
[Collection("scene")]
public class TilesTests : System.IDisposable
{
    // one fixed step a frame: long deals stay quick, and a countdown counts what a frame passed
    public TilesTests() { Time.fixedDeltaTime = 0.1f; }
    /// <summary>
    /// Puts back the 0.02 s step that the constructor replaced.
    /// </summary>
    public void Dispose() { Time.fixedDeltaTime = 0.02f; }

    // the next client message that starts with the prefix, e.g. "4 21"
    static string Next(NetPeer peer, string prefix)
    {
        string m;
        // Messages without the prefix are read and thrown away until one matches, so earlier
        // replies never satisfy a later wait.
        while (!(m = peer.Recv()).StartsWith(prefix)) { }
        return m;
    }

    /// <summary>
    /// Only visible tiles count, so a hidden slot never enters a hand or a tap.
    /// </summary>
    static IEnumerable<Majiang> Mine() { return GameRun.Self.playerHandsPai.MyPaiArr.Where(p => p.Visible); }

    static byte[] Hand() { return Mine().Select(p => p.PaiVal).ToArray(); }
    /// <summary>
    /// Picks the first unselected copy, so tapping a value twice selects two different tiles.
    /// </summary>
    static void Tap(byte val) { Mine().First(p => p.PaiVal == val && !p.ISelected).SendMessage("OnClick"); }
    static string Face(string path) { return GameStart.Find(path).GetComponent<Renderer>().material.mainTexture.name; }
    static int Shown(string anchor) { return GameStart.Find(anchor).Cast<Transform>().Count(t => t.gameObject.activeSelf); }
    static int[] Hands(params int[] seats) { return seats.Select(i => Shown("Table/Hands/" + i)).ToArray(); }
    static int Wall() { return Enumerable.Range(0, 4).Sum(i => Shown("Table/Wall/" + i)); }

    /// <summary>A 4_10 to the own site 0 (dealer site, dice 3 and 5) played out for the given time.</summary>
    static void Deal(NetPeer peer, byte dealer, byte[] tiles, float time = 14f)
    {
        // The byte before the tiles is their count, so deal13 sends 13 tiles to the other seats'
        // dealer.
        List<object> f = new List<object> { (byte)0, dealer, (byte)3, (byte)5, (byte)0, (byte)0, (byte)0, (byte)tiles.Length };
        f.AddRange(tiles.Cast<object>());
        peer.Send(4, 10, f.ToArray());
        Scene.Step(time, 10);
    }

    static NetPeer Desk0()
    {
        NetPeer peer = new NetPeer();
        peer.EnterRoom();
        peer.SendDesk(0, 0);
        return peer;
    }

    static readonly byte[] deal13 = { 44, 21, 31, 22, 45, 23, 41, 24, 32, 42, 29, 43, 47 };

    [Fact]
    public void DealShowsWallDiceAndSortedHandAfterStakes()
    {
        using (NetPeer peer = Desk0())
        {
            // The stakes frame sent before dealing is what the Dijin and Piao menu labels checked
            // at the end show.
            peer.Send(4, 12, 10, 2, 3, 0);
            Deal(peer, 0, new byte[] { 41, 21, 35, 22, 43, 31, 29, 40, 21, 47, 33, 25, 39, 44 }, 8.5f);
            Assert.Equal(108, Wall());
            Scene.Step(1f, 10);
            Assert.Equal(("saizi_3", "saizi_5"), (Face("Table/Dice/Saizi0"), Face("Table/Dice/Saizi1")));
            Scene.Step(5f, 10);
            Assert.Equal("4 10 00", Next(peer, "4 10"));
            // 53 tiles leave the wall: 14 for the dealer and 13 for each of the three others.
            Assert.Equal(108 - 53, Wall());
            // Sorted by suit group, the 40s first, then 31 to 40, then the 20s, each ascending; 40
            // stays in the 30s group.
            Assert.Equal(new byte[] { 41, 43, 44, 47, 31, 33, 35, 39, 40, 21, 21, 22, 25, 29 }, Hand());
            Assert.Equal(new[] { 14, 13, 13, 13 }, Hands(0, 1, 2, 3));
            Assert.Equal(Hand().Select(v => "pai_" + v), Mine().Select(p => p.transform.Find("mj").GetComponent<Renderer>().material.mainTexture.name));
            Assert.Contains("Menu/Dijin (-150, 0, 0)  label \"30\"", Engine.Dump("Scene/UI/Game/BtnFunction"));
            Assert.Contains("Menu/Piao (-150, -30, 0)  label \"2\"", Engine.Dump("Scene/UI/Game/BtnFunction"));
        }
    }

    [Fact]
    public void ExchangeTakesThreeOfOneSuitAndGivesThreeNew()
    {
        using (NetPeer peer = Desk0())
        {
            // a first hand leaves its first tile, 31, on the hidden slot 0 of the next one
            Deal(peer, 0, new byte[] { 31, 32, 33, 34, 35, 36, 37, 38, 39, 21, 22, 23, 24, 25 });
            Deal(peer, 1, deal13);
            peer.Send(4, 11, (byte)4, (byte)0, (byte)0, (byte)0);
            Assert.Equal("请选择要换的三张牌", uiMainOper.Self.transform.Find("HuanTip").GetComponent<UILabel>().text);
            Tap(31);                    // two of its suit in hand
            Tap(21); Tap(41);           // another suit
            Tap(22); Tap(29); Tap(23);  // a fourth
            // After these taps only 21, 22 and 29 stay selected.
            Assert.Equal(new byte[] { 21, 22, 29 }, Mine().Where(p => p.ISelected).Select(p => p.PaiVal));
            uiMainOper.Self.sm_ReChoose_click();
            Assert.DoesNotContain(Mine(), p => p.ISelected);
            Tap(24); Tap(21); Tap(23);
            uiMainOper.Self.sm_Huan_click();
            // The chosen three go in ascending order as hex: 0x15 is 21, 0x17 is 23 and 0x18 is
            // 24.
            Assert.Equal("4 11 05-15-17-18", Next(peer, "4 11"));
            // 13 tiles less the three given leave 10.
            Assert.Equal(10, Hand().Length);
            for (byte site = 1; site < 4; site++)
                peer.Send(4, 11, (byte)(site + 5), (byte)0, (byte)0, (byte)0);
            peer.Send(4, 11, (byte)5, (byte)0, (byte)0, (byte)0);
            // Each seat has given three: dealer seat 1 goes from 14 to 11, and the others from 13
            // to 10.
            Assert.Equal(new[] { 11, 10, 10 }, Hands(1, 2, 3));
            // The three tiles 33, 26 and 34 arrive for site 0 and are sorted into the hand below.
            peer.Send(4, 11, (byte)0, (byte)33, (byte)26, (byte)34);
            Scene.Step(4f, 10);
            Assert.Equal("换牌给对家,得到对家的牌", uiMainOper.Self.transform.Find("HuanTip").GetComponent<UILabel>().text);
            Scene.Step(4f, 10);
            Assert.Equal("4 13 01-00", Next(peer, "4 13"));
            Assert.Equal(new byte[] { 41, 42, 43, 44, 45, 47, 31, 32, 33, 34, 22, 26, 29 }, Hand());
            // Every seat has its three back: 14, 13, 13.
            Assert.Equal(new[] { 14, 13, 13 }, Hands(1, 2, 3));
        }
    }

    [Fact]
    public void ExchangeTimeoutSendsThreeOfTheFirstFullSuit()
    {
        using (NetPeer peer = Desk0())
        {
            Deal(peer, 1, deal13);
            // the dealer at index 1 throws a 3: the wall breaks on side 3
            Assert.Equal(new[] { 28, 21, 0, 6 }, Enumerable.Range(0, 4).Select(i => Shown("Table/Wall/" + i)));
            peer.Send(4, 11, (byte)4, (byte)0, (byte)0, (byte)0);
            Scene.Step(15.5f, 10);
            // The countdown ends and 0x15, 0x16, 0x17 (21, 22, 23) go, leaving 24 and 29 of that
            // suit.
            Assert.Equal("4 11 05-15-16-17", Next(peer, "4 11"));
            Assert.Equal(new byte[] { 41, 42, 43, 44, 45, 47, 31, 32, 24, 29 }, Hand());
            CtrSaizi dice = GameStart.Find("Table/Dice").GetComponent<CtrSaizi>();
            // Die values 1 to 6 map to 1, 2, 3, 1, 2, 3, so 4 gives 1 and 6 gives 3.
            Assert.Equal(new[] { 1, 2, 3, 1, 2, 3 }, new byte[] { 1, 2, 3, 4, 5, 6 }.Select(dice.HuanpaiSaizi));
        }
    }

    [Fact]
    public void DingqueSortsTheMissingSuitLast()
    {
        using (NetPeer peer = Desk0())
        {
            Deal(peer, 1, new byte[] { 21, 29, 31, 39, 40, 41, 49, 25, 35, 45, 22, 33, 44 });
            Assert.Equal(new byte[] { 41, 44, 45, 49, 31, 33, 35, 39, 40, 21, 22, 25, 29 }, Hand());
            // 40 carries suit 3, like the 30s.
            Assert.Equal(new byte[] { 4, 4, 4, 4, 3, 3, 3, 3, 3, 2, 2, 2, 2 }, Mine().Select(p => p.Huase));
            for (byte site = 0; site < 4; site++)
                peer.Send(4, 15, site, (byte)(site == 0 ? 2 : 1));
            // Site 0 sent 2, and its suit-3 tiles, 31 to 40, now come last.
            Assert.Equal(new byte[] { 41, 44, 45, 49, 21, 22, 25, 29, 31, 33, 35, 39, 40 }, Hand());
            peer.Send(4, 15, (byte)0, (byte)5);
            // The sprite is the sent code plus one: 2 gives que3 and 1 gives que2.
            Assert.Equal(new[] { "que3", "que2", "que2", "que2" }, new[] { 0, 1, 2, 3 }.Select(i => GameStart.Find("UI/Game/Userinfo/User" + i + "/Que").GetComponent<UISprite>().spriteName));
        }
    }

    [Fact]
    public void DrawAndDiscardByTapAndByTimeout()
    {
        using (NetPeer peer = Desk0())
        {
            Deal(peer, 1, deal13);
            peer.Send(4, 15, (byte)0, (byte)1);
            peer.Send(4, 20, (byte)1, 0, (byte)0, 56);      // the dealer, site 1, begins
            // With 13 tiles it is not our turn to discard, so nothing goes out.
            Tap(47);                                        // 13 tiles: nothing is sent
            peer.Send(4, 21, (byte)1, (byte)2, (byte)33, (byte)0);
            Scene.Step(0.2f, 10);
            Assert.Equal(new[] { 13 }, Hands(1));
            Assert.Equal("pai_33", Face("Table/Discards/1/Majiang0/mj"));
            // The newest discard carries the CurrPai marker.
            Assert.NotNull(GameStart.Find("Table/Discards/1/Majiang0/CurrPai"));

            peer.Send(4, 20, (byte)0, 0, (byte)36, 40);
            Scene.Step(0.4f, 10);
            // The drawn 36 sits in slot 0 of the own hand.
            Assert.Equal(36, GameRun.Self.playerHandsPai.MyPaiArr[0].PaiVal);
            Assert.Equal(new[] { 0.785f, 0.192f }, new[] { 0, 1 }.Select(i => GameStart.Find("Table/Seat/Num" + i).GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x));
            Assert.Equal(UITweener.Style.PingPong, GameStart.Find("Table/Seat/Light0").GetComponent<TweenColor>().style);
            Tap(47);
            // 47 goes out as 0x2F.
            Assert.Equal("4 21 00-02-2F-00", Next(peer, "4 21"));
            Scene.Step(0.2f, 10);
            Assert.Equal(13, Hand().Length);
            Assert.Equal("pai_47", Face("Table/Discards/0/Majiang0/mj"));
            Assert.NotNull(GameStart.Find("Table/Discards/0/Majiang0/CurrPai"));

            // two countdowns end: the first tile of the missing suit goes, then auto play
            peer.Send(4, 20, (byte)0, 0, (byte)37, 39);
            Scene.Step(8.5f, 10);
            // Site 0's missing suit is code 1 from the 4_15 sent above, and its first tile 21 goes
            // as 0x15.
            Assert.Equal("4 21 00-02-15-00", Next(peer, "4 21"));
            Assert.False(GameStart.Find("UI/Game/MainOper/UnAuto").gameObject.activeInHierarchy);
            peer.Send(4, 20, (byte)0, 0, (byte)38, 38);
            Scene.Step(8.5f, 10);
            Assert.Equal("4 21 00-02-16-00", Next(peer, "4 21"));
            Assert.True(GameStart.Find("UI/Game/MainOper/UnAuto").gameObject.activeInHierarchy);
            uiMainOper.Self.sm_UnAuto_Click();
            // Leaving auto play hides the whole main operation panel.
            Assert.False(uiMainOper.Self.gameObject.activeSelf);

            peer.Send(4, 20, (byte)2, 0, (byte)1, 37);      // another seat draws: a back in slot 0
            Scene.Step(0.2f, 10);
            Assert.Equal(new[] { 14 }, Hands(2));
            // Another seat's draw shows only a tile back, in slot 0.
            Assert.Equal("pai_back", Face("Table/Hands/2/Majiang0/mj"));
        }
    }

    [Fact]
    public void DrawnGameShowsHuangAndLaysTheHandsDown()
    {
        using (NetPeer peer = Desk0())
        {
            Deal(peer, 1, deal13);
            peer.Send(4, 51);
            Assert.True(GameObject.Find("Huang").activeSelf);
            // Seat 2's tiles stay face down until about three seconds after the drawn game.
            Assert.Equal("pai_back", Face("Table/Hands/2/Majiang5/mj"));
            Scene.Step(3.1f, 10);
            Assert.Equal("pai_0", Face("Table/Hands/2/Majiang5/mj"));
            // Own tiles are laid flat by a -90 degree turn about x.
            Assert.Equal(Quaternion.Euler(-90, 0, 0), GameStart.Find("Table/Hands/0/Majiang5/mj").localRotation);
        }
    }

    [Fact]
    public void CameraFitsTheScreenParksSweepsShakesAndLooks()
    {
        using (NetPeer peer = new NetPeer())
        {
            Transform ui = GameStart.Find("UI/Camera"), cam = GameStart.Find("Table/Camera");
            // At the default 854 width the UI camera sits at y 1.55 with size 1.3; at 640 it
            // becomes 1.94 and 1.7.
            Assert.Equal((new Vector3(0, 1.55f, -5), 1.3f), (ui.localPosition, ui.GetComponent<Camera>().orthographicSize));
            Assert.Equal(new Vector3(0, 9.5f, -15), cam.localPosition);
            peer.EnterRoom();       // the room entry sweeps the camera home
            peer.SendDesk(0, 0);
            CameraAni ani = cam.GetComponent<CameraAni>();
            Vector3 home = new Vector3(0, 11.2f, -9.9f);
            ani.Begin();
            Scene.Step(1.1f, 10);
            Assert.Equal((home, Quaternion.Euler(48.5f, 0, 0)), (cam.localPosition, cam.localRotation));
            ani.Shake(PaiOper.OPER_HU);
            // A win shake pushes the camera 0.8 out along its home direction, and it is back home
            // within 0.3 s.
            Assert.Equal(home + home.normalized * 0.8f, cam.localPosition);
            Scene.Step(0.3f, 10);
            Assert.Equal(home, cam.localPosition);
            Vector3 pai = GameStart.Find("Table/Shown/2").position;
            ani.LaiziBegin(GameStart.Find("Table/Shown/2"), 1f);
            Scene.Step(1.1f, 10);
            // The camera moves to 5 units from the shown tile, on the line from that tile towards
            // home.
            Assert.Equal(pai + (home - pai).normalized * 5f, cam.localPosition);
            ani.LaiziEnd(1f);
            Scene.Step(1.1f, 10);
            Assert.Equal(home, cam.localPosition);
            uiBtnFunction.Self.sm_3d_click();
            // The 3d button toggles the InputAccVal component on each click.
            Assert.False(cam.GetComponent<InputAccVal>().enabled);
            uiBtnFunction.Self.sm_3d_click();
            Assert.True(cam.GetComponent<InputAccVal>().enabled);
        }
        // The width is static and read as the scene loads, so it is put back right after the load
        // to keep later tests at 854.
        UIFrmBase.normalScreenWidth = 640;
        Scene.Load();
        Scene.Step(0.1f, 10);
        UIFrmBase.normalScreenWidth = 854;
        Transform ui640 = GameStart.Find("UI/Camera");
        Assert.Equal((new Vector3(0, 1.94f, -5), 1.7f), (ui640.localPosition, ui640.GetComponent<Camera>().orthographicSize));
    }

    [Fact]
    public void SweepClosesThePushersAndPutsThemBack()
    {
        Scene.Load();
        // This fact steps at 0.02 s; Dispose sets the same value afterwards.
        Time.fixedDeltaTime = 0.02f;
        Scene.Step(0.1f);
        ClearDesk sweep = GameStart.Find("Table/Sweep").GetComponent<ClearDesk>();
        Transform push0 = GameStart.Find("Table/Sweep/Push0"), push2 = GameStart.Find("Table/Sweep/Push2");
        sweep.Clear();
        Scene.Step(0.5f);
        Assert.InRange(push0.localPosition.z, 0.4f, 0.6f);      // 3 a second, 1 - 1.01 apart at the end
        Assert.InRange(push2.localPosition.z, 4.4f, 4.6f);
        Scene.Step(0.5f);
        // At rest after a sweep the pushers sit at z -1 and 6.
        Assert.Equal((-1f, 6f), (push0.localPosition.z, push2.localPosition.z));
        sweep.Clear();
        Scene.Step(0.2f);
        // Init in the middle of a sweep puts the pushers straight back at -1 and 6.
        sweep.Init();
        Scene.Step(0.2f);
        Assert.Equal((-1f, 6f), (push0.localPosition.z, push2.localPosition.z));
    }
}
