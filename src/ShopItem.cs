using UnityEngine;
using System.Collections.Generic;

public class ShopItem
{
    public int CoinType;
    public long CoinVal;
    public int ShopType;
}
