/*
 * Runs the client's network code against NetPeer, a TCP listener on loopback that the client
 * connects to when the scene loads. A frame on the wire is a 4-byte length from BitConverter,
 * counting the two command bytes and the body, followed by cmd, scmd and the body. NetPeer builds
 * bodies with B and sends them with Send, which steps frames until the client's
 * event_MessageArrivaled reports that command. Recv reads the client's own frames back as "cmd
 * scmd hex". The tests cover seat mapping, rebuilding frames from split or joined reads, entering
 * and leaving desks, props between seats and table messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>A loopback game server for tests: the client's frames in, typed frames out.</summary>
public class NetPeer : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port, which is then written into GameConfig.ServerPort
    /// before the scene connects.
    /// </summary>
    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    TcpClient client;
    NetworkStream s;

    /// <summary>Forgets the last desk and room, listens, loads the scene and takes the login.</summary>
    public NetPeer()
    {
        // Desk, Room and MessageLogic state is static and survives earlier tests, so it is reset
        // before the scene loads.
        Desk.Players = new Player[] { new Player(), new Player(), new Player(), new Player() };
        Desk.MySiteId = 0; Desk.DeskType = 0;
        Room.RoomList.Clear();
        MessageLogic.m_LoginState = 0; MessageLogic.IsInGameing = false; MessageLogic.IsInSuanFen = false; MessageLogic.G_SuanFenOverState = 0;
        listener.Start();
        GameConfig.ServerHost = "127.0.0.1";
        GameConfig.ServerPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        Scene.Load();
        Task<TcpClient> accept = listener.AcceptTcpClientAsync();
        Until(() => accept.IsCompleted);
        client = accept.Result;
        s = client.GetStream();
        // Recv then throws after 3 s if the client sends nothing, instead of blocking the test.
        s.ReadTimeout = 3000;
        Until(() => client.Available > 0);
        // Login is the client's first frame, cmd 1 scmd 1, holding the account and password
        // strings.
        Assert.Equal("1 1 " + Hex(B(GameConfig.Account, GameConfig.Password)), Recv()); // login on connect
    }

    /// <summary>Steps the frame loop until the condition holds (at most 3 s).</summary>
    public static void Until(Func<bool> cond)
    {
        // Fails the test once 3 s have passed; each round steps one 0.02 s frame and sleeps 2 ms
        // so socket data can arrive.
        Stopwatch w = Stopwatch.StartNew();
        while (!cond())
        {
            Assert.True(w.ElapsedMilliseconds < 3000, "timed out");
            Engine.Step(0.02f);
            Thread.Sleep(2);
        }
    }

    /// <summary>A body: byte, int (int32), long (int64), string (int32 count + UTF-8), little-endian.</summary>
    public static byte[] B(params object[] fields)
    {
        MemoryStream m = new MemoryStream();
        BinaryWriter w = new BinaryWriter(m);
        foreach (object f in fields)
        {
            // Any field that is not a byte, int or long is cast to string, so B((byte)1, 2) gives
            // 01-02-00-00-00.
            if (f is byte) w.Write((byte)f);
            else if (f is int) w.Write((int)f);
            else if (f is long) w.Write((long)f);
            else { byte[] t = Encoding.UTF8.GetBytes((string)f); w.Write(t.Length); w.Write(t); }
        }
        return m.ToArray();
    }

    public static string Hex(byte[] b) { return BitConverter.ToString(b); }

    public static byte[] Frame(int cmd, int scmd, byte[] body)
    {
        byte[] f = new byte[6 + body.Length];
        // Example: a 3-byte body gives the length 5 and a 9-byte frame.
        BitConverter.GetBytes(2 + body.Length).CopyTo(f, 0);
        f[4] = (byte)cmd; f[5] = (byte)scmd;
        body.CopyTo(f, 6);
        return f;
    }

    /// <summary>Sends a message and steps frames until the client handled it.</summary>
    public void Send(int cmd, int scmd, params object[] fields)
    {
        bool seen = false;
        // Set by the client's own dispatch, so a frame that is sent but not parsed keeps Until
        // waiting.
        MessageArrivaledHandler h = m => seen |= m.MessageCmd == cmd && m.MessageSCmd == scmd;
        MessageLogic.event_MessageArrivaled += h;
        byte[] f = Frame(cmd, scmd, B(fields));
        s.Write(f, 0, f.Length);
        Until(() => seen);
        // Unsubscribing keeps handlers from piling up across sends.
        MessageLogic.event_MessageArrivaled -= h;
    }

    /// <summary>The next client message as "cmd scmd body-hex".</summary>
    public string Recv()
    {
        byte[] head = Read(6);
        // The length counts cmd and scmd, so the body is two bytes shorter.
        byte[] body = Read(BitConverter.ToInt32(head, 0) - 2);
        return head[4] + " " + head[5] + " " + Hex(body);
    }

    byte[] Read(int n)
    {
        byte[] b = new byte[n];
        // NetworkStream.Read may return fewer bytes than asked, so it loops until n are in.
        for (int got = 0; got < n;) got += s.Read(b, got, n - got);
        return b;
    }

    /// <summary>
    /// Raw bytes with no framing, for splitting frames by hand.
    /// </summary>
    public void Write(byte[] b) { s.Write(b, 0, b.Length); s.Flush(); }

    public void Dispose() { client?.Close(); listener.Stop(); }

    /// <summary>Login reply, room list (room 1, limit 1000), room result for room 1.</summary>
    public void EnterRoom()
    {
        Send(1, 1, 1001, "me", 5000L, 7L, 0L, 1, 9, 33, "md5", 1234, (byte)0);
        Send(2, 1, (byte)1, 1, 0, (byte)1, 1000L);
        Send(2, 11, (byte)1, (byte)1, 1, 0, (byte)0, "");
    }

    /// <summary>A desk with four players (uids 1001.. by seat index, nicks p0.. by site, state 10).</summary>
    public void SendDesk(byte mySite, byte deskType)
    {
        // Desk 77, then the type, 1001, the text shown in the room tip and the own site.
        List<object> desk = new List<object> { 77, deskType, 1001, "pwd", mySite };
        for (int site = 0; site < 4; site++)
            desk.AddRange(new object[] { 1001 + (site - mySite + 4) % 4, "p" + site, 2000L + site, (byte)10, 1, 0 });
        Send(3, 2, desk.ToArray());
    }
}

[Collection("scene")]
public class NetTests
{
    [Fact]
    public void SeatIndexIsTheSiteSeenFromTheOwnSite()
    {
        // want[own][site] is (site - own + 4) % 4, for example own 1 and site 0 give index 3.
        byte[][] want = { new byte[] { 0, 1, 2, 3 }, new byte[] { 3, 0, 1, 2 }, new byte[] { 2, 3, 0, 1 }, new byte[] { 1, 2, 3, 0 } };
        using (NetPeer peer = new NetPeer())
        {
            peer.EnterRoom();
            for (byte own = 0; own < 4; own++)
            {
                peer.SendDesk(own, 0);
                Assert.Equal(own, Desk.GetMySiteID());
                for (byte site = 0; site < 4; site++)
                {
                    byte idx = want[own][site];
                    Assert.Equal(idx, Desk.GetPlayerIndexBySiteId(site));
                    Assert.Equal(("p" + site, idx), (Desk.Players[idx].Nick, Desk.Players[idx].PlayerIndex));
                    // Uid 1001 + idx matches the uid SendDesk gave that seat.
                    Assert.Same(Desk.Players[idx], Desk.GetPlayerByID(1001 + idx));
                }
            }
        }
    }

    [Fact]
    public void MessagesSplitOrJoinedAcrossReadsArriveWhole()
    {
        using (NetPeer peer = new NetPeer())
        {
            byte[] login = NetPeer.Frame(1, 1, NetPeer.B(1001, "我", 5000L, 7L, 8L, 2, 9, 33, "md5", 1234, (byte)0));
            byte[] rooms = NetPeer.Frame(2, 1, NetPeer.B((byte)1, 4, 0, (byte)2, 100L, 200L));
            // Three bytes stop inside the 4-byte length, and the next write ends the header and
            // starts the body.
            peer.Write(login[..3]); // inside the length
            Thread.Sleep(30); Engine.Step(0.02f);
            peer.Write(login[3..10]);
            Thread.Sleep(30); Engine.Step(0.02f);
            byte[] rest = new byte[login.Length - 10 + rooms.Length];
            login[10..].CopyTo(rest, 0);
            rooms.CopyTo(rest, login.Length - 10);
            // Nothing is handled before the frame is whole.
            Assert.Equal(0, MessageLogic.m_LoginState);
            peer.Write(rest); // the end of one and a whole second message in one read
            NetPeer.Until(() => Room.RoomList.Count == 1);
            Player me = Desk.Players[0];
            Assert.Equal(3, MessageLogic.m_LoginState);
            Assert.Equal((1001, "我", 5000L, 7L, 8L, 2, 9, 33, "md5", 1234),
                (me.Uid, me.Nick, me.m_Coin0, me.m_Coin1, me.m_Coin6, me.VipLevel, me.Gameid, me.sp, me.pwdMd5, MessageLogic.Time_Server));
            // Room index 4, with 200 the second of the two limits in the rooms frame.
            Assert.Equal(200L, Room.GetRoomTypeByRoomIndex(4).LimitCoin[1].limitMin);
        }
    }

    static bool Shown(string path) { return GameStart.Find(path).gameObject.activeInHierarchy; }

    [Fact]
    public void EnterRoomSitAndReady()
    {
        using (NetPeer peer = new NetPeer())
        {
            peer.EnterRoom();
            peer.SendDesk(2, 0);
            // On a free desk (type 0) this shows Begin and hides Start.
            peer.Send(3, 3, (byte)4, "");
            Assert.True(Shown("UI/Game/MainOper/Begin"));
            Assert.False(Shown("UI/Game/MainOper/Start"));

            uiMainOper.Self.sm_Ready_Click(); // seated (10): ready
            // Ready sends 4 1 with 14, state 20, and hides the panel until the server confirms.
            Assert.Equal("4 1 14", peer.Recv());
            Assert.False(Shown("UI/Game/MainOper"));
            peer.Send(4, 1, (byte)2, (byte)20);
            Assert.Equal(20, Desk.Players[0].State);

            peer.Send(3, 4, (byte)0, (byte)2, 1001, "me", 4000L, (byte)0, 1, 0); // own player off the desk
            Assert.Equal("4000", GameStart.Find("UI/Game/Userinfo/User0/Coin").GetComponent<UILabel>().text);
            uiMainOper.Self.sm_Ready_Click();
            // Off the desk, ready asks for a seat instead: 3 1 with 01 and eight zero bytes.
            Assert.Equal("3 1 01-00-00-00-00-00-00-00-00", peer.Recv());

            peer.SendDesk(2, 1); // a pay desk
            peer.Send(3, 3, (byte)4, "");
            Assert.True(Shown("UI/Game/MainOper/Start"));
            Assert.False(Shown("UI/Game/MainOper/Begin"));
            uiMainOper.Self.sm_Begin_Click();
            // On a pay desk, Begin sends 3 1 with 02 and then 2 11 with 2, 1 and sixteen zero
            // bytes.
            Assert.Equal("3 1 02-00-00-00-00-00-00-00-00", peer.Recv());
            Assert.Equal("2 11 02-00-00-00-01-00-00-00" + string.Concat(Enumerable.Repeat("-00-00-00-00", 4)), peer.Recv());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void LeaveTheDeskOrTheRoom()
    {
        using (NetPeer peer = new NetPeer())
        {
            peer.EnterRoom();
            peer.SendDesk(0, 0);
            peer.Send(4, 1, (byte)0, (byte)20);
            uiMainOper.Self.sm_Leave_Click(); // free desk: leave it and find another
            // Leaving a free desk sends 02 and then 01.
            Assert.Equal("3 1 02-00-00-00-00-00-00-00-00", peer.Recv());
            Assert.Equal("3 1 01-00-00-00-00-00-00-00-00", peer.Recv());

            peer.Send(4, 100, (byte)2); // the continue / change desk set, 10 s to choose
            Assert.True(Shown("UI/Game/MainOper/Ready") && Shown("UI/Game/MainOper/Leave") && Shown("UI/Game/Daojishi"));
            // Without a choice in 10 s, the client leaves the desk by itself and Begin shows.
            Scene.Step(10.5f);
            Assert.Equal("3 1 02-00-00-00-00-00-00-00-00", peer.Recv());
            Assert.True(Shown("UI/Game/MainOper/Begin"));

            peer.SendDesk(0, 1);
            peer.Send(4, 1, (byte)0, (byte)20);
            uiMainOper.Self.sm_Leave_Click(); // pay desk: leave the room
            Assert.Equal("3 1 02-00-00-00-00-00-00-00-00", peer.Recv());
            // Only the start of the 2 11 frame is checked here.
            Assert.StartsWith("2 11 02-00-00-00-01-00-00-00", peer.Recv());
            uiMainOper.Self.sm_back_click(); // in a game: not ready, then out
            Assert.Equal("4 1 0A", peer.Recv());
            Assert.False(Shown("UI/Game"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void PropsBetweenSeats()
    {
        using (NetPeer peer = new NetPeer())
        {
            peer.EnterRoom();
            peer.SendDesk(3, 0); // uids 1001..1004 at seat indexes 0..3
            peer.Send(2, 75, 5, 1, 0, 1002, 1003, 0, 300, "");
            // Prop 5 from 1002 to 1003: the flower plays at the sender's seat, User1, and after
            // 0.8 s +300 shows at the receiver's seat, User2.
            Assert.True(Shown("UI/Game/EffObj/User1/Flower"));
            Scene.Step(0.8f);
            Assert.Equal("+300", GameStart.Find("UI/Game/EffObj/User2/Fen").GetComponent<UILabel>().text);
            Assert.True(Shown("UI/Game/EffObj/User2/Fen"));
            peer.Send(2, 75, 6, 1, 0, 1004, 1002, 0, 0, "");
            // Prop 6 from 1004 shows the slipper at User3.
            Assert.True(Shown("UI/Game/EffObj/User3/Slipper"));
            peer.Send(2, 75, 3, 2, 0, 1004, 0, 0, 0, "");
            // Prop 3 with 2 from 1004 sets that seat's JiaBeiVal to 2.
            Assert.Equal(2, GameRun.Self.currDeskData.JiaBeiVal[3]);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void MissingSuitAndDrawnGameMessagesReachTheTable()
    {
        using (NetPeer peer = new NetPeer())
        {
            peer.EnterRoom();
            peer.SendDesk(1, 0);
            peer.Send(4, 15, (byte)0, (byte)4); // ask
            Assert.Equal(ConstString.Constring.strwaitque, GameStart.Find("UI/Frames/Tips/txt").GetComponent<UILabel>().text);
            peer.Send(4, 15, (byte)3, (byte)2); // site 3 seen from site 1 sits at index 2
            // Only seat index 2 has a value, 3.
            Assert.Equal(new byte[] { 0, 0, 3, 0 }, GameRun.Self.currDeskData.DingQueArr);
            Assert.DoesNotContain("Huang", Engine.Dump());
            peer.Send(4, 51);
            // The drawn-game message 4 51 puts a Huang object into the scene.
            Assert.Contains("Huang", Engine.Dump());
            // the table's handler goes with its object
            UnityEngine.Object.Destroy(GameMsg.Self.gameObject);
            Scene.Step(0.1f);
            peer.Send(4, 15, (byte)3, (byte)1);
            // With GameMsg destroyed, the same message no longer changes DingQueArr and logs no
            // error.
            Assert.Equal(new byte[] { 0, 0, 3, 0 }, GameRun.Self.currDeskData.DingQueArr);
            Assert.Empty(Engine.Errors);
        }
    }
}
