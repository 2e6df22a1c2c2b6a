/// <summary>
/// 背包: the item list's Count is how many of an item the player holds
/// </summary>
public class PlayerBag
{
    public ItemSrc FindItem(int srcid)
    {
        return GameConfig.SrcItemList.GetSrcItemById(srcid);
    }
}
