using UnityEngine;

/// <summary>
/// 道具: an item of the item list; Count is how many the player holds
/// </summary>
public class ItemSrc
{
    public int Srcid;
    public string SrcName;
    public string SrcDesc2;
    public int Count;

    // 图标: the art is not here, a blank placeholder named after the item
    public Texture GetItemIco()
    {
        Texture2D tex = new Texture2D(2, 2);
        tex.name = "item" + Srcid;
        return tex;
    }
}
