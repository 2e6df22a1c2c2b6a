using UnityEngine;
using System.Collections.Generic;

public class PlayerBag
{
    public ItemSrc FindItem(int srcid) { return default(ItemSrc); }
}
