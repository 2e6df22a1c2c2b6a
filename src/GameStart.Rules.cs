// The start, the rules' part: the operation bar's buttons and the ting panel on uiGameOper.
using UnityEngine;

public static partial class GameStart
{
    const string operBar = "UI/Game/GameOper";

    static partial void BuildRules()
    {
        uiGameOper bar = Find(operBar).GetComponent<uiGameOper>();
        GameObject[] btns = new GameObject[4];
        UISprite[] pais = new UISprite[4];
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i] = Add<UISprite>(operBar, "btn" + i).gameObject;
            btns[i].transform.localPosition = new Vector3(-150f * i, 0f, 0f);
            pais[i] = Add<UISprite>(operBar + "/btn" + i, "pai");
        }
        Set(bar, "btnOper", btns);
        Set(bar, "operPai", pais);
        Set(bar, "btnGuo", OperSprite("btnGuo", "oper_guo", 150f));
        Set(bar, "btnTing", OperSprite("btnTing", "oper_ting", 300f));

        GameObject ting = Add(operBar, "Ting");
        ting.transform.localPosition = new Vector3(0f, 150f, 0f);
        UISprite[] tingPai = new UISprite[9];
        UILabel[] tingNum = new UILabel[9];
        for (int i = 0; i < tingPai.Length; i++)
        {
            tingPai[i] = Add<UISprite>(operBar + "/Ting", "pai" + i);
            tingPai[i].transform.localPosition = new Vector3(60f * i, 0f, 0f);
            tingNum[i] = Add<UILabel>(operBar + "/Ting/pai" + i, "num");
        }
        Set(bar, "tingRoot", ting);
        Set(bar, "tingPai", tingPai);
        Set(bar, "tingNum", tingNum);
    }

    static GameObject OperSprite(string name, string sprite, float x)
    {
        UISprite s = Add<UISprite>(operBar, name);
        s.spriteName = sprite;
        s.transform.localPosition = new Vector3(x, 0f, 0f);
        return s.gameObject;
    }
}
