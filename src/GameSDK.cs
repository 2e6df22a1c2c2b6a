using UnityEngine;
using System.Collections.Generic;

public class GameSDK
{
    public static int GetVipLevelByCoin6(long coin6) { return default(int); }
}
