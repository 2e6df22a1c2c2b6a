/*
 * Holds the game's Chinese UI texts as instance fields: table buttons, the three-tile exchange
 * prompts, winning hand names and settlement terms. cnString is the one shared instance to read
 * them from.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏里的文字（中文）
/// </summary>
public class GameString
{
    public string btn_ChangeDesk = "换桌";
    public string btn_QuitDesk = "退出桌子";
    /// <summary>
    /// This is created once, when the class is first used; changing a field on it changes the text
    /// for every reader of cnString.
    /// </summary>
    public static GameString cnString = new GameString();
    public string Huan_Dedao = "得到";
    public string Huan_Depai = "的牌";
    public string Huan_Duijia = "对家";
    public string Huan_Huanpai = "换牌给";
    public string Huan_Shangjia = "上家";
    public string Huan_tishi = "请选择要换的三张牌";
    public string Huan_Xiajia = "下家";
    public string Hu_DiHu = "地胡";
    public string Hu_JiangDuiZi = "将对";
    public string Hu_JiangQiDui = "将七对";
    public string Hu_JiangYiSe = "将一色";
    public string Hu_LongQiDui = "龙七对";
    public string Hu_PengPengHu = "碰碰胡";
    public string Hu_PiHu = "平胡";
    public string Hu_QiangGang = "抢杠";
    public string Hu_QiDui = "七对";
    public string Hu_QingDuiZi = "清对";
    public string Hu_QingLongQiDui = "清龙七对";
    public string Hu_QingQiDui = "清七对";
    public string Hu_QingYiSe = "清一色";
    public string Hu_QP = "清碰";
    public string Hu_QuanDaiYao = "全带幺";
    public string Hu_Sanlong = "三龙";
    public string Hu_Shuanglong = "双龙";
    public string Hu_TianHu = "天胡";
    public string Hu_YaoJiuQiDui = "幺九七对";
    public string sf_buting = "未听牌";
    public string sf_chahuazhu = "查花猪";
    public string sf_chajiao = "查叫";
    /// <summary>
    /// Holds a {0} placeholder for string.Format, to be filled with a count.
    /// </summary>
    public string sf_daigen = "带{0}根";
    public string Sf_fan = "番";
    public string sf_gangkai = "杠开";
    public string sf_gangpao = "杠跑";
    public string sf_huazhu = "花猪";
    public string sf_lose = "输分";
    public string Sf_zimo = "自摸";
}
