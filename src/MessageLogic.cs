using UnityEngine;
using System.Collections.Generic;

public class MessageLogic
{
    public static event DecodeMsg_2_11Handler event_DecodeMsg_2_11;
    public static event DecodeMsg_2_75Handler event_DecodeMsg_2_75;
    public static event DeskHandler event_Desk;
    public static event DeskPlayerChangeInfoHandler event_DeskPlayerChangeInfo;
    public static event MessageArrivaledHandler event_MessageArrivaled;
    public static int G_SuanFenOverState;
    public static bool IsInGameing;
    public static bool IsInSuanFen;
    public static int m_LoginState;
    public static int OnGameOver() { return default(int); }
    public static void OnGameStart() { }
    public static void OnGameSuanFen() { }
    public static void OnSuanFenOver() { }
    public static void SendMsg_2_11(int opt, int roomIndex, int a, int b, int c, int d) { }
    public static void SendMsg_3_1(byte act, int a, int b) { }
    public static int Time_Server;
}
