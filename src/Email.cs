/*
 * Runs a mail window with three tabs: messages, received gifts and sent gifts. Each tab shows a
 * longer list through a fixed array of item slots. Show opens the window, asks for gift data and
 * picks a tab, and each tab handler hides the other two lists, resets the scroll position and
 * fills the slots. Each list keeps a start/end index window, and the Drag methods read the list's
 * y position and call the matching changeShow method to slide that window by four entries. The
 * gift and sent-gift slots are refilled when OperWWW raises event_mygiftoper, which Awake
 * subscribes to.
 */
using System;
using UnityEngine;

public class Email : MonoBehaviour
{
    /// <summary>
    /// Each list has a Transform that is moved, a UIPanel whose clipOffset is set to the negative
    /// of that y, and a slot array. The fill loops index slots 0 to 7, so a list with eight or more
    /// items needs at least eight slots.
    /// </summary>
    [SerializeField] private Transform MsgListT;
    [SerializeField] private UIPanel MsgListP;
    [SerializeField]
    private MsgItem[] MsgItems;

    [SerializeField] private Transform GiftListT;
    [SerializeField] private UIPanel GiftListP;
    [SerializeField]
    private GiftListItem[] GiftListItems;

    [SerializeField] private Transform SendGiftListT;
    [SerializeField] private UIPanel SendGiftListP;
    [SerializeField]
    private SendGiftItem[] SendGiftListItems;


    [SerializeField]
    private UIToggle toggle1;

    [SerializeField]
    private UILabel giftnum;
    /// <summary>
    /// Inclusive range of myMsgList indices shown in the eight message slots. Start moves in steps
    /// of 4, and after each reset or shift the end is start + 7.
    /// </summary>
    private int curStartid = 0;
    private int curEndid = 7;

    /// <summary>
    /// Same index window for GiftList.giftlist.
    /// </summary>
    private int curgiftStartid = 0;
    private int curgiftEndid = 7;

    /// <summary>
    /// Same index window for OperWWW.Self.SendList_OnTime.
    /// </summary>
    private int curSendgiftStartid = 0;
    private int curSendgiftEndid = 7;

    void Awake()
    {
        // Self_event_mygiftoper picks which tab to refresh from the event id.
        OperWWW.Self.event_mygiftoper += Self_event_mygiftoper;
    }

    void Self_event_mygiftoper(int eventid, int ret, string desc, int newcount)
    {
        // Event 3 shows the received-gift count on the badge, hides the badge when the count is 0,
        // and then rebuilds the gift slots from index 0.
        if (eventid == 3)
        {
            if (GiftList.giftlist.Count!=0)
            {
                this.giftnum.gameObject.SetActive(true);
                this.giftnum.text = GiftList.giftlist.Count.ToString();
            }
            else
            {
                this.giftnum.gameObject.SetActive(false);
            }

            resetgift();
        }
        else if (eventid==100)
        {        
           // Event 100 rebuilds the sent-gift slots, and any other id is ignored.
           resetSendgift();        
        }

    }

