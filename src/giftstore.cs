using UnityEngine;
using System.Collections.Generic;

public class giftstore
{
    public static List<ItemSrc> mygiftstore;
}
