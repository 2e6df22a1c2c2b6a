/*
 * Shows a message with an optional wait icon and an optional coroutine that hides the frame after
 * some seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 提示框: 显示文字, time 秒后自动关闭(time 不大于0时不关闭); waiting 时显示等待图标
/// </summary>
public class UIFrmTips : UIFrmBase
{
    [SerializeField]
    UILabel txtMsg;
    [SerializeField]
    GameObject objWait;

    public void Show(string msg)
    {
        // A time of 0 means no timer: the tip stays until Hide is called.
        Show(msg, 0, false);
    }

    public void Show(string msg, int time)
    {
        Show(msg, time, false);
    }

    public void Show(string msg, int time, bool waiting)
    {
        base.Show();
        // Cancels an earlier timer. Example: Show("a", 3), then Show("b", 0) one second later, and
        // b stays shown instead of closing two seconds later.
        StopAllCoroutines();
        txtMsg.text = msg;
        objWait.SetActive(waiting);
        if (time > 0)
        {
            StartCoroutine(hideLater(time));
        }
    }

    IEnumerator hideLater(int time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }
}
