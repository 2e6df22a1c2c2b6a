using UnityEngine;
using System.Collections.Generic;

public class MessageDate
{
    public static string JalrevexPwdMd5(string s) { return default(string); }
    public byte MessageCmd;
    public byte MessageSCmd;
    public byte ReadByte() { return default(byte); }
    public void ReadDate(ref byte[] buf) { }
    public int ReadInt32() { return default(int); }
    public long ReadInt64() { return default(long); }
    public void WriteDate(byte val) { }
}
