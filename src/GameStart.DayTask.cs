/*
 * The start's daily-task part: DayTaskWWW (woken first, the frame subscribes to it), the task frame
 * under UI/Frames (hidden until shown) with its six rows in a scrolled list, the all-done note and
 * the prize panel; once the player is logged in, the task list is asked from the web server once.
 */
using UnityEngine;
using System.Collections;

public static partial class GameStart
{
    static partial void BuildDayTask()
    {
        Add<DayTaskWWW>(null, "DayTaskWWW");
        UIFrmDayTask frm = Add<UIFrmDayTask>("UI/Frames", "DayTask");
        frm.gameObject.SetActive(false);
        const string p = "UI/Frames/DayTask";
        Set(frm, "PrizeListObj", Add(p, "Tasks"));
        UIPanel list = Add<UIPanel>(p + "/Tasks", "List");
        Set(frm, "DayTaskItemT", list.transform);
        Set(frm, "DayTaskItemP", list);
        DayTaskItem[] rows = new DayTaskItem[6];
        for (int i = 0; i < 6; i++)
        {
            string r = p + "/Tasks/List/Row" + i;
            rows[i] = Add<DayTaskItem>(p + "/Tasks/List", "Row" + i);
            rows[i].transform.localPosition = new Vector3(0, -71 * i, 0);
            Set(rows[i], "txPrizeIco", TaskWidget<UITexture>(r, "Ico", -250));
            Set(rows[i], "lbTaskName", TaskWidget<UILabel>(r, "Name", -150));
            Set(rows[i], "lbPrize", TaskWidget<UILabel>(r, "Prize", 50));
            Set(rows[i], "lbTaskNum", TaskWidget<UILabel>(r, "Num", 200));
            UISprite done = TaskWidget<UISprite>(r, "Complete", 200);
            done.spriteName = "task_complete";
            Set(rows[i], "ObjComplete", done.gameObject);
        }
        Set(frm, "myDayTaskItem", rows);
        // 任务全部完成
        UISprite com = Add<UISprite>(p, "AllDone");
        com.spriteName = "task_alldone";
        Set(frm, "TaskCom", com.gameObject);
        // 领奖面板
        GameObject prize = Add(p, "Prize");
        Set(frm, "txPrizeIco", TaskWidget<UITexture>(p + "/Prize", "Ico", 0));
        Set(frm, "lbPrizeDesc", TaskWidget<UILabel>(p + "/Prize", "Desc", 0));
        Find(p + "/Prize/Desc").localPosition = new Vector3(0, -60, 0);
        Set(frm, "PrizeItem", prize);
        prize.SetActive(false);
    }

    static T TaskWidget<T>(string parent, string name, float x) where T : Component
    {
        T w = Add<T>(parent, name);
        w.transform.localPosition = new Vector3(x, 0, 0);
        return w;
    }

    // 大厅进入时取任务列表
    static partial void LoadDayTask()
    {
        DayTaskWWW.Self.StartCoroutine(DayTaskAfterLogin());
    }

    // as the hall: the list is asked for once the login reply filled the account it is signed with
    static IEnumerator DayTaskAfterLogin()
    {
        while (MessageLogic.m_LoginState != 3)
        {
            yield return null;
        }
        DayTaskWWW.Self.DayTaskOper(1, string.Empty);
    }
}
