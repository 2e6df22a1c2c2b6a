/// <summary>
/// 商品: an offer of the shop list for item Srcid; ShopType 4 is bought on sending, CoinType 0 gold, 1 beans
/// </summary>
public class ShopItem
{
    public int Srcid;
    public int ShopType;
    public int CoinType;
    public long CoinVal;
}
