using UnityEngine;
using System.Collections.Generic;

public class ResHelper
{
    public GameObject GetEffect(EffectNameIndex idx) { return default(GameObject); }
    public static ResHelper Self { get; set; }

    // added for friends: the head pictures are not here, a blank placeholder named after the head
    public Texture GetHeadImg(string head)
    {
        Texture2D tex = new Texture2D(2, 2);
        tex.name = "head" + head;
        return tex;
    }
}
