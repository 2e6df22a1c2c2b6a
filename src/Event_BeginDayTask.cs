using UnityEngine;
using System.Collections.Generic;

public delegate void Event_BeginDayTask(int oper);
