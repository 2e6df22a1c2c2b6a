/*
 * Sends login, room and desk requests through MessageManage and decodes incoming messages in the
 * frame loop. OnMessage first passes every message to event_MessageArrivaled, then picks a decoder
 * from the key cmd*256+scmd; keys with no case go only to that event. Each decoder reads its
 * fields strictly in wire order and writes them into shared static state (Desk.Players, Desk
 * fields, Room.RoomList, Room.currRoomInfo) before raising its own event. The game-phase methods
 * only flip the static flags.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 消息逻辑: login, room and desk messages; every message also goes to event_MessageArrivaled.
/// </summary>
public class MessageLogic
{
    public static event DecodeMsg_2_11Handler event_DecodeMsg_2_11;
    public static event DecodeMsg_2_75Handler event_DecodeMsg_2_75;
    public static event DeskHandler event_Desk;
    public static event DeskPlayerChangeInfoHandler event_DeskPlayerChangeInfo;
    /// <summary>
    /// Raised before any decoder runs, so its handlers see the message before its fields have been
    /// read.
    /// </summary>
    public static event MessageArrivaledHandler event_MessageArrivaled;
    public static int G_SuanFenOverState;
    public static bool IsInGameing;
    public static bool IsInSuanFen;
    public static int m_LoginState;
    public static int Time_Server;

    //游戏开始
    public static void OnGameStart()
    {
        // Starting a game also clears the scoring flag and state, even if OnSuanFenOver was never
        // called.
        IsInGameing = true;
        IsInSuanFen = false;
        G_SuanFenOverState = 0;
    }

    //开始算分
    public static void OnGameSuanFen()
    {
        IsInGameing = false;
        IsInSuanFen = true;
    }

    //算分结束, 换桌后自动准备
    public static void OnSuanFenOver()
    {
        IsInSuanFen = false;
        G_SuanFenOverState = 8;
    }

    //游戏结束
    public static int OnGameOver()
    {
        IsInGameing = false;
        // Always returns 0.
        return 0;
    }

    //登录
    public static void SendLogin()
    {
        MessageDate sendDate = new MessageDate();
        MessageManage.InitMessageHead(sendDate, 1, 1);
        // Fields are written in the order the receiving side reads them; reordering them shifts
        // every later field.
        sendDate.WriteDate(GameConfig.Account);
        sendDate.WriteDate(GameConfig.Password);
        MessageManage.SendMessage(sendDate);
    }

    //进出房间 opt 2:离开房间
    public static void SendMsg_2_11(int opt, int roomIndex, int a, int b, int c, int d)
    {
        MessageDate sendDate = new MessageDate();
        MessageManage.InitMessageHead(sendDate, 2, 11);
        sendDate.WriteDate(opt);
        sendDate.WriteDate(roomIndex);
        sendDate.WriteDate(a);
        sendDate.WriteDate(b);
        sendDate.WriteDate(c);
        sendDate.WriteDate(d);
        MessageManage.SendMessage(sendDate);
    }

    //桌子操作 act 1:坐下(找桌子) 2:离开桌子
    public static void SendMsg_3_1(byte act, int a, int b)
    {
        MessageDate sendDate = new MessageDate();
        MessageManage.InitMessageHead(sendDate, 3, 1);
        sendDate.WriteDate(act);
        sendDate.WriteDate(a);
        sendDate.WriteDate(b);
        MessageManage.SendMessage(sendDate);
    }

    //收到消息(在帧循环里)
    public static void OnMessage(MessageDate msg)
    {
        if (event_MessageArrivaled != null)
        {
            event_MessageArrivaled(msg);
        }
        // Example: cmd 2, scmd 11 gives 2*256+11 = 523. The key is unique per pair while the
        // sub-command stays below 256.
        switch (msg.MessageCmd * 256 + msg.MessageSCmd)
        {
            case 1 * 256 + 1:
                DealMsg_1_1(msg);
                break;
            case 2 * 256 + 1:
                DealMsg_2_1(msg);
                break;
            case 2 * 256 + 11:
                DealMsg_2_11(msg);
                break;
            case 2 * 256 + 75:
                DealMsg_2_75(msg);
                break;
            case 3 * 256 + 2:
                DealMsg_3_2(msg);
                break;
            case 3 * 256 + 3:
                DealMsg_3_3(msg);
                break;
            case 3 * 256 + 4:
                DealMsg_3_4(msg);
                break;
        }
    }

    //登录结果
    private static void DealMsg_1_1(MessageDate msg)
    {
        // Slot 0 holds the logged-in player; its object is overwritten in place.
        Player p = Desk.Players[0];
        p.Uid = msg.ReadInt32();
        p.Nick = msg.ReadString();
        p.m_Coin0 = msg.ReadInt64();
        p.m_Coin1 = msg.ReadInt64();
        p.m_Coin6 = msg.ReadInt64();
        p.VipLevel = msg.ReadInt32();
        p.Gameid = msg.ReadInt32();
        p.sp = msg.ReadInt32();
        p.pwdMd5 = msg.ReadString();
        Time_Server = msg.ReadInt32();
        // Only a byte of exactly 1 marks a reconnect; any other value clears the flag.
        p.IsReConnect = msg.ReadByte() == 1;
        // Set to 3 whatever values the message carried.
        m_LoginState = 3;
        uiBtnFunction.Self.Init();//支付图标随登录的玩家
    }

    //房间列表
    private static void DealMsg_2_1(MessageDate msg)
    {
        // Cleared first, so each list message replaces the previous one rather than appending to
        // it.
        Room.RoomList.Clear();
        // The count is one byte, so there are at most 255 rooms; 0 leaves the list empty.
        byte count = msg.ReadByte();
        for (int i = 0; i < count; i++)
        {
            RoomType room = new RoomType();
            room.RoomIndex = msg.ReadInt32();
            room.RoomState = msg.ReadInt32();
            // Each room carries its own byte-sized count of coin thresholds. Room and UIFrmPayOne
            // read entry 0.
            room.LimitCoin = new RoomLimitCoin[msg.ReadByte()];
            for (int j = 0; j < room.LimitCoin.Length; j++)
            {
                room.LimitCoin[j] = new RoomLimitCoin();
                room.LimitCoin[j].limitMin = msg.ReadInt64();
            }
            Room.RoomList.Add(room);
        }
    }

    //进出房间结果, reason 2: 金币低于房间门槛
    private static void DealMsg_2_11(MessageDate msg)
    {
        int ret = msg.ReadByte();
        int opt = msg.ReadByte();
        CurrRoomInfo roomInfo = new CurrRoomInfo();
        roomInfo.roomIndex = msg.ReadInt32();
        roomInfo.coinType = msg.ReadInt32();
        byte reason = msg.ReadByte();
        string desc = msg.ReadString();
        // The current room changes only on ret 1. The event still receives the decoded roomInfo on
        // failure.
        if (ret == 1)
        {
            Room.currRoomInfo = roomInfo;
        }
        // Stored on every result, success or not.
        GameRun.Self.EnterRoomRet = reason;
        if (event_DecodeMsg_2_11 != null)
        {
            event_DecodeMsg_2_11(ret, opt, roomInfo, desc);
        }
    }

    //道具
    private static void DealMsg_2_75(MessageDate msg)
    {
        int itemid = msg.ReadInt32();
        int num = msg.ReadInt32();
        int effictid = msg.ReadInt32();
        int use_uid = msg.ReadInt32();
        int usetarget_uid = msg.ReadInt32();
        int cointype = msg.ReadInt32();
        int coinval = msg.ReadInt32();
        string desc = msg.ReadString();
        if (event_DecodeMsg_2_75 != null)
        {
            event_DecodeMsg_2_75(itemid, num, effictid, use_uid, usetarget_uid, cointype, coinval, desc.Length, desc);
        }
    }

    //桌子信息: 四个座位按座位号
    private static void DealMsg_3_2(MessageDate msg)
    {
        // Read before the seats but applied to each player after its own fields are read.
        int deskid = msg.ReadInt32();
        Desk.DeskType = msg.ReadByte();
        Desk.Owner = msg.ReadInt32();
        Desk.DeskPwd = msg.ReadString();
        Desk.MySiteId = msg.ReadByte();
        // Always four seats, numbered 0 to 3. Each is read in seat order and lands in the player
        // slot that Desk maps that seat to.
        for (byte site = 0; site < 4; site++)
        {
            Player p = ReadPlayer(msg, site);
            p.Deskid = deskid;
        }
    }

    //桌子事件
    private static void DealMsg_3_3(MessageDate msg)
    {
        int type = msg.ReadByte();
        string desc = msg.ReadString();
        if (event_Desk != null)
        {
            event_Desk(type, desc);
        }
    }

    //桌上玩家信息变化 type 0:信息 20:进入 21:离开
    private static void DealMsg_3_4(MessageDate msg)
    {
        int type = msg.ReadByte();
        // The seat byte is read as the argument, before ReadPlayer reads the player fields that
        // follow it.
        Player p = ReadPlayer(msg, msg.ReadByte());
        if (event_DeskPlayerChangeInfo != null)
        {
            event_DeskPlayerChangeInfo(p, type);
        }
    }

    private static Player ReadPlayer(MessageDate msg, byte site)
    {
        // Returns the shared Player object after filling it, so event handlers receive the same
        // instance that Desk holds.
        Player p = Desk.Players[Desk.GetPlayerIndexBySiteId(site)];
        p.PlayerIndex = Desk.GetPlayerIndexBySiteId(site);
        p.Uid = msg.ReadInt32();
        p.Nick = msg.ReadString();
        p.m_Coin0 = msg.ReadInt64();
        p.State = msg.ReadByte();
        p.JiabeiNum = msg.ReadInt32();
        p.JinYan = msg.ReadInt32();
        return p;
    }
}
