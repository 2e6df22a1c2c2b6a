/*
 * Holds the decoded room list and the current room, and checks a player's coins against a room's
 * threshold.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 房间
/// </summary>
public class Room
{
    public static List<RoomType> RoomList = new List<RoomType>();
    public static CurrRoomInfo currRoomInfo = new CurrRoomInfo();

    /// <summary>
    /// Linear search that returns the first match, or null when no room has that index.
    /// </summary>
    public static RoomType GetRoomTypeByRoomIndex(int roomIndex)
    {
        foreach (RoomType room in RoomList)
        {
            if (room.RoomIndex == roomIndex)
            {
                return room;
            }
        }
        return null;
    }

    //金币够不够房间门槛
    public static bool checkCanEnterRoom(Player p, RoomType room, bool b)
    {
        // Uses only entry 0 and m_Coin0; equal passes. Example: 5000 coins against a limit of 5000
        // returns true.
        return p.m_Coin0 >= room.LimitCoin[0].limitMin;
    }
}
