/*
 * Shows a room's entry threshold next to the player's coins, reading the same values
 * Room.checkCanEnterRoom compares.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 金币提示：房间要多少金币，玩家有多少（只提示，不购买）
/// </summary>
public class UIFrmPayOne : UIFrmBase
{
    [SerializeField]
    UILabel lbNeed;     //房间需要
    [SerializeField]
    UILabel lbHave;     //玩家现有

    public void Show(Player p, int type, RoomType room)
    {
        // Needs a room with at least one LimitCoin entry.
        lbNeed.text = "进入房间需要" + room.LimitCoin[0].limitMin + ConstString.CoinName[0];
        lbHave.text = "您现有" + p.m_Coin0 + ConstString.CoinName[0];
        base.Show();
    }

    public void sm_close_click()
    {
        Hide();
    }
}
