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
    public Texture GetHeadImg(string head) { return default(Texture); }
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
}
