/// <summary>
/// 大厅配置
/// </summary>
public class HallConfig
{
    // the Android class that takes the screenshot and share calls
    public static string packageName = "com.mahjong.client.MainActivity";
}
