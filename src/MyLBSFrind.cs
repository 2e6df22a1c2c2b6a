using UnityEngine;

/// <summary>
/// 附近的人: a player on the radar, at posV2 on the radar view
/// </summary>
public class MyLBSFrind
{
    public string uid;
    public string nick;
    public string head;
    public string newhead;
    public string charm;
    public string coin;
    public string sign;
    public string viplv;
    public long MemLv;
    public int sex;
    public int QPSVIP;
    public Vector2 posV2;
}
