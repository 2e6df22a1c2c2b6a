/*
 * Keeps a fixed pool of 14 tile objects for each of the four seats, with seat 0 as the local
 * player. The pools are created once in Start and are afterwards only shown, hidden, given values
 * and reordered, never destroyed. A tile counts as held only while it is visible, so hand size,
 * lookups and sorting all scan visibility. Server events drive the changes: Fapai reveals dealt
 * tiles, Qipai fills slot 0 with a draw, Chupai and HideOperPai hide discarded or claimed tiles,
 * and SortHandsPai reorders each list and moves every object to the position stored for its new
 * index. For the other seats values are mostly unknown, so their tiles are hidden by position, and
 * real values arrive only through SetPlayerLeftPai or SetLeftPai.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LTClient;

public class HandsPai : PaiArr
{
    #region Variant1
    /// <summary>
    /// Slots per seat and the length of allPaiPos. Slot 0 is kept apart for the drawn tile, and
    /// slots 1 to 13 hold the rest of the hand.
    /// </summary>
    const int cnPaiNum = 14;
    #endregion

    #region Variant2
    /// <summary>
    /// List order is display order: sorting rearranges a list and then sends each tile to allPaiPos
    /// of its index, so any index into these lists means the current position.
    /// </summary>
    List<Majiang>[] AllPai = new List<Majiang>[4]; // 0-3家 备用牌  (14张 2维）
    Vector3[] allPaiPos = new Vector3[cnPaiNum];
    #endregion

    #region Event1
    /// <summary>
    /// Raised only for clicks on seat 0 tiles, because Start subscribes myPaiEvents on those tiles
    /// alone.
    /// </summary>
    public event MjClick eventsHandsPai;
    #endregion

    #region Property1
    public List<Majiang> MyPaiArr
    {
        // Returns the live list, so reorders made later by the sorts show through to callers.
        get { return AllPai[0]; }
    }
    public bool CanChupai
    {
        get
        {
            // A hand waiting to discard has 3n+2 tiles: 14 visible gives 14 % 3 = 2 and is
            // allowed, 11 after one claimed set also gives 2, and 13 gives 1 and is refused.
            return (GetHandsPaiIndex(0).Count % 3) == 2;
        }
    }
    #endregion

    #region Public1
    public void OpenEvents(bool val)
    {
        // Hidden seat 0 tiles keep whatever EventsEnable they had before.
        foreach (var cp in AllPai[0])
            if (cp.Visible)
                cp.EventsEnable = val;
    }
    public Majiang GetHupaiLookAt(byte playerindex)
    {
        // Returns a fixed slot per seat (3, 5, 4 or 7) whether or not it is visible; since sorting
        // reorders the list, the object returned depends on the current order.
        if (playerindex == 0)
            return AllPai[playerindex][3];
        if (playerindex == 1)
            return AllPai[playerindex][5];
        if (playerindex == 2)
            return AllPai[playerindex][4];
        return AllPai[playerindex][7];
    }
    #endregion

    #region Main
    void Start()
    {
        // Every other method indexes these lists, so they must not run before Start has built
        // them.
        for (int iCount = 0; iCount < 4; iCount++)
            AllPai[iCount] = new List<Majiang>();
        InitAllPos();

        //根据最大数目生成扑克牌
        for (int index = 0; index < 4; index++)
        {
            for (int i = 0; i < cnPaiNum; i++)
            {
                // One instance per slot, parented under the seat's anchor keyPoint[index] and
                // placed at the slot's home position, hidden until dealt.
                GameObject paiObj = Instantiate(prefPai) as GameObject;
                Majiang newObj = paiObj.GetComponent<Majiang>();
                newObj.SetParent(keyPoint[index]);
                newObj.LocalPos = allPaiPos[i];
                newObj.Visible = false;
                if (index == 0)
                    newObj.eventPai += myPaiEvents;
                AllPai[index].Add(newObj);
            }
        }
    }
    void myPaiEvents(Majiang val, int way)
    {
        if (eventsHandsPai != null)
            eventsHandsPai(val, way);
    }
    private void InitAllPos()
    {
        for (int index = 0; index < cnPaiNum; index++)
        {
            // Slot i sits at (i - 14) * xoffset, so slot 1 is at -13 offsets and slot 13 at -1.
            allPaiPos[index] = (index - cnPaiNum) * xoffset;
            if (index == 0)
            {
                // Slot 0 is placed on the other side at +0.5 offsets, leaving a 1.5-offset gap
                // that sets the drawn tile apart from the sorted hand.
                allPaiPos[index] = 0.5f * xoffset;
            }
        }
    }

    #endregion

    #region Common
    public void Init()
    {
        // Puts every tile of every seat back to its home position and hides it; list order and
        // tile values are left as they are.
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < cnPaiNum; j++)
            {
                AllPai[i][j].SetLocalPos(allPaiPos[j]);
                AllPai[i][j].Visible = false;
            }
    }
    /// <summary>
    /// 出牌
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="val"></param>
    public void Chupai(byte playerIndex, byte val)
    {
        // Seat 0 knows its values and hides the first visible tile that matches. For other seats a
        // seat with HaveHupai set loses its slot 0 draw and is re-sorted with animation, while any
        // other seat loses a tile chosen by FindRndPaiHide.
        if (playerIndex == 0)
        {
            for (int i = 0; i < AllPai[playerIndex].Count; i++)
                if (AllPai[playerIndex][i].PaiVal == val && AllPai[playerIndex][i].Visible)
                {
                    AllPai[playerIndex][i].Visible = false;
                    PaiArr.ReColor();
                    break;
                }
            // The animated sort for seat 0 may also move the last tile into the draw slot; see
            // SortHandsPai.
            if (GameRun.Self.currDeskData.HaveHupai[playerIndex])
                SortHandsPai(playerIndex, true);
        }
        else
        {
            if (GameRun.Self.currDeskData.HaveHupai[playerIndex])
            {
                AllPai[playerIndex][0].Visible = false;
                SortHandsPai(playerIndex, true);
            }
            else
                FindRndPaiHide(playerIndex, 1);
        }
    }

    public Majiang GetMyHandRandomPai()
    {
        // Not random: it returns the first visible tile in the suit DingQueArr[0], otherwise slot
        // 0 if visible, otherwise slot 13.
        var ding_que = GameRun.Self.currDeskData.DingQueArr[0];
        foreach (var cp in AllPai[0])
        {
            if (cp.Visible && cp.Huase == ding_que)
                return cp;
        }
        if (AllPai[0][0].Visible)
            return AllPai[0][0];
        return AllPai[0][13];
    }

    /// <summary>
    /// 起牌
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="val"></param>
    public void Qipai(byte playerIndex, PaiOper oper, byte val)
    {
        // Seat 0 writes the value into slot 0, which an earlier non-animated sort has left as the
        // free draw slot. Replacement draws after a gang, PIZI, LAIZIG or BUHUA get the larger
        // stand animation. The laizi marker is then refreshed for the new value.
        if (playerIndex == 0)
        {
            //赋值
            AllPai[playerIndex][0].PaiVal = val;
            AllPai[playerIndex][0].To2D = true;
            //动画
            if (oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_BGANG || oper == PaiOper.OPER_AGANG || oper == PaiOper.OPER_PIZI || oper == PaiOper.OPER_LAIZIG|| oper == PaiOper.OPER_BUHUA)
                AllPai[playerIndex][0].PlayAni(MjAni.mjStandBigAni, true);
            AllPai[playerIndex][0].SetLaizi(LaiziArr, GangArr);
        }
        else
        {
            // If the last draw is still showing, a non-animated sort first pushes a hidden tile
            // into slot 0, because BubbleSort moves hidden tiles to the front, and that tile is
            // then shown as the new draw.
            if (AllPai[playerIndex][0].Visible)
            {
                SortHandsPai(playerIndex, false);
                AllPai[playerIndex][0].Visible = true;
            }
            else
                AllPai[playerIndex][0].Visible = true;
        }
    }
    /// <summary>
    /// 服务器下发手牌
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="paiArr"></param>
    public void SetPlayerHandsPai(byte playerIndex, List<byte> paiArr)
    {
        //自适应出牌数量，如果手牌出满14，则从头开始
        int iCount = paiArr.Count;
        // Values start at slot 1 so slot 0 stays free for a draw: 13 values fill slots 1 to 13,
        // while exactly 14 fill slots 0 to 13. Only values change; visibility does not.
        int tmpIdx = 1;
        if (iCount == cnPaiNum)
            tmpIdx = 0;
        foreach (var val in paiArr)
            AllPai[playerIndex][tmpIdx++].PaiVal = val;
    }
    /// <summary>
    /// 下发剩余牌墙数据
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="pai"></param>
    public void SetPlayerLeftPai(byte playerIndex, List<byte> pai, byte lastpai)
    {
        // Seat 0 is skipped. Values are handed out in slot order to visible tiles only, so pai
        // needs at least one entry per visible slot, plus one more when it also contains lastpai.
        int count_idx = 0;
        bool t_lastpai = false;
        //自己的抓不用服务器下发数据，服务器下发滴为抓牌后。
        if (playerIndex != 0)
        {
            if (AllPai[playerIndex][0].Visible)
            {
                AllPai[playerIndex][0].PaiVal = lastpai;

                // When a draw is showing, slot 0 takes lastpai, and the first time the read
                // position meets lastpai in pai it is skipped once. For example, pai {3,7,7,9}
                // with lastpai 7 gives slot 1 the 3, skips the first 7, then gives the next slots
                // 7 and 9.
                for (int i = 1; i < cnPaiNum; i++)
                    if (AllPai[playerIndex][i].Visible)
                    {
                        //摸牌可能在中间，如果牌墙中摸牌和摸牌牌相同，则跳过
                        if (!t_lastpai)
                            if (pai[count_idx] == lastpai)
                            {
                                count_idx++;
                                t_lastpai = true;
                            }
                        AllPai[playerIndex][i].PaiVal = pai[count_idx++];
                    }
            }
            else
            {
                foreach (var cp in AllPai[playerIndex])
                    if (cp.Visible)
                        cp.PaiVal = pai[count_idx++];
            }
        }
    }

    /// <summary>
    /// 发牌动画，播放牌的数量
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="index"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public void Fapai(byte playerIndex, int index, byte num)
    {
        // Does nothing, not even play the sound, when index + num would pass slot 13. Seat 0 tiles
        // are switched to 2D, while other seats are simply made visible. The deal sound plays once
        // per call, not once per tile.
        if (index + num <= cnPaiNum)
        {
            for (int i = 0; i < num; i++)
            {
                if (playerIndex == 0)
                {
                    AllPai[playerIndex][index + i].To2D = true;
                    AllPai[playerIndex][index + i].PlayAni(MjAni.mjStandAni, true);
                }
                else
                {
                    AllPai[playerIndex][index + i].Visible = true;
                    AllPai[playerIndex][index + i].PlayAni(MjAni.mjStandAni1, true);
                }
            }
            SoundHelper.Self.PlaySound("qipai");
        }
    }

    /// <summary>
    /// 获取所有显示牌
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <returns></returns>
    private List<byte> GetHandsPaiIndex(byte playerIndex)
    {
        // Returns slot indices, not values, in current list order; callers use the count as the
        // hand size.
        List<byte> tmpArr = new List<byte>();
        for (int i = 0; i < AllPai[playerIndex].Count; i++)
            if (AllPai[playerIndex][i].Visible)
                tmpArr.Add((byte)i);
        return tmpArr;
    }
    //没有听牌随机减牌
    void FindRndPaiHide(byte playerIndex, byte num)
    {
        // Without HaveHupai, hides num tiles that sit next to each other in the visible-index
        // list, starting at a random entry. With 13 visible and num 2, the start is 0 to 10, so
        // the last visible tile is never picked. Nothing happens when num is not smaller than the
        // visible count.
        if (!GameRun.Self.currDeskData.HaveHupai[playerIndex])
        {
            List<byte> tmpIndexArr = GetHandsPaiIndex(playerIndex);
            if (tmpIndexArr.Count > num)
            {
                int rndIndex = Random.Range(0, 100) % (tmpIndexArr.Count - num);
                for (int i = 0; i < num; i++)
                    AllPai[playerIndex][tmpIndexArr[rndIndex + i]].Visible = false;
            }
        }
        else
        {
            // With HaveHupai, only counts of 1 or 4 are handled, and the first visible tiles from
            // the front are hidden; any other count hides nothing.
            if (num == 4 || num == 1)
            {
                int countHide = num;
                for (int i = 0; i < AllPai[playerIndex].Count; i++)
                {
                    if (AllPai[playerIndex][i].Visible)
                    {
                        AllPai[playerIndex][i].Visible = false;
                        countHide--;
                    }
                    if (countHide == 0)
                        break;
                }
            }
        }
    }

    #region SomeAction1
    /// <summary>
    /// 添加癞子标记
    /// </summary>
    /// <param name="playerindex"></param>
    public void SetLaiziFlg(byte playerindex)
    {
        // Works for any seat and marks only visible tiles, using the current LaiziArr and GangArr.
        foreach (var cp in AllPai[playerindex])
        {
            if (cp.Visible)
                cp.SetLaizi(LaiziArr, GangArr);
        }
    }
    /// <summary>
    /// 获取玩家牌数据
    /// </summary>
    /// <param name="playerindex"></param>
    /// <returns></returns>
    public List<byte> GetPlayerPai(byte playerindex)
    {
        // Always 14 entries in slot order, with 0 for every hidden slot.
        List<byte> tmpArr = new List<byte>();
        foreach (var cp in AllPai[playerindex])
        {
            if (cp.Visible)
                tmpArr.Add(cp.PaiVal);
            else
                tmpArr.Add(0);
        }
        // When there is no draw in slot 0, entry 0 takes the value of the current discard, so
        // PaiArr.CurrDachuPai must be set at that point.
        if (!AllPai[playerindex][0].Visible)
            tmpArr[0] = PaiArr.CurrDachuPai.PaiVal;
        return tmpArr;
    }
    /// <summary>
    /// 隐藏牌
    /// </summary>
    /// <param name="val"></param>
    /// <param name="oper"></param>
    public void HideOperPai(byte playerIndex, PaiOper oper, byte val)
    {
        // val is the lowest value of a run for all three chi kinds, so seat 0 hides the two tiles
        // other than the claimed one: val+1 and val+2 for CHI_L, val and val+2 for CHI_M, val and
        // val+1 for CHI_R. PENG, MGANG and AGANG hide 2, 3 and 4 copies, and the single-tile kinds
        // hide 1. Other seats lose the same counts through FindRndPaiHide. Unknown operations
        // change nothing.
        switch (oper)
        {
            case PaiOper.OPER_CHI_L:
                if (playerIndex == 0)
                {
                    FindAndHide((byte)(val + 1), playerIndex);
                    FindAndHide((byte)(val + 2), playerIndex);
                }
                else
                    FindRndPaiHide(playerIndex, 2);
                break;
            case PaiOper.OPER_CHI_M:
                if (playerIndex == 0)
                {
                    FindAndHide(val, playerIndex);
                    FindAndHide((byte)(val + 2), playerIndex);
                }
                else
                    FindRndPaiHide(playerIndex, 2);
                break;
            case PaiOper.OPER_CHI_R:
                if (playerIndex == 0)
                {
                    FindAndHide(val, playerIndex);
                    FindAndHide((byte)(val + 1), playerIndex);
                }
                else
                    FindRndPaiHide(playerIndex, 2);
                break;
            case PaiOper.OPER_PENG:
                if (playerIndex == 0)
                {
                    FindAndHide(val, playerIndex);
                    FindAndHide(val, playerIndex);
                }
                else
                    FindRndPaiHide(playerIndex, 2);
                break;
            case PaiOper.OPER_MGANG:
                if (playerIndex == 0)
                {
                    FindAndHide(val, playerIndex);
                    FindAndHide(val, playerIndex);
                    FindAndHide(val, playerIndex);
                }
                else
                    FindRndPaiHide(playerIndex, 3);
                break;
            case PaiOper.OPER_AGANG:
                if (playerIndex == 0)
                {
                    FindAndHide(val, playerIndex);
                    FindAndHide(val, playerIndex);
                    FindAndHide(val, playerIndex);
                    FindAndHide(val, playerIndex);
                }
                else
                    FindRndPaiHide(playerIndex, 4);
                break;
            case PaiOper.OPER_BGANG:
                if (playerIndex == 0)
                    FindAndHide(val, playerIndex);
                else
                    FindRndPaiHide(playerIndex, 1);
                break;
            case PaiOper.OPER_PIZI:
                if (playerIndex == 0)
                    FindAndHide(val, playerIndex);
                else
                    FindRndPaiHide(playerIndex, 1);
                break;
            case PaiOper.OPER_LAIZIG:
                if (playerIndex == 0)
                    FindAndHide(val, playerIndex);
                else
                    FindRndPaiHide(playerIndex, 1);
                break;
            case PaiOper.OPER_BUHUA:
                if (playerIndex == 0)
                    FindAndHide(val, playerIndex);
                else
                    FindRndPaiHide(playerIndex, 1);
                break;
            default: break;
        }
    }
    /// <summary>
    /// Returns the first visible match in current list order, or null.
    /// </summary>
    public Majiang FindPai(byte pai, byte playerIndex)
    {
        foreach (var item in AllPai[playerIndex])
            if (item.PaiVal == pai && item.Visible)
                return item;
        return null;
    }
    public void FindAndHide(byte pai, byte playerIndex)
    {
        // A missing value is skipped silently, so fewer tiles than asked can be hidden.
        Majiang pa = FindPai(pai, playerIndex);
        if (pa != null)
            pa.Visible = false;
    }

    // 激活操作的牌 （吃碰杠牌）
    public void ActiveOperPai(byte val, PaiOper oper)
    {
        // Seat 0 only; it highlights the same hand tiles that HideOperPai would hide, with val
        // meaning the run's lowest value. BUHUA is not handled here and falls to the default.
        switch (oper)
        {
            case PaiOper.OPER_CHI_L:
                FindpaiChangecol((byte)(val + 1));
                FindpaiChangecol((byte)(val + 2));
                break;
            case PaiOper.OPER_CHI_M:
                FindpaiChangecol(val);
                FindpaiChangecol((byte)(val + 2));
                break;
            case PaiOper.OPER_CHI_R:
                FindpaiChangecol(val);
                FindpaiChangecol((byte)(val + 1));
                break;
            case PaiOper.OPER_PENG:
                FindpaiChangecol(val, 2);
                break;
            case PaiOper.OPER_MGANG:
                FindpaiChangecol(val, 3);
                break;
            case PaiOper.OPER_AGANG:
                FindpaiChangecol(val, 4);
                break;
            case PaiOper.OPER_BGANG:
            case PaiOper.OPER_PIZI:
            case PaiOper.OPER_LAIZIG:
                FindpaiChangecol(val);
                break;
            default: break;
        }
    }
    public void LockOperPai(PlayerOper oper)
    {
        foreach (var cp in AllPai[0])
        {
            // Greys out every visible seat 0 tile whose value is not a key of tingPaiDic; it never
            // restores the others, which is left to a later recolour.
            if (cp.Visible && !oper.tingPaiDic.ContainsKey(cp.PaiVal))
                ChangeColor(cp, MjColor.unclick);
        }
    }
    void FindpaiChangecol(byte val)
    {
        Majiang pa = FindPai(val, 0);
        if (pa != null)
            ChangeColor(pa, MjColor.active);
    }
    void FindpaiChangecol(byte val, byte count)
    {
        // Highlights at most count visible matches in list order; the loop still runs to the end
        // but stops changing colour once count is reached.
        int countTmp = 0;
        foreach (var item in AllPai[0])
            if (countTmp < count && item.PaiVal == val && item.Visible)
            {
                ChangeColor(item, MjColor.active);
                countTmp++;
            }
    }


    /// <summary>
    /// 理牌
    /// </summary>
    /// <param name="playerIndex"></param>
    public void SortHandsPai(byte playerIndex, bool needAni)
    {
        // Three paths: animated for other seats runs the Sort coroutine; non-animated for any seat
        // sorts and moves every slot home at once; animated for seat 0 also moves a tile into the
        // draw slot.
        if (needAni && playerIndex != 0)
            StartCoroutine(Sort(playerIndex));
        else
        {
            if (!needAni)
            {
                BubbleSort(playerIndex);
                for (int index = 0; index < cnPaiNum; index++)
                    AllPai[playerIndex][index].MoveTo(allPaiPos[index], -1);
            }
            else if (needAni && playerIndex == 0)
            {
                BubbleSort(playerIndex);
                // When the hand holds 3n+2 tiles and no exchange is running, the last slot is
                // rotated to the front. Inserting it at 0 briefly leaves the same object at 0 and
                // 14, and removing the last entry drops the copy, so the list keeps 14 entries.
                if (GetHandsPaiIndex(playerIndex).Count % 3 == 2
                    && !GameRun.Self.ishuanpai)
                {//把最后一张放到第一张
                    var tmp_cp = AllPai[playerIndex][13];
                    AllPai[playerIndex].Insert(0, tmp_cp);
                    AllPai[playerIndex].RemoveAt(AllPai[playerIndex].Count - 1);
                }
                for (int index = 0; index < cnPaiNum; index++)
                    AllPai[playerIndex][index].MoveTo(allPaiPos[index], -1);
            }
        }
        
    }

    /// <summary>
    /// 理牌动画
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <returns></returns>
    IEnumerator Sort(byte playerIndex)
    {
        // Runs only for other seats. With a draw in slot 0, it picks a random target inside the
        // visible block: with 10 visible the target is 4 to 13.
        if (AllPai[playerIndex][0].Visible)
        {
            var tmp_cp = AllPai[playerIndex][0];
            var tmp_li = GetHandsPaiIndex(playerIndex);
            int tmpidx = (cnPaiNum - tmp_li.Count) + Random.Range(0, 100) % tmp_li.Count;
            AllPai[playerIndex].Insert(tmpidx, tmp_cp);
            // Removing index 0 after the insert takes out the draw's old entry. The one exception
            // is a target of 0, reachable only with 14 visible, where the insert and the removal
            // cancel each other.
            AllPai[playerIndex].RemoveAt(0);

            BubbleSort(playerIndex);
            tmp_cp.PlayAni(MjAni.mjMoveBeg, false);
            yield return new WaitForSeconds(0.1f);
            // The steps are timed 0.1 s lift, 0.3 s slide to the chosen slot, then 0.1 s for every
            // tile to settle at its sorted index.
            tmp_cp.MoveTo(allPaiPos[tmpidx], 0.3f);
            yield return new WaitForSeconds(0.3f);
            for (int index = 0; index < cnPaiNum; index++)
                AllPai[playerIndex][index].MoveTo(allPaiPos[index], 0.1f);
            yield return new WaitForSeconds(0.1f);
            tmp_cp.PlayAni(MjAni.mjMoveEnd, true);
            yield break;
        }
        else
        {
            BubbleSort(playerIndex);
            for (int index = 0; index < cnPaiNum; index++)
                AllPai[playerIndex][index].MoveTo(allPaiPos[index], 0.3f);
            yield break;
        }
    }
    /// <summary>
    /// 理牌
    /// </summary>
    /// <param name="playerIndex"></param>
    void BubbleSort(byte playerIndex)
    {
        // A bubble pass from the end toward the front. Hidden tiles end first, then visible tiles
        // by descending suit number with the DingQueArr[0] suit counted as 0 and so placed last,
        // and ascending value within a suit. With DingQueArr[0] = 3, suits run 4, 2, then 3. The
        // seat 0 suit from DingQueArr is used for every seat.
        int len = AllPai[playerIndex].Count - 1;
        if (len > 0)
            for (var i = 0; i < len; i++)
            {
                for (var j = len; j > i; j--)
                {
                    // Only a visible tile ahead of a hidden one is swapped, which moves hidden
                    // tiles toward slot 0.
                    if (AllPai[playerIndex][j].Visible != AllPai[playerIndex][j - 1].Visible)
                    {
                        if (AllPai[playerIndex][j - 1].Visible)
                        {
                            var tmp = AllPai[playerIndex][j];
                            AllPai[playerIndex][j] = AllPai[playerIndex][j - 1];
                            AllPai[playerIndex][j - 1] = tmp;
                        }

                    }
                    else
                    {
                        if (AllPai[playerIndex][j].Huase == AllPai[playerIndex][j - 1].Huase)
                        {
                            if (AllPai[playerIndex][j].PaiVal < AllPai[playerIndex][j - 1].PaiVal)
                            {
                                var tmp = AllPai[playerIndex][j];
                                AllPai[playerIndex][j] = AllPai[playerIndex][j - 1];
                                AllPai[playerIndex][j - 1] = tmp;
                            }
                        }
                        else if (cmpHuase(AllPai[playerIndex][j].Huase, AllPai[playerIndex][j - 1].Huase))
                        {
                            var tmp = AllPai[playerIndex][j];
                            AllPai[playerIndex][j] = AllPai[playerIndex][j - 1];
                            AllPai[playerIndex][j - 1] = tmp;
                        }
                    }
                }
            }
    }
    /// <summary>
    /// True when h1 belongs before h2, that is when it has the larger suit number after the
    /// DingQueArr[0] suit has been mapped to 0.
    /// </summary>
    bool cmpHuase(byte h1, byte h2)
    {
        var tmpDingQue = GameRun.Self.currDeskData.DingQueArr[0];
        if (h1 == tmpDingQue)
            h1 = 0;
        if (h2 == tmpDingQue)
            h2 = 0;
        return h1 > h2;
    }

    /// <summary>
    /// 胡牌动画
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="pai"></param>
    public void PlayerHuAni(byte playerIndex, byte pai)
    {
        // A pai below 4 is treated as the site id of the discarder, and the effect shows at that
        // player's discard point; 4 shows the self-draw effect on the winner's slot 0; larger
        // values do nothing.
        if (pai < 4)
        {//放炮
            SoundHelper.Self.PlaySound("effDianpao");
            var fanggpaoIdx = Desk.GetPlayerIndexBySiteId(pai);
            var tmpPoint = GameRun.Self.playerDachupai.DachuPoint[fanggpaoIdx];
            EffectHelper.Self.ShowEffect( EffectNameIndex.Fangpao,tmpPoint,0.5f);
        }
        else if (pai == 4)
        {//自摸
            SoundHelper.Self.PlaySound("effHu");
            EffectHelper.Self.ShowEffect(EffectNameIndex.Zimo, AllPai[playerIndex][0].transform, 0.5f);
        }
    }
    /// <summary>
    /// 转换3Dmodel
    /// </summary>
    private void To3D()
    {
        foreach (var cp in AllPai[0])
            if (cp.Visible)
                cp.To3D = true;
    }
    #endregion

    /// <summary>明牌局 显示玩家手牌 </summary>
    public void SetLeftPai(List<byte>[] PlayerHandpai)
    {
        //除了起始牌 其他的剩下的手牌
        for (byte p = 1; p < 4; p++)
        {
            // Seats 1 to 3 only. Values go to visible slots 1 to 13 in order until that seat's
            // list runs out, and slot 0 and PlayerHandpai[0] are never used.
            int icout = 0;
            for (int n = 1; n < cnPaiNum; n++)
            {
                if (AllPai[p][n].Visible && icout < PlayerHandpai[p].Count)
                {
                    AllPai[p][n].PaiVal = PlayerHandpai[p][icout++];
                }
            }
        }
    }
    //啸叫后摆牌动画
    public void playhuPupaiAni(byte playerIndex)
    {
        if (playerIndex != 0)
        {
            // Slot 0 is left out, so a showing draw does not take part in this animation.
            for (byte cp = 1; cp < cnPaiNum; cp++)
            {
                if (AllPai[playerIndex][cp].Visible)
                {
                    AllPai[playerIndex][cp].PlayAni(MjAni.mjPupai, true);
                }
            }
        }
    }
    public void PlayDaoPaiAnim()
    {
        // Every visible tile of every seat plays the animation, and the sound follows 0.1 s later
        // through PlaydaopaiSound.
        for (byte pid = 0; pid < 4; pid++)
        {
            for (int cp = 0; cp < cnPaiNum; cp++)
            {
                if (AllPai[pid][cp].Visible)
                    AllPai[pid][cp].PlayAni(MjAni.mjDaopai, true);
            }
        }
        StartCoroutine(PlaydaopaiSound());
    }

    IEnumerator PlaydaopaiSound()
    {
        yield return new WaitForSeconds(0.1f);
        SoundHelper.Self.PlaySound("daopai");
    }

    public void ReConncet(byte[] hands, List<byte> mypai_0, byte lastpai, byte waitfor)
    {
        // Only turns tiles on, so the other seats must already be hidden, for example by Init,
        // before the first hands[p] slots are shown and sorted.
        for (byte p = 1; p < 4; p++)
        {
            for (byte h = 0; h < hands[p]; h++)
                AllPai[p][h].Visible = true;
            SortHandsPai(p, false);
        }
        bool haslastpai = false;
        // Removes the drawn tile from the caller's list so that it returns to slot 0 instead of
        // being sorted into the hand.
        if (lastpai != 0 && waitfor == 1 && mypai_0.Contains(lastpai))
        {//阻止 明明听了摸牌胡不出来
            haslastpai = true;
            mypai_0.Remove(lastpai);
        }

        // Values are written from slot 13 down, so 13 values fill slots 13 to 1, and the sort that
        // follows moves the hidden slots to the front.
        int h_idx = 13;
        for (int i = 0; i < mypai_0.Count; i++)
        {
            AllPai[0][h_idx].PaiVal = mypai_0[i];
            AllPai[0][h_idx].To2D = true;
            h_idx--;
        }
        SortHandsPai(0, false);
        if (haslastpai)
        {
            // After that sort slot 0 is the free draw slot, and it is filled the same way Qipai
            // fills it.
            AllPai[0][0].PaiVal = lastpai;
            AllPai[0][0].To2D = true;
        }
        // Clicks on seat 0 tiles are switched off when seat 0 already has HaveHupai and switched
        // on otherwise.
        if (GameRun.Self.currDeskData.HaveHupai[0])
            ReConncetEnable(false);
        else
            ReConncetEnable(true);
        for (byte r = 1; r < 4; r++)
        {//听了牌 别人摆吓人玩
            if (GameRun.Self.currDeskData.HaveHupai[r])
                playhuPupaiAni(r);
        }
    }
    void ReConncetEnable(bool isReConncet)
    {
        foreach (var cp in AllPai[0])
            cp.EventsEnable = isReConncet;
    }

    private void ShowOperAnim(byte playerindex, float time)
    {
        if (PaiArr.CurrDachuPai != null && !AllPai[playerindex][0].Visible)
        {
            Transform st_beg = AllPai[playerindex][0].transform;
            Transform st_end = PaiArr.CurrDachuPai.transform;
            AllPai[playerindex][0].MoveTo(st_end, st_beg, time);
        }
    }


    //开始换牌  点击换牌  自己找出3张一样花色的牌
    public int[] AutoHuanpai()
    {
        // Returns the values unchanged, and hides nothing, when any entry is 0. That case happens
        // when no suit has 3 visible tiles, since the array then stays all zero.
        int[] c_val = new int[3];
        c_val = FindHuanpaival();
        for (int i = 0; i < c_val.Length; i++)
        {//如果没有找到3张相同花色的牌 就直接返回
            if (c_val[i] == 0)
                return c_val;
        }
        uiMainOper.Self.Huanpaival.Clear();
        //找到了3张相同花色的牌 将这些牌存起来
        for (int hp = 0; hp < 3; hp++)
        {
            uiMainOper.Self.Huanpaival.Add((byte)c_val[hp]);
        }
        for (int i = 0; i < c_val.Length; i++)
        {
            // Each call hides a separate copy even for repeated values, because a hidden tile no
            // longer matches FindPai.
            FindAndHide((byte)c_val[i], 0);
        }
        return c_val;
    }
    //自动找花色
    public int[] FindHuanpaival()
    {
        // Takes the first suit in the order 2, 3, 4 that has at least 3 visible tiles, and returns
        // the first three values collected for it in slot order.
        int[] val = new int[3];
        int[,] count_val = new int[3, 15];
        count_val = CheckHuase(0);
        for (int i = 0; i < 3; i++)
        {
            if (count_val[i, 0] >= 3)
            {
                val[0] = count_val[i, 1];
                val[1] = count_val[i, 2];
                val[2] = count_val[i, 3];
                break;
            }
        }
        return val;
    }
    //检查花色
    public int[,] CheckHuase(byte playerIndex)
    {
        // Rows 0, 1 and 2 stand for suits 2, 3 and 4. Column 0 holds the count and columns 1 and
        // up hold the values in list order; 14 tiles at most fit the 15 columns.
        int[,] CountPai = new int[3, 15];
        int[] CountMax = new int[3];
        //总数量设置为0  最大数设置为1
        for (int r = 0; r < 3; r++)
        {
            for (int c = 0; c < cnPaiNum; c++)
            {
                CountPai[r, c] = 0;
            }
            CountMax[r] = 1;
        }
        //循环检查牌的花色 并且加到对应数组中去
        foreach (var item in AllPai[playerIndex])
        {
            if (item.Huase == 2 && item.Visible)
            {
                CountPai[0, 0]++;
                CountPai[0, CountMax[0]] = item.PaiVal;
                CountMax[0]++;
            }
            else if (item.Huase == 3 && item.Visible)
            {
                CountPai[1, 0]++;
                CountPai[1, CountMax[1]] = item.PaiVal;
                CountMax[1]++;
            }
            else if (item.Huase == 4 && item.Visible)
            {
                CountPai[2, 0]++;
                CountPai[2, CountMax[2]] = item.PaiVal;
                CountMax[2]++;
            }
        }
        return CountPai;
    }
    //显示对家、下家、上家换牌
    public void ShowHuanpai(byte playerIndex, byte Hpai1, byte Hpai2, byte Hpai3)
    {
        // Reuses up to three hidden tiles to show the incoming exchange tiles in a row from x -3.9
        // in steps of 0.3, so the third sits at -3.3. These spots are apart from allPaiPos until
        // the next sort moves the tiles back into the row.
        int countshow = 0;
        //首先检查 是否为自己打开面板，因为位置唯一。
        if (playerIndex == 0)
        {
            List<byte> tempai = new List<byte>();
            tempai.Add(Hpai1);
            tempai.Add(Hpai2);
            tempai.Add(Hpai3);
            foreach (var item in AllPai[playerIndex])
            {
                if (!item.Visible && countshow < 3)
                {
                    // Seat 0 tiles drop from y 1.5 and take the received values.
                    Vector3 tempos = new Vector3(-3.9f + countshow * 0.3f, 0.0f, 0.0f);
                    Vector3 orgpos = new Vector3(-3.9f + countshow * 0.3f, 1.5f, 0.0f);
                    item.gameObject.transform.localPosition = orgpos;
                    item.Visible = true;
                    item.PaiVal = tempai[countshow];
                    item.To2D = true;
                    item.MoveTo(tempos, 0.2f);
                    countshow++;
                }
            }
        }
        else
        {
            foreach (var item in AllPai[playerIndex])
            {
                if (!item.Visible)
                {
                    item.Visible = true;
                    // Other seats get no values; their tiles only slide in from z -0.3, and the
                    // loop stops after three.
                    Vector3 tempos = new Vector3(-3.9f + countshow * 0.3f, 0.0f, 0.0f);
                    Vector3 orgpos = new Vector3(-3.9f + countshow * 0.3f, 0.0f, -0.3f);
                    item.gameObject.transform.localPosition = orgpos;
                    item.MoveTo(tempos, 0.2f);
                    countshow++;
                    if (countshow >= 3)
                    {
                        break;
                    }
                }
            }
        }
    }
    public void HuanpaiHide(byte playerindex)
    {
        // Hides three tiles through FindRndPaiHide, then runs the animated sort.
        FindRndPaiHide(playerindex, 3);
        SortHandsPai(playerindex, true);
    }
    public void HuanpaiRechoose()
    {
        // Clears selection on visible seat 0 tiles only while an exchange is running.
        if (GameRun.Self.ishuanpai)
        {
            for (int index = 0; index < cnPaiNum; index++)
            {
                if (AllPai[0][index].Visible && AllPai[0][index].ISelected)
                {
                    AllPai[0][index].ISelected = false;
                }
            }
        }
    }
    public bool CheckHandscount(byte val)
    {
        int count = 0;
        // Groups by tens: 25 checks values 20 to 29, and 40 is folded into group 3 alongside 30 to
        // 39. The method returns true once three visible tiles of the group are found.
        int huaseval = val / 10;
        if (val == 40)
        {
            huaseval = 3;
        }
        foreach (var item in AllPai[0])
        {
            if (!item.Visible)
                continue;
            if (item.PaiVal == 40 && huaseval == 3)
            {
                count++;
                if (count >= 3)
                    return true;
            }
            else if (item.PaiVal / 10 == huaseval)
            {
                count++;
                if (count >= 3)
                    return true;
            }
        }
        return false;
    }
    public Majiang GetZeroPai(byte playerIndex, byte pai)
    {
        if (playerIndex < 4 && playerIndex >= 0)
        {
            foreach (var cp in AllPai[playerIndex])
            {
                if (cp.PaiVal == pai && cp.Visible == true)
                    return cp;
            }
        }
        // When no visible tile matches, it falls back to the seat's slot 0.
        return AllPai[playerIndex][0];
    }
    #endregion
}
