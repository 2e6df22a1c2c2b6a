/*
 * A detail card for one received gift. Show fills the sender, coin, time and gift fields from a
 * GiftList entry and keeps that entry for the buttons. Collecting calls giftOper(4) with the
 * entry's autoid and tool id. The handler reacts to event 4 by refreshing the gift list and
 * closing on success, or by showing the returned text on failure. Sending a gift back goes either
 * through the sender's friend card or through the gift list path.
 */
using UnityEngine;

public class GiftTip : MonoBehaviour {

    [SerializeField]
    private UITexture headimg;
    [SerializeField]
    private UISprite spvip;
    [SerializeField]
    private UILabel lbnick;
    [SerializeField]
    private UILabel lbid;
    [SerializeField]
    private UILabel lbcoin;
    [SerializeField]
    private UILabel lbtime;
    [SerializeField]
    private UILabel lbdesc;
    [SerializeField]
    private UILabel lbGiftName;
    [SerializeField]
    private UITexture icoimg;
    [SerializeField]
    private GameObject guaguaka;
    [SerializeField]
    private GameObject guagua;
    private GiftList tempval;
    private string uid=string.Empty;
    private string nick=string.Empty;

    public void Awake()
    {
        OperWWW.Self.event_mygiftoper += Self_event_mygiftoper;
    }

    void Self_event_mygiftoper(int eventid, int ret, string desc, int toolid)
    {
        if (eventid == 4)
        {
            if (ret == 1)
            {
                // On success the gift list is requested again, and the tool id carried by the
                // event names the item in the success tip.
                OperWWW.Self.giftOper(3, string.Empty, 0);
                ItemSrc item = GameConfig.SrcItemList.GetSrcItemById(toolid);
                UIManage.Self.ShowAllSuccesTips(string.Format(ConstString.Constring.strShouLiwu, item.SrcDesc2), 5);
                this.close();
            }
            else
            {
                UIManage.Self.ShowAllSuccesTips(desc, 5);
            }

        }
      
    }

    public void Show(GiftList val)
    {
        if (val != null)
        {
            uid = val.uid;
            this.nick = val.nick;
            this.tempval = val;
            this.gameObject.SetActive(true);
            this.guaguaka.SetActive(false);
            this.spvip.gameObject.SetActive(false);

            // The built-in head image shows first. A custom one replaces it only if cb_loadHead
            // receives ret 0.
            headimg.mainTexture = ResHelper.Self.GetHeadImg(val.Toux);
            if (val.newhead != string.Empty && val.newhead != "null")
            {
                GameWWW.GetHeadImg(val.newhead, int.Parse(uid), new GetImgCallBack(cb_loadHead));
            }

            if (val.menlv != "0" && val.menlv != string.Empty)
            {
                this.spvip.gameObject.SetActive(true);
                this.spvip.spriteName = "icotxt" + val.menlv;
            }

            lbnick.text = val.nick;
            lbid.text = val.uid;
            // val.coin must parse as a long, and large values are shortened to one decimal. For
            // example, 123456789 becomes 1.2 with coinScale[8], 56789 becomes 5.7 with
            // coinScale[4], and 9999 is shown as is.
            long cointemp = long.Parse(val.coin);
            if (cointemp >= 100000000L)
            {
               
                lbcoin.text = System.Math.Round((double)(cointemp / 100000000f), 1).ToString() + ConstString.coinScale[8];
            }
            else
            {
                if (cointemp >= 10000)
                {
                    lbcoin.text = System.Math.Round((double)(cointemp / 10000f), 1).ToString() + ConstString.coinScale[4];
                }
                else
                {
                    lbcoin.text = cointemp.ToString();
                }
            }
            lbtime.text = OperWWW.Self.showTimestr(val.sendt, 0);
            // toolid must parse as an int that GetSrcItemById resolves, and that item supplies the
            // icon, description and name.
            ItemSrc _item = GameConfig.SrcItemList.GetSrcItemById(int.Parse(val.toolid));

            icoimg.mainTexture = _item.GetItemIco();
            lbdesc.text = _item.SrcDesc2;
            this.lbGiftName.text = _item.SrcName;
        }

    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    public void sm_click_Shouqu()
    {
        OperWWW.Self.giftOper(4, this.tempval.autoid, int.Parse(this.tempval.toolid));
    }

    public void sm_click_Huizeng()
    {
        // If the sender is in myfriendlist, the friend card opens with its gift panel. Otherwise
        // the gift list path opens with just the uid and nick.
        for (int i = 0; i < MyFriendStore.myfriendlist.Count; i++)
        {
            if (this.uid == MyFriendStore.myfriendlist[i].uid)
            {
                CtrlTips.Self.ShowInfo(MyFriendStore.myfriendlist[i]);
                CtrlTips.Self.ShowGift();
                this.close();
                return;
            }
        }
        CtrlTips.Self.ShowGift_List(this.uid, this.nick);
        this.close();
    }

    public void sm_click_add()
    {
        OperWWW.Self.friendOper(2, this.uid, string.Empty, false);
    }

    public void sm_click_guaguaka()
    {
        // Sends the same collect request as sm_click_Shouqu and also shows a waiting tip.
        OperWWW.Self.giftOper(4, this.tempval.autoid, int.Parse(this.tempval.toolid));
        UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strWait, -1, true);
    }

    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        if (ret == 0)
        {
            this.headimg.mainTexture = Tex;
        }
    }
}
