using UnityEngine;
using System.Collections.Generic;

public class ShopConfig
{
    public static ShopItem GetShopItemByCointype(List<ShopItem> list, int coinType, int id) { return default(ShopItem); }
    public static ShopItem GetShopItemByID(int id) { return default(ShopItem); }
}
