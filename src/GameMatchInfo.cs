using UnityEngine;
using System.Collections.Generic;

public class GameMatchInfo
{
    public int myRanking;
}
