using UnityEngine;
using System.Collections.Generic;

public delegate void DeskHandler(int type, string desc);
