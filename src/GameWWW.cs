using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 网络图片: read from the local file when it is there, else downloaded, saved and handed to the callback
/// </summary>
public class GameWWW
{
    static Dictionary<int, Texture> coinTex = new Dictionary<int, Texture>();

    /// <summary>
    /// 货币图标 (no art here: a blank placeholder named after the id)
    /// </summary>
    public static Texture GetCoinTexture(int id)
    {
        Texture tex;
        if (!coinTex.TryGetValue(id, out tex))
        {
            tex = new Texture2D(2, 2);
            tex.name = "coin" + id;
            coinTex[id] = tex;
        }
        return tex;
    }

    /// <summary>
    /// 头像: the picture of the head url, handed to the callback with 0 and the uid
    /// </summary>
    public static void GetHeadImg(string url, int uid, GetImgCallBack cb)
    {
        Texture2D tex = GetTexture(GameConfig.ImgDataPath + "head" + uid + "_" + Path.GetFileName(url), url, uid, cb);
        if (tex != null)
        {
            cb(0, tex, uid);
        }
    }

    /// <summary>
    /// The picture at localPath; when the file is not there: null, and the picture is downloaded
    /// from url, saved to localPath and handed to cb (0 and arg; 1 and null when the download fails).
    /// </summary>
    public static Texture2D GetTexture(string localPath, string url, int arg, GetImgCallBack cb)
    {
        if (File.Exists(localPath))
        {
            return load(localPath, File.ReadAllBytes(localPath));
        }
        UIManage.Self.StartCoroutine(download(localPath, url, arg, cb));
        return null;
    }

    static IEnumerator download(string localPath, string url, int arg, GetImgCallBack cb)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("download " + url + ": " + www.error);
            cb(1, null, arg);
            yield break;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(localPath));
        File.WriteAllBytes(localPath, www.bytes);
        cb(0, load(localPath, www.bytes), arg);
    }

    static Texture2D load(string localPath, byte[] data)
    {
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(data);
        tex.name = Path.GetFileName(localPath);
        return tex;
    }
}
