using UnityEngine;
using System.Collections.Generic;

public class UIFrmShopBuyItem : UIFrmBase
{
    public void ShowBuyItem(ShopItem item) { }
}
