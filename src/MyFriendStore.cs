using System.Collections.Generic;

/// <summary>
/// 好友: one friend of the friend list (friend.php, oper 1); myMsgList holds the messages (MyMsg).
/// </summary>
public class MyFriendStore
{
    public static List<MyFriendStore> myfriendlist = new List<MyFriendStore>();
    public static List<object> myMsgList = new List<object>();

    public string uid;
    public string nick;
    public string head;
    public string newhead;
    public string charm;
    public string coin;
    public string sign;
    public string level;
    public long MemLv;
}

/// <summary>
/// 消息: one message of the friend list's answer
/// </summary>
public class MyMsg
{
    public string uid;
    public string nick;
    public string msg;
    public string sendt;
}
