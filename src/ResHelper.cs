using UnityEngine;
using System.Collections.Generic;

public class ResHelper
{
    public GameObject GetEffect(EffectNameIndex idx)
    {
        // 没有特效资源：一个以特效命名的空物体，显示前隐藏
        GameObject eff = new GameObject(idx.ToString());
        eff.SetActive(false);
        return eff;
    }
    private static ResHelper self;
    public static ResHelper Self
    {
        get
        {
            if (self == null)
                self = new ResHelper();
            return self;
        }
    }

    // added for friends: the head pictures are not here, a blank placeholder named after the head
    public Texture GetHeadImg(string head)
    {
        Texture2D tex = new Texture2D(2, 2);
        tex.name = "head" + head;
        return tex;
    }
}
