using System.Collections.Generic;

/// <summary>
/// 礼物商店: the items that can be given (config.php)
/// </summary>
public class giftstore
{
    public static List<ItemSrc> mygiftstore = new List<ItemSrc>();
}
