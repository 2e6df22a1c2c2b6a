/*
 * Places one player marker at its stored position and colours it by the given type. A null entry
 * hides the marker.
 */
using UnityEngine;

public class LbsPlayerItem : MonoBehaviour {

    [SerializeField]
    UISprite bg;

    public int ItemType;

    /// <summary>
    /// Shared by every marker. Each shown marker takes the next depth, cycling through 10 to 181,
    /// so the most recently shown marker gets the highest depth until the counter wraps.
    /// </summary>
    private static int pointdepth = 10;

    public void InitItem(int type, MyLBSFrind temp)
    {
        if (temp == null)
        {
            this.gameObject.SetActive(false);
            return;
        }
        else
        {
            this.gameObject.SetActive(true);
            this.gameObject.transform.localPosition = temp.posV2;
            ItemType = type;
            if (pointdepth > 180)
            {
                pointdepth = 10;
            }
            bg.depth = pointdepth++;
            // Type 1 colours by sex (1 uses Color_Nan) and type 2 by QPSVIP (0 uses Color_Nan).
            // Type 3 uses Color_Nv, and other types keep the previous colour.
            if (type == 1)
            {
                if (temp.sex == 1)
                {
                    bg.color = dataStore.Color_Nan;
                }
                else
                {
                    bg.color = dataStore.Color_Nv;
                }
            }
            else if (type == 2)
            {
                if (temp.QPSVIP == 0)
                {
                    bg.color = dataStore.Color_Nan;
                }
                else
                {
                    bg.color = dataStore.Color_Nv;
                }
            }
            else if (type == 3)
            {
                bg.color = dataStore.Color_Nv;
            }
        }
    }
}
