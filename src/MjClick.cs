using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Delegate for a tile click, passing the Majiang and an integer way.
/// </summary>
public delegate void MjClick(Majiang val, int way);
