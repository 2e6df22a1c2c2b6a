/*
 * The base of the tile rows on the table (wall, hands, discards, melds, flowers): the tile prefab,
 * one anchor per seat, the steps between neighbouring tiles, the last discard, and the tile
 * colours. ChangeColor marks a tile; ReColor puts every marked tile back to its normal colour,
 * except the tiles locked (unclick) for a ting choice, which stay grey until UnLockColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaiArr : MonoBehaviour
{
    public GameObject prefPai;
    public Transform[] keyPoint;

    // 一张牌的宽、高、深
    public static Vector3 xoffset = new Vector3(0.3f, 0f, 0f);
    public static Vector3 yoffset = new Vector3(0f, 0.2f, 0f);
    public static Vector3 zoffset = new Vector3(0f, 0f, -0.4f);

    public static Majiang CurrDachuPai;
    public static List<byte> LaiziArr = new List<byte>();
    public static List<byte> GangArr = new List<byte>();

    private static List<Majiang> colorPai = new List<Majiang>();
    private static List<Majiang> lockPai = new List<Majiang>();

    public static void ChangeColor(Majiang pai, MjColor color)
    {
        List<Majiang> arr = color == MjColor.unclick ? lockPai : colorPai;
        if (!arr.Contains(pai))
            arr.Add(pai);
        pai.Paint(ColorOf(color));
    }

    public static void ReColor()
    {
        foreach (Majiang pai in colorPai)
            pai.Paint(lockPai.Contains(pai) ? ColorOf(MjColor.unclick) : pai.NormalColor);
        colorPai.Clear();
    }

    public static void UnLockColor()
    {
        foreach (Majiang pai in lockPai)
            pai.Paint(pai.NormalColor);
        lockPai.Clear();
    }

    static Color ColorOf(MjColor color)
    {
        switch (color)
        {
            case MjColor.select:
                return new Color(0.6f, 0.8f, 1f);
            case MjColor.active:
                return new Color(0.6f, 1f, 0.6f);
            default:
                return Color.gray;
        }
    }
}
