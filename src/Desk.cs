using UnityEngine;
using System.Collections.Generic;

public class Desk
{
    public static string DeskPwd;
    public static byte DeskType;
    public static byte GetMySiteID() { return default(byte); }
    public static Player GetPlayerByID(int uid) { return default(Player); }
    public static byte GetPlayerIndexBySiteId(byte siteId) { return default(byte); }
    public static int Owner;
    public static Player[] Players;
}
