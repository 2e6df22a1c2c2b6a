using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Callback with one int. UIFrmGirlTips raises it with 0 or 1, one value per button.
/// </summary>
public delegate void OperRetHandler(int val);
