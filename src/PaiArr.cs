using UnityEngine;
using System.Collections.Generic;

public class PaiArr : MonoBehaviour
{
    public static void ChangeColor(Majiang pai, MjColor color) { }
    public static Majiang CurrDachuPai;
    public static List<byte> GangArr;
    public Transform[] keyPoint;
    public static List<byte> LaiziArr;
    public GameObject prefPai;
    public static void ReColor() { }
    public static void UnLockColor() { }
    public static Vector3 xoffset;
    public static Vector3 yoffset;
    public static Vector3 zoffset;
}
