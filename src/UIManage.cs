using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 窗体管理: serves the frames under its object (Scene/UI/Frames), by type.
/// </summary>
public class UIManage : MonoBehaviour
{
    private static UIManage self;
    public static UIManage Self { get { return self; } }

    Dictionary<System.Type, UIFrmBase> frms = new Dictionary<System.Type, UIFrmBase>();

    void Awake()
    {
        self = this;
    }

    public T GetFrm<T>() where T : UIFrmBase
    {
        UIFrmBase frm;
        if (!frms.TryGetValue(typeof(T), out frm) || frm == null)
        {
            frm = this.gameObject.GetComponentInChildren<T>(true);
            frms[typeof(T)] = frm;
        }
        return (T)frm;
    }

    public void LeaveGame() { }
    public void ShowAllSuccesTips(string msg, int time) { }
    public void ShowChongzhi() { }
}