    public void Show(int idx)
    {
        this.gameObject.SetActive(true);
        // The badge is hidden here and only shown again by the event 3 handler.
        this.giftnum.gameObject.SetActive(false);

        OperWWW.Self.giftOper(3, string.Empty, 0);

        // idx 0 opens the messages tab, and any other value opens the received-gift tab.
        if (idx==0)
        {          
            this.sm_click_msg();
            this.toggle1.value = true;
        }
        else
        {
            this.toggle1.value =false;
            this.sm_click_gift();
        }
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    public void sm_click_msg()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0],null,"Lbs click_Email_msg");//统计
        this.GiftListT.gameObject.SetActive(false);
        this.SendGiftListT.gameObject.SetActive(false);
        this.MsgListT.gameObject.SetActive(true);

        // The scroll resets to y 80 with clip offset -80, the same pair a forward shift uses.
        this.MsgListT.localPosition=new Vector3(0,80,0);
        this.MsgListP.clipOffset =new Vector2(0,-80);

        foreach (MsgItem tt in this.MsgItems)
        {
            tt.Show(null);
        }
        this.curStartid = 0;
        this.curEndid = 7;
        // Fills at most eight slots. With 3 messages, slots 0 to 2 get them and the rest stay
        // cleared by the loop above.
        int curnum = 8;
        if (MyFriendStore.myMsgList.Count < 8)
        {
            curnum = MyFriendStore.myMsgList.Count;
        }
        for (int i = 0; i < curnum; i++)
        {
            this.MsgItems[i].Show(MyFriendStore.myMsgList[i]);
        }
        
    }

    public void DragMsg()
    {
        // Below y 81 the window moves back, and above y 329 it moves forward. Between the two,
        // nothing changes.
        if (this.MsgListT.localPosition.y<81)
        {
            this.mchangeShow(true);
        }
        else if (this.MsgListT.localPosition.y > 329)
        {
            this.mchangeShow(false);
        }
    }

    /// <summary>
    /// Slides the message window by four entries and refills all eight slots, with slot b taking
    /// list index start + b. Moving back does nothing at start 0, and moving forward does nothing
    /// once end is the last index. With 14 messages, 0-7 becomes 4-11 and then 8-15, where slots 6
    /// and 7 (indices 14 and 15) get null. A further forward call changes nothing, because 15 is
    /// not below 13.
    /// </summary>
    void mchangeShow(bool down)
    {
        int b = 0;

        if (down)
        {             

            if (this.curStartid != 0)
            {

                this.curEndid = this.curEndid - 4;
                this.curStartid = this.curStartid - 4;

                // After moving back, the list sits at y 330 (810 - 480) with the matching clip
                // offset -330.
                this.MsgListT.localPosition=new Vector3(0,810-480,0);
                 MsgListP.clipOffset =new Vector2(0,-810+480);

                if (curEndid<4)
                {
                    curEndid = 4;
                }

                for (int i = this.curStartid; i <= this.curEndid; i++)
                {                
                    this.MsgItems[b].Show(MyFriendStore.myMsgList[i]);
                    b++;
                }

            }
        }
        else
        {
           
            if (this.curEndid < MyFriendStore.myMsgList.Count - 1)
            {
                this.curStartid = this.curStartid + 4;
                this.curEndid = this.curEndid + 4;

                // After moving forward, the list goes back to y 80, the same position a tab reset
                // uses.
                MsgListT.localPosition = new Vector3(0, 80, 0);
                MsgListP.clipOffset = new Vector2(0, -80);

                for (int i = this.curStartid; i <=this.curEndid ; i++)
                {
                    // Indices past the end of the list get null instead of an item.
                    if (i > MyFriendStore.myMsgList.Count - 1)
                    {
                        this.MsgItems[b].Show(null);
                    }
                    else
                    {
                        this.MsgItems[b].Show(MyFriendStore.myMsgList[i]);
                    }
                    b++;
                }
            }
        }

    }

    /// <summary>
    /// Opens the received-gift tab. The slot filling is shared with the event 3 handler through
    /// resetgift.
    /// </summary>
    public void sm_click_gift()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs click_Email_gift");//统计
        this.MsgListT.gameObject.SetActive(false);
        this.SendGiftListT.gameObject.SetActive(false);
        this.GiftListT.gameObject.SetActive(true);

        this.GiftListT.localPosition = new Vector3(0, 80, 0);
        this.GiftListP.clipOffset = new Vector2(0, -80);

        resetgift();
    }

    /// <summary>
    /// Clears every gift slot, resets the window to 0-7 and fills up to eight slots from
    /// GiftList.giftlist. It runs on tab open and on each event 3.
    /// </summary>
    void resetgift()
    {
        foreach (GiftListItem tt in GiftListItems)
        {
            tt.Show(null);
        }
        this.curgiftStartid = 0;
        this.curgiftEndid = 7;
        int curnum = 8;
        if (GiftList.giftlist.Count < 8)
        {
            curnum = GiftList.giftlist.Count;
        }
        for (int i = 0; i < curnum; i++)
        {
            this.GiftListItems[i].Show(GiftList.giftlist[i]);
        }
    }

    public void DragGift()
    {
        if (this.GiftListT.localPosition.y < 81)
        {
            this.gchangeShow(true);
        }
        else if (this.GiftListT.localPosition.y > 329)
        {
            this.gchangeShow(false);
        }
    }

    /// <summary>
    /// Same four-entry sliding as mchangeShow, applied to the received-gift list and its slots.
    /// </summary>
    void gchangeShow(bool down)
    {
        int b = 0;

        if (down)
        {

            if (this.curgiftStartid != 0)
            {

                this.curgiftEndid = this.curgiftEndid - 4;
                this.curgiftStartid = this.curgiftStartid - 4;

                this.GiftListT.localPosition = new Vector3(0, 810 - 480, 0);
                GiftListP.clipOffset = new Vector2(0, -810 + 480);

                if (curgiftEndid < 4)
                {
                    curgiftEndid = 4;
                }

                for (int i = this.curgiftStartid; i <= this.curgiftEndid; i++)
                {
                    this.GiftListItems[b].Show(GiftList.giftlist[i]);
                    b++;
                }

            }
        }
        else
        {

            if (this.curgiftEndid < GiftList.giftlist.Count - 1)
            {

                this.curgiftStartid = this.curgiftStartid + 4;
                this.curgiftEndid = this.curgiftEndid + 4;

                GiftListT.localPosition = new Vector3(0, 80, 0);
                GiftListP.clipOffset = new Vector2(0, -80);

                for (int i = this.curgiftStartid; i <= this.curgiftEndid; i++)
                {
                    if (i > GiftList.giftlist.Count - 1)
                    {
                        this.GiftListItems[b].Show(null);
                    }
                    else
                    {
                        this.GiftListItems[b].Show(GiftList.giftlist[i]);
                    }
                    b++;
                }
            }
        }

    }

    /// <summary>
    /// Clears the sent-gift slots and asks OperWWW for the sent list. The slots are only filled
    /// later, when resetSendgift runs on event 100.
    /// </summary>
    public void sm_click_Sendgift()
    {
        velnetraTalkingData.Self.SetUserEvent(UserWant.Lbs, Desk.Players[0], null, "Lbs click_Email_sendedgift");//统计
        foreach (SendGiftItem tt in this.SendGiftListItems)
        {
            tt.Show(null);
        }
        OperWWW.Self.SendGiftLocal(null, 3);

        this.MsgListT.gameObject.SetActive(false);
        this.GiftListT.gameObject.SetActive(false);
        this.SendGiftListT.gameObject.SetActive(true);

        this.SendGiftListT.localPosition = new Vector3(0, 80, 0);
        this.SendGiftListP.clipOffset = new Vector2(0, -80);
    }

    /// <summary>
    /// Rebuilds the sent-gift slots from index 0 with up to eight entries of SendList_OnTime.
    /// </summary>
    void resetSendgift()
    {
        foreach (SendGiftItem tt in this.SendGiftListItems)
        {
            tt.Show(null);
        }
        this.curSendgiftStartid = 0;
        this.curSendgiftEndid = 7;
        int num=8;
        if (OperWWW.Self.SendList_OnTime.Count<8)
        {
            num=OperWWW.Self.SendList_OnTime.Count   ;
        }
        for (int i = 0; i < num; i++)
        {
            this.SendGiftListItems[i].Show(OperWWW.Self.SendList_OnTime[i]);
        }
    }

    /// <summary>
    /// Uses the same y thresholds as DragMsg, applied to the sent-gift list.
    /// </summary>
    public void DragSendGift()
    {
        if (this.SendGiftListT.localPosition.y < 81)
        {
            this.SendchangeShow(true);
        }
        else if (this.SendGiftListT.localPosition.y > 329)
        {
            this.SendchangeShow(false);
        }
    }

    /// <summary>
    /// Four-entry sliding for the sent-gift list. It reads SendList_OnTime directly, so changes to
    /// that list show up on the next shift.
    /// </summary>
    void SendchangeShow(bool down)
    {
        int b = 0;

        if (down)
        {

            if (this.curSendgiftStartid != 0)
            {

                this.curSendgiftEndid = this.curSendgiftEndid - 4;
                this.curSendgiftStartid = this.curSendgiftStartid - 4;

                this.SendGiftListT.localPosition = new Vector3(0, 810 - 480, 0);
                this.SendGiftListP.clipOffset = new Vector2(0, -810 + 480);

                if (curSendgiftEndid < 4)
                {
                    curSendgiftEndid = 4;
                }

                for (int i = this.curSendgiftStartid; i <= this.curSendgiftEndid; i++)
                {
                    this.SendGiftListItems[b].Show(OperWWW.Self.SendList_OnTime[i]);
                    b++;
                }

            }
        }
        else
        {

            if (this.curSendgiftEndid < OperWWW.Self.SendList_OnTime.Count - 1)
            {

                this.curSendgiftStartid = this.curSendgiftStartid + 4;
                this.curSendgiftEndid = this.curSendgiftEndid + 4;

                SendGiftListT.localPosition = new Vector3(0, 80, 0);
                SendGiftListP.clipOffset = new Vector2(0, -80);

                for (int i = this.curSendgiftStartid; i <= this.curSendgiftEndid; i++)
                {
                    if (i > OperWWW.Self.SendList_OnTime.Count - 1)
                    {
                        this.SendGiftListItems[b].Show(null);
                    }
                    else
                    {
                        this.SendGiftListItems[b].Show(OperWWW.Self.SendList_OnTime[i]);
                    }
                    b++;
                }
            }
        }

    }
}
