/*
 * A gift picker for sending a gift to one person. Show resets the window to the picker, remembers
 * the recipient's nick and which send path to use, and fills up to six GiftItem slots. SendGift,
 * called with the chosen item, opens the confirm panel, opens the shop purchase dialog, or shows
 * the not-enough-money panel. sm_confirm then sends the stored item through CtrlTips and returns
 * to the picker.
 */
using UnityEngine;

public class Gift : MonoBehaviour {

    [SerializeField]
    private GiftItem[] myGiftItem;
    [SerializeField]
    private GameObject gift;
    [SerializeField]
    private GameObject Confirm;
    [SerializeField]
    private UILabel lbGiftName;
    /// <summary>
    /// Set in Show. When true, sm_confirm uses CtrlTips.SendGift_List instead of SendGift.
    /// </summary>
    private bool isGiftList;
    [SerializeField]
    private GameObject nomoney;
    [SerializeField]
    private UILabel lbnomoeny;
    private string tempnick=string.Empty;

    public void Show(bool val,string nick)
    {
        this.gameObject.SetActive(true);
        this.Confirm.SetActive(false);
        this.gift.SetActive(true);
        this.nomoney.SetActive(false);
        isGiftList = val;
        tempnick = nick;
        foreach (GiftItem tt in this.myGiftItem)
        {
            tt.Show(null);
        }
        // At most six slots are filled, and fewer when giftstore.mygiftstore is shorter. The
        // remaining slots stay cleared by the loop above.
        int curnum = 6;
        if (giftstore.mygiftstore.Count < 6)
        {
            curnum = giftstore.mygiftstore.Count;
        }
        for (int i = 0; i < curnum; i++)
        {
            this.myGiftItem[i].Show(giftstore.mygiftstore[i]);
        }
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    ItemSrc tempval;
    public void SendGift(ItemSrc val)
    {
        // Stored before the lock check, so sm_confirm sends whichever item was passed last.
        this.tempval = val;

        if (!UiFrmNewLBS.isLock)
        {

            ItemSrc item = Desk.Players[0].Bag.FindItem(val.Srcid);
            // A copy already in the player's bag goes straight to confirmation, and the prompt
            // uses the bag item's name.
            if (item != null&&item.Count>0)   //原有
            {
                Confirm.SetActive(true);
                this.lbGiftName.text = string.Format(ConstString.Constring.gifttips, item.SrcName, tempnick);
                this.gift.SetActive(false);
            }
            else
            {
                ShopItem temp = ShopConfig.GetShopItemByID(val.Srcid);

                if (temp != null)
                {
                    // Items whose shop type is not 4 are bought through the shop dialog. It uses
                    // the coin type 0 entry from GameConfig.ShopList when one exists, and
                    // otherwise the item looked up above.
                    if (temp.ShopType != 4)
                    {
                        ShopItem temp2 = ShopConfig.GetShopItemByCointype(GameConfig.ShopList, 0, val.Srcid);
                        if (temp2 == null)
                        {
                            UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(temp);
                        }
                        else
                        {
                            UIManage.Self.GetFrm<UIFrmShopBuyItem>().ShowBuyItem(temp2);
                        }
                    }
                    else
                    {
                        // Shop type 4 is paid on the spot. The balance for the item's coin type
                        // (m_Coin0 for 0, m_Coin1 for 1) must reach CoinVal, or the no-money panel
                        // names that coin. Other coin types do nothing.
                        if (temp.CoinType == 0)
                        {
                            if (Desk.Players[0].m_Coin0 < temp.CoinVal)
                            {
                                this.nomoney.SetActive(true);
                                this.lbnomoeny.text = ConstString.CoinName[0] + ConstString.Constring.strBuZu;

                            }
                            else
                            {
                                Confirm.SetActive(true);
                                this.lbGiftName.text = string.Format(ConstString.Constring.gifttips, val.SrcName, tempnick);
                                this.gift.SetActive(false);
                            }
                        }
                        else if (temp.CoinType == 1)
                        {
                            if (Desk.Players[0].m_Coin1 < temp.CoinVal)
                            {
                                this.nomoney.SetActive(true);
                                this.lbnomoeny.text = ConstString.CoinName[1] + ConstString.Constring.strBuZu;

                            }
                            else
                            {
                                Confirm.SetActive(true);
                                this.lbGiftName.text = string.Format(ConstString.Constring.gifttips, val.SrcName, tempnick);
                                this.gift.SetActive(false);
                            }

                        }
                    }
                }
            }
        }
    }

    public void sm_confirm()
    {
        if (!this.isGiftList)
        {
            CtrlTips.Self.SendGift(this.tempval);
        }
        else
        {
            CtrlTips.Self.SendGift_List(this.tempval);
        }
             
        // Returns to the picker after sending.
        Confirm.SetActive(false);
        gift.SetActive(true);

    }

    public void sm_cancel()
    {
        Confirm.SetActive(false);
        this.gift.SetActive(true);
    }

    public void sm_chongzhi()
    {
        UIManage.Self.ShowChongzhi();
    }

    public void sm_moneyclose()
    {
        this.nomoney.SetActive(false);
    }
}
