using UnityEngine;
using System.Collections.Generic;

public class dataStore
{
    public static Color Color_Nan;
    public static Color Color_Nv;
}
