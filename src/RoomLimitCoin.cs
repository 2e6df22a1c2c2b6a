using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One coin threshold of a room; Room and UIFrmPayOne read entry 0.
/// </summary>
public class RoomLimitCoin
{
    public long limitMin;
}
