/*
 * Shows the round's settlement panel. Show fills the stake, daipiao and four seat rows from a
 * SuanfenRet and plays its TweenTransform forward. With a real result it hides the buttons and
 * runs playAni; with null it only reopens the panel with buttons. playAni reveals the score parts
 * in timed steps, tells GameRun the settlement is over, restores the buttons, and closes the panel
 * four seconds later if it is still open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class uiFenFrm : MonoBehaviour
{
    GameObject objSelf;
    TweenTransform twAni;
    [SerializeField]
    UILabel txtDijin;
    [SerializeField]
    uiSfItem[] itemArr;
    [SerializeField]
    GameObject btnClose;
    [SerializeField]
    GameObject btnShared;
    [SerializeField]
    UILabel lbdaipiao;
	void Awake()
    {
        objSelf = this.gameObject;
        twAni = this.GetComponent<TweenTransform>();
        // The tween is disabled so it does not play before the first Show.
        twAni.enabled = false;
        objSelf.SetActive(false);
    }

    public void Hide()
    {
        twAni.PlayReverse();
        // Clearing first keeps exactly one hide callback, which deactivates the panel when the
        // reverse play ends.
        twAni.onFinished.Clear();
        twAni.onFinished.Add(new EventDelegate(hide));
    }

    void hide()
    {
        objSelf.SetActive(false);
    }

    public void Show(SuanfenRet ret)
    {
        objSelf.SetActive(true);
        if (ret != null)
        {
            txtDijin.text = GameRun.Self.currDeskData.DeskDijin.ToString();
            lbdaipiao.text = GameRun.Self.currDeskData.daipiao.ToString();
            for (int i = 0; i < itemArr.Length; i++)
            {
                itemArr[i].Init(ret, i);
            }
        }
        twAni.ResetToBeginning();
        twAni.enabled = true;
        // Show clears the callbacks so the forward play does not trigger the hide added by Hide.
        twAni.onFinished.Clear();
        twAni.PlayForward();

        if (ret != null)
        {
            btnClose.SetActive(false);
            btnShared.SetActive(false);
            // Running on UIManage keeps the sequence going if this panel is deactivated, since
            // Unity stops coroutines on an inactive object; the activeSelf check at the end covers
            // that case.
            UIManage.Self.StartCoroutine(playAni(ret));
        }
        else
        {
            btnShared.SetActive(true);
            btnClose.SetActive(true);
        }
    }

    IEnumerator playAni(SuanfenRet ret)
    {

        for (int i = 0; i < 4; i++)
        {
            if (ret.isdafei[i])
            {
                itemArr[i].ShowDafei();
            }

            if (ret.isjiabei[i])
            {
                // A doubling badge appears only for multipliers above 1.
                if (GameRun.Self.currDeskData.JiaBeiVal[i] > 1)
                    itemArr[i].ShowJiabei(GameRun.Self.currDeskData.JiaBeiVal[i], 0);
            }
        }
        int dijing = GameRun.Self.currDeskData.DeskDijin;
        for (int i = 0; i < 4; i++)
        {
            // Slots 2 and 3 of ani0 are shown in two waves: when slot 2 is PiHu or QingYiSe it
            // goes first and slot 3 second, otherwise slot 3 goes first. Each amount is ani1's
            // text parsed as long times the stake.
            if (ret.ani0[i][2] == GameString.cnString.Hu_PiHu || ret.ani0[i][2] == GameString.cnString.Hu_QingYiSe)
            {
                itemArr[i].ShowItem(ret.ani0[i][2], (long.Parse(ret.ani1[i][2])) * dijing, 0);
            }
            else
            {
                if (ret.ani0[i][3] != string.Empty)
                    itemArr[i].ShowItem(ret.ani0[i][3], (long.Parse(ret.ani1[i][3])) * dijing, 0);
            }
        }
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            if (ret.ani0[i][2] == GameString.cnString.Hu_PiHu || ret.ani0[i][2] == GameString.cnString.Hu_QingYiSe)
            {
                if (ret.ani0[i][3] != string.Empty)
                {
                    itemArr[i].ShowItem(ret.ani0[i][3], (long.Parse(ret.ani1[i][3])) * dijing, 1);
                }
            }
            else
            {
                if (ret.ani0[i][2] != string.Empty)
                    itemArr[i].ShowItem(ret.ani0[i][2], (long.Parse(ret.ani1[i][2])) * dijing, 1);
            }
        }
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            // Slot 4 is negated: "4" with stake 10 shows -40.
            itemArr[i].ShowItem(ret.ani0[i][4], (long.Parse(ret.ani1[i][4])) * -dijing, 2);
        }

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            long fenshu = 0;
            // Slots 0 and 1 are summed into one line: "2" and "3" with stake 10 show 50; a zero
            // sum shows nothing.
            fenshu = long.Parse(ret.ani1[i][0]) + long.Parse(ret.ani1[i][1]);
            if (fenshu != 0)
            {
                fenshu *= dijing;
                itemArr[i].ShowItem(ret.ani0[i][0] + " " + ret.ani0[i][1], fenshu, 3);
            }
        }

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 4; i++)
        {
            itemArr[i].ShowDefen(ret.defen[i]);
        }

        yield return new WaitForSeconds(3f);

        GameRun.Self.G_SuanFenOver();
        btnClose.SetActive(true);
        btnShared.SetActive(true);

        yield return new WaitForSeconds(4f);

        if (objSelf.activeSelf)
        {
            sm_close_click();
        }
    }

    public void sm_close_click()
    {
        GameRun.Self.showPay();
        Hide();
    }

    public void sm_share_click()
    {
        uiBtnFunction.Self.sm_share_click();
    }
}
