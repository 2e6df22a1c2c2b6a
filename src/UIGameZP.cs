using UnityEngine;

/// <summary>
/// 转盘下注数据: the wheel's bet state, kept by the round and read by the betting panel
/// </summary>
public class UIGameZP : MonoBehaviour
{
    // 七个下注位的注数, 上一轮的注数
    public int[] XiazhuCounts = new int[7];
    public int[] XiazhuCountsOld = new int[7];
    // 下注总注数
    public int XiaZhuZongCount;
    public int XiaZhuZongCountOld;
    // 每注额度 (万)
    public int XiazhuEdu = 1;
    public int XiazhuEduOld = 1;
    // 本轮下注金额 (万)
    public int curCostMoney;
    // 0: 金币少于10万
    public int top
    {
        get { return Desk.Players[0].m_Coin0 < 100000 ? 0 : 1; }
    }

    void Start()
    {
        GetComponent<ZPXiaZhuFrm>().eventTimeOver += TimeOver;
    }

    // 下注结束: 本轮的注数, 总注数和额度存为上一轮的
    void TimeOver(int val)
    {
        if (val != 0) return;
        XiazhuCounts.CopyTo(XiazhuCountsOld, 0);
        XiaZhuZongCountOld = XiaZhuZongCount;
        XiazhuEduOld = XiazhuEdu;
    }
}
