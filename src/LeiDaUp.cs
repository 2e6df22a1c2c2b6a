/*
 * An upgrade window with three panels. Panel 1 compares current and next-level stats, panel 2
 * shows the upgrade cost, and panel 0 shows the lbshengji text. Show picks the panel, or shows a
 * failure tip instead when LBSOper.LeiDa_Fail is set, and the confirm buttons move from panel 0 to
 * 1 to 2. The pay buttons check the requirement and balance before sending lbsLeidaOper(7) with
 * payment type 0 or 1.
 */
using UnityEngine;

public class LeiDaUp : MonoBehaviour {
    [SerializeField]
    private UILabel lbV;
    [SerializeField]
    private UILabel lbF;
    [SerializeField]
    private UILabel lbL;
    [SerializeField]
    private UILabel lbC;
    [SerializeField]
    private UILabel lbCaiShen;
    [SerializeField]
    private UILabel lbV1;
    [SerializeField]
    private UILabel lbF1;
    [SerializeField]
    private UILabel lbL1;
    [SerializeField]
    private UILabel lbC1;
    [SerializeField]
    private UILabel lbCaiShen1;
    [SerializeField]
    private UILabel lbmem;
    [SerializeField]
    private UILabel lbcoin;
    [SerializeField]
    private UILabel lblaidou;
    /// <summary>
    /// Objects on panel 1 beside the next-level column. They are hidden at max level.
    /// </summary>
    [SerializeField]
    private GameObject[] arr;
    [SerializeField]
    private GameObject[] Panels;
    [SerializeField]
    private GameObject nomoney;
    [SerializeField]
    private UILabel lbnomoney;
    [SerializeField]
    private UILabel lbshengji;

    public void Show(int idx)
    {
        // On failure the window is not opened here, and the tip's answer arrives in
        // girlTip_OnOperRet.
        if (LBSOper.LeiDa_Fail)
        {
            UIFrmGirlTips tips = UIManage.Self.GetFrm<UIFrmGirlTips>();
            tips.Show(3, ConstString.Constring.strLeiDa_Fail, 2);
            tips.OnOperRet += girlTip_OnOperRet;
            return;
        }
        this.gameObject.SetActive(true);
        this.nomoney.SetActive(false);
        for (int i = 0; i < 3; i++)
	    {
            Panels[i].SetActive(false);
	    } 

        // At max level (level equals uplevel), idx 0 returns with the window active and all panels
        // hidden. idx 3 only shows a tip.
        if (LeiDaStore.MyLeidaInfo.level.level== LeiDaStore.MyLeidaInfo.uplevel.level)
        {
            if (idx==0)
            {
                return;
            }

            if (idx==3)
            {
                UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strNoJianJinBi, 3);
                return;
            }
        }

        this.lbshengji.text = string.Format(ConstString.Constring.strLeiDaUp4, "\n");
        // idx 3 reuses panel 0 with a different message.
        if (idx ==3)
        {
            lbshengji.text = ConstString.Constring.strNoJianJinBi +"\n" + ConstString.Constring.strLeiDaUp3;
            idx = 0;
        }

