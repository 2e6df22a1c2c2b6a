/*
 * Show and Hide only switch this component's own GameObject on or off.
 */
using UnityEngine;

/// <summary>
/// 加倍窗口
/// </summary>
public class uiJiabeiFrm : MonoBehaviour
{
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
