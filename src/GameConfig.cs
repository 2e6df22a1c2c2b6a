using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// 游戏配置: the addresses and the account come from settings.json beside the program.
/// </summary>
public class GameConfig
{
    public static string ServerHost = "127.0.0.1";
    public static int ServerPort = 7000;
    public static string WebUrl = "http://127.0.0.1:8080/";
    public static string Account;
    public static string Password;
    public static int GameId;
    public static string GameName;
    public static string ImgDataPath;
    public static List<ShopItem> ShopList;
    public static SrcItemConfig SrcItemList;
    public static string URL_Daytask;
    public static string URL_GameAdPic;
    public static string TableAdName = "false";

    static GameConfig()
    {
        string path = Path.Combine(System.AppContext.BaseDirectory, "settings.json");
        if (File.Exists(path))
        {
            JsonData s = JsonMapper.ToObject(File.ReadAllText(path));
            ServerHost = (string)s["ServerHost"];
            ServerPort = (int)s["ServerPort"];
            WebUrl = (string)s["WebUrl"];
            Account = (string)s["Account"];
            Password = (string)s["Password"];
            GameId = (int)s["GameId"];
            GameName = (string)s["GameName"];
            TableAdName = (string)s["TableAdName"];
        }
        ImgDataPath = Application.persistentDataPath + "/img/";
        URL_Daytask = WebUrl + "daytask.php";
        URL_GameAdPic = WebUrl + "adpic/{0}/{1}";
    }
}
