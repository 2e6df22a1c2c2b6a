/// <summary>
/// 会员等级 from coin6 (the member points): 0 below the first threshold
/// </summary>
public class GameSDK
{
    static readonly long[] vipCoin6 = { 10, 50, 100, 500, 1000 };

    public static int GetVipLevelByCoin6(long coin6)
    {
        int lv = 0;
        while (lv < vipCoin6.Length && coin6 >= vipCoin6[lv])
        {
            lv++;
        }
        return lv;
    }
}
