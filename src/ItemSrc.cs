using UnityEngine;
using System.Collections.Generic;

public class ItemSrc
{
    public int Count;
    public Texture GetItemIco() { return default(Texture); }
    public string SrcDesc2;
    public int Srcid;
    public string SrcName;
}