        // After 3 is mapped to 0, Panels[idx] is reached with idx 0, 1 or 2.
        Panels[idx].SetActive(true);
        LeiDaStore temp = LeiDaStore.MyLeidaInfo;
        if (idx==1)
        {
            this.lbV.text = string.Format(ConstString.Constring.strLeiDaUp2, temp.level.level, temp.uplevel.level);
            this.lbF.text = temp.level.friends_limit + ConstString.Constring.strRen;
            this.lbC.text = temp.level.get_num + ConstString.Constring.strCi + "/" + ConstString.Constring.strTian;
            // radii goes through GetDistanceByzoom, so a radius value of 2 shows 3.128km.
            this.lbL.text = GetDistanceByzoom(temp.level.radii) + "km";
            this.lbCaiShen.text = temp.level.god + ConstString.Constring.strCi;


            this.lbF1.text = temp.uplevel.friends_limit + ConstString.Constring.strRen;
            this.lbC1.text = temp.uplevel.get_num + ConstString.Constring.strCi + "/" + ConstString.Constring.strTian;
            this.lbL1.text = GetDistanceByzoom(temp.uplevel.radii) + "km";
            this.lbCaiShen1.text = temp.uplevel.god + ConstString.Constring.strCi;

            foreach (GameObject tt in arr)
            {
                tt.SetActive(true);
            } 

            // At max level the next-level column is blanked and the title shows the max text
            // instead.
            if(LeiDaStore.MyLeidaInfo.level.level == LeiDaStore.MyLeidaInfo.uplevel.level)
            {
                this.lbV.text =ConstString.Constring.strLeiDaMax;
                this.lbF1.text = string.Empty;
                this.lbC1.text =string.Empty;
                this.lbL1.text = string.Empty;
                this.lbCaiShen1.text = string.Empty;

                foreach (GameObject tt in arr)
                {
                    tt.SetActive(false);
                } 
            }
            
        }
        else if (idx==2)
        {
            this.lbV1.text = string.Format(ConstString.Constring.strLeiDaUp, temp.uplevel.level);
            this.lbmem.text = ConstString.LevelName[LeiDaStore.MyLeidaInfo.uplevel.vip] + ConstString.Constring.strHuiYuan;

            long cointemp = LeiDaStore.MyLeidaInfo.uplevel.jb;
            // Uses the same shortening as the gift card, followed by the coin name. For example,
            // 250000 becomes 25 with coinScale[4].
            if (cointemp >= 100000000L)
            {
                lbcoin.text = System.Math.Round((double)(cointemp / 100000000f), 1).ToString() + ConstString.coinScale[8] + ConstString.CoinName[0];
            }
            else
            {
                if (cointemp >= 10000)
                {
                    lbcoin.text = System.Math.Round((double)(cointemp / 10000f), 1).ToString() + ConstString.coinScale[4] + ConstString.CoinName[0];
                }
                else
                {
                    lbcoin.text = cointemp.ToString() + ConstString.CoinName[0];
                }
            }

            this.lblaidou.text = LeiDaStore.MyLeidaInfo.uplevel.ld.ToString() + ConstString.CoinName[1];
        }


    }

    void girlTip_OnOperRet(int val)
    {
        // An answer of 0 sends lbsLeidaOper(6), and every answer closes the window.
        if (val == 0)
        {
            LBSOper.Self.lbsLeidaOper(6, 0, string.Empty);
        }
        close();
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }

    public void sm_click_ConfirmL0()
    {
        Show(1);
    }

    public void sm_click_ConfirmL1()
    {
        Show(2);
    }

    public void sm_click_btn1()
    {       
        // The membership level derived from m_Coin6 must reach uplevel.vip before the coin balance
        // is checked.
        if (GameSDK.GetVipLevelByCoin6(Desk.Players[0].m_Coin6) < LeiDaStore.MyLeidaInfo.uplevel.vip)
        {
            UIManage.Self.ShowAllSuccesTips(ConstString.Constring.strHuiYuan + ConstString.Constring.strMenRank + ConstString.Constring.strWeiDaDao,5);
            return;
        }
       
        if (Desk.Players[0].m_Coin0 < LeiDaStore.MyLeidaInfo.uplevel.jb)
        {
            this.nomoney.SetActive(true);
            this.lbnomoney.text = ConstString.CoinName[0] + ConstString.Constring.strBuZu;
            return;
        }


        LBSOper.Self.lbsLeidaOper(7, 0, string.Empty);

    }

    public void sm_click_btn2()
    {
        // Paying with coin 1 checks only the balance, not the membership level.
        if (Desk.Players[0].m_Coin1 < LeiDaStore.MyLeidaInfo.uplevel.ld)
        {
            this.nomoney.SetActive(true);
            this.lbnomoney.text = ConstString.CoinName[1] + ConstString.Constring.strBuZu;
            return;
        }

        LBSOper.Self.lbsLeidaOper(7, 1, string.Empty);

    }

    public void sm_chongzhi()
    {
        UIManage.Self.ShowChongzhi();
    }

    public void sm_moneyclose()
    {
        this.nomoney.SetActive(false);
    }

    /// <summary>
    /// Maps a radius value to km. val + 1 of 2, 3, 4 or 5 gives 1.564, 3.128, 6.256 or 15.64. Any
    /// other value, including radii 0, gives 0.6256.
    /// </summary>
    float GetDistanceByzoom(int val)
    {
        val = val + 1;
        float distance = 0.6256f;
        if (val == 2)
        {
            distance = 1.564f;
        }
        else if (val == 3)
        {
            distance = 3.128f;
        }
        else if (val == 4)
        {
            distance = 6.256f;
        }

        else if (val == 5)
        {
            distance = 15.64f;
        }

        return distance;
    }
}
