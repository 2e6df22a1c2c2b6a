/*
 * The start's tile part: wires the insides of the tile prefab (Table/Majiang: the body "mj" and
 * its renderer) and of the dice (Table/Dice: two dice Saizi0, Saizi1). The table's other objects
 * (the rows' anchors, the camera with its InputAccVal) come from BuildTable.
 */
using UnityEngine;

public static partial class GameStart
{
    static partial void BuildTiles()
    {
        Transform mj = Find("Table/Majiang/mj");
        Majiang pai = Find("Table/Majiang").GetComponent<Majiang>();
        Set(pai, "mj", mj);
        Set(pai, "face", mj.gameObject.AddComponent<Renderer>());

        Renderer[] saizi = new Renderer[2];
        for (int i = 0; i < 2; i++)
        {
            saizi[i] = Add<Renderer>("Table/Dice", "Saizi" + i);
            saizi[i].transform.localPosition = new Vector3(0.3f * i - 0.15f, 0.2f, 0);
        }
        Set(Find("Table/Dice").GetComponent<CtrSaizi>(), "saizi", saizi);
    }
}
