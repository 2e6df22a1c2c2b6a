/// <summary>
/// 雷达信息: this level and the next (the same level at the top)
/// </summary>
public class LeiDaStore
{
    public static LeiDaStore MyLeidaInfo;

    public LeiDaLevel level;
    public LeiDaLevel uplevel;
}
