using UnityEngine;
using System.Collections.Generic;

public enum Enum_Ani_Type
{
    String = 1,
}
