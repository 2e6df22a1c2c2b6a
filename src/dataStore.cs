/*
 * Two shared static colours, a light blue and a pink, read elsewhere.
 */
using UnityEngine;

/// <summary>
/// 雷达上的颜色
/// </summary>
public class dataStore
{
    public static Color Color_Nan = new Color(0.2f, 0.6f, 1f);
    public static Color Color_Nv = new Color(1f, 0.4f, 0.7f);
}
