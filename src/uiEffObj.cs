/*
 * Plays item effects between seats. Each seat has a uiUserEff, and all are hidden at start.
 * ShowEff makes the sender's effect travel to the receiver's transRec, carrying the receiver's
 * score label.
 */
using UnityEngine;

public class uiEffObj : MonoBehaviour
{
    private static uiEffObj self = null;
    public static uiEffObj Self { get { return uiEffObj.self; } }
    [SerializeField]
    uiUserEff[] userArr;
    void Start()
    {
        if (uiEffObj.self == null)
        {
            uiEffObj.self = this;
        }
        foreach (uiUserEff item in userArr)
        {
            item.Hide();
        }
    }

    public void ShowEff(int use_idx,int rec_idx,int itemid,int val)
    {
        UILabel lb = userArr[rec_idx].piaofen;
        // A value of 5 shows "+5" and -3 shows "-3"; zero passes a null label, so no score is
        // shown.
        if (val > 0)
        {
            lb.text = "+"+ val.ToString();
        }
        else if(val < 0)
        {
	        lb.text = val.ToString();
        }
        else
        {
            lb = null;
        }
        userArr[use_idx].Play(userArr[rec_idx].transRec,itemid,lb);
    }
}
