using UnityEngine;
using System.Collections.Generic;

namespace ClientSocket
{
    public enum GameState
    {
        Gameing = 1,
        GameNoBegin = 0,
        Inviteing = 2,
    }
}
