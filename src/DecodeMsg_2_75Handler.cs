using UnityEngine;
using System.Collections.Generic;

public delegate void DecodeMsg_2_75Handler(int itemid, int num, int effictid, int use_uid, int usetarget_uid, int cointype, int coinval, int len, string desc);
