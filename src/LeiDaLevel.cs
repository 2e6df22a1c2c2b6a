/// <summary>
/// 雷达等级: what a radar level gives (friends, draws a day, radius, gods) and costs (member level vip, gold jb, beans ld)
/// </summary>
public class LeiDaLevel
{
    public int level;
    public int friends_limit;
    public int get_num;
    public int radii;
    public int god;
    public int vip;
    public long jb;
    public long ld;
}
