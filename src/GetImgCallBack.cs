/*
 * Picture callback: result code (0 ok, 1 failed), texture, caller argument.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void GetImgCallBack(int ret, Texture2D tex, object arg);
