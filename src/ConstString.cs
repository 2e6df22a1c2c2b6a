using UnityEngine;
using System.Collections.Generic;

public class ConstString
{
    public static string[] CoinName;
    public static string[] coinScale;
    public static ConstString Constring;
    public string gifttips;
    public static string[] LevelName;
    public string strBuZu;
    public string strCaifuIndex;
    public string strCaifuIndex1;
    public string strCi;
    public string strCreateDeskTip;
    public string strcurrDiJin;
    public string strHuiYuan;
    public string strKaiShi;
    public string strLeiDaMax;
    public string strLeiDaUp;
    public string strLeiDaUp2;
    public string strLeiDaUp3;
    public string strLeiDaUp4;
    public string strLeiDa_Fail;
    public string strLoginTip10;
    public string strmenkan;
    public string strMenRank;
    public string strNoJianJinBi;
    public string strNoLeave;
    public string strRen;
    public string strShouLiwu;
    public string strTian;
    public string strWait;
    public string strwaitque;
    public string strWeiDaDao;
    public string strYiWanCheng;
    public string strDelFriend = "确定删除好友{0}吗？"; // added for friends
}
