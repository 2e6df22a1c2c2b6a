using UnityEngine;
using System.Collections.Generic;

public class UIManage : MonoBehaviour
{
    public T GetFrm<T>() where T : UIFrmBase { return default(T); }
    public void LeaveGame() { }
    public static UIManage Self { get; set; }
    public void ShowAllSuccesTips(string msg, int time) { }
    public void ShowChongzhi() { }
}
