using UnityEngine;

/// <summary>
/// 窗体基类: a frame is a GameObject; Show activates it, Hide deactivates it.
/// </summary>
public class UIFrmBase : MonoBehaviour
{
    public float AniTime = 0.3f;
    // the screen size the UI is laid out for (NGUI lays out at a fixed height of 480)
    public static int normalScreenHeight = 480;
    public static int normalScreenWidth = Screen.width * 480 / Screen.height;

    public virtual void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
