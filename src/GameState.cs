using UnityEngine;
using System.Collections.Generic;

namespace ClientSocket
{
    //Player.State: 0 未入桌, 10 未准备, 20 已准备(游戏中), the codes of 4_1; Inviteing: DeskData.CurrGameState
    public enum GameState
    {
        GameNoBegin = 0,
        Gameing = 20,
        Inviteing = 2,
    }
}
