using UnityEngine;
using System.Collections.Generic;

public class HallConfig
{
    public static string packageName;
}
