using UnityEngine;
using System.Collections.Generic;

public class CtrSaizi : MonoBehaviour
{
    public int HuanpaiSaizi(byte val) { return default(int); }
    public void Play(byte a, byte b, float time, bool c) { }
}
