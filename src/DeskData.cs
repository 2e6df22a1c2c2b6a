/*
 * Holds table state as public fields that other code reads and writes directly. Init puts most of
 * them back to their starting values for a new round; rec4_100Cmd and daipiao keep theirs. The
 * seat fields start at 255 rather than 0, which is outside the 0 to 3 seat range.
 */
using System.Collections.Generic;

public class DeskData
{
    public byte LaiziPi;
    public List<byte> LaiziArr = new List<byte>();
    public List<byte> GangArr = new List<byte>();
    public int CaifuPower = 1;              //财富层次
    public int DeskDijin = 1;               //底注
    public byte CurrPlayerIndex = 255;      //当前出牌玩家的索引
    public byte CurrPlayerSeat = 255;       //当前出牌玩家的座位编号
    /// <summary>
    /// Starts null and Init sets it back to null, so readers must check for null.
    /// </summary>
    public byte[] SaiziArr;                   //摇骰子的点数
    public PaiOper CurrOper = PaiOper.OPER_NULL;    //玩家可以进行的操作
    public byte rec4_100Cmd;                        //接收固定服务器发来可做的操作命令 4:显示   100：隐藏
    public byte CurrPaiVal;                         //其他玩家打出的牌
    public byte CurrZhuangIndex = 255;              //当前庄的座位号
    public byte[] DingQueArr = new byte[4];         //定缺花色

    public List<byte> BugangPaiNoFen = new List<byte>();  //补杠之后轮到下家，但是下家不抢杠，则不能算分
    public int daipiao;
    /// <summary>
    /// GameHuRet multiplies its score by JiaBeiVal[0], so the starting 1 leaves the score
    /// unchanged, where 0 would make it zero.
    /// </summary>
    public int[] JiaBeiVal = new int[] { 1, 1, 1, 1 };     //每个人加倍的倍数0,1,2,3

    public int[] JinYan = new int[4];             //自己是否禁言
    public bool FlgNeedGuoZhuang;                 //一子七对时，没有对转，则在结算的时候，显示“过庄”
    public bool[] HaveHupai = new bool[4];        // 前端判断是否可胡过牌

    public int LastHuFanShu;                      //玩家玩结束游戏之后，上次胡牌的番数
    public int DeskLeftPai;                       //桌面上剩余的牌

    public int CurrGameState;                   //当前游戏的状态

    public void Init()
    {
        LaiziPi = 0;
        SaiziArr = null;
        LaiziArr.Clear();
        GangArr.Clear();
        CaifuPower = 1;              //财富层次
        DeskDijin = 1;               //底注
        CurrPlayerIndex = 255;      //当前出牌玩家的索引
        CurrPlayerSeat = 255;       //当前出牌玩家的座位编号
        CurrOper = PaiOper.OPER_NULL;    //玩家可以进行的操作
        CurrPaiVal = 0;                         //其他玩家打出的牌
        CurrZhuangIndex = 255;              //当前庄的座位号
        // Init replaces the arrays with new ones instead of clearing them, so a reference held to
        // an old array keeps its old contents.
        DingQueArr = new byte[4];         //定缺花色
        JiaBeiVal = new int[] { 1, 1, 1, 1 };     //每个人加倍的倍数0,1,2,3
        JinYan = new int[4];             //自己是否禁言
        FlgNeedGuoZhuang = false;                 //一子七对时，没有对转，则在结算的时候，显示“过庄”
        LastHuFanShu = 0;                      //玩家玩结束游戏之后，上次胡牌的番数
        BugangPaiNoFen.Clear();
        DeskLeftPai = 0;
        CurrGameState = 1;
        HaveHupai = new bool[4];
    }
}
