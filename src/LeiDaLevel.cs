using UnityEngine;
using System.Collections.Generic;

public class LeiDaLevel
{
    public int friends_limit;
    public int get_num;
    public int god;
    public long jb;
    public long ld;
    public int level;
    public int radii;
    public int vip;
}
