using UnityEngine;
using System.Collections.Generic;

public class CurrRoomInfo
{
    public int coinType;
    public int roomIndex;
}
