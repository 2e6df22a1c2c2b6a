/*
 * Turns bit-flag words into a display result. Init reads flags from hutype0 and hutype1 and picks
 * one pattern entry for the parallel huname and hufanshu lists. It sums jiafanshu into zongfanshu,
 * applies any chengfanshu multipliers, then computes defen. GetHuName joins the names with the
 * daigen and huway text. fangjiandijin, caifubeilv, winfan and losecount must be set before Init,
 * which reads them to compute defen.
 */
using System;
using System.Collections.Generic;

public class GameHuRet
{
    /// <summary>
    /// HFO_WIN, HFO_QIDUI and HFO_PPH are tested only against hutype0 and the rest against hutype1,
    /// so equal values such as HFO_WIN and TIAN_HU, or HFO_PH and HFO_QYS, do not clash.
    /// </summary>
    private const long HFO_WIN = 0x00008000;        //1  赢
    private const long HFO_QIDUI = 0x00000080;      //七对
    private const long HFO_PPH = 0x00000004;        //2  碰碰胡
    private const long HFO_PH = 0x00000001;         //3  平胡
    private const long YINGHU = 0x80000000;        // 1  硬胡
    private const long ZIMO = 0x40000000;        // 2  自摸  
    private const long DIANPAO = 0x20000000;        // 3  点炮
    private const long GANGKAI = 0x10000000;        // 4  杠开
    private const long HAIDILAO = 0x08000000;        // 5  海底捞
    private const long QIANGGANG = 0x04000000;        // 6  抢杠
    private const long BUHUA = 0x02000000;        // 7  补花
    private const long MENQING = 0x01000000;        // 8  门清
    private const long HFO_19 = 0x00800000;        // 9  幺九(特殊的牌型)
    private const long HFO_JYS = 0x00400000;        // 10  将一色(特殊的牌型)
    private const long LONG1 = 0x00200000;        // 11  1龙(根的)  
    private const long LONG2 = 0x00100000;        // 12  2龙(根的)
    private const long LONG3 = 0x00080000;        // 13  3龙(根的)
    private const long GENG1 = 0x00040000;        // 14  1根
    private const long GENG2 = 0x00020000;        // 15  2根
    private const long GENG3 = 0x00010000;        // 16  3根
    private const long TIAN_HU = 0x00008000;        // 17  天胡
    private const long DI_HU = 0x00004000;        // 18  地胡
    private const long GANGPAO = 0x00002000;        // 19  杠跑
    private const long HFO_QYS = 0x00000001;         //20  清一色(特殊的牌型)

    /// <summary>
    /// Stays -1 when Init matches no pattern, and several different branches share the value 0.
    /// </summary>
    public int HuPaiTyp = -1;                       //对应的胡牌的名称  一个胡牌的类别  用来标识胡牌玩家上的图片
    public int fangjiandijin;                       //房间底注
    public int caifubeilv;                          //财富倍率
    public byte losecount;                             //输的人数
    public byte daigen;                                //带根数


    public long defen;                              //玩家本局赢得底分
    public int winfan;                              //当前番型的硬胡数
    /// <summary>
    /// Init adds into this without zeroing it, so a second Init on the same object starts from the
    /// previous total.
    /// </summary>
    public int zongfanshu;                          //番数相加，胡牌的所有番型番数叠加之后的数
    public string[] userNames = new string[4];

    public int huway = 1;                           //玩家胡牌的方式
    public List<string> huname = new List<string>();    //胡牌名称集合
    public List<string> hufanshu = new List<string>();  //番数集合

    public List<int> jiafanshu = new List<int>();                //加减法
    public List<int> chengfanshu = new List<int>();              //乘除法

    public string GetHuName()
    {
        // Non-empty names are joined with spaces, then the daigen text is added when above 0, then
        // a word for huway 2 to 5; huway 1 adds nothing. Example: huname {A, "", B} with huway 2
        // gives "A B" plus the zimo text.
        string name = string.Empty;
        foreach (string s in this.huname)
        {
            // Skipping empty entries avoids double spaces; a null entry would throw here.
            if (!s.Equals(string.Empty))
            {
                name += " " + s;
            }
        }
        if (daigen > 0)
        {
            name += string.Format(GameString.cnString.sf_daigen, daigen);
        }
        if (huway == 2)//自摸
        {
            name += " " + GameString.cnString.Sf_zimo;
        }
        else if (huway == 3)  //杠开
        {
            name += " " + GameString.cnString.sf_gangkai;
        }
        else if (huway == 4)  //杠跑
        {
            name += " " + GameString.cnString.sf_gangpao;
        }
        else if (huway == 5) //抢杠
        {
            name += " " + GameString.cnString.Hu_QiangGang;
        }
        return name.Trim();
    }

