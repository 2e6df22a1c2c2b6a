using UnityEngine;
using System.Collections.Generic;

public class GameWWW
{
    public static Texture GetCoinTexture(int id) { return default(Texture); }
    public static void GetHeadImg(string url, int uid, GetImgCallBack cb) { }
    public static Texture2D GetTexture(string localPath, string url, int arg, GetImgCallBack cb) { return default(Texture2D); }
}
