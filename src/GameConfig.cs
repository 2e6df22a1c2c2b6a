using UnityEngine;
using System.Collections.Generic;

public class GameConfig
{
    public static int GameId;
    public static string GameName;
    public static string ImgDataPath;
    public static List<ShopItem> ShopList;
    public static SrcItemConfig SrcItemList;
    public static string URL_Daytask;
    public static string URL_GameAdPic;
}
