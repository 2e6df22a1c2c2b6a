using UnityEngine;
using System.Collections.Generic;

public class CtrlTips
{
    public static CtrlTips Self { get; set; }
    public void SendGift(ItemSrc item) { }
    public void SendGift_List(ItemSrc item) { }
    public void ShowConfirm(int type) { }
    public void ShowGift() { }
    public void ShowGift_List(string uid, string nick) { }
    public void ShowInfo(MyFriendStore f) { }
    public void ShowMsg() { }
}
