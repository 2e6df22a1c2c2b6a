using UnityEngine;
using System.Collections.Generic;

public class UiFrmNewLBS
{
    public static bool isLock;
}
