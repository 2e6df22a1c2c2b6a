/*
 * Linear lookups over shop offers; each returns the first matching offer or null.
 */
using System.Collections.Generic;

/// <summary>
/// 商城: looks up the offers of GameConfig.ShopList
/// </summary>
public class ShopConfig
{
    public static ShopItem GetShopItemByID(int id)
    {
        // Matches on Srcid alone, so when an item is offered in several coin types, only the first
        // listed offer is found.
        foreach (ShopItem item in GameConfig.ShopList)
        {
            if (item.Srcid == id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches the list it is given rather than GameConfig.ShopList, and both Srcid and CoinType
    /// must match.
    /// </summary>
    public static ShopItem GetShopItemByCointype(List<ShopItem> list, int coinType, int id)
    {
        foreach (ShopItem item in list)
        {
            if (item.Srcid == id && item.CoinType == coinType)
            {
                return item;
            }
        }
        return null;
    }
}
