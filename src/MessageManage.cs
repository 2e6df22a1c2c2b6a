using UnityEngine;
using System.Collections.Generic;

public class MessageManage
{
    public static void InitMessageHead(MessageDate msg, byte cmd, byte scmd) { }
    public static void SendMessage(MessageDate msg) { }
}
