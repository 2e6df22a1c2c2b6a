using UnityEngine;
using System.Collections.Generic;

public class Room
{
    public static bool checkCanEnterRoom(Player p, RoomType room, bool b) { return default(bool); }
    public static CurrRoomInfo currRoomInfo;
    public static RoomType GetRoomTypeByRoomIndex(int roomIndex) { return default(RoomType); }
    public static List<RoomType> RoomList;
}
