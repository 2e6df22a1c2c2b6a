using UnityEngine;
using System.Collections.Generic;

public class SrcItemConfig
{
    public ItemSrc GetSrcItemById(int id) { return default(ItemSrc); }
}
