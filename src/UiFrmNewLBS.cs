/// <summary>
/// 雷达界面: isLock is set while a friend request runs; its answer clears it
/// </summary>
public class UiFrmNewLBS
{
    public static bool isLock;
}
