using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tile operation codes. SoundHelper.PlayOper names most sounds after the text that follows OPER_,
/// e.g. OPER_PENG plays "peng".
/// </summary>
public enum PaiOper
{
    OPER_AGANG = 9,
    OPER_BGANG = 8,
    OPER_BUHUA = 12,
    OPER_CHI_L = 3,
    OPER_CHI_M = 4,
    OPER_CHI_R = 5,
    OPER_CHUPAI = 2,
    OPER_FAPAI = 1,
    OPER_GUO = 17,
    OPER_HU = 15,
    OPER_JIABEI = 14,
    OPER_LAIZIG = 11,
    OPER_MGANG = 7,
    OPER_NULL = 0,
    OPER_PENG = 6,
    OPER_PIZI = 10,
    OPER_TING = 13,
    OPER_ZHAHU = 16,
}
