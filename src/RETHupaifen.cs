/*
 * Holds one winning hand's result and turns hu-type bit words into a display name and a fan count.
 * SetHutype reads hutype1 for the win-mode flags and QYS, and hutype0 for PPH and PH. It writes
 * only huname, fanshu, zimo and ismenqing, leaving the hutype fields as they were.
 */
using System;
using System.Collections.Generic;

    public class RETHupaifen
    {
        #region PreProcessed symbols
        private const long HFO_WIN = 0x00008000;	
        private const long HFO_FYS = 0x00000040;	
        private const long HFO_QQR = 0x00000020;
        private const long HFO_JYS = 0x00000010;		
        private const long HFO_PPH = 0x00000004;		
        private const long HFO_PH = 0x00000001;
        private const long YINGHU = 0x80000000;	//硬糊
        private const long ZIMO = 0x40000000;	// 自摸
        private const long DIANPAO = 0x20000000;	//点炮
        private const long GANGKAI = (0x10000000);	//杠上开花
        private const long HAIDILAO = (0x08000000);	//海底捞
        private const long QIANGGANG = (0x04000000);	//抢杠
        private const long MENQING = (0x01000000);		//门清
        private const long BUHUA = (0x02000000);		//补花杠
        private const long HFO_QYS = 0x00000001;	//清一色
        #endregion

        public int fangjiandijing;		//翻牌底金
        public int daipiao;		//胡牌带票
        public int caifu;			//胡牌金币
        public long hutype0;		//胡牌类型
        public long hutype1;		//胡牌类型
        public long hutype2;		//胡牌类型
        public string huname;
        public byte site;//胡牌玩家的位置

        public byte mgang;
        public byte agang;
        public bool zimo;
        public bool ismenqing;
        public byte gkai;

        public byte fanshu;

        private MJHelper mjhelper = new MJHelper();//判断牌型的工具类

        public RETHupaifen()
        {
        }

        /// <summary>
        /// Later checks override earlier ones for zimo, so with both ZIMO and DIANPAO set it ends
        /// false. If none of QIANGGANG, ZIMO, DIANPAO, GANGKAI or MENQING is set, zimo keeps its
        /// previous value. Example: hutype1 = MENQING|HFO_QYS and hutype0 = HFO_PPH give 6+3+1 = 10
        /// fan and the name Hu_QP. ismenqing is only ever set to true here.
        /// </summary>
        public void SetHutype(long hutype0,long hutype1,long hutype2)
        {
            huname = string.Empty;
            fanshu = 0;

            if ((hutype1 & QIANGGANG) > 0)//被抢杠胡牌
            {
                fanshu++;
                zimo = false;
            }
            if ((hutype1 & ZIMO) > 0)//自摸胡牌
            {
                zimo = true;
            }
            if ((hutype1 & DIANPAO) > 0)//点炮胡牌
            {
                zimo = false;
            }
            if ((hutype1 & GANGKAI) > 0)//杠开胡牌
            {
                zimo = true;
            }
            if ((hutype1 & HFO_QYS) > 0)
            {
                huname = GameString.cnString.Hu_QingYiSe;
                fanshu = (byte)(fanshu + 6);
            }
            if ((hutype0 & HFO_PPH) > 0)
            {
                fanshu = (byte)(fanshu + 3);
                if (huname == GameString.cnString.Hu_QingYiSe)
                {
                    huname = GameString.cnString.Hu_QP;
                }
                else
                {
                    huname = GameString.cnString.Hu_PengPengHu;
                }
            }
            if ((hutype1 & MENQING) > 0)
            {
                fanshu++;
                zimo = true;
                ismenqing = true;
            }
            // PiHu adds its one fan only when neither QYS nor PPH set a name.
            if (huname.Equals(string.Empty) && (hutype0 & HFO_PH) > 0)
            {
                huname = GameString.cnString.Hu_PiHu;
                fanshu++;
            }
        }
    }

    /// <summary>
    /// Container for per-site lists and four scores; nothing here fills them.
    /// </summary>
    public class RETLosefen
    {
        public List<byte> site = new List<byte>();
        public List<byte> mgang = new List<byte>();
        public List<byte> agang = new List<byte>();
        public long[] fenshu = new long[4];
        public RETLosefen()
        {

        }
    }
