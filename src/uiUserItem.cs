/*
 * Player card that copies a seat's nickname and coin count from Desk.Players into two labels and
 * toggles its own GameObject; hiding keeps the text unless keep is false, so showing again can
 * bring back the earlier player's data.
 */
using UnityEngine;

/// <summary>
/// 开局时的玩家卡片
/// </summary>
public class uiUserItem : MonoBehaviour
{
    [SerializeField]
    UILabel txtNick;
    [SerializeField]
    UILabel txtCoin;

    public void SetUser(byte idx)
    {
        Player p = Desk.Players[idx];
        txtNick.text = p.Nick;
        txtCoin.text = p.m_Coin0.ToString();
    }

    public void ShowUser(byte idx)
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        Hide(true);
    }

    /// <summary>
    /// 隐藏卡片; keep 为 false 时清掉玩家信息
    /// </summary>
    public void Hide(bool keep)
    {
        this.gameObject.SetActive(false);
        if (!keep)
        {
            txtNick.text = string.Empty;
            txtCoin.text = string.Empty;
        }
    }
}
