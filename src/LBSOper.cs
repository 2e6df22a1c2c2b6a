using UnityEngine;
using System.Collections.Generic;

public class LBSOper
{
    public void lbsLeidaOper(int oper, int type, string uid) { }
    public static bool LeiDa_Fail;
    public static LBSOper Self { get; set; }
}
