using UnityEngine;
using System.Collections.Generic;

public delegate void DecodeMsg_2_11Handler(int ret, int opt, CurrRoomInfo roomInfo, string desc);
