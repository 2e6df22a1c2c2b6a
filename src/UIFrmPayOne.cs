using UnityEngine;
using System.Collections.Generic;

public class UIFrmPayOne : UIFrmBase
{
    public void Show(Player p, int type, RoomType room) { }
}
