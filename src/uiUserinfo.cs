using UnityEngine;
using System.Collections.Generic;

public class uiUserinfo : MonoBehaviour
{
    public void HideUser(byte playerIndex, bool b) { }
    public void HideUser(byte playerIndex) { }
    public void Init() { }
    public void Reconnect() { }
    public void ReShowUserBei(int[] jiabei) { }
    public static uiUserinfo Self { get; set; }
    public void SetUserInfo(byte playerIndex) { }
    public void ShowUserBei(int[] jiabei) { }
    public void ShowUserInfo(byte playerIndex) { }
    public void ShowUserQue(byte[] dingQue) { }
}
