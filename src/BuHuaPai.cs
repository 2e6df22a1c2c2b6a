/*
 * Keeps a fixed pool of 24 hidden tile objects per seat for bonus flower tiles and reveals them
 * one at a time as flowers arrive. Start builds the pool under each seat's anchor at the positions
 * made by InitAllPos, and a per-seat counter picks the next free slot. ShowOper fills that slot,
 * either at once or through playShowOperAni, MoveTo and moveTrans, which carry the new tile in
 * from the last discard or from a given transform. Init hides everything for a new hand, and
 * ReConncet refills slots from saved lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//补花牌
public class BuhuaPai : PaiArr
{
    //行列数
    private const int cnRowNum = 4;         //每排数量
    private const int cnLineNum = 6;

    //声明
    private List<Majiang>[] AllPai = new List<Majiang>[4];   //4个玩家
    private Vector3[] allPaiPos = new Vector3[cnLineNum * cnRowNum];

    /// <summary>
    /// Next free slot per seat, and so the number of flowers shown; it only grows until Init or
    /// ReConncet sets it.
    /// </summary>
    private byte[] BuhuaIndex = new byte[4];

    
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < 4; i++)
        {
            AllPai[i] = new List<Majiang>();
            BuhuaIndex[i] = 0;
        }

        InitAllPos();

        for (int playerIndex = 0; playerIndex < 4; playerIndex++)
            for (int line = 0; line < cnLineNum; line++)
                for (int row = 0; row < cnRowNum; row++)
                {
                    int index = line * cnRowNum + row;
                    GameObject newpai = Instantiate(prefPai) as GameObject;
                    newpai.transform.parent = keyPoint[playerIndex];
                    newpai.transform.localRotation = Quaternion.identity;
                    newpai.transform.localPosition = allPaiPos[index];

                    Majiang mj = newpai.GetComponent<Majiang>();
                    mj.SetParent(keyPoint[playerIndex]);
                    mj.LocalPos = allPaiPos[index];
                    mj.Visible = false;
                    AllPai[playerIndex].Add(mj);
                }
    }

    private void InitAllPos()
    {
        for (int line = 0; line < cnLineNum; line++)               //行
            for (int row = 0; row < cnRowNum; row++)               //列
            {
                if (line < 3)
                {
                    int index = line * cnRowNum + row;
                    allPaiPos[index] = xoffset * -1 * (cnRowNum - row - 1) - (zoffset * line);

                    // Random shift of up to 3% of zoffset so the tiles are not perfectly aligned;
                    // it is drawn once, when Start runs.
                    allPaiPos[index] += zoffset * Random.Range(-1f, 1f) * 0.03f;
                }
                else
                {
                    int index = line * cnRowNum + row;
                    allPaiPos[index] = xoffset * -1 * (cnRowNum - row - 1) - (zoffset * (line - 3)) - yoffset;

                    allPaiPos[index] += zoffset * Random.Range(-1f, 1f) * 0.03f;
                }
            }
    }

    //不要使用start
    public void Init()
    {
        // Only hides the tiles and rewinds the counters; the objects built in Start are kept and
        // reused.
        for (int i = 0; i < 4; i++)
        {
            BuhuaIndex[i] = 0;
        }

        for (int playerIndex = 0; playerIndex < 4; playerIndex++)
            foreach (Majiang tmp in AllPai[playerIndex])
                tmp.Visible = false;
    }

    //仅仅加生成一张牌
    public void ShowOper(byte playerIndex, PaiOper oper, byte val)
    {
        // Once all 24 slots are used, further flowers for that seat are dropped without any
        // message.
        if (BuhuaIndex[playerIndex] > AllPai[playerIndex].Count - 1)//个数不够
            return;

        // If the slot is already visible, nothing changes and the counter does not advance.
        if (!AllPai[playerIndex][BuhuaIndex[playerIndex]].Visible)
        {
            AllPai[playerIndex][BuhuaIndex[playerIndex]].Visible = true;
            AllPai[playerIndex][BuhuaIndex[playerIndex]].PaiVal = val;
            // Unlike the animated overload, this one also records the owner seat on the tile.
            AllPai[playerIndex][BuhuaIndex[playerIndex]].Owner = playerIndex;
            BuhuaIndex[playerIndex]++;
        }

    }


    //播放动画
    public void ShowOper(byte playerIndex, byte val, byte paiowner, Transform fromTrans, bool zimo)
    {
        if (BuhuaIndex[playerIndex] > AllPai[playerIndex].Count - 1)//个数不够
            return;

        if (!AllPai[playerIndex][BuhuaIndex[playerIndex]].Visible)
        {
            SoundHelper.Self.PlaySound("gangpai");
            AllPai[playerIndex][BuhuaIndex[playerIndex]].Visible = true;
            AllPai[playerIndex][BuhuaIndex[playerIndex]].PaiVal = val;
            // The coroutine runs up to its first yield inside this call, so it still reads the old
            // BuhuaIndex and animates the slot just filled; the increment has to come after it.
            ShowOperAnim(playerIndex, paiowner, fromTrans, 0.3f, zimo);
            BuhuaIndex[playerIndex]++;
        }           
    }

    //播放花牌动画
    private void ShowOperAnim(byte playerIndex, byte paiowner, Transform fromTrans, float time, bool zimo)
    {
        StartCoroutine(playShowOperAni(playerIndex, paiowner, fromTrans, time, zimo));
    }

    //播放动画
    IEnumerator playShowOperAni(byte playerIndex, byte paiowner, Transform fromTrans, float time, bool zimo)
    {
        if (!zimo)
        {
            // A claimed flower starts its move from the last discarded tile, and only when such a
            // tile exists and paiowner is not 5.
            if (AllPai[playerIndex][BuhuaIndex[playerIndex]].Visible
           && paiowner != 5)
            {
                if (PaiArr.CurrDachuPai != null)
                    MoveTo(PaiArr.CurrDachuPai.gameObject.transform
                    , AllPai[playerIndex][BuhuaIndex[playerIndex]].gameObject.transform, playerIndex, time, false);
            }
        }
        else
        {
            MoveTo(fromTrans, AllPai[playerIndex][BuhuaIndex[playerIndex]].gameObject.transform, playerIndex, time, true);
        }
        yield return 1;
    }

    //位置移动
    public void MoveTo(Transform fromTrans, Transform toTrans, byte playerIndex, float time, bool zimo)
    {
        if (time > 0 && this.gameObject.activeSelf)
        {
            StartCoroutine(moveTrans(fromTrans, toTrans, playerIndex, time, zimo));
        }
        else
        {
            transform.position = toTrans.position;
            transform.rotation = toTrans.rotation;
            transform.localScale = toTrans.localScale;
        }
    }

    IEnumerator moveTrans(Transform fromTrans, Transform toTrans, byte playerIndex, float time, bool zimo)
    {
        float val = 0;
        float smoothval = 0;

        // Start and end poses are saved before the target is snapped onto the source, because the
        // snap overwrites toTrans.
        Vector3 fpos = fromTrans.position;
        Vector3 tpos = toTrans.position;

        Vector3 fscale = fromTrans.localScale;
        Vector3 tscale = toTrans.localScale;

        Quaternion fqua = fromTrans.rotation;
        Quaternion tquat = toTrans.rotation;

        // Until the wait below is over, the new tile sits exactly on the source.
        toTrans.position = fromTrans.position;
        toTrans.localScale = fromTrans.localScale;
        toTrans.rotation = fromTrans.rotation;
        if (playerIndex == 0 && zimo)//自主
        {
            Majiang ma = toTrans.gameObject.GetComponent<Majiang>();
            ma.To2D = true;
        }
        else if (playerIndex != 0 && zimo)//自主
        {
            Majiang ma = toTrans.gameObject.GetComponent<Majiang>();
            ma.PlayAni(MjAni.mjDaopai, true);
        }
        // One-second pause before the tile travels to its slot or lands there.
        yield return new WaitForSeconds(1f);
        float bTime = Time.time;        
        if (!zimo)
        {
            while (val < time)
            {
                val = Time.time - bTime;
                // On the last frame smoothval can pass 1 (time 0.3 and 0.32 s elapsed give 1.07);
                // Lerp and Slerp clamp it, so the tile ends exactly on its slot.
                smoothval = val / time;

                toTrans.position = Vector3.Lerp(fpos, tpos, smoothval);
                toTrans.rotation = Quaternion.Slerp(fqua, tquat, smoothval);
                toTrans.localScale = Vector3.Lerp(fscale, tscale, smoothval);
                yield return 2;
            }
        }
        else//转到位
        {
            if (zimo && playerIndex != 0)//自主
            {
                Majiang ma = toTrans.gameObject.GetComponent<Majiang>();
                Transform mj = ma.gameObject.transform.FindChild("mj").GetComponent<Transform>();
                mj.localRotation = Quaternion.Euler(0f, 180f, 90f);
                mj.localPosition = new Vector3(0f, 0f, 0f);
                ma.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

            }
            // For a self-drawn flower, the saved end pose is restored in one step, with no travel.
            toTrans.position = tpos;
            toTrans.rotation = tquat;
            toTrans.localScale = tscale;
            if (playerIndex == 0 && zimo)//自主
            {
                Majiang ma = toTrans.gameObject.GetComponent<Majiang>();
                ma.To3D = true;
            }
        }
    }

    /// <summary>
    /// 找到牌，并且标色
    /// </summary>
    public void FindPaiChangecol(byte val)
    {
        for (int playerIndex = 0; playerIndex < 4; playerIndex++)
            foreach (Majiang tmp in AllPai[playerIndex])
            {
                // Tiles are only marked here; nothing in this method restores their colour.
                if (tmp.Visible && tmp.PaiVal == val)
                    ChangeColor(tmp, MjColor.select);
            }
    }

    /// <summary>
    /// 重新连接恢复
    /// </summary>
    public void ReConncet(List<byte>[] buhua)
    {
        for (int playerIndex = 0; playerIndex < 4; ++playerIndex)
        {
            // The counter is set to the list length, so the next ShowOper uses the slot after the
            // restored ones. Each list may hold at most 24 values, the number of slots built in
            // Start.
            BuhuaIndex[playerIndex] = (byte)buhua[playerIndex].Count;

            for (int i = 0; i < buhua[playerIndex].Count; ++i)
            {
                AllPai[playerIndex][i].Visible = true;
                AllPai[playerIndex][i].PaiVal = buhua[playerIndex][i];
            }
        }
    }
}
