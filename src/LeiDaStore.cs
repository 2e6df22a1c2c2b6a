using UnityEngine;
using System.Collections.Generic;

public class LeiDaStore
{
    public LeiDaLevel level;
    public static LeiDaStore MyLeidaInfo;
    public LeiDaLevel uplevel;
}
