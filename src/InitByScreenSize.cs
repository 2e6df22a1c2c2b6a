/*
 * Fits the camera to the screen once: it interpolates height and orthographic size between the
 * 854-wide and 640-wide presets, and height 600 counts as 640, then it disables itself.
 */
using UnityEngine;

/// <summary>
/// 摄像机根据分辨率
/// </summary>
public class InitByScreenSize : MonoBehaviour {

    void Start()
    {
        int curSize = UIFrmBase.normalScreenWidth;
        if (UIFrmBase.normalScreenHeight == 600) curSize = 640;

        float pos = 1.55f;
        float ortho = 1.3f;

        // The result is clamped: width 854 gives 0 (1.55, 1.3), width 640 gives 1 (1.94, 1.7), and
        // 747 gives 0.5.
        float lerp = Mathf.InverseLerp(854, 640, curSize);
        pos = Mathf.Lerp(1.55f, 1.94f, lerp);
        ortho = Mathf.Lerp(1.3f, 1.7f, lerp);

        transform.localPosition = new Vector3(0, pos, -5);
        camera.orthographicSize = ortho;

        this.enabled = false;
    }
}
