/*
 * Drives the loaded scene through its UI frames and checks what shows on screen: desk panels and
 * buttons fed by a loopback NetPeer, timed tips and the girl tip, the countdown bar, the function
 * menu, the scrolling loudspeaker and the table advert fetched over HTTP. Each test either opens a
 * NetPeer, whose constructor loads the scene and answers the login, or calls Scene.Load itself. It
 * then moves time with Scene.Step or Engine.Step and reads label text and active state by
 * hierarchy path. The shared "scene" collection keeps these tests from running in parallel with
 * the other classes that use the same static singletons and GameConfig, and each test asserts that
 * Engine.Errors stayed empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class FramesTests
{
    // a label's text, or null when it is not on the screen
    static string Text(string path)
    {
        Transform t = GameStart.Find(path);
        // activeInHierarchy is false when any parent is inactive, so a label under a hidden panel
        // also reads as null, and GetComponent is reached only for shown objects.
        return t.gameObject.activeInHierarchy ? t.GetComponent<UILabel>().text : null;
    }

    static bool Shown(string path)
    {
        // Same hierarchy-wide check as Text, for objects that carry no label.
        return GameStart.Find(path).gameObject.activeInHierarchy;
    }

    [Fact]
    public void PanelsButtonsAndTipsShowTheDeskUntilLeaving()
    {
        // Disposing the peer closes the client socket and stops the listener, so each test gets
        // its own port.
        using (NetPeer peer = new NetPeer())
        {
            peer.EnterRoom();
            // Own site 0 on desk type 1; the assertions below expect that type to show Start.
            peer.SendDesk(0, 1);
            // Send returns only after the client has raised event_MessageArrivaled for this cmd
            // and scmd, so no extra stepping is needed before reading its effect.
            peer.Send(3, 3, (byte)1, "");
            Scene.Step(5);
            Assert.Equal("房间密码：pwd，等待好友加入", Text("UI/Frames/Tips/txt"));
            Assert.True(Shown("UI/Game/MainOper/Start"));
            // Uid 1002 sits at seat index 1 when own site is 0 (SendDesk gives site s the uid 1001
            // + (s - own + 4) % 4), so the User1 labels take this nick and coin.
            peer.Send(3, 4, (byte)20, (byte)1, 1002, "west", 3000L, (byte)10, 1, 0);
            Assert.Equal(("west", "3000"), (Text("UI/Game/Userinfo/User1/Nick"), Text("UI/Game/Userinfo/User1/Coin")));
            peer.Send(2, 75, 4, 0, 0, 1002, 1001, 0, 0, ""); // muted by west
            // The mute both sets the no-chat text naming west and hides the chat button.
            Assert.True(Text("UI/Game/Chat/NoChat") == "west对你使用了禁言" && !Shown("UI/Game/Chat/Btn"));
            // The same message shape with other byte values takes the seat away again, hiding
            // User1's whole panel.
            peer.Send(3, 4, (byte)21, (byte)1, 1002, "west", 3000L, (byte)0, 1, 0);
            Assert.False(Shown("UI/Game/Userinfo/User1"));
            // After this message the Leave button reads as leaving the desk.
            peer.Send(4, 100, (byte)2);
            Assert.Equal("退出桌子", Text("UI/Game/MainOper/Leave/Label"));
            // out of the rooms, the coins under the threshold: the girl tip first, then the hall
            peer.Send(2, 11, (byte)1, (byte)2, -1, 0, (byte)2, "");
            // The threshold tip offers a single button, and the table stays up until it is
            // confirmed.
            Assert.Equal(ConstString.Constring.strmenkan, Text("UI/Frames/GirlTips/txt"));
            Assert.True(Shown("UI/Frames/GirlTips/btnOne") && !Shown("UI/Frames/GirlTips/btnCancel"));
            Assert.True(Shown("Table"));
            // Confirming the single button is what takes the client to the hall: the table, the
            // game UI and the tip all go inactive.
            UIManage.Self.GetFrm<UIFrmGirlTips>().sm_ok_click();
            Assert.False(Shown("Table") || Shown("UI/Game") || Shown("UI/Frames/GirlTips"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void TipsHideAfterTheirTimeAndGirlTipsAnswerOnce()
    {
        Scene.Load();
        UIFrmTips tips = UIManage.Self.GetFrm<UIFrmTips>();
        // A tip given 3 s is still up at 2.9 s and gone at 3.1 s, and the wait icon stays hidden
        // throughout.
        UIManage.Self.ShowAllSuccesTips("a", 3);
        Scene.Step(2.9f);
        Assert.True(Text("UI/Frames/Tips/txt") == "a" && !Shown("UI/Frames/Tips/wait"));
        Scene.Step(0.2f);
        Assert.False(Shown("UI/Frames/Tips"));
        // A time of -1 with the third argument true keeps the tip up after 5 s and shows the wait
        // icon.
        tips.Show("b", -1, true);
        Scene.Step(5);
        Assert.True(Text("UI/Frames/Tips/txt") == "b" && Shown("UI/Frames/Tips/wait"));
        // a tip shown again drops the old one's time
        tips.Show("c", 3);
        // d, shown with no time, is still up 4 s later, past the 3 s given to c.
        tips.Show("d");
        Scene.Step(4);
        Assert.Equal("d", Text("UI/Frames/Tips/txt"));

        UIFrmGirlTips girl = UIManage.Self.GetFrm<UIFrmGirlTips>();
        List<string> got = new List<string>();
        // The same girl tip object is shown twice, and the handlers from the first round stay
        // subscribed through the second.
        for (int answer = 0; answer < 2; answer++)
        {
            girl.Show(3, "q", 2);
            Assert.True(Shown("UI/Frames/GirlTips/btnOk") && Shown("UI/Frames/GirlTips/btnCancel") && !Shown("UI/Frames/GirlTips/btnOne"));
            girl.OnOperRet += v => got.Add("ret" + v);
            // activeSelf is read inside the handler, so "hidden True" proves the frame is already
            // inactive when eventFrmHide is raised.
            girl.eventFrmHide += () => got.Add("hidden " + !girl.gameObject.activeSelf);
            if (answer == 0) girl.sm_ok_click();
            else girl.sm_cancel_click();
        }
        // One ret and one hidden per round, with ok giving 0 and cancel 1; handlers added in the
        // first round never fire in the second.
        Assert.Equal(new[] { "ret0", "hidden True", "ret1", "hidden True" }, got);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CountdownGrowsPopsDigitsAndTurnsToAutoAfterTwoEnds()
    {
        using (NetPeer peer = new NetPeer())
        {
            peer.EnterRoom();
            UISprite cover = GameStart.Find("UI/Game/Daojishi/Bar/Cover").GetComponent<UISprite>();
            UILabel num = GameStart.Find("UI/Game/Daojishi/Bar/Num").GetComponent<UILabel>();
            // An 8 s countdown; the first argument stands as the test passes it.
            uiDaojishi.Self.ShowOper(1, 8f);
            Scene.Step(2.5f);
            // The cover sprite widens with elapsed time; after 2.5 s its width lies between 63 and
            // 66.
            Assert.InRange(cover.width, 63, 66);
            List<string> digits = new List<string>();
            // 290 steps of 0.02 s cover 5.8 s and take the run from 2.5 s to 8.3 s, past its 8 s
            // end; each change of the number is recorded with the label's scale at that step.
            for (int i = 0; i < 290; i++)
            {
                string was = num.text;
                Engine.Step(0.02f);
                if (num.text != was)
                    digits.Add(num.text + "@" + num.transform.localScale.x);
            }
            // Only 5 down to 1 appear, each back at scale 1 by the step it changes, and at the end
            // both the countdown and the main operation panel are hidden.
            Assert.Equal(new[] { "5@1", "4@1", "3@1", "2@1", "1@1" }, digits);
            Assert.False(Shown("UI/Game/Daojishi") || Shown("UI/Game/MainOper"));
            // A second countdown that also runs out switches the panel to auto, with UnAuto shown
            // and Begin hidden.
            uiDaojishi.Self.ShowOper(1, 8f);
            Scene.Step(8.1f);
            Assert.True(Shown("UI/Game/MainOper/UnAuto") && !Shown("UI/Game/MainOper/Begin"));
            uiMainOper.Self.sm_UnAuto_Click();
            Assert.False(Shown("UI/Game/MainOper"));
            // time added to a running countdown moves its end
            uiDaojishi.Self.ShowOper(0, 2f);
            Scene.Step(1f);
            uiDaojishi.Self.ShowOperAddTime(2f);
            Scene.Step(1.5f);
            Assert.True(Shown("UI/Game/Daojishi"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void MenuOpensShowsTimeSwitches3DShootsAndLeaves()
    {
        using (NetPeer peer = new NetPeer())
        {
            peer.EnterRoom();
            peer.SendDesk(0, 0);
            uiBtnFunction f = uiBtnFunction.Self;
            Transform other = GameStart.Find("UI/Game/BtnFunction/Menu/Other");
            // The first click slides the Other group down to y -22.5 within 0.3 s, and the second
            // slides it back up to y 300.
            f.sm_btnFun_click();
            Scene.Step(0.3f);
            Assert.Equal(new Vector3(-36f, -22.5f, 0f), other.localPosition);
            f.sm_btnFun_click();
            Scene.Step(0.3f);
            Assert.Equal(new Vector3(-36f, 300f, 0f), other.localPosition);
            // Two-digit hours and minutes.
            Assert.Matches(@"^\d\d:\d\d$", Text("UI/Game/BtnFunction/Menu/Time"));

            InputAccVal acc = GameStart.Find("Table/Camera").GetComponent<InputAccVal>();
            UILabel lb3d = GameStart.Find("UI/Game/BtnFunction/Menu/Other/3D").GetComponent<UILabel>();
            // The first 3D click turns the camera's InputAccVal off and whitens the label, and the
            // second turns it on again with the yellow tint.
            f.sm_3d_click();
            Scene.Step(0.2f);
            Assert.Equal((false, (Color)new Color32(255, 255, 255, 255)), (acc.enabled, lb3d.color));
            f.sm_3d_click();
            Scene.Step(0.2f);
            Assert.Equal((true, (Color)new Color32(255, 253, 98, 255)), (acc.enabled, lb3d.color));

            string shot = Path.Combine(Application.persistentDataPath, GameConfig.GameName + ".png");
            // The picture click shows the share icon and hides Other at once; one 0.02 s step
            // later the png exists and the icon is gone, and Other comes back within 0.2 s.
            f.sm_pic_click();
            Assert.True(Shown("UI/Game/BtnFunction/ShareIcon") && !Shown("UI/Game/BtnFunction/Menu/Other"));
            Engine.Step(0.02f);
            Assert.True(File.Exists(shot) && !Shown("UI/Game/BtnFunction/ShareIcon"));
            Scene.Step(0.2f);
            Assert.True(Shown("UI/Game/BtnFunction/Menu/Other"));
            // Deleting the shot makes the share click prove that it writes the file itself.
            File.Delete(shot);
            f.sm_share_click();
            Scene.Step(0.2f);
            Assert.True(File.Exists(shot) && Shown("UI/Game/BtnFunction/Menu/Other"));

            // Both recharge buttons, in the menu and in the main operation panel, open the same
            // PayOne frame.
            f.sm_kchong_click();
            Assert.True(Shown("UI/Frames/PayOne"));
            UIManage.Self.GetFrm<UIFrmPayOne>().Hide();
            uiMainOper.Self.sm_kuaichong_click();
            Assert.True(Shown("UI/Frames/PayOne"));

            // While IsInGameing is set, back only shows the no-leave tip.
            MessageLogic.IsInGameing = true;
            f.sm_btnBack_click();
            Assert.Equal(ConstString.Constring.strNoLeave, Text("UI/Frames/GirlTips/txt"));
            MessageLogic.IsInGameing = false;
            // State 20 for site 0, then back sends 4 1 with byte 0A (10) and leaves both the table
            // and the game UI.
            peer.Send(4, 1, (byte)0, (byte)20);
            f.sm_btnBack_click();
            Assert.Equal("4 1 0A", peer.Recv());
            Assert.False(Shown("Table") || Shown("UI/Game"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void LoudspeakerScrollsMessagesOneAfterAnother()
    {
        Scene.Load();
        // The loudspeaker background stays disabled while no message is queued.
        Scene.Step(0.1f);
        Transform msg = GameStart.Find("UI/Game/Laba/Msg");
        UISprite back = GameStart.Find("UI/Game/Laba/Back").GetComponent<UISprite>();
        Assert.False(back.enabled);
        uiGameLaba.Self.AddMessage("hello"); // 50 px wide: 530 px in 10.6 s
        uiGameLaba.Self.AddMessage("喇叭");  // 40 px wide: 520 px in 10.4 s
        // The first message starts at x 240 and enables the background, while the second waits its
        // turn.
        Assert.True(back.enabled && msg.localPosition.x == 240);
        // Both messages move at 50 px/s (530 px in 10.6 s), so at 5.3 s hello is at 240 - 265 =
        // -25.
        Scene.Step(5.3f);
        Assert.InRange(msg.localPosition.x, -27f, -23f);
        // At 10.7 s hello's run has ended and the second message has had 0.1 s, putting it near x
        // 235.
        Scene.Step(5.4f);
        Assert.Equal("喇叭", Text("UI/Game/Laba/Msg"));
        Assert.InRange(msg.localPosition.x, 225f, 240f);
        // At 10.4 s into its run the second message is just at its end; 0.3 s later it is parked
        // at 240 - 520 = -280 with an empty label and the background off.
        Scene.Step(10.3f);
        Assert.True(back.enabled);
        Scene.Step(0.3f);
        Assert.Equal(new Vector3(-280, 0, 0), msg.localPosition);
        Assert.True(!back.enabled && Text("UI/Game/Laba/Msg") == "");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TableAdComesFromTheWebThenFromTheFileAndFalseShowsNone()
    {
        // Binding to port 0 finds a free port, which is released and then handed to HttpListener.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string web = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        HttpListener http = new HttpListener();
        http.Prefixes.Add(web);
        http.Start();
        List<string> asked = new List<string>();
        byte[] png = new Texture2D(4, 3).EncodeToPNG();
        // BeginGetContext is called once, so only the first request gets the 4 by 3 png; it is
        // answered whatever the path.
        http.BeginGetContext(r =>
        {
            HttpListenerContext c = http.EndGetContext(r);
            asked.Add(c.Request.Url.AbsolutePath);
            c.Response.OutputStream.Write(png, 0, png.Length);
            c.Response.Close();
        }, null);
        // The config values are kept here so finally can put them back for later tests.
        string urlWas = GameConfig.URL_GameAdPic, dirWas = GameConfig.ImgDataPath;
        try
        {
            // The asked path shows {0} taking GameConfig.GameId and {1} taking the ad name.
            GameConfig.URL_GameAdPic = web + "adpic/{0}/{1}";
            // A fresh temp directory per run ensures that the first load finds no cached file and
            // has to fetch.
            GameConfig.ImgDataPath = Path.Combine(Path.GetTempPath(), "mahjong-ad-" + System.Guid.NewGuid().ToString("N")) + "/";
            GameConfig.TableAdName = "ad.png";
            Renderer ad = Scene.Load().transform.Find("Table/Ad").GetComponent<Renderer>();
            NetPeer.Until(() => ad.gameObject.activeSelf);
            Assert.Equal(new[] { "/adpic/" + GameConfig.GameId + "/ad.png" }, asked);
            Assert.Equal(("ad.png", 4), (ad.material.mainTexture.name, ad.material.mainTexture.width));
            // The fetched picture is also written under ImgDataPath.
            Assert.True(File.Exists(GameConfig.ImgDataPath + "ad.png"));
            http.Stop();

            // With the server stopped, this load can only take the png from the file the first
            // load wrote, and does so within one step.
            ad = Scene.Load().transform.Find("Table/Ad").GetComponent<Renderer>();
            Engine.Step(0.02f);
            Assert.True(ad.gameObject.activeSelf);
            Assert.Equal(("ad.png", 4), (ad.material.mainTexture.name, ad.material.mainTexture.width));

            // The name "false" turns the table advert off entirely.
            GameConfig.TableAdName = "false";
            Scene.Load();
            Scene.Step(0.5f);
            Assert.False(Shown("Table/Ad"));
            Assert.Empty(Engine.Errors);
        }
        finally
        {
            GameConfig.URL_GameAdPic = urlWas;
            GameConfig.ImgDataPath = dirWas;
            // Sets the name to "false" rather than back to its saved value, leaving the advert off
            // for tests that follow.
            GameConfig.TableAdName = "false";
            http.Close();
        }
    }
}
