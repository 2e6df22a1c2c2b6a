using UnityEngine;
using System.Collections.Generic;

public class UIGameZP : MonoBehaviour
{
    public int curCostMoney;
    public int top;
    public int[] XiazhuCounts;
    public int[] XiazhuCountsOld;
    public int XiazhuEdu;
    public int XiazhuEduOld;
    public int XiaZhuZongCount;
    public int XiaZhuZongCountOld;
}
