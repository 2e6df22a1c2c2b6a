using UnityEngine;
using System.Collections.Generic;

public delegate void MyGiftOperHandler(int eventid, int ret, string desc, int newcount);
