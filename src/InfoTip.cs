/*
 * A profile card for a player, filled either from a friend entry (Showinfo) or from a
 * nearby-player entry (ShowLBSinfo). Both set the same labels, start an async head image load, and
 * show up to six received-gift icons with counts. headuid ties the async head load to the player
 * currently shown.
 */
using UnityEngine;

public class InfoTip : MonoBehaviour {

    [SerializeField]
    private UILabel lbnick;
    [SerializeField]
    private UILabel lbcharm;
    [SerializeField]
    private UILabel lbcoin;
    [SerializeField]
    private UILabel lbsign;
    [SerializeField]
    private UITexture txhead;
    [SerializeField]
    private UISprite spvipnum;
    [SerializeField]
    private UISprite spmenlv;
    [SerializeField]
    private UITexture[] txgiftrec;
    [SerializeField]
    private UILabel[] lbgiftrec;
    /// <summary>
    /// The uid of the player currently shown. cb_loadHead ignores textures for any other uid, so a
    /// late load for a previous player is not applied.
    /// </summary>
    private int headuid;

    public void Showinfo(MyFriendStore val,System.Collections.Generic.List<giftrec> giftval)
    {
        if (val != null)
        {
            this.gameObject.SetActive(true);
            lbnick.text = val.nick;
            lbcharm.text = val.charm.ToString();
            lbcoin.text = val.coin.ToString();
            lbsign.text = val.sign;
            txhead.mainTexture = ResHelper.Self.GetHeadImg(val.head);
            // val.uid must parse as an int. The same value is passed to GetHeadImg and comes back
            // as the callback's uid object.
            headuid = int.Parse(val.uid);
            if (val.newhead != string.Empty && val.newhead != "null")
            {
                GameWWW.GetHeadImg(val.newhead, headuid, new GetImgCallBack(cb_loadHead));
            }

            // Friend entries use the "num" sprite set with level, while nearby entries use
            // "icotxt" with viplv. A value of "0" hides the sprite in both.
            if (val.level != "0")
            {
                this.spvipnum.gameObject.SetActive(true);
                spvipnum.spriteName = "num" + val.level;
            }
            else
            {
                this.spvipnum.gameObject.SetActive(false);
            }

            // The sprite is "lv" plus one more than the level GetVipLevelByCoin6 returns for
            // MemLv, so level 0 becomes lv1.
            spmenlv.spriteName = "lv"+(GameSDK.GetVipLevelByCoin6(val.MemLv)+1).ToString();

            SrcItemConfig itemConfig = GameConfig.SrcItemList;
            // All gift slots are hidden first, and the loop then shows at most entries 0 to 5, so
            // 8 records show only the first 6. Each record id must parse as an int that
            // SrcItemList knows.
            foreach (UITexture tt in txgiftrec) tt.gameObject.SetActive(false);
            for (int i = 0; i < giftval.Count; i++)
            {
                if (i > 5)
                {
                    break;
                }
                txgiftrec[i].gameObject.SetActive(true);
                ItemSrc item = itemConfig.GetSrcItemById(int.Parse(giftval[i].id));
                txgiftrec[i].mainTexture = item.GetItemIco();
                lbgiftrec[i].text = "X"+giftval[i].num;
            }

        }

    }

    public void ShowLBSinfo(MyLBSFrind val, System.Collections.Generic.List<giftrec> giftval)
    {
        if (val != null)
        {
            this.gameObject.SetActive(true);
            lbnick.text = val.nick;
            lbcharm.text = val.charm.ToString();
            lbcoin.text = val.coin.ToString();
            lbsign.text = val.sign;
            txhead.mainTexture = ResHelper.Self.GetHeadImg(val.head);
            headuid = int.Parse(val.uid);
            if (val.newhead != string.Empty && val.newhead != "null")
            {
                GameWWW.GetHeadImg(val.newhead, headuid, new GetImgCallBack(cb_loadHead));
            }

            if (val.viplv != "0")
            {
                this.spvipnum.gameObject.SetActive(true);
                spvipnum.spriteName = "icotxt" + val.viplv;
            }
            else
            {
                this.spvipnum.gameObject.SetActive(false);
            }

            spmenlv.spriteName = "lv" + (GameSDK.GetVipLevelByCoin6(val.MemLv) + 1).ToString();

            SrcItemConfig itemConfig = GameConfig.SrcItemList;
            foreach (UITexture tt in txgiftrec) tt.gameObject.SetActive(false);
            for (int i = 0; i < giftval.Count; i++)
            {
                if (i > 5)
                {
                    break;
                }
                txgiftrec[i].gameObject.SetActive(true);
                ItemSrc item = itemConfig.GetSrcItemById(int.Parse(giftval[i].id));
                txgiftrec[i].mainTexture = item.GetItemIco();
                lbgiftrec[i].text = "X" + giftval[i].num;
            }

        }

    }

    void cb_loadHead(int ret, Texture2D Tex, object uid)
    {
        if (ret == 0 && (int)uid == headuid)
        {
            this.txhead.mainTexture = Tex;
        }
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }
}
