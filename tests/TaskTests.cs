using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("scene")]
public class TaskTests : IDisposable
{
    // the web server's daily-task answer on a free loopback port; keeps each request's form
    readonly HttpListener http = new HttpListener();
    readonly List<Dictionary<string, string>> forms = new List<Dictionary<string, string>>();
    volatile string answer;
    readonly string oldUrl = GameConfig.URL_Daytask;
    int answers;

    public TaskTests()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        GameConfig.URL_Daytask = "http://127.0.0.1:" + port + "/daytask.php";
    }

    public void Dispose()
    {
        http.Close();
        GameConfig.URL_Daytask = oldUrl;
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                HttpListenerContext c = http.GetContext();
                Dictionary<string, string> f = new Dictionary<string, string>();
                foreach (string kv in new StreamReader(c.Request.InputStream).ReadToEnd().Split('&'))
                    f[kv.Split('=')[0]] = Uri.UnescapeDataString(kv.Split('=')[1]);
                lock (forms) forms.Add(f);
                byte[] b = Encoding.UTF8.GetBytes(answer);
                c.Response.OutputStream.Write(b, 0, b.Length);
                c.Response.Close();
            }
        }
        catch (Exception) { }
    }

    static string Task(int id, int t1, int t2, string state, string type = "1")
    {
        return "{\"id\":\"" + id + "\",\"type1\":\"" + t1 + "\",\"type2\":\"" + t2 + "\",\"totalp\":\"5\",\"progress\":\"2\","
            + "\"prize\":\"金币{0}\",\"prize_type\":\"" + type + "\",\"prize_num\":\"" + id + "00\",\"desc\":\"任务" + id
            + "\",\"gameid\":\"1\",\"state\":\"" + state + "\"}";
    }

    static string List(params string[] tasks)
    {
        return "{\"arr0\":\"1\",\"arr1\":\"0\",\"result\":\"1\",\"msg\":\"\",\"data\":[" + string.Join(",", tasks) + "]}";
    }

    // runs act, then steps the scene until the web answer arrived (a few seconds at most)
    void Answered(string json, Action act)
    {
        answer = json;
        int was = answers;
        act();
        Stopwatch w = Stopwatch.StartNew();
        while (answers == was && w.ElapsedMilliseconds < 5000)
        {
            Engine.Step(0.02f);
            Thread.Sleep(5);
        }
        Assert.Equal(was + 1, answers);
    }

    // the scene, with the task list the start asked for
    void Load(string json)
    {
        // a new run: no task list yet
        DayTaskWWW.CurDayTask.Clear();
        Answered(json, () =>
        {
            Scene.Load();
            DayTaskWWW.Self.event_BeginDayTask += oper => answers++;
        });
        // the other parts' waking is their tests' business
        Engine.Errors.Clear();
    }

    static List<string> Ids()
    {
        return DayTaskWWW.CurDayTask.ConvertAll(t => t.id);
    }

    [Fact]
    public void GameEventsSendTheirTaskIdsAtTheEndOfAHand()
    {
        Load(List(Task(10, 1, 1, "2"), Task(14, 1, 2, "0"), Task(16, 1, 3, "0"), Task(12, 2, 3, "0"),
            Task(15, 2, 1, "0"), Task(18, 2, 2, "1"), Task(20, 3, 5, "2")));
        Assert.Equal("1", forms[0]["arr0"]);
        Assert.Equal("", forms[0]["arr8"]);
        Assert.Equal(new[] { "14", "12", "15", "18" }, Ids());
        Assert.True(DayTaskWWW.canGet);
        DayTaskWWW.Self.NewGame();
        DayTaskWWW.Self.gameoper(PaiOper.OPER_AGANG);
        DayTaskWWW.Self.xiaohupai(new RETHupaifen { ismenqing = true, huname = "" });
        Answered(List(Task(12, 2, 3, "1"), Task(15, 2, 1, "0")), () => DayTaskWWW.Self.updateTask(1, 1, 1));
        Dictionary<string, string> f = forms[1];
        Assert.Equal("12,15", f["arr8"]);
        Assert.Equal("1", f["arr0"]);
        Assert.Equal(((int)Application.platform).ToString(), f["arr4"]);
        string key = f["arr0"] + f["arr1"] + f["arr2"] + f["arr3"] + f["arr4"] + f["arr5"];
        Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(key))).ToLowerInvariant(), f["arr6"]);
        Assert.Equal(new[] { "12", "15" }, Ids());
        // 不是JSON: 记录错误, 列表为空
        DayTaskWWW.CurDayTask.Clear();
        Answered("<html>busy</html>", () => DayTaskWWW.Self.DayTaskOper(1, ""));
        Assert.Empty(DayTaskWWW.CurDayTask);
        Assert.Contains("'<'", Assert.Single(Engine.Errors));
    }

    const string List0 = "UI/Frames/DayTask/Tasks/List/";

    // the row's task name, or null when the row is hidden
    static string Row(int i)
    {
        Transform r = GameStart.Find(List0 + "Row" + i);
        return r.gameObject.activeSelf ? r.Find("Name").GetComponent<UILabel>().text : null;
    }

    static List<string> Rows()
    {
        List<string> ret = new List<string>();
        for (int i = 0; i < 6; i++) ret.Add(Row(i));
        return ret;
    }

    // as the player's finger: the row's list moves, then the row gets OnDrag
    static void Drag(int row, float dy)
    {
        Transform list = GameStart.Find(List0 + "Row0").parent;
        list.localPosition = list.localPosition + new Vector3(0, dy, 0);
        UIPanel panel = list.GetComponent<UIPanel>();
        panel.clipOffset = panel.clipOffset - new Vector2(0, dy);
        GameStart.Find(List0 + "Row" + row).SendMessage("OnDrag", new Vector2(0, dy));
    }

    static UIFrmDayTask Frame()
    {
        return GameStart.Find("UI/Frames/DayTask").GetComponent<UIFrmDayTask>();
    }

    [Fact]
    public void TaskListShowsSortedRowsClaimsAndCloses()
    {
        Load(List(Task(21, 2, 1, "0"), Task(23, 2, 3, "0"), Task(22, 2, 2, "1", "3")));
        Frame().Show();
        Assert.Equal(new[] { "任务22", "任务21", "任务23", null, null, null }, Rows());
        Transform row1 = GameStart.Find(List0 + "Row1");
        Assert.Equal("金币2100", row1.Find("Prize").GetComponent<UILabel>().text);
        Assert.Equal("[ffff00]2[-]/5", row1.Find("Num").GetComponent<UILabel>().text);
        Assert.NotNull(row1.Find("Ico").GetComponent<UITexture>().mainTexture);
        Assert.False(row1.Find("Complete").gameObject.activeSelf);
        Assert.True(GameStart.Find(List0 + "Row0/Complete").gameObject.activeSelf);
        Assert.False(GameStart.Find("UI/Frames/DayTask/AllDone").gameObject.activeSelf);
        // 领取
        Transform prize = GameStart.Find("UI/Frames/DayTask/Prize");
        Answered(List(Task(21, 2, 1, "0"), Task(23, 2, 3, "0"), Task(22, 2, 2, "2")),
            () => GameStart.Find(List0 + "Row0").GetComponent<DayTaskItem>().sm_click());
        Assert.Equal("2", forms[1]["arr0"]);
        Assert.Equal("22", forms[1]["arr8"]);
        Assert.True(prize.gameObject.activeSelf);
        Assert.Equal("金币2200", prize.Find("Desc").GetComponent<UILabel>().text);
        Assert.NotNull(prize.Find("Ico").GetComponent<UITexture>().mainTexture);
        Assert.False(GameStart.Find("UI/Frames/DayTask/Tasks").gameObject.activeSelf);
        for (int i = 0; i < 10; i++) Engine.Step(0.05f);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1f), prize.localScale);
        Frame().sm_click_btnPrizeItem();
        for (int i = 0; i < 20; i++) Engine.Step(0.05f);
        Assert.Equal(Vector3.zero, prize.localScale);
        Assert.Equal(new[] { "任务21", "任务23", null, null, null, null }, Rows());
        Frame().sm_click_close();
        Assert.False(GameStart.Find("UI/Frames/DayTask").gameObject.activeSelf);
        // 没有任务: 全部完成
        Answered(List(), () => DayTaskWWW.Self.DayTaskOper(1, ""));
        Frame().Show();
        Assert.True(GameStart.Find("UI/Frames/DayTask/AllDone").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TaskRulesBatchIdsDropWinTasksSortAndPage()
    {
        // (1,1) 未领: (1,2),(1,3) 去掉, 已领的任务去掉
        Load(List(Task(11, 1, 1, "0"), Task(13, 1, 2, "0"), Task(16, 1, 3, "1"), Task(12, 2, 3, "0"),
            Task(17, 2, 5, "1"), Task(19, 2, 6, "2")));
        Assert.Equal(new[] { "11", "12", "17" }, Ids());
        // 未完成的id攒起来, (1,1)自己的id最后, 去掉末尾逗号
        DayTaskWWW.Self.NewGame();
        DayTaskWWW.Self.updateTask(2, 3, 1);
        DayTaskWWW.Self.updateTask(2, 5, 1);
        DayTaskWWW.Self.updateTask(3, 6, 1);
        DayTaskWWW.Self.updateTask(2, 3, 1);
        // (1,1),(1,2) 已领: (1,3) 留下
        Answered(List(Task(11, 1, 1, "2"), Task(13, 1, 2, "2"), Task(16, 1, 3, "0")), () => DayTaskWWW.Self.updateTask(1, 1, 1));
        Assert.Equal("12,12,11", forms[1]["arr8"]);
        Assert.Equal(new[] { "16" }, Ids());
        // (1,1) 已领, (1,2) 未领: (1,3) 去掉
        Answered(List(Task(11, 1, 1, "2"), Task(13, 1, 2, "1"), Task(16, 1, 3, "0")), () => DayTaskWWW.Self.DayTaskOper(1, ""));
        Assert.Equal(new[] { "13" }, Ids());
        // 八个任务: 可领的在前, 再按id; 每页移三个
        Answered(List(Task(37, 2, 7, "0"), Task(30, 2, 1, "0"), Task(35, 2, 5, "1"), Task(32, 2, 2, "0"), Task(31, 2, 3, "1"),
            Task(36, 2, 6, "0"), Task(34, 2, 4, "0"), Task(33, 3, 1, "0")), () => DayTaskWWW.Self.DayTaskOper(1, ""));
        Frame().Show();
        string[] first = { "任务31", "任务35", "任务30", "任务32", "任务33", "任务34" };
        Assert.Equal(first, Rows());
        Drag(0, -20);
        Assert.Equal(first, Rows());
        Drag(0, 240);
        string[] last = { "任务32", "任务33", "任务34", "任务36", "任务37", null };
        Assert.Equal(last, Rows());
        Drag(0, 240);
        Assert.Equal(last, Rows());
        Drag(0, -250);
        Assert.Equal(first, Rows());
        Assert.Empty(Engine.Errors);
    }
}
