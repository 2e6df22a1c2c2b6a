using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A room of the list that MessageLogic decodes from message 2-1.
/// </summary>
public class RoomType
{
    public RoomLimitCoin[] LimitCoin;
    public int RoomIndex;
    public int RoomState;
}
