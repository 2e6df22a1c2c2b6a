using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 桌子: Players[0] is the own player; a player's index is its seat as seen from the own site.
/// </summary>
public class Desk
{
    public static string DeskPwd;
    public static byte DeskType;
    public static int Owner;
    public static byte MySiteId;
    public static Player[] Players = new Player[] { new Player(), new Player(), new Player(), new Player() };

    public static byte GetMySiteID()
    {
        return MySiteId;
    }

    //座位号 -> 玩家索引
    public static byte GetPlayerIndexBySiteId(byte siteId)
    {
        return (byte)((siteId - MySiteId + 4) % 4);
    }

    public static Player GetPlayerByID(int uid)
    {
        foreach (Player p in Players)
        {
            if (p.Uid == uid)
            {
                return p;
            }
        }
        return null;
    }
}
