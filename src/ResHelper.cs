using UnityEngine;
using System.Collections.Generic;

public class ResHelper
{
    public GameObject GetEffect(EffectNameIndex idx) { return default(GameObject); }
    public Texture GetHeadImg(string head) { return default(Texture); }
    public static ResHelper Self { get; set; }
}
