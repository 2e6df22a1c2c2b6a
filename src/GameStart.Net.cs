using UnityEngine;
using ClientSocket;

public static partial class GameStart
{
    // the connection to the game server: its Update hands the arrived messages to MessageLogic
    static partial void BuildNet()
    {
        Add<GameSocket>(null, "Net");
    }

    static partial void ConnectNet()
    {
        GameSocket.Self.Connect(GameConfig.ServerHost, GameConfig.ServerPort);
    }
}
