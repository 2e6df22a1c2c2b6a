/*
 * The operation bar: a button for each option MJHelper found (hu, peng, gang), a pass button, and
 * the ting button with its panel of winning tiles and how many of each are still unseen.
 */
using UnityEngine;
using System.Collections.Generic;
using LTClient;

public class uiGameOper : MonoBehaviour
{
    private static uiGameOper self = null;
    public static uiGameOper Self
    {
        get { return self; }
    }

    [SerializeField]
    GameObject[] btnOper;       //操作按钮
    [SerializeField]
    UISprite[] operPai;         //按钮上的牌
    [SerializeField]
    GameObject btnGuo;          //过
    [SerializeField]
    GameObject btnTing;         //听
    [SerializeField]
    GameObject tingRoot;        //听牌提示
    [SerializeField]
    UISprite[] tingPai;
    [SerializeField]
    UILabel[] tingNum;

    /// <summary>
    /// Options now on buttons, in button order, so the index sm_Oper_click receives is the index
    /// into this list; Hide empties it.
    /// </summary>
    List<PlayerOper> showOper = new List<PlayerOper>();

    void Awake()
    {
        // The first instance to wake becomes Self; every instance still starts with its option
        // buttons, pass button, ting panel and ting button hidden.
        if (self == null)
        {
            self = this;
        }
        Hide();
        ShowTingBtn(false);
    }

    /// <summary>
    /// 显示可以执行的操作，别人打的牌开始倒计时
    /// </summary>
    public void CheckOper(bool b, byte pai)
    {
        Hide();
        bool ting = false;
        foreach (PlayerOper oper in GameRun.Self.mjHelper.CurrOper)
        {
            if (oper.Oper == PaiOper.OPER_TING)
            {
                ting = true;
            }
            else if (showOper.Count < btnOper.Length)
            {
                // If the operation prints as OPER_PENG, Substring(5) leaves PENG and the button
                // sprite becomes oper_peng.
                btnOper[showOper.Count].GetComponent<UISprite>().spriteName = "oper_" + oper.Oper.ToString().Substring(5).ToLower();
                operPai[showOper.Count].spriteName = MjFace.Name(oper.Pai);
                btnOper[showOper.Count].SetActive(true);
                GameRun.Self.ActiveOperPai(oper);
                showOper.Add(oper);
            }
        }
        // With b true and no ting option the ting button keeps its earlier state; with b false it
        // is shown or hidden to match.
        if (ting || !b)
        {
            ShowTingBtn(ting);
        }
        // The pass button appears with any shown option, but the 8-second countdown of type 1
        // starts only when b is true.
        if (showOper.Count > 0)
        {
            btnGuo.SetActive(true);
            if (b)
            {
                uiDaojishi.Self.ShowOper(1, 8f);
            }
        }
    }

    /// <summary>
    /// 选择操作
    /// </summary>
    public void sm_Oper_click(int index)
    {
        // An index with no shown option, such as 2 when only two buttons are up, does nothing.
        if (index >= showOper.Count)
            return;
        PlayerOper oper = showOper[index];
        // Hu while mjHelper.AskHu is set goes through SendMsg_4_22; every other choice goes
        // through SendMsg_4_21 with its operation and tile.
        if (oper.Oper == PaiOper.OPER_HU && GameRun.Self.mjHelper.AskHu)
        {
            GameMsg.Self.SendMsg_4_22();
        }
        else
        {
            GameMsg.Self.SendMsg_4_21(oper.Oper, oper.Pai, 0);
        }
        uiDaojishi.Self.Hide();
        PaiArr.ReColor();
        Hide();
    }

    /// <summary>
    /// 过
    /// </summary>
    public void sm_Guo_click()
    {
        // Only a countdown of type 1, the kind CheckOper starts, is closed here.
        if (uiDaojishi.Self.currOperType == 1)
        {
            uiDaojishi.Self.Hide();
        }
        GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, 0, 0);
        PaiArr.ReColor();
        Hide();
    }

    /// <summary>
    /// 听：出牌前标出能听的牌，出牌后显示听的牌
    /// </summary>
    public void sm_Ting_click()
    {
        // While a discard is allowed, the tiles of each ting option are highlighted; otherwise the
        // click toggles the ting panel, rebuilt from mjHelper.TingArr each time it opens.
        if (GameRun.Self.CanChupai)
        {
            foreach (PlayerOper oper in GameRun.Self.mjHelper.CurrOper)
            {
                if (oper.Oper == PaiOper.OPER_TING)
                {
                    GameRun.Self.ActiveOperPai(oper);
                }
            }
        }
        else if (tingRoot.activeSelf)
        {
            HideShowTing();
        }
        else
        {
            showTingArr(GameRun.Self.mjHelper.TingArr);
        }
    }

    /// <summary>
    /// 倒计时结束，默认过
    /// </summary>
    public void DaojishiOver()
    {
        // Pass is sent only if options were on buttons; the panel is hidden either way.
        if (showOper.Count > 0)
        {
            GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, 0, 0);
        }
        Hide();
    }

    /// <summary>
    /// 显示听的牌和剩余张数
    /// </summary>
    public void showTingArr(List<byte> pais)
    {
        // Slot i shows pais[i] and its GetDeskNoShow count; two tiles and five slots leave slots 2
        // to 4 hidden, and tiles past the last slot are not shown.
        for (int i = 0; i < tingPai.Length; i++)
        {
            tingPai[i].gameObject.SetActive(i < pais.Count);
            if (i < pais.Count)
            {
                tingPai[i].spriteName = MjFace.Name(pais[i]);
                tingNum[i].text = GameRun.Self.GetDeskNoShow(pais[i]).ToString();
            }
        }
        tingRoot.SetActive(true);
    }

    public void HideShowTing()
    {
        tingRoot.SetActive(false);
    }

    public void ShowTingBtn(bool b)
    {
        btnTing.SetActive(b);
    }

    /// <summary>
    /// The ting button is left as it is; only CheckOper and ShowTingBtn change it.
    /// </summary>
    public void Hide()
    {
        foreach (GameObject btn in btnOper)
        {
            btn.SetActive(false);
        }
        btnGuo.SetActive(false);
        HideShowTing();
        showOper.Clear();
    }
}
