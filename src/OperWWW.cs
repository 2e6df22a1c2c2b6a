using UnityEngine;
using System.Collections.Generic;

public class OperWWW : MonoBehaviour
{
    public event MyGiftOperHandler event_mygiftoper;
    public void friendOper(int oper, string uid, string b, bool c) { }
    public void get_send_giftOper(int oper, object a, string uid, string b) { }
    public void giftOper(int oper, string autoid, int toolid) { }
    public static string[] Room_AdName;
    public static OperWWW Self { get; set; }
    public void SendGiftLocal(object gift, int oper) { }
    public List<object> SendList_OnTime;
    public string showTimestr(string t, int type) { return default(string); }
}
