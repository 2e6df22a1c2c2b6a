using UnityEngine;
using System.Collections.Generic;

public class GameString
{
    public string btn_ChangeDesk;
    public string btn_QuitDesk;
    public static GameString cnString;
    public string Huan_Dedao;
    public string Huan_Depai;
    public string Huan_Duijia;
    public string Huan_Huanpai;
    public string Huan_Shangjia;
    public string Huan_tishi;
    public string Huan_Xiajia;
    public string Hu_DiHu;
    public string Hu_JiangDuiZi;
    public string Hu_JiangQiDui;
    public string Hu_JiangYiSe;
    public string Hu_LongQiDui;
    public string Hu_PengPengHu;
    public string Hu_PiHu;
    public string Hu_QiangGang;
    public string Hu_QiDui;
    public string Hu_QingDuiZi;
    public string Hu_QingLongQiDui;
    public string Hu_QingQiDui;
    public string Hu_QingYiSe;
    public string Hu_QP;
    public string Hu_QuanDaiYao;
    public string Hu_Sanlong;
    public string Hu_Shuanglong;
    public string Hu_TianHu;
    public string Hu_YaoJiuQiDui;
    public string sf_buting;
    public string sf_chahuazhu;
    public string sf_chajiao;
    public string sf_daigen;
    public string Sf_fan;
    public string sf_gangkai;
    public string sf_gangpao;
    public string sf_huazhu;
    public string sf_lose;
    public string Sf_zimo;
}
