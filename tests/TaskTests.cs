/*
 * Runs the daily-task client against an HttpListener on a free loopback port. The constructor
 * points GameConfig.URL_Daytask at the listener. A background thread parses each posted form into
 * forms and replies with whatever JSON is in answer, and Dispose restores the URL. Answered sets
 * the reply, runs an action, then steps the engine until the event_BeginDayTask handler that Load
 * attaches has counted one more answer, so requests are awaited one at a time. The facts check the
 * posted fields (arr0, arr8 and the hash in arr6), the ids left in DayTaskWWW.CurDayTask, and the
 * DayTask frame's rows, prize panel and paging.
 */
using System;
using System.Collections.Generic;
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
    // the web answer on a free loopback port; keeps the forms
    readonly HttpListener http = new HttpListener();
    /// <summary>
    /// Parsed request bodies in arrival order: forms[0] is the request made while Load runs, and
    /// forms[1] is the first one a fact triggers itself.
    /// </summary>
    readonly List<Dictionary<string, string>> forms = new List<Dictionary<string, string>>();
    /// <summary>
    /// URL_Daytask is static and shared by every test in the scene collection, so Dispose puts this
    /// value back.
    /// </summary>
    readonly string oldUrl = GameConfig.URL_Daytask;
    /// <summary>
    /// Written on the test thread and read on the Serve thread, hence volatile; it is set before
    /// each request so the reply matches it.
    /// </summary>
    volatile string answer;
    /// <summary>
    /// Raised only by the handler Load adds, once per task answer the client processed; Answered
    /// compares it before and after.
    /// </summary>
    int answers;

    /// <summary>
    /// Port 0 lets the system pick a free port; the TcpListener is stopped again only to release
    /// that port to the HttpListener.
    /// </summary>
    public TaskTests()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
        l.Stop();
        http.Prefixes.Add(url);
        http.Start();
        // GetContext blocks, so the loop runs on its own thread; IsBackground keeps it from
        // holding the process open.
        new Thread(Serve) { IsBackground = true }.Start();
        GameConfig.URL_Daytask = url + "daytask.php";
    }

    public void Dispose()
    {
        // Closing the listener makes the blocked GetContext throw, which ends Serve through its
        // catch.
        http.Close();
        GameConfig.URL_Daytask = oldUrl;
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                // The body is key=value pairs joined by '&'; each value is unescaped, and a
                // repeated key keeps its last value.
                HttpListenerContext c = http.GetContext();
                Dictionary<string, string> f = new Dictionary<string, string>();
                foreach (string kv in new StreamReader(c.Request.InputStream).ReadToEnd().Split('&'))
                    f[kv.Split('=')[0]] = Uri.UnescapeDataString(kv.Split('=')[1]);
                forms.Add(f);
                // The reply is the answer current when the request is served; false makes Close
                // send it before returning.
                c.Response.Close(Encoding.UTF8.GetBytes(answer), false);
            }
        }
        catch (Exception) { }
    }

    // a task: id, type1, type2, state; prize_type 1 unless given
    static string Task(int id, int t1, int t2, string state, string type = "1")
    {
        // The prize text's {0} is filled from prize_num, which is the id followed by 00: Task(21,
        // ...) shows 金币2100 on its row.
        return "{'id':'" + id + "','type1':'" + t1 + "','type2':'" + t2 + "','totalp':'5','progress':'2','prize':'金币{0}',"
            + "'prize_type':'" + type + "','prize_num':'" + id + "00','desc':'任务" + id + "','state':'" + state + "'}";
    }

    static string List(params string[] tasks)
    {
        // Every single quote becomes a double quote, so the task strings themselves carry no
        // quotes.
        return ("{'result':'1','data':[" + string.Join(",", tasks) + "]}").Replace('\'', '"');
    }

    // runs act, then steps the scene until the web answer arrived (a few seconds at most)
    void Answered(string json, Action act)
    {
        answer = json;
        int was = answers;
        act();
        // At most 500 rounds of 0.02 s engine time plus 10 ms of real sleep, about five seconds,
        // and exactly one answer must arrive.
        for (int i = 0; answers == was && i < 500; i++)
        {
            Engine.Step(0.02f);
            Thread.Sleep(10);
        }
        Assert.Equal(was + 1, answers);
    }

    // a new run: the scene, with the task list the start asked for
    void Load(string json)
    {
        // Cleared first so Ids reports only what this load's answer leaves.
        DayTaskWWW.CurDayTask.Clear();
        Answered(json, () =>
        {
            // The state is zeroed before loading and set to 3 only after the handler is attached,
            // so the start request's answer is counted.
            MessageLogic.m_LoginState = 0;
            Scene.Load();
            DayTaskWWW.Self.event_BeginDayTask += oper => answers++;
            MessageLogic.m_LoginState = 3; // the login reply came
        });
        // Errors from loading are dropped so each fact's Assert.Empty covers only its own steps.
        Engine.Errors.Clear();
    }

    static string Ids() { return string.Join(",", DayTaskWWW.CurDayTask.ConvertAll(t => t.id)); }

    const string F = "UI/Frames/DayTask/";

    // the rows' task names ("-" for a hidden row)
    static string Rows()
    {
        string ret = "";
        for (int i = 0; i < 6; i++)
        {
            Transform r = GameStart.Find(F + "Tasks/List/Row" + i);
            // Each shown row's Name text loses its first two characters before it is joined.
            ret += (i > 0 ? "," : "") + (r.gameObject.activeSelf ? r.Find("Name").GetComponent<UILabel>().text.Substring(2) : "-");
        }
        return ret;
    }

    static string Text(string path) { return GameStart.Find(F + path).GetComponent<UILabel>().text; }

    static bool Active(string path) { return GameStart.Find(F + path).gameObject.activeSelf; }

    // as the finger: the row's list moves, then the row gets OnDrag
    static void Drag(float dy)
    {
        Transform list = GameStart.Find(F + "Tasks/List");
        list.localPosition = list.localPosition + new Vector3(0, dy, 0);
        // The clip offset moves opposite to the list so the visible window stays put, as a scroll
        // drag would leave it; then Row0 gets the drag delta.
        list.GetComponent<UIPanel>().clipOffset = list.GetComponent<UIPanel>().clipOffset - new Vector2(0, dy);
        list.Find("Row0").SendMessage("OnDrag", new Vector2(0, dy));
    }

    static UIFrmDayTask Frame() { return GameStart.Find("UI/Frames/DayTask").GetComponent<UIFrmDayTask>(); }

    [Fact]
    public void GameEventsSendTheirTaskIdsAtTheEndOfAHand()
    {
        Load(List(Task(10, 1, 1, "2"), Task(14, 1, 2, "0"), Task(16, 1, 3, "0"), Task(12, 2, 3, "0"),
            Task(15, 2, 1, "0"), Task(18, 2, 2, "1"), Task(20, 3, 5, "2")));
        // Task 10, type (1,1), is claimed and 14, type (1,2), is not, so 16, type (1,3), is
        // dropped; 10 and 20 are claimed and also go, leaving 14, 12, 15, 18.
        Assert.Equal("1||14,12,15,18|True", forms[0]["arr0"] + "|" + forms[0]["arr8"] + "|" + Ids() + "|" + DayTaskWWW.canGet);
        DayTaskWWW.Self.NewGame();
        DayTaskWWW.Self.gameoper(PaiOper.OPER_AGANG);
        DayTaskWWW.Self.xiaohupai(new RETHupaifen { ismenqing = true, huname = "" });
        // The gang and the closed-hand win are the events whose ids 12 and 15 arrive in arr8 when
        // updateTask(1, 1, 1) posts.
        Answered(List(Task(12, 2, 3, "1"), Task(15, 2, 1, "0")), () => DayTaskWWW.Self.updateTask(1, 1, 1));
        Dictionary<string, string> f = forms[1];
        Assert.Equal("1|12,15|" + (int)Application.platform, f["arr0"] + "|" + f["arr8"] + "|" + f["arr4"]);
        // arr6 must be the lowercase hex MD5 of arr0 through arr5 joined in UTF-8.
        string key = f["arr0"] + f["arr1"] + f["arr2"] + f["arr3"] + f["arr4"] + f["arr5"];
        Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(key))).ToLowerInvariant(), f["arr6"]);
        Assert.Equal("12,15", Ids());
        // not JSON: logged, the list empty
        DayTaskWWW.CurDayTask.Clear();
        // An HTML reply fails to parse: one error naming '<' is logged and the list stays empty.
        Answered("<html>busy</html>", () => DayTaskWWW.Self.DayTaskOper(1, ""));
        Assert.Empty(DayTaskWWW.CurDayTask);
        Assert.Contains("'<'", Assert.Single(Engine.Errors));
    }

    [Fact]
    public void TaskListShowsSortedRowsClaimsAndCloses()
    {
        Load(List(Task(21, 2, 1, "0"), Task(23, 2, 3, "0"), Task(22, 2, 2, "1", "3")));
        Frame().Show();
        // Task 22 is claimable (state 1), so it sorts ahead of 21 and 23.
        Assert.Equal("22,21,23,-,-,-", Rows());
        // Row1 is task 21: prize 2100, and progress 2 of 5 with the 2 in an NGUI colour tag.
        Assert.Equal("金币2100|[ffff00]2[-]/5", Text("Tasks/List/Row1/Prize") + "|" + Text("Tasks/List/Row1/Num"));
        Assert.True(Active("Tasks/List/Row0/Complete") && !Active("Tasks/List/Row1/Complete") && !Active("AllDone"));
        // claim
        Answered(List(Task(21, 2, 1, "0"), Task(23, 2, 3, "0"), Task(22, 2, 2, "2")),
            () => GameStart.Find(F + "Tasks/List/Row0").GetComponent<DayTaskItem>().sm_click());
        // Claiming posts operation 2 with the row's task id.
        Assert.Equal("2|22", forms[1]["arr0"] + "|" + forms[1]["arr8"]);
        Assert.Equal("金币2200", Text("Prize/Desc"));
        Assert.Equal("coin1", GameStart.Find(F + "Prize/Ico").GetComponent<UITexture>().mainTexture.name);
        Assert.False(Active("Tasks"));
        // Half a second after the claim the prize panel has grown to 1.2.
        for (int i = 0; i < 10; i++) Engine.Step(0.05f);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1f), GameStart.Find(F + "Prize").localScale);
        Frame().sm_click_btnPrizeItem();
        for (int i = 0; i < 20; i++) Engine.Step(0.05f);
        Assert.Equal(Vector3.zero, GameStart.Find(F + "Prize").localScale);
        // Claimed task 22 is gone once the prize panel has shrunk to zero.
        Assert.Equal("21,23,-,-,-,-", Rows());
        Frame().sm_click_close();
        Assert.False(Frame().gameObject.activeSelf);
        // none left: the all-done note
        Answered(List(), () => DayTaskWWW.Self.DayTaskOper(1, ""));
        Frame().Show();
        Assert.True(Active("AllDone"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TaskRulesBatchIdsDropWinTasksSortAndPage()
    {
        // (1,1) open: (1,2), (1,3) and claimed tasks dropped
        Load(List(Task(11, 1, 1, "0"), Task(13, 1, 2, "0"), Task(16, 1, 3, "1"), Task(12, 2, 3, "0"),
            Task(17, 2, 5, "1"), Task(19, 2, 6, "2")));
        // 11 (1,1) is open and kept, so 13 (1,2) and 16 (1,3) go; 19 is claimed; 17 is claimable
        // and kept.
        Assert.Equal("11,12,17", Ids());
        // open ids collected, (1,1)'s own last, the last comma cut
        DayTaskWWW.Self.NewGame();
        // Task 12 matches (2,3) twice and both are kept; 17 is already claimable and (3,6) matches
        // no task, so neither adds an id.
        DayTaskWWW.Self.updateTask(2, 3, 1);
        DayTaskWWW.Self.updateTask(2, 5, 1);
        DayTaskWWW.Self.updateTask(3, 6, 1);
        DayTaskWWW.Self.updateTask(2, 3, 1);
        // (1,1), (1,2) claimed: (1,3) kept
        Answered(List(Task(11, 1, 1, "2"), Task(13, 1, 2, "2"), Task(16, 1, 3, "0")), () => DayTaskWWW.Self.updateTask(1, 1, 1));
        // Both claimed, so (1,3) task 16 is the only one kept.
        Assert.Equal("12,12,11", forms[1]["arr8"]);
        Assert.Equal("16", Ids());
        // (1,1) claimed, (1,2) not: (1,3) dropped
        Answered(List(Task(11, 1, 1, "2"), Task(13, 1, 2, "1"), Task(16, 1, 3, "0")), () => DayTaskWWW.Self.DayTaskOper(1, ""));
        Assert.Equal("13", Ids());
        // eight tasks: claimable first, then by id; pages of three, none past the ends
        Answered(List(Task(37, 2, 7, "0"), Task(30, 2, 1, "0"), Task(35, 2, 5, "1"), Task(32, 2, 2, "0"), Task(31, 2, 3, "1"),
            Task(36, 2, 6, "0"), Task(34, 2, 4, "0"), Task(33, 3, 1, "0")), () => DayTaskWWW.Self.DayTaskOper(1, ""));
        Frame().Show();
        // Order 31, 35 (claimable), then 30, 32, 33, 34, 36, 37; six rows show.
        Assert.Equal("31,35,30,32,33,34", Rows());
        Drag(-20);
        Assert.Equal("31,35,30,32,33,34", Rows());
        Drag(240);
        // One page down starts three tasks on, at 32, leaving the sixth row hidden.
        Assert.Equal("32,33,34,36,37,-", Rows());
        Drag(240);
        Assert.Equal("32,33,34,36,37,-", Rows());
        Drag(-250);
        Assert.Equal("31,35,30,32,33,34", Rows());
        Assert.Empty(Engine.Errors);
    }
}
