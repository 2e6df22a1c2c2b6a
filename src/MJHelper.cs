/*
 * The table's rules for the own seat: four players, three suits (the tens of the value: 21-29,
 * 31-39, 41-49; 40 counted with the 30s), a declared missing suit, play on after a win. It keeps
 * the own hand and the tiles seen on the table, and after each draw, discard or meld answers what
 * the own player may do (CurrOper). A hand wins with four sets and a pair or with seven pairs, and
 * no missing-suit tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class MJHelper
{
    /// <summary>
    /// Tile values index the count arrays directly, so every value must be below 50; the suits use
    /// 21 to 49.
    /// </summary>
    const int cnPaiMax = 50;
    /// <summary>
    /// 当前可以执行的操作
    /// </summary>
    public List<PlayerOper> CurrOper = new List<PlayerOper>();
    /// <summary>
    /// 定缺的花色（2、3、4），0 未定
    /// </summary>
    public byte QueHuase;
    /// <summary>
    /// 出牌后听的牌
    /// </summary>
    public List<byte> TingArr = new List<byte>();
    /// <summary>
    /// 服务器询问抢杠胡，选胡回 4_22
    /// </summary>
    public bool AskHu;

    /// <summary>
    /// Counts per value. The Check methods change entries only for a moment and restore them before
    /// returning, so the counts are the same after each call.
    /// </summary>
    int[] handArr = new int[cnPaiMax];              //自己手牌，每个值的张数
    /// <summary>
    /// Counts seen face up on the table from every seat, read by GetDeskNoShow; Init clears it,
    /// ReConncet does not.
    /// </summary>
    int[] showArr = new int[cnPaiMax];              //桌面上亮出的牌（打出的和碰杠的）
    /// <summary>
    /// The own melds; a bu gang turns the matching peng entry into OPER_BGANG in place.
    /// </summary>
    List<PlayerOper> myOper = new List<PlayerOper>();//自己的碰杠

    /// <summary>
    /// Resets all per-hand state, including the declared suit to 0, so no value from 21 to 49
    /// counts as missing.
    /// </summary>
    public void Init()
    {
        System.Array.Clear(handArr, 0, cnPaiMax);
        System.Array.Clear(showArr, 0, cnPaiMax);
        myOper.Clear();
        CurrOper.Clear();
        TingArr.Clear();
        QueHuase = 0;
        AskHu = false;
    }

    #region 记牌
    /// <summary>
    /// 发的手牌
    /// </summary>
    public void AddPai(List<byte> paiArr)
    {
        foreach (byte pai in paiArr)
            handArr[pai]++;
    }
    /// <summary>
    /// 摸的牌，换来的牌
    /// </summary>
    public void AddPai(PaiOper oper, byte pai)
    {
        // The operation is not used; every drawn or swapped-in tile adds one to the hand count.
        handArr[pai]++;
    }
    /// <summary>
    /// 任何一家的操作：自己打出和碰杠的牌离开手牌，打出和碰杠的牌都算亮出
    /// </summary>
    public void Oper(byte playerIndex, PaiOper oper, byte pai, byte hold)
    {
        // The number of tiles the operation puts on the table: e.g. a peng on a discard shows 2
        // from the hand and a ming gang 3, while OPER_HU and other operations give 0.
        int num = ShowNum(oper);
        if (playerIndex == 0)
        {
            // For the own seat the same count leaves the hand, so a peng of 25 while holding two
            // 25s drops handArr[25] from 2 to 0.
            handArr[pai] -= num;
            AddMyOper(oper, pai);
        }
        else if (oper == PaiOper.OPER_AGANG || (oper == PaiOper.OPER_HU && hold == 4))
        {
            num = 1;//暗杠只亮一张，自摸亮出胡的牌
        }
        // e.g. another seat's concealed kong of 33 adds 1 here, while the own seat's adds 4.
        showArr[pai] += num;
    }
    /// <summary>
    /// 断线重连时的操作记录，手牌由 ReConncet 给出
    /// </summary>
    public void Re_Oper(byte playerIndex, PaiOper oper, byte pai, byte hold)
    {
        int num = ShowNum(oper);
        // The hand is not touched here. Any win, from any seat, shows one tile, and only other
        // seats' concealed kongs are cut to one.
        if ((playerIndex != 0 && oper == PaiOper.OPER_AGANG) || oper == PaiOper.OPER_HU)
            num = 1;
        showArr[pai] += num;
    }
    /// <summary>
    /// 断线重连：自己的手牌和碰杠
    /// </summary>
    public void ReConncet(List<byte> a, List<byte> b, List<byte> mypai, List<byte> cpgPai, List<PaiOper> cpgOper)
    {
        // Only the hand and the melds are rebuilt; the table counts are left for the Re_Oper
        // calls.
        System.Array.Clear(handArr, 0, cnPaiMax);
        myOper.Clear();
        AddPai(mypai);
        for (int i = 0; i < cpgOper.Count; i++)
            AddMyOper(cpgOper[i], cpgPai[i]);
    }
    /// <summary>
    /// 操作亮出的张数
    /// </summary>
    static int ShowNum(PaiOper oper)
    {
        switch (oper)
        {
            case PaiOper.OPER_CHUPAI:
            case PaiOper.OPER_BGANG:
                return 1;
            case PaiOper.OPER_PENG:
                return 2;
            case PaiOper.OPER_MGANG:
                return 3;
            case PaiOper.OPER_AGANG:
                return 4;
        }
        // A win, a listen and any other operation show nothing.
        return 0;
    }
    void AddMyOper(PaiOper oper, byte pai)
    {
        if (oper == PaiOper.OPER_PENG || oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_AGANG)
        {
            myOper.Add(new PlayerOper(0, oper, pai));
        }
        else if (oper == PaiOper.OPER_BGANG)
        {
            // When no peng entry matches, the bu gang leaves the melds unchanged.
            foreach (PlayerOper p in myOper)
                if (p.Oper == PaiOper.OPER_PENG && p.Pai == pai)
                {
                    p.Oper = oper;
                    break;
                }
        }
    }
    /// <summary>
    /// 自己看不到的张数：4 减去手牌、打出和碰杠的
    /// </summary>
    public int GetDeskNoShow(byte val)
    {
        // e.g. holding two 26s with one 26 discarded: 4 - 2 - 1 = 1 still unseen.
        return 4 - handArr[val] - showArr[val];
    }
    #endregion

    #region 检测操作
    /// <summary>
    /// 自己摸牌后：胡、暗杠、补杠、听
    /// </summary>
    public void CheckOperZimo(byte pai, int leftNum)
    {
        CurrOper.Clear();
        AskHu = false;
        if (IsHu(handArr))
            CurrOper.Add(new PlayerOper(0, PaiOper.OPER_HU, pai));
        CheckGangTing(pai, leftNum);
    }
    /// <summary>
    /// 自己碰牌后：暗杠、补杠、听，不能胡
    /// </summary>
    public void CheckOperNoHu(int leftNum)
    {
        CurrOper.Clear();
        AskHu = false;
        CheckGangTing(0, leftNum);
    }
    void CheckGangTing(byte pai, int leftNum)
    {
        // leftNum is the wall count; at 0 no concealed or bu gang is offered, but listening is
        // still checked.
        if (leftNum > 0)//最后一张不能杠
        {
            for (int i = 0; i < cnPaiMax; i++)
                if (handArr[i] == 4 && !IsQue(i))
                    CurrOper.Add(new PlayerOper(0, PaiOper.OPER_AGANG, (byte)i));
            foreach (PlayerOper p in myOper)
                if (p.Oper == PaiOper.OPER_PENG && handArr[p.Pai] > 0)
                    CurrOper.Add(new PlayerOper(0, PaiOper.OPER_BGANG, p.Pai));
        }
        Dictionary<byte, List<byte>> dic = new Dictionary<byte, List<byte>>();
        // For each value in hand, one tile is taken out as the discard and GetTing asks which
        // tiles would then win; e.g. if discarding 29 leaves waits on 23 and 26, dic[29] = {23,
        // 26}.
        for (int i = 0; i < cnPaiMax; i++)
        {
            if (handArr[i] == 0)
                continue;
            handArr[i]--;
            List<byte> ting = GetTing(handArr);
            handArr[i]++;
            if (ting.Count > 0)
                dic[(byte)i] = ting;
        }
        if (dic.Count > 0)
        {
            // A single listen entry carries every discard in tingPaiDic; pai is 0 when this is
            // called from CheckOperNoHu.
            PlayerOper ting = new PlayerOper(0, PaiOper.OPER_TING, pai);
            ting.tingPaiDic = dic;
            CurrOper.Add(ting);
        }
    }
    /// <summary>
    /// 别人打牌：胡、碰、明杠，缺的花色都不能
    /// </summary>
    public void CheckOper(Majiang pai, int leftNum)
    {
        // CheckOperQG clears CurrOper first and may add a win, and peng and gang are added after
        // it. The win check runs even on a missing-suit tile, but IsHu refuses a hand that holds
        // one.
        CheckOperQG(pai);
        byte val = pai.PaiVal;
        if (IsQue(val))
            return;
        if (handArr[val] >= 2)
            CurrOper.Add(new PlayerOper(0, PaiOper.OPER_PENG, val));
        // A ming gang needs three in hand and a tile left in the wall; it is offered along with
        // the peng.
        if (handArr[val] == 3 && leftNum > 0)
            CurrOper.Add(new PlayerOper(0, PaiOper.OPER_MGANG, val));
    }
    /// <summary>
    /// 别人补杠：抢杠胡
    /// </summary>
    public void CheckOperQG(Majiang pai)
    {
        CurrOper.Clear();
        AskHu = false;
        byte val = pai.PaiVal;
        // The tile is added only for the check and taken back afterwards, so handArr stays as it
        // was.
        handArr[val]++;
        if (IsHu(handArr))
            CurrOper.Add(new PlayerOper(0, PaiOper.OPER_HU, val));
        handArr[val]--;
    }
    /// <summary>
    /// 服务器询问是否抢杠胡
    /// </summary>
    public void AskHuCallBack(byte isask, long hutype1, long hutype2, long hutype3)
    {
        if (isask == 0)
            return;
        // The win offered is on the current discarded tile, or on 0 when none is set.
        byte val = PaiArr.CurrDachuPai != null ? PaiArr.CurrDachuPai.PaiVal : (byte)0;
        CurrOper.Clear();
        CurrOper.Add(new PlayerOper(0, PaiOper.OPER_HU, val));
        AskHu = true;
        uiGameOper.Self.CheckOper(true, val);
    }
    /// <summary>
    /// 自己已胡，别人打牌：只能胡
    /// </summary>
    public void CheckHupai(Majiang pai)
    {
        CheckOperQG(pai);
    }
    /// <summary>
    /// 自己已胡，摸牌：只能胡
    /// </summary>
    public void CheckhuOper(byte pai)
    {
        CurrOper.Clear();
        AskHu = false;
        if (IsHu(handArr))
            CurrOper.Add(new PlayerOper(0, PaiOper.OPER_HU, pai));
    }
    /// <summary>
    /// 自己已胡，摸牌：杠后听的牌不变才能杠
    /// </summary>
    public void CheckHuGang(byte pai, List<byte> huArr)
    {
        PaiOper oper = PaiOper.OPER_NULL;
        int num = 1;
        // This is a concealed kong when all four are in hand; a peng of the drawn tile makes it a
        // bu gang instead.
        if (handArr[pai] == 4)
        {
            oper = PaiOper.OPER_AGANG;
            num = 4;
        }
        foreach (PlayerOper p in myOper)
            if (p.Oper == PaiOper.OPER_PENG && p.Pai == pai)
                oper = PaiOper.OPER_BGANG;
        if (oper == PaiOper.OPER_NULL)
            return;
        // Trace with 4 of pai after the draw: before takes out the drawn tile (3 left), after
        // takes out 3 more (0 left), then all 4 go back. For a bu gang num is 1, so before and
        // after are the same hand.
        handArr[pai]--;
        List<byte> before = GetTing(handArr);
        handArr[pai] -= num - 1;
        List<byte> after = GetTing(handArr);
        handArr[pai] += num;
        // The gang is offered only if the waits stay non-empty and equal, and every tile already
        // won on (huArr) is still a wait.
        if (after.Count > 0 && after.Count == before.Count && before.TrueForAll(after.Contains) && huArr.TrueForAll(after.Contains))
            CurrOper.Add(new PlayerOper(0, oper, pai));
    }
    /// <summary>
    /// 出牌后查听
    /// </summary>
    public void checkTing(bool b)
    {
        // This runs after a discard, when the hand is one tile short of a win; the button shows
        // only if b is set and there is at least one wait.
        TingArr = GetTing(handArr);
        uiGameOper.Self.ShowTingBtn(b && TingArr.Count > 0);
    }
    #endregion

    #region 胡牌算法
    /// <summary>
    /// 花色：按十位（2、3、4），40 算在 3（同 Majiang.Huase）
    /// </summary>
    static int Group(int val)
    {
        // e.g. 27 gives 2, 35 gives 3, and 40 gives 3 instead of 4.
        return val == 40 ? 3 : val / 10;
    }
    bool IsQue(int val)
    {
        // With QueHuase 0 only values below 10 match, so no suit is barred before the choice is
        // made.
        return Group(val) == QueHuase;
    }
    /// <summary>
    /// 听的牌：再来哪张能胡
    /// </summary>
    List<byte> GetTing(int[] arr)
    {
        List<byte> ret = new List<byte>();
        for (int i = 21; i < cnPaiMax; i++)
        {
            // Multiples of ten are skipped, so 30 and 40 are never waits, and a value already held
            // four times cannot be drawn again.
            if (i % 10 == 0 || arr[i] >= 4)
                continue;
            arr[i]++;
            if (IsHu(arr))
                ret.Add((byte)i);
            arr[i]--;
        }
        return ret;
    }
    /// <summary>
    /// 四副加一对，或七对，且没有缺的花色
    /// </summary>
    bool IsHu(int[] arr)
    {
        // A win needs a tile count of 2 mod 3 (2, 5, ... 14) and no tile of the missing suit.
        int num = 0;
        bool qidui = true;
        for (int i = 0; i < cnPaiMax; i++)
        {
            if (arr[i] > 0 && IsQue(i))
                return false;
            num += arr[i];
            if (arr[i] % 2 != 0)
                qidui = false;
        }
        if (num % 3 != 2)
            return false;
        // Seven pairs needs exactly 14 tiles with every count even; four of a value counts as two
        // pairs.
        if (num == 14 && qidui)
            return true;
        // Each value held twice or more is tried as the pair, and the rest must split into sets.
        for (int i = 0; i < cnPaiMax; i++)
        {
            if (arr[i] < 2)
                continue;
            arr[i] -= 2;
            bool ret = IsSets(arr, 0);
            arr[i] += 2;
            if (ret)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 剩下的牌都能组成刻子或同花色的顺子
    /// </summary>
    static bool IsSets(int[] arr, int i)
    {
        // The search always works from the lowest value still held, so that value must be used up
        // by a triplet or by a run starting at it.
        while (i < cnPaiMax && arr[i] == 0)
            i++;
        if (i == cnPaiMax)
            return true;
        bool ret = false;
        if (arr[i] >= 3)
        {
            arr[i] -= 3;
            ret = IsSets(arr, i);
            arr[i] += 3;
        }
        // The triplet is tried first, then the run. The run's ends must share a Group, so 28-29-30
        // fails, but 38-39-40 passes because 40 counts with the 30s.
        if (!ret && i + 2 < cnPaiMax && arr[i + 1] > 0 && arr[i + 2] > 0 && Group(i) == Group(i + 2))
        {
            arr[i]--; arr[i + 1]--; arr[i + 2]--;
            ret = IsSets(arr, i);
            arr[i]++; arr[i + 1]++; arr[i + 2]++;
        }
        return ret;
    }
    #endregion
}
