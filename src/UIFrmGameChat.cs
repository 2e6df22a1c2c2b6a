/*
 * Chat panel that swaps the chat button for a notice while the player is muted. The first instance
 * to wake becomes Self.
 */
using UnityEngine;

/// <summary>
/// 游戏聊天: 被禁言时不能聊天
/// </summary>
public class UIFrmGameChat : MonoBehaviour
{
    private static UIFrmGameChat self = null;
    public static UIFrmGameChat Self { get { return UIFrmGameChat.self; } }

    [SerializeField]
    GameObject btnChat;
    [SerializeField]
    UILabel txtNoChat;

    void Awake()
    {
        // A later instance does not replace Self; only the first one registers.
        if (UIFrmGameChat.self == null)
        {
            UIFrmGameChat.self = this;
        }
        txtNoChat.gameObject.SetActive(false);
    }

    /// <summary>
    /// 禁言: type 1 禁言 (p 为使用禁言的玩家), 0 解除
    /// </summary>
    public void NoChat(int type, Player p)
    {
        // Any type other than 1 lifts the mute and hides the notice.
        bool nochat = type == 1;
        btnChat.SetActive(!nochat);
        txtNoChat.gameObject.SetActive(nochat);
        if (nochat)
        {
            // With no player given, a generic muted text is shown instead of the muting player's
            // name.
            txtNoChat.text = p != null ? p.Nick + "对你使用了禁言" : "你已被禁言";
        }
    }
}
