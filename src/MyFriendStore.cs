using UnityEngine;
using System.Collections.Generic;

public class MyFriendStore
{
    public string charm;
    public string coin;
    public string head;
    public string level;
    public long MemLv;
    public static List<MyFriendStore> myfriendlist;
    public static List<object> myMsgList;
    public string newhead;
    public string nick;
    public string sign;
    public string uid;
}
