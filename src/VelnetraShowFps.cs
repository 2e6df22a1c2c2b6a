/*
 * Shows frames per second in a fixed GUI label, averaged over windows just over half a second
 * long.
 */
using UnityEngine;

public class VelnetraShowFps : MonoBehaviour {

    private float deltaTime;
    private int count;
    private string currFps = string.Empty;
    private float AllTime = .5f;

    private Rect curRect = new Rect(10, 350, 100, 50);
    void OnGUI()
    {
        GUI.Label(curRect, currFps.ToString());
    }

    void Update()
    {
        deltaTime += Time.deltaTime;
        ++count;
        if (deltaTime > AllTime)
        {
            // For example, 31 frames in 0.52 s shows 59.62.
            currFps = (count / deltaTime).ToString("f2");
            deltaTime = 0;
            count = 0;
        }
    }
}
