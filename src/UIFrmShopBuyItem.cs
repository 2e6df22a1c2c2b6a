using UnityEngine;

/// <summary>
/// 购买道具: shows the offer (item, price) of a shop item
/// </summary>
public class UIFrmShopBuyItem : UIFrmBase
{
    [SerializeField]
    private UITexture icoimg;
    [SerializeField]
    private UILabel lbname;
    [SerializeField]
    private UILabel lbprice;

    public void ShowBuyItem(ShopItem item)
    {
        ItemSrc src = GameConfig.SrcItemList.GetSrcItemById(item.Srcid);
        icoimg.mainTexture = src.GetItemIco();
        lbname.text = src.SrcName;
        lbprice.text = item.CoinVal + ConstString.CoinName[item.CoinType];
        Show();
    }
}
