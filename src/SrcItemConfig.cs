/*
 * Item list loaded from config.php; lookup is linear, first match wins, and a missing id returns
 * null.
 */
using System.Collections.Generic;

/// <summary>
/// 道具列表 (config.php)
/// </summary>
public class SrcItemConfig
{
    public List<ItemSrc> items = new List<ItemSrc>();

    public ItemSrc GetSrcItemById(int id)
    {
        foreach (ItemSrc item in items)
        {
            if (item.Srcid == id)
            {
                return item;
            }
        }
        return null;
    }
}
