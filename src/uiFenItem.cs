/*
 * A floating text that, on Show, resets to the centre at full opacity, rises 100 units with
 * ease-in while fading out over 3 s, then deactivates itself.
 */
using UnityEngine;

public class uiFenItem : MonoBehaviour
{
    [SerializeField]
    UILabel lbTxt;
    GameObject objlbtxt;

    GameObject objSelf;
    void Awake()
    {
        objSelf = this.gameObject;
        objlbtxt = lbTxt.gameObject;
        Hide();
    }

    public void Show(string txt)
    {
        objSelf.SetActive(true);
        lbTxt.text = txt;
        Transform tran = objlbtxt.transform;
        tran.localPosition = Vector3.zero;
        tran.localScale = new Vector3(1, 1, 1);
        lbTxt.alpha = 1;
        TweenPosition twp = TweenPosition.Begin(objlbtxt, 3f, new Vector3(0, 100, 0));
        twp.method = UITweener.Method.EaseIn;
        TweenAlpha.Begin(objlbtxt, 3f, 0f);
        // Clearing stops Hide callbacks from piling up across repeated Show calls.
        twp.onFinished.Clear();
        twp.onFinished.Add(new EventDelegate(Hide));
    }

    public void Hide()
    {
        objSelf.SetActive(false);
    }
}
