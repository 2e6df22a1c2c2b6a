using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The numbers shown are the stored values; declaration order does not match them.
/// </summary>
public enum MjAni
{
    mjDaopai = 7,
    mjhuanpaiStandAni = 8,
    mjMoveBeg = 4,
    mjMoveEnd = 5,
    mjNextAni = 3,
    mjPupai = 6,
    mjStandAni = 0,
    mjStandAni1 = 1,
    mjStandBigAni = 2,
}
