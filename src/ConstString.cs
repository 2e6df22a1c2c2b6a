using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 常量文本
/// </summary>
public class ConstString
{
    public static ConstString Constring = new ConstString();
    public static string[] CoinName = { "金币", "来豆" };
    // 数量单位: [4] 万, [8] 亿
    public static string[] coinScale = { "", "十", "百", "千", "万", "十万", "百万", "千万", "亿" };
    // 会员等级名, 按 vip 等级
    public static string[] LevelName = { "普通", "青铜", "白银", "黄金", "白金", "钻石" };
    public string gifttips = "确定将{0}赠送给{1}吗？";
    public string strBuZu = "不足";
    public string strCaifuIndex = "财富第{0}名";
    public string strCaifuIndex1 = "财富第{0}名";
    public string strCi = "次";
    public string strCreateDeskTip = "房间密码：{0}，等待好友加入";
    public string strcurrDiJin = "本局底金：{0}";
    public string strHuiYuan = "会员";
    public string strKaiShi = "开始";
    public string strLeiDaMax = "雷达已是最高等级";
    public string strLeiDaUp = "升级到{0}级雷达";
    public string strLeiDaUp2 = "{0}级雷达 → {1}级雷达";
    public string strLeiDaUp3 = "升级雷达可增加捡金币次数";
    public string strLeiDaUp4 = "升级雷达{0}发现更多好友和金币";
    public string strLeiDa_Fail = "雷达升级失败，是否重试？";
    public string strLoginTip10 = "倍";
    public string strmenkan = "您的金币低于房间门槛，请选择其他房间";
    public string strMenRank = "等级";
    public string strNoJianJinBi = "今天的捡金币次数已用完";
    public string strNoLeave = "游戏中不能离开，请打完本局";
    public string strRen = "人";
    public string strShouLiwu = "您收到了{0}";
    public string strTian = "天";
    public string strWait = "请稍候...";
    public string strwaitque = "等待其他玩家定缺...";
    public string strWeiDaDao = "未达到";
    public string strYiWanCheng = "已完成";
    public string strDelFriend = "确定删除好友{0}吗？"; // added for friends
}
