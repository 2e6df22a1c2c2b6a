using UnityEngine;
using System.Collections.Generic;

public class UIFrmBase : MonoBehaviour
{
    public float AniTime;
    public void Hide() { }
    public static int normalScreenHeight;
    public static int normalScreenWidth;
    public virtual void Show() { }
}
