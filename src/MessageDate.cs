/*
 * Builds and reads one message body. WriteDate appends bytes, little-endian ints and
 * length-prefixed UTF-8 strings, and the Read methods consume them through one cursor, so fields
 * must be read in the order they were written.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 消息数据: cmd, scmd and the body; values little-endian, a string is an int32 byte count + UTF-8.
/// </summary>
public class MessageDate
{
    public byte MessageCmd;
    public byte MessageSCmd;
    private List<byte> body = new List<byte>();
    private int readPos;

    public MessageDate()
    {
    }

    public MessageDate(byte cmd, byte scmd, byte[] buf, int offset, int count)
    {
        MessageCmd = cmd;
        MessageSCmd = scmd;
        // Copies count bytes from buf, starting at offset; the read cursor starts at 0.
        body.AddRange(new System.ArraySegment<byte>(buf, offset, count));
    }

    public byte[] Body
    {
        // ToArray gives a new copy on each call.
        get { return body.ToArray(); }
    }

    //签名: the lower-case hex MD5 of the UTF-8 bytes
    public static string JalrevexPwdMd5(string s)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(s));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    public void WriteDate(byte val)
    {
        body.Add(val);
    }

    public void WriteDate(int val)
    {
        for (int i = 0; i < 4; i++)
        {
            // e.g. 0x01020304 appends 04 03 02 01.
            body.Add((byte)(val >> (8 * i)));
        }
    }

    public void WriteDate(string val)
    {
        // A null string is written as length 0.
        byte[] buf = Encoding.UTF8.GetBytes(val ?? "");
        WriteDate(buf.Length);
        body.AddRange(buf);
    }

    public byte ReadByte()
    {
        // Reading past the end makes the list indexer throw ArgumentOutOfRangeException.
        return body[readPos++];
    }

    public int ReadInt32()
    {
        int val = 0;
        for (int i = 0; i < 4; i++)
        {
            val |= ReadByte() << (8 * i);
        }
        return val;
    }

    public long ReadInt64()
    {
        long val = 0;
        for (int i = 0; i < 8; i++)
        {
            // The long cast must come before the shift. An int shift count is taken modulo 32, so
            // without it bytes 4 to 7 would land on the low bits.
            val |= (long)ReadByte() << (8 * i);
        }
        return val;
    }

    public string ReadString()
    {
        byte[] buf = new byte[ReadInt32()];
        ReadDate(ref buf);
        return Encoding.UTF8.GetString(buf);
    }

    //按数组长度读
    public void ReadDate(ref byte[] buf)
    {
        for (int i = 0; i < buf.Length; i++)
        {
            buf[i] = ReadByte();
        }
    }
}
