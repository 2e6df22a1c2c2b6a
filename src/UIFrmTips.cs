using UnityEngine;
using System.Collections.Generic;

public class UIFrmTips : UIFrmBase
{
    public void Show(string msg, int time, bool b) { }
    public void Show(string msg, int time) { }
    public void Show(string msg) { }
}
