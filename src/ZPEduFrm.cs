/*
 * Three buttons pick a bet amount: each click handler passes its index, SetEdu asks myXiaZhuFrm to
 * use edus[index], and the mark moves to that button only if the bet panel's XiazhuEdu then equals
 * that amount.
 */
using UnityEngine;

/// <summary>
/// 额度选择: the amount buttons 1, 5 and 10 (万); the chosen one is marked
/// </summary>
public class ZPEduFrm : MonoBehaviour
{
    [SerializeField] ZPXiaZhuFrm myXiaZhuFrm;
    // 每个按钮的选中标记
    [SerializeField] GameObject[] marks;
    int[] edus = { 1, 5, 10 };

    public void Show(int idx)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < marks.Length; i++)
            marks[i].SetActive(i == idx);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void sm_click_edu1()
    {
        SetEdu(0);
    }

    public void sm_click_edu5()
    {
        SetEdu(1);
    }

    public void sm_click_edu10()
    {
        SetEdu(2);
    }

    void SetEdu(int idx)
    {
        myXiaZhuFrm.SetEdu(edus[idx]);
        // 额度改变成功才标记
        if (myXiaZhuFrm.myUiGameZp.XiazhuEdu == edus[idx])
            Show(idx);
    }
}
