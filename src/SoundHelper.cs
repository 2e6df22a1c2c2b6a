using UnityEngine;
using System.Collections.Generic;

public class SoundHelper
{
    public void OperHuPaiSound(byte playerIndex, byte pai, byte hold, byte soundIndex) { }
    public void PlayOper(byte playerIndex, PaiOper oper, byte pai) { }
    public void PlaySound(string name) { }
    public static SoundHelper Self { get; set; }
}
