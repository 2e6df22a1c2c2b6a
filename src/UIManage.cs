using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 窗体管理: serves the frames under Scene/UI (its own Scene/UI/Frames and the game frame), by type.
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
            frm = this.transform.parent.gameObject.GetComponentInChildren<T>(true);
            frms[typeof(T)] = frm;
        }
        return (T)frm;
    }

    /// <summary>
    /// 离开游戏回到大厅(大厅不在这里): 桌子和游戏窗体隐藏
    /// </summary>
    public void LeaveGame()
    {
        GameRun.Self.Hide();
        GetFrm<uiGameMain>().Hide();
    }

    public void ShowAllSuccesTips(string msg, int time)
    {
        GetFrm<UIFrmTips>().Show(msg, time);
    }

    /// <summary>
    /// 充值提示
    /// </summary>
    public void ShowChongzhi()
    {
        GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 3, Room.RoomList[0]);
    }
}
