using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Callback with one int. UIGameZP acts only when it is 0.
/// </summary>
public delegate void TimeOver(int val);
