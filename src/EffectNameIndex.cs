using UnityEngine;
using System.Collections.Generic;

public enum EffectNameIndex
{
    Chi = 0,
    CurrPai = 3,
    Fangpao = 5,
    Gang = 2,
    Huang = 4,
    None = -1,
    Peng = 1,
    Zimo = 6,
}
