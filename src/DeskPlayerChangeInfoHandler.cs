using UnityEngine;
using System.Collections.Generic;

public delegate void DeskPlayerChangeInfoHandler(Player p, int type);
