using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tile colour states. PaiArr keeps unclick tiles in their own locked list.
/// </summary>
public enum MjColor
{
    active = 2,
    select = 0,
    unclick = 1,
}
