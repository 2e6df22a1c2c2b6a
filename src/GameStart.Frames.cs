using UnityEngine;

public static partial class GameStart
{
    // The frames: UIManage on Scene/UI/Frames serves every UIFrmBase created under it.
    static partial void BuildFrames()
    {
        if (Find("UI") == null) Add(null, "UI");
        GameObject frames = Find("UI/Frames") != null ? Find("UI/Frames").gameObject : Add("UI", "Frames");
        frames.AddComponent<UIManage>();
    }
}
