using UnityEngine;
using System.Collections.Generic;

public class MJHelper
{
    public void AddPai(List<byte> paiArr) { }
    public void AddPai(PaiOper oper, byte pai) { }
    public void AskHuCallBack(byte isask, long hutype1, long hutype2, long hutype3) { }
    public void CheckHuGang(byte pai, List<byte> huArr) { }
    public void CheckhuOper(byte pai) { }
    public void CheckHupai(Majiang pai) { }
    public void CheckOper(Majiang pai, int leftNum) { }
    public void CheckOperNoHu(int leftNum) { }
    public void CheckOperQG(Majiang pai) { }
    public void CheckOperZimo(byte pai, int leftNum) { }
    public void checkTing(bool b) { }
    public List<PlayerOper> CurrOper;
    public int GetDeskNoShow(byte val) { return default(int); }
    public void Init() { }
    public void Oper(byte playerIndex, PaiOper oper, byte pai, byte hold) { }
    public byte QueHuase;
    public void ReConncet(List<byte> a, List<byte> b, List<byte> mypai, List<byte> cpgPai, List<PaiOper> cpgOper) { }
    public void Re_Oper(byte playerIndex, PaiOper oper, byte pai, byte hold) { }
}
