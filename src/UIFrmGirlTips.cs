using UnityEngine;
using System.Collections.Generic;

public class UIFrmGirlTips : UIFrmBase
{
    public event FrmHideHandler eventFrmHide;
    public event OperRetHandler OnOperRet;
    public void Show(int type, string msg, int btnType) { }
}
