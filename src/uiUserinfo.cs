/*
 * Seat panel for four seats: index 0 to 3 addresses the same slot in every serialized array, so
 * each array needs at least four entries. Awake registers the first instance as Self, clears the
 * ready, double and que markers and hides all seats with their text wiped. ShowUserInfo activates
 * a seat and fills it from Desk.Players, while SetUserInfo hides a seat whose player is null or
 * has Uid 0. Double and que markers are set from whole arrays of four values.
 */
using UnityEngine;

/// <summary>
/// 桌上四个玩家的信息: 昵称, 金币, 准备, 加倍, 定缺
/// </summary>
public class uiUserinfo : MonoBehaviour
{
    private static uiUserinfo self = null;
    public static uiUserinfo Self { get { return uiUserinfo.self; } }

    [SerializeField]
    GameObject[] userArr;
    [SerializeField]
    UILabel[] nickArr;
    [SerializeField]
    UILabel[] coinArr;
    [SerializeField]
    GameObject[] readyArr;
    [SerializeField]
    UILabel[] beiArr;
    [SerializeField]
    UISprite[] queArr;

    void Awake()
    {
        if (uiUserinfo.self == null)
        {
            uiUserinfo.self = this;
        }
        Init();
        for (byte i = 0; i < 4; i++)
        {
            HideUser(i, false);
        }
    }

    /// <summary>
    /// 新的一局: 去掉准备, 加倍和定缺
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < 4; i++)
        {
            readyArr[i].SetActive(false);
            beiArr[i].gameObject.SetActive(false);
            queArr[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 断线重连: 重新显示四个玩家
    /// </summary>
    public void Reconnect()
    {
        Init();
        for (byte i = 0; i < 4; i++)
        {
            ShowUserInfo(i);
        }
    }

    /// <summary>
    /// 刷新玩家信息; 空座位不显示
    /// </summary>
    public void SetUserInfo(byte playerIndex)
    {
        Player p = Desk.Players[playerIndex];
        if (p == null || p.Uid == 0)
        {
            HideUser(playerIndex, false);
            return;
        }
        nickArr[playerIndex].text = p.Nick;
        coinArr[playerIndex].text = p.m_Coin0.ToString();
        // The ready mark shows only for State 20 while MessageLogic.IsInGameing is false, so
        // during a game it is always off.
        readyArr[playerIndex].SetActive(p.State == 20 && !MessageLogic.IsInGameing);
    }

    public void ShowUserInfo(byte playerIndex)
    {
        userArr[playerIndex].SetActive(true);
        SetUserInfo(playerIndex);
    }

    public void HideUser(byte playerIndex)
    {
        HideUser(playerIndex, true);
    }

    /// <summary>
    /// 隐藏玩家; keep 为 false 时(玩家离开)清掉他的信息
    /// </summary>
    public void HideUser(byte playerIndex, bool keep)
    {
        userArr[playerIndex].SetActive(false);
        if (!keep)
        {
            nickArr[playerIndex].text = string.Empty;
            coinArr[playerIndex].text = string.Empty;
        }
    }

    /// <summary>
    /// 加倍: 倍数大于1的玩家弹出倍数
    /// </summary>
    public void ShowUserBei(int[] jiabei)
    {
        ReShowUserBei(jiabei);
        for (int i = 0; i < 4; i++)
        {
            if (jiabei[i] > 1)
            {
                // Each multiplier above 1 starts at 1% size and grows to full size over 0.3 s;
                // ReShowUserBei alone sets the labels without this effect.
                beiArr[i].transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                TweenScale.Begin(beiArr[i].gameObject, 0.3f, new Vector3(1f, 1f, 1f));
            }
        }
    }

    public void ReShowUserBei(int[] jiabei)
    {
        for (int i = 0; i < 4; i++)
        {
            // The label text is set even for a value of 1 or less, which is only hidden; for
            // jiabei {1, 2, 1, 4} seats 1 and 3 are shown.
            beiArr[i].text = jiabei[i] + ConstString.Constring.strLoginTip10;
            beiArr[i].gameObject.SetActive(jiabei[i] > 1);
        }
    }

    /// <summary>
    /// 定缺的花色
    /// </summary>
    public void ShowUserQue(byte[] dingQue)
    {
        for (int i = 0; i < 4; i++)
        {
            // A value of 2 selects sprite que2; 0 hides the marker.
            queArr[i].spriteName = "que" + dingQue[i];
            queArr[i].gameObject.SetActive(dingQue[i] > 0);
        }
    }
}
