using UnityEngine;
using System.Collections.Generic;

public class MyLBSFrind
{
    public string charm;
    public string coin;
    public string head;
    public long MemLv;
    public string newhead;
    public string nick;
    public Vector2 posV2;
    public int QPSVIP;
    public int sex;
    public string sign;
    public string uid;
    public string viplv;
}
