/*
 * Collects a round's settlement for four seats. It holds per-seat fan totals, hu-type names, and
 * the paired ani0/ani1 lists of labels and value strings. The constructor creates only ani0 and
 * ani1, so init() must run before the four-argument SetHutype, before Sethuname, and before
 * AddAniString for a hutype row. AllFanshu sums fan lists into the win, lose and heji arrays.
 * SetHutype turns bit words into a name, and AddAniString appends a value and usually a label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class RetSuanfen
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
        private const long BUHUA = (0x02000000);		//补花杠
        private const long HFO_QYS = 0x00000001;	//清一色
        #endregion

        public int fangjiandijin;
        public int daipiao;
        public int caifubeilv;
        public List<sbyte>[] Allfanshu = new List<sbyte>[4];
        public int[] fanshu = new int[4];
        public int[] allwinfanshu = new int[4];
        public int[] alllosefanshu = new int[4];
        public int[] heji = new int[4];
        public List<string> huname = new List<string>();
        public List<byte> winsite = new List<byte>();
        public List<byte> type = new List<byte>();
        public List<byte> paosite = new List<byte>();
        public byte[] Alluserpaiinfo = new byte[4];
        public sbyte[] Allhuazhudianshu = new sbyte[4];
        public sbyte[] Alltingpaidianshu = new sbyte[4];
        public string[] userNames = new string[4];
        public List<long> hutype1 = new List<long>();
        public List<long> hutype2 = new List<long>();
        public List<string>[] ani0 = new List<string>[4];
        public List<string>[] ani1 = new List<string>[4];

        public List<string>[] hutypename = new List<string>[4];
        public List<int>[] hutypedianshu = new List<int>[4];
        public string[,] realhutypename = new string[4, 2];
        public int[,] realhutypedianshu = new int[4, 2];

        public long[] defen = new long[4];

        public RetSuanfen()
        {
            for (int i = 0; i < 4; i++)
            {
                ani0[i] = new List<string>();
                ani1[i] = new List<string>();
            }
        }

        /// <summary>
        /// The totals use += and are never reset, so a second call on the same object adds to the
        /// first. Example for one seat: values 3,-2,0,5 with huazhu -1 and tingpai 2 give win 8,
        /// lose 2 and heji 8-2-1+2 = 7. Every allfanshu[i] must be non-null.
        /// </summary>
        public void AllFanshu(List<sbyte>[] allfanshu)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < allfanshu[i].Count; j++)
                {
                    if (allfanshu[i][j] == 0)
                        continue;
                    if (allfanshu[i][j] > 0)
                        allwinfanshu[i] += allfanshu[i][j];
                    else
                        if (allfanshu[i][j] < 0)
                        alllosefanshu[i] += Mathf.Abs(allfanshu[i][j]);
                }
                heji[i] = allwinfanshu[i] - alllosefanshu[i] + Allhuazhudianshu[i] + Alltingpaidianshu[i];
            }
        }

        /// <summary>
        /// QYS comes from hutype1, and PPH and PH come from hutype0. PPH turns a QYS name into
        /// Hu_QP, and PiHu is used only when neither applied. With no matching flag the result is
        /// empty.
        /// </summary>
        public string SetHutype(long hutype0, long hutype1)
        {
            string hutypeStr = string.Empty;
            if ((hutype1 & HFO_QYS) > 0)
            {
                hutypeStr = GameString.cnString.Hu_QingYiSe;
            }
            if ((hutype0 & HFO_PPH) > 0)
            {
                if (hutypeStr == GameString.cnString.Hu_QingYiSe)
                {
                    hutypeStr = GameString.cnString.Hu_QP;
                }
                else
                {
                    hutypeStr = GameString.cnString.Hu_PengPengHu;

                }
            }
            if (hutypeStr.Equals(string.Empty) && (hutype0 & HFO_PH) > 0)
            {
                hutypeStr += GameString.cnString.Hu_PiHu;
            }
            return hutypeStr;
        }

        /// <summary>
        /// Acts only for the String type. The huazhu and chajiao rows choose a label by the sign of
        /// val, and a hutype row with a positive val takes the stored name through Sethuname. ani1
        /// receives val as text on every path, while ani0 gets nothing when Sethuname finds no
        /// name.
        /// </summary>
        public void AddAniString(byte idx, string name, int val, byte type)
        {
            if (type == (byte)Enum_Ani_Type.String)
            {
                if (name == GameString.cnString.sf_huazhu)
                {
                    if (val > 0)
                        ani0[idx].Add(GameString.cnString.sf_chahuazhu);
                    else if (val == 0)
                        ani0[idx].Add(string.Empty);
                    else
                        ani0[idx].Add(GameString.cnString.sf_huazhu);
                }
                else if (name == GameString.cnString.sf_chajiao)
                {
                    if (val > 0)
                        ani0[idx].Add(GameString.cnString.sf_chajiao);
                    else if (val == 0)
                        ani0[idx].Add(string.Empty);
                    else
                        ani0[idx].Add(GameString.cnString.sf_buting);
                }
                else if (name == "hutype1" || name == "hutype2")
                {
                    if (val > 0)
                        Sethuname(name, idx);
                    else
                        ani0[idx].Add(string.Empty);
                }
                else
                    ani0[idx].Add(name);

                if (val > 0)
                    ani1[idx].Add(val.ToString());
                else if (name == GameString.cnString.sf_huazhu || name == GameString.cnString.sf_chajiao)
                    ani1[idx].Add(val.ToString());
                else
                    ani1[idx].Add(val.ToString());
            }
        }

        /// <summary>
        /// Appends an empty name and then fills huname[i], so i must be at most the old count. QYS
        /// takes priority here without becoming Hu_QP. The result is also appended to
        /// hutypename[index], which needs init() first.
        /// </summary>
        public void SetHutype(long hutype0, long hutype1, byte i, byte index)
        {
            huname.Add(string.Empty);
            if ((hutype1 & HFO_QYS) > 0)
            {
                huname[i] = GameString.cnString.Hu_QingYiSe;
            }
            else if ((hutype0 & HFO_PPH) > 0)
            {
                huname[i] += GameString.cnString.Hu_PengPengHu;
            }
            else if (huname[i].Equals(string.Empty) && (hutype0 & HFO_PH) > 0)
            {
                huname[i] += GameString.cnString.Hu_PiHu;
            }

            hutypename[index].Add(huname[i]);
        }

        /// <summary>
        /// hutype1 shows the seat's first stored name and hutype2 its second; if that entry does
        /// not exist, nothing is added.
        /// </summary>
        public void Sethuname(string name, byte idx)
        {
            if (name == "hutype1")
            {
                if (hutypename[idx].Count >= 1)
                    ani0[idx].Add(hutypename[idx][0]);
            }
            if (name == "hutype2")
            {
                if (hutypename[idx].Count >= 2)
                    ani0[idx].Add(hutypename[idx][1]);
            }
        }

        /// <summary>
        /// Replaces the name and score lists, dropping any earlier entries.
        /// </summary>
        public void init()
        {
            for (byte i = 0; i < 4; i++)
            {
                hutypename[i] = new List<string>();
                hutypedianshu[i] = new List<int>();
            }
        }
    }
