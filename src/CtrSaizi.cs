/*
 * The two dice on the table. Play rolls them for the given time and leaves the given points up;
 * HuanpaiSaizi reads the exchange die as the direction the exchanged tiles travel.
 */
using UnityEngine;
using System.Collections;
using LTClient;

public class CtrSaizi : MonoBehaviour
{
    [SerializeField]
    private Renderer[] saizi;

    void Awake()
    {
        foreach (Renderer sz in saizi)
            sz.gameObject.SetActive(false);
    }

    /// <summary>Rolls for time seconds and stops on a and b; hide: the dice leave a second later.</summary>
    public void Play(byte a, byte b, float time, bool hide)
    {
        StartCoroutine(playRoll(a, b, time, hide));
    }

    IEnumerator playRoll(byte a, byte b, float time, bool hide)
    {
        foreach (Renderer sz in saizi)
            sz.gameObject.SetActive(true);
        float bTime = Time.time;
        while (Time.time - bTime < time)
        {
            ShowVal(0, (byte)Random.Range(1, 7));
            ShowVal(1, (byte)Random.Range(1, 7));
            yield return null;
        }
        ShowVal(0, a);
        ShowVal(1, b);
        if (hide)
        {
            yield return new WaitForSeconds(1f);
            foreach (Renderer sz in saizi)
                sz.gameObject.SetActive(false);
        }
    }

    void ShowVal(int idx, byte val)
    {
        saizi[idx].material.mainTexture = MjFace.Get(MjFace.Saizi(val));
    }

    /// <summary>换牌方向：1、4 下家，2、5 对家，3、6 上家</summary>
    public int HuanpaiSaizi(byte val)
    {
        return (val + 2) % 3 + 1;
    }
}
