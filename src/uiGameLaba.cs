/*
 * A scrolling broadcast banner. Messages queue in allmsg, and state is 0 when idle, 1 when ready
 * and 2 while scrolling. AddMessage queues a message and calls ShowMessage, which starts a scroll
 * only when nothing is scrolling. The finish callback set in Start moves to the next message, or
 * hides the banner when the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class uiGameLaba : MonoBehaviour
{
    private static uiGameLaba self = null;
    public static uiGameLaba Self { get { return uiGameLaba.self; } }

    [SerializeField]
    UILabel txtmsg;
    [SerializeField]
    UISprite backimg;

    int state;
    List<string> allmsg = new List<string>();
    void Start()
    {
        if (uiGameLaba.self == null)
        {
            uiGameLaba.self = this;
        }

        txtmsg.text = string.Empty;
        backimg.enabled = false;
        state = 0;

        TweenPosition tpn = txtmsg.GetComponent<TweenPosition>();
        tpn.onFinished.Add(new EventDelegate(onfinish));
    }

    public void ShowMessage()
    {
        if (state == 0)
        {
            state = 1;
            backimg.enabled = true;
        }

        if (state == 1)
        {
            state = 2;
            string msg = allmsg[0];
            allmsg.RemoveAt(0);

            txtmsg.text = msg;
            txtmsg.transform.localPosition = new Vector3(240, 0,0);

            // Speed is 0.02 s per unit: a 200-wide message travels 680 units, from x=240 to
            // x=-440, over 13.6 s.
            int dis = txtmsg.width + 480;
            float timedis = (float)dis * 0.02f;

            TweenPosition.Begin(txtmsg.gameObject, timedis, new Vector3(-240 - txtmsg.width, 0,0));

        }
    }

    void onfinish()
    {
        if (state == 2)
        {
            if (allmsg.Count > 0)
            {
                state = 1;
                ShowMessage();
            }
            else
            {
                backimg.enabled = false;
                txtmsg.text = string.Empty;
                state = 0;
            }
        }

    }

    public void AddMessage(string msg)
    {
        allmsg.Add(msg);
        ShowMessage();
    }
}
