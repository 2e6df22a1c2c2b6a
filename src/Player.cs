using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-seat player data filled in place by MessageLogic. Login fills slot 0's account fields; desk
/// messages fill Uid, Nick, m_Coin0, State, JiabeiNum and JinYan.
/// </summary>
public class Player
{
    public PlayerBag Bag;
    public int Deskid;
    public int Gameid;
    public bool IsReConnect;
    public int JiabeiNum;
    public int JinYan;
    public long m_Coin0;
    public long m_Coin1;
    public long m_Coin6;
    public string Nick;
    public byte PlayerIndex;
    public string pwdMd5;
    public int sp;
    public byte State;
    public int Uid;
    public int VipLevel;
}
