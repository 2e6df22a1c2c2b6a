/*
 * Sets a message's command pair and hands it to GameSocket.Self; with no socket the message is
 * dropped without notice.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientSocket;

/// <summary>
/// 消息发送
/// </summary>
public class MessageManage
{
    public static void InitMessageHead(MessageDate msg, byte cmd, byte scmd)
    {
        msg.MessageCmd = cmd;
        msg.MessageSCmd = scmd;
    }

    public static void SendMessage(MessageDate msg)
    {
        if (GameSocket.Self != null)
        {
            GameSocket.Self.Send(msg);
        }
    }
}