    public void Init(long hutype0, long hutype1, long hutype2)
    {
        this.huname.Clear();
        this.hufanshu.Clear();

        this.jiafanshu.Clear();
        this.chengfanshu.Clear();
        bool pph_hu = false;
        bool qihu = false;
        bool ck_long = false;
        bool quandaiyao = false;
        bool jang = false;
        byte long_num = 0;
        bool qingyise = false;

        // At most one of pph_hu, qihu and ck_long is set, checked in that order, so a word with
        // both HFO_PPH and HFO_QIDUI counts as pph_hu.
        if ((hutype0 & HFO_PPH) > 0)//碰碰胡
        {
            pph_hu = true;
        }
        else if ((hutype0 & HFO_QIDUI) > 0)//七小队
        {
            qihu = true;
        }
        else if ((hutype0 & HFO_WIN) > 0)
        {
            ck_long = true;
        }
        // quandaiyao wins over jang when both bits are set, just as LONG3 wins over LONG2 and
        // LONG2 over LONG1.
        if ((hutype1 & HFO_19) > 0)//全带幺
        {
            quandaiyao = true;
        }
        else if ((hutype1 & HFO_JYS) > 0)
        {
            jang = true;
        }
        if ((hutype1 & LONG3) > 0)//龙
        {
            long_num = 3;
        }
        else if ((hutype1 & LONG2) > 0)
        {
            long_num = 2;
        }
        else if ((hutype1 & LONG1) > 0)
        {
            long_num = 1;
        }
        if ((hutype1 & HFO_QYS) > 0)//清一色
        {
            qingyise = true;
        }
       
        // TIAN_HU and DI_HU each add a x4 entry to chengfanshu, applied after the sum. The
        // HuPaiTyp of 0 they set is overwritten if a pattern branch below matches.
        if ((hutype1 & TIAN_HU) > 0)
        {
            this.HuPaiTyp = 0;
            this.huname.Add(GameString.cnString.Hu_TianHu);
            this.hufanshu.Add("x4");
            this.chengfanshu.Add(4);
        }
        else if ((hutype1 & DI_HU) > 0) //地胡
        {
            this.HuPaiTyp = 0;
            this.huname.Add(GameString.cnString.Hu_DiHu);
            this.hufanshu.Add("x4");
            this.chengfanshu.Add(4);
        }
        // The first matching flag decides, in the order ZIMO, DIANPAO, GANGKAI, GANGPAO,
        // QIANGGANG; a word with both ZIMO and GANGKAI gives 2. With none set, huway keeps its
        // previous value.
        if ((hutype1 & ZIMO) > 0)//自摸
        {
            this.huway = 2;
        }
        else if ((hutype1 & DIANPAO) > 0)
        {
            this.huway = 1;
        }
        else if ((hutype1 & GANGKAI) > 0)
        {
            this.huway = 3;
        }
        else if ((hutype1 & GANGPAO) > 0)
        {
            this.huway = 4;
        }
        else if ((hutype1 & QIANGGANG) > 0)
        {
            this.huway = 5;
        }
        // GENG3 wins over GENG2 and GENG2 over GENG1; with none set, daigen keeps its previous
        // value.
        if ((hutype1 & GENG3) > 0)
        {
            this.daigen = 3;
        }
        else if ((hutype1 & GENG2) > 0)
        {
            this.daigen = 2;
        }
        else if ((hutype1 & GENG1) > 0)
        {
            this.daigen = 1;
        }
        // One chain picks the pattern entry, trying pph_hu, then quandaiyao without qihu, then
        // qihu, then ck_long; if none holds, no entry is added.
        if (pph_hu)//碰碰胡
        {
            if (qingyise)//清对
            {
                this.HuPaiTyp = 1;
                this.huname.Add(GameString.cnString.Hu_QingDuiZi);
                this.hufanshu.Add("8" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(8);
            }
            else if (jang)//将对(2 5 8碰碰胡)
            {
                this.HuPaiTyp = 2;
                this.huname.Add(GameString.cnString.Hu_JiangDuiZi);
                this.hufanshu.Add("8" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(8);
            }
            else
            {
                this.HuPaiTyp = 3;
                this.huname.Add(GameString.cnString.Hu_PengPengHu);
                this.hufanshu.Add("2" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(2);
            }
        }
        else if (quandaiyao && !qihu)//全带幺，幺九七对在七对里
        {
            if (!qihu)//七对里面有就不加了
            {
                this.HuPaiTyp = 0;
                this.huname.Add(GameString.cnString.Hu_QuanDaiYao);
                this.hufanshu.Add("4" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(4);
            }
        }
        else if (qihu)//小七对
        {
            //清七对  清龙七对
            if (qingyise)
            {
                if (long_num == 0)
                {
                    this.HuPaiTyp = 4;
                    this.huname.Add(GameString.cnString.Hu_QingQiDui);
                    this.hufanshu.Add("16" + GameString.cnString.Sf_fan);
                    this.jiafanshu.Add(16);
                }
                else if (long_num == 1)
                {
                    this.HuPaiTyp = 5;
                    this.huname.Add(GameString.cnString.Hu_QingLongQiDui);
                    this.hufanshu.Add("32" + GameString.cnString.Sf_fan);
                    this.jiafanshu.Add(32);
                }
                else if (long_num == 2)
                {
                    this.HuPaiTyp = 6;
                    this.huname.Add(GameString.cnString.Hu_QingYiSe + GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                    this.hufanshu.Add("64" + GameString.cnString.Sf_fan);
                    this.jiafanshu.Add(64);
                }
                else if (long_num == 3)
                {
                    this.HuPaiTyp = 7;
                    this.huname.Add(GameString.cnString.Hu_QingYiSe + GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                    this.hufanshu.Add("128" + GameString.cnString.Sf_fan);
                    this.jiafanshu.Add(128);
                }
            }
            //将七对  将七对 双龙  将七对 三龙
            else if (jang)
            {
                if (long_num == 2)
                {
                    this.HuPaiTyp = 0;
                    this.huname.Add(GameString.cnString.Hu_JiangYiSe + GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                    this.hufanshu.Add("64" + GameString.cnString.Sf_fan);
                    this.jiafanshu.Add(64);
                }
                else if (long_num == 3)
                {
                    this.HuPaiTyp = 0;
                    this.huname.Add(GameString.cnString.Hu_JiangYiSe + GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                    this.hufanshu.Add("128" + GameString.cnString.Sf_fan);
                    this.jiafanshu.Add(128);
                }
                else
                {
                    this.HuPaiTyp = 0;
                    this.huname.Add(GameString.cnString.Hu_JiangQiDui);
                    this.hufanshu.Add("32" + GameString.cnString.Sf_fan);
                    this.jiafanshu.Add(32);
                }
            }
            //幺九七对
            else if (quandaiyao)
            {
                this.HuPaiTyp = 0;
                this.huname.Add(GameString.cnString.Hu_YaoJiuQiDui);
                this.hufanshu.Add("128" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(128);
            }
            //龙七对  双龙七对  三龙七对
            else if (long_num == 1)
            {
                this.HuPaiTyp = 8;
                this.huname.Add(GameString.cnString.Hu_LongQiDui);
                this.hufanshu.Add("8" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(8);
            }
            else if (long_num == 2)
            {
                this.HuPaiTyp = 9;
                this.huname.Add(GameString.cnString.Hu_Shuanglong + GameString.cnString.Hu_QiDui);
                this.hufanshu.Add("16" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(16);
            }
            else if (long_num == 3)
            {
                this.HuPaiTyp = 10;
                this.huname.Add(GameString.cnString.Hu_Sanlong + GameString.cnString.Hu_QiDui);
                this.hufanshu.Add("32" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(32);
            }
            //七对
            else
            {
                this.HuPaiTyp = 11;
                this.huname.Add(GameString.cnString.Hu_QiDui);
                this.hufanshu.Add("4" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(4);
            }
        }
        else if (ck_long)
        {
            // jang and long_num have no effect here: only qingyise picks 4 over 1.
            if (qingyise)
            {
                this.HuPaiTyp = 12;
                this.huname.Add(GameString.cnString.Hu_QingYiSe);
                this.hufanshu.Add("4" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(4);
            }
            else
            {
                this.HuPaiTyp = 13;
                this.huname.Add(GameString.cnString.Hu_PiHu);
                this.hufanshu.Add("1" + GameString.cnString.Sf_fan);
                this.jiafanshu.Add(1);
            }
        }
       
        
        // Sums first, then multiplies: jiafanshu {2} with chengfanshu {4} gives 8 on a fresh
        // object. A x4 with no additive entry gives 0 * 4 = 0.
        foreach (int i in jiafanshu)
        {
            zongfanshu += i;
        }
        foreach (int i in chengfanshu)
        {
            zongfanshu *= i;
        }
        // defen uses winfan rather than zongfanshu, and seat 0's JiaBeiVal. The factors are int
        // (losecount widens from byte), so the product is computed in int before it is stored as
        // long. Example: 1 * 1 * 2 * 3 * 1 = 6.
        defen = fangjiandijin * caifubeilv * winfan * losecount * GameRun.Self.currDeskData.JiaBeiVal[0];
    }
}
