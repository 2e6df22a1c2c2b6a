/*
 * Keeps, for each of four seats, 30 ready-made Majiang objects laid out in a 5-by-6 grid under
 * that seat's keyPoint, plus three extra objects per seat held under the huanpaipoint transforms.
 * Start builds every object once and hides it. Later calls only toggle Visible, set PaiVal and
 * move objects, and DachuIndex marks each seat's next free grid slot. Chupai fills that slot,
 * makes it CurrDachuPai and sends it toward DachuPoint; ClearDachu returns it to its slot, and
 * Hide removes it and steps the slot back. The other methods animate, reveal and restore the
 * huanpaipoint groups, and Init resets both sets for a new round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DachuPai : PaiArr
{
    /// <summary>
    /// With cnLineNum rows this gives the 30 slots that allPaiPos and each AllPai list hold.
    /// </summary>
    private const int cnRowNum = 6;
    private const int cnLineNum = 5;

    /// <summary>
    /// Grid positions shared by all four seats; slot index is row * cnRowNum + column, so row 1,
    /// column 2 is slot 8.
    /// </summary>
    private UnityEngine.Vector3[] allPaiPos = new UnityEngine.Vector3[30];


    /// <summary>
    /// Each seat's list receives its 30 objects in slot order in Start; nothing later adds or
    /// removes entries, only indexes them.
    /// </summary>
    private List<Majiang>[] AllPai = new List<Majiang>[4];
    /// <summary>
    /// Counts filled slots per seat, so it is also the slot Chupai fills next; it must stay below
    /// 30 for the AllPai index to be valid.
    /// </summary>
    private byte[] DachuIndex = new byte[4];     //打出的牌的索引
	
	/// <summary>
	/// Start records these as the huanpaipoint transforms' first local position and rotation, so
	/// huanyuanpos can undo what the move and rotate animations change.
	/// </summary>
	private Vector3[] huanpoint = new Vector3[4];
	private Quaternion[] huanrotation = new Quaternion[4];

    [SerializeField] public Transform[] DachuPoint;
    //准备换牌的牌点
    [SerializeField] public Transform[] huanpaipoint;
    /// <summary>
    /// Offsets of the three extra objects under each huanpaipoint, set by InitAllPos.
    /// </summary>
    private Vector3[] huanpos = new Vector3[3];

    public List<Majiang>[] AllHuanpai = new List<Majiang>[4];    //多张牌
    /// <summary>
    /// Must not exceed the length of huanpos, which Start and InitAllPos index with it.
    /// </summary>
    private int Huancount = 3;

    public DachuPai()
    {

    }

    // Use this for initialization
    void Start()
    {
        // The lists and counters must exist before the creation loops below fill them.
        for (int i = 0; i < 4; i++)
        {
            AllPai[i] = new List<Majiang>();
            AllHuanpai[i] = new List<Majiang>();
            DachuIndex[i] = 0;
        }

        // Runs before creation because both loops below read allPaiPos and huanpos.
        InitAllPos();

        for (int p = 0; p < 4; p++)
        {
            for (int i = 0; i < cnLineNum; i++)
            {
                for (int j = 0; j < cnRowNum; j++)
                {
                    // Same row-major index as InitAllPos, so each object lands on the position
                    // stored for its slot.
                    int index = i * cnRowNum + j;
                    GameObject paiObj = Instantiate(prefPai) as GameObject;
                    Majiang pai = paiObj.GetComponent<Majiang>();
                    pai.SetParent(this.keyPoint[p]);
                    pai.LocalPos = allPaiPos[index];
                    // Stays hidden until Chupai or ReConncet gives the slot a value.
                    pai.Visible = false;
                    AllPai[p].Add(pai);
                }
            }

        }
        //牌包换出来的牌
        for (int p = 0; p < 4; p++)
        {
            for (int i = 0; i < Huancount; i++)
            {
                GameObject paiObj = Instantiate(prefPai) as GameObject;
                // Parenting to the seat's huanpaipoint lets moving or rotating that one transform
                // carry all three objects.
                paiObj.transform.parent = huanpaipoint[p];
                paiObj.transform.localRotation = Quaternion.identity;
                paiObj.transform.localPosition = huanpos[i];
                Majiang pai = paiObj.GetComponent<Majiang>();
                // LocalPos keeps this starting offset; Huanyuan later moves each object back to
                // it.
                pai.LocalPos = pai.transform.localPosition;
                pai.Visible = false;
                AllHuanpai[p].Add(pai);

            }
        }
        //存储每个换牌点的位置、角度
        for (int p = 0; p < 4; p++)
        {
            // Captured after creation and before any animation, so these are the values
            // huanyuanpos restores.
            huanpoint[p] = huanpaipoint[p].localPosition;
            huanrotation[p] = huanpaipoint[p].localRotation;
        }
    }

    private void InitAllPos()
    {
        for (int i = 0; i < cnLineNum; i++)
        {
            for (int j = 0; j < cnRowNum; j++)
            {
                // A slot is column * xoffset + row * zoffset plus a random shift along zoffset of
                // at most 1% of it; row 2, column 3 gives 3*xoffset + 2*zoffset ± 0.01*zoffset.
                // The shift is rolled once here and shared by every seat.
                int index = i * cnRowNum + j;
                this.allPaiPos[index] = xoffset * (float)j + zoffset * (float)i;
                this.allPaiPos[index] += zoffset * Random.Range(-1f, 1f) * 0.01f;
            }
        }

        for (int i = 0; i < Huancount; i++)
        {
            // Extra objects sit side by side at 0, xoffset and 2*xoffset.
            huanpos[i] = xoffset * (float)i;
        }
    }


    /// <summary>
    /// Resets without destroying anything: counters go to zero, grid objects are hidden and
    /// CurrDachuPai is dropped. Huanyuan then returns the extra objects to their offsets, and
    /// huanyuanpos restores and deactivates their parents.
    /// </summary>
    public void Init()
    {
        for (int p = 0; p < 4; p++)
        {
            DachuIndex[p] = 0;
        }
        CurrDachuPai = null;
        for (int p = 0; p < 4; p++)
        {
            foreach (Majiang pai in AllPai[p])
            {
                pai.Visible = false;
            }
        }
        Huanyuan();
        huanyuanpos();
    }

    /// <summary>
    /// Rebuilds every seat's grid from per-seat value lists. Other seats show all their values at
    /// once. For player, the first Count-1 values are placed silently and the last goes through
    /// Chupai, making it CurrDachuPai. Example: player 2 with {5,7,9} shows 5 and 7, sets
    /// DachuIndex to 2, then Chupai puts 9 in slot 2 and leaves the counter at 3. Each list may
    /// hold at most 30 values, and player's list needs at least one.
    /// </summary>
    public void ReConncet(List<byte>[] DacPai, byte player)
    {
        for (int i = 0; i < 4; i++)
        {
            if (player == i)
            {
                DachuIndex[i] = (byte)(DacPai[i].Count - 1);
                for (int j = 0; j < DacPai[i].Count - 1; j++)
                {

                    AllPai[i][j].Visible = true;
                    AllPai[i][j].PaiVal = DacPai[i][j];
                }
                byte curdapaiVal = DacPai[player][DacPai[i].Count - 1];
                this.Chupai(player, curdapaiVal);
            }
            else
            {
                DachuIndex[i] = (byte)(DacPai[i].Count);
                for (int j = 0; j < DacPai[i].Count; j++)
                {
                    AllPai[i][j].Visible = true;
                    AllPai[i][j].PaiVal = DacPai[i][j];
                }
            }

        }
    }
    /// <summary>
    /// Fills the seat's next free slot with val, marks it as CurrDachuPai owned by playerIndex and
    /// starts its MoveTo toward that seat's DachuPoint.
    /// </summary>
    public void Chupai(byte playerIndex, byte val)
    {
        AllPai[playerIndex][DachuIndex[playerIndex]].Visible = true;
        AllPai[playerIndex][DachuIndex[playerIndex]].PaiVal = val;
        CurrDachuPai = AllPai[playerIndex][DachuIndex[playerIndex]];
        CurrDachuPai.Owner = playerIndex;
        CurrDachuPai.MoveTo(null, DachuPoint[playerIndex], -1);

        EffectHelper.Self.ShowCurrDachu(CurrDachuPai.transform);
        CurrDachuPai.SetLaizi(LaiziArr, GangArr);
        // The counter advances last, so every line above refers to the same slot; Hide uses Owner
        // and this counter to step back exactly one slot.
        DachuIndex[playerIndex] += 1;
    }

    /// <summary>
    /// 清除当前选中的牌的效果
    /// </summary>
    public void ClearDachu()
    {
        // A visible current object is sent back to its grid slot at unit scale over 0.2 s. The
        // sound waits the same 0.2 s so it plays as that move ends. A hidden one skips both.
        if (CurrDachuPai != null && CurrDachuPai.Visible)
        {
            CurrDachuPai.MoveTo(CurrDachuPai.LocalPos, new Vector3(1f, 1f, 1f), 0.2f);
            base.StartCoroutine(PlaySound());
        }
        // Cleared in every case, so Hide and Hide(true) do nothing until the next Chupai.
        CurrDachuPai = null;
        EffectHelper.Self.HideCurrDachu();
    }

    IEnumerator PlaySound()
    {
        // Runs as a coroutine on this component, so the wait does not block ClearDachu.
        yield return new WaitForSeconds(0.2f);
        SoundHelper.Self.PlaySound("dapai");
    }

    /// <summary>
    /// 隐藏，一般是当前选中的牌被吃碰杠的时候
    /// </summary>
    public void Hide()
    {
        // Undoes the last Chupai: the owner's counter steps back one so the next Chupai reuses
        // this slot, and the object is hidden and released.
        if (CurrDachuPai != null)
        {
            byte owner = CurrDachuPai.Owner;
            DachuIndex[owner]--;
            if (DachuIndex[owner] < 0)
            {
                DachuIndex[owner] = 0;
            }
            CurrDachuPai.Visible = false;
            CurrDachuPai = null;
        }
    }


    /// <summary>
    /// 隐藏，一般是当前选中的牌被吃碰杠的时候
    /// </summary>
    /// <param name= "isHu">当前出牌方胡牌</param>
    public void Hide(bool isHu)
    {
        // Acts only when isHu is true. Unlike Hide(), it checks that Owner is a seat index below
        // 4, and it leaves CurrDachuPai set. A later ClearDachu then skips the move back because
        // the object is no longer visible.
        if (isHu && CurrDachuPai != null)
        {
            byte owner = CurrDachuPai.Owner;
            if (owner < 4)
            {
                DachuIndex[owner]--;
                if (DachuIndex[owner] < 0)
                {
                    DachuIndex[owner] = 0;
                }
            }
            CurrDachuPai.Visible = false;
        }

    }


    /// <summary>
    /// 找到所有的牌，并改变颜色
    /// </summary>
    /// <param name="val"></param>
    public void FindPaiChangecol(byte val)
    {
        // Hidden slots keep PaiVal values from earlier rounds, since Init only hides them, so only
        // visible objects with a matching value are recoloured.
        for (int p = 0; p < 4; p++)
        {
            foreach (Majiang pai in AllPai[p])
            {
                if (pai.Visible && pai.PaiVal == val)
                    PaiArr.ChangeColor(pai, MjColor.select);
            }
        }
    }



    /// <summary>
    /// 移动换牌 用来表现换牌的牌做移动
    /// </summary>
    public void MoveHuanpai(int t)
    {
        Transform selfTransform = huanpaipoint[(3 + t) % 4].gameObject.transform;
        // Point i moves toward point (i + t) % 4 over 0.6 s; with t = 1, 0 goes to 1, 1 to 2, 2 to
        // 3 and 3 to 0. StartCoroutine runs each coroutine up to its first yield at once, so all
        // start and end positions are read before any point moves.
        for (int i = 0; i < 4; i++)
        {
            if (i == 3)
            {
                StartCoroutine(playMoveHuanpai(huanpaipoint[i], selfTransform, 0.6f));
            }
            StartCoroutine(playMoveHuanpai(huanpaipoint[i], huanpaipoint[(i + t) % 4], 0.6f));
        }
    }

    public void MoveHuanPai(int t)
    {
        // Each point moves along one part of the target: points 0 and 2 keep their x and take the
        // target's y and z, while points 1 and 3 take the target's x and keep their y and z.
        // Targets are computed here, before any coroutine runs.
        Vector3 twoPos = new Vector3(huanpaipoint[2].gameObject.transform.localPosition.x, huanpaipoint[(2 + t) % 4].gameObject.transform.localPosition.y, huanpaipoint[(2 + t) % 4].gameObject.transform.localPosition.z);
        Vector3 selfPos = new Vector3(huanpaipoint[(3 + t) % 4].gameObject.transform.localPosition.x, huanpaipoint[3].gameObject.transform.localPosition.y, huanpaipoint[3].gameObject.transform.localPosition.z);
        for (int i = 0; i < 4; i++)
        {
            if (i < 2)
            {
                Vector3 toPos = new Vector3();
                if (i == 0)
                {
                    toPos.x = huanpaipoint[i].gameObject.transform.localPosition.x;
                    toPos.y = huanpaipoint[(i + t) % 4].gameObject.transform.localPosition.y;
                    toPos.z = huanpaipoint[(i + t) % 4].gameObject.transform.localPosition.z;
                }
                else
                {
                    toPos.x = huanpaipoint[(i + t) % 4].gameObject.transform.localPosition.x;
                    toPos.y = huanpaipoint[i].gameObject.transform.localPosition.y;
                    toPos.z = huanpaipoint[i].gameObject.transform.localPosition.z;
                }
                StartCoroutine(playMoveHuanPai(huanpaipoint[i], toPos, 0.4f, i));
                continue;
            }
            if (i == 2)
            {
                StartCoroutine(playMoveHuanPai(huanpaipoint[i], twoPos, 0.4f, i));
            }
            else if (i == 3)
            {
                StartCoroutine(playMoveHuanPai(huanpaipoint[i], selfPos, 0.4f, i));
            }

        }
    }

    IEnumerator playMoveHuanPai(Transform from, Vector3 to, float time, int i)    //显示换牌
    {
        // Even indices wait 0.6 s, so points 1 and 3 finish their 0.4 s move first. The start
        // position is then read after the wait.
        if (i % 2 == 0)
        {
            yield return new WaitForSeconds(0.6f);
        }
        float val = 0;
        float smoothval = 0;
        float bTime = Time.time;
        Vector3 form = from.localPosition;
        // val is elapsed time, so smoothval passes 1 on the last step; Vector3.Lerp clamps to
        // [0,1], so that frame lands exactly on the target. Yielding the integer resumes on the
        // next frame.
        while (val < time)
        {
            val = Time.time - bTime;
            smoothval = val / time;
            from.localPosition = Vector3.Lerp(form, to, smoothval);
            yield return 2;
        }
        yield return new WaitForSeconds(0.7f);
    }

    IEnumerator playMoveHuanpai(Transform from, Transform to, float time)    //显示换牌
    {
        float val = 0;
        float smoothval = 0;
        float bTime = Time.time;
        // Both ends are read once at start, so later movement of the target transform does not
        // change this path.
        Vector3 begPos = from.localPosition;
        Vector3 endPos = to.localPosition;
        while (val < time)
        {
            val = Time.time - bTime;
            smoothval = val / time;
            from.localPosition = Vector3.Lerp(begPos, endPos, smoothval);
            yield return 2;
        }
        yield return new WaitForSeconds(0.7f);
    }

    //旋转换牌
    public void MoveRotaHuanpai(int t)
    {
        // Uses the same pairing as MoveHuanpai, but turns each point's world rotation toward point
        // (i + t) % 4 over 0.5 s.
        Transform selfTransform = huanpaipoint[(3 + t) % 4].gameObject.transform;
        for (int i = 0; i < 4; i++)
        {
            if (i == 3)
            {
                StartCoroutine(playMoveRotaHuanpai(huanpaipoint[i], selfTransform, 0.5f));
            }
            StartCoroutine(playMoveRotaHuanpai(huanpaipoint[i], huanpaipoint[(i + t) % 4], 0.5f));
        }
    }

    public void Huanyuan()
	{
        for (int p = 0; p < 4; p++)
        {
            for (int i = 0; i < Huancount; i++)
            {
                // Each extra object goes back to the offset recorded in Start over 0.5 s, while
                // scale and local rotation reset at once; the parents are restored separately by
                // huanyuanpos.
                AllHuanpai[p][i].MoveTo(AllHuanpai[p][i].LocalPos, 0.5f);
                AllHuanpai[p][i].transform.localScale = new Vector3(1f, 1f, 1f);
                AllHuanpai[p][i].transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
    }
    IEnumerator playMoveRotaHuanpai(Transform from, Transform to, float time)    //显示换牌
    {
        float val = 0;
        float smoothval = 0;
        float bTime = Time.time;
        Quaternion fqua = from.rotation;
        Quaternion tquat = to.rotation;
        while (val < time)
        {
            val = Time.time - bTime;
            smoothval = val / time;
            // Quaternion.Slerp also clamps its parameter, so the last frame ends on the target
            // rotation.
            from.rotation = Quaternion.Slerp(fqua, tquat, smoothval);
            yield return 2;
        }
    }
	
	public void huanyuanpos()
	{
       // Undoes the three point animations and HuanpaiMove by restoring the values saved in Start,
       // then deactivates each point; Start must have run first.
       for(int i = 0; i < 4; i++)
        {
            huanpaipoint[i].localPosition = huanpoint[i];
            huanpaipoint[i].localRotation = huanrotation[i];
            huanpaipoint[i].localScale = new Vector3(1f, 1f, 1f);
            huanpaipoint[i].gameObject.SetActive(false);
        }
	}
	
    public void HuanpaiMove(byte val, byte val1, byte val2)
    {
	        // Only seat 0's group is used: it is activated and given the three values, then
	        // snapped to DachuPoint[0]'s local position and scale.
	        huanpaipoint[0].gameObject.SetActive(true);
        AllHuanpai[0][0].PaiVal = val;
        AllHuanpai[0][1].PaiVal = val1;
        AllHuanpai[0][2].PaiVal = val2;
        for (int j = 0; j < Huancount; j++)
        {
            AllHuanpai[0][j].Visible = false;
            AllHuanpai[0][j].Visible = true;
        }
        huanpaipoint[0].localPosition = DachuPoint[0].localPosition;
        huanpaipoint[0].localScale = DachuPoint[0].localScale;
    }

    public void HuanpaiStand()
    {
        // Values shown are those HuanpaiMove last set on seat 0's group.
        huanpaipoint[0].gameObject.SetActive(true);
        for (int j = 0; j < Huancount; j++)
        {
            AllHuanpai[0][j].PlayAni(MjAni.mjhuanpaiStandAni, true);
        }
    }

    //隐藏和显示
    public void Huanpai(byte playerIndex, bool huan)
    {
        // Visible, TurnRound and the parent's active state all follow huan; playerIndex must be
        // below 4.
        for (int j = 0; j < Huancount; j++)
        {
            if (huan)
            {
                AllHuanpai[playerIndex][j].Visible = true;
                AllHuanpai[playerIndex][j].TurnRound = true;
            }
            else
            {
                AllHuanpai[playerIndex][j].Visible = false;
                AllHuanpai[playerIndex][j].TurnRound = false;
            }
        }
        huanpaipoint[playerIndex].gameObject.SetActive(huan);
    }

    public Transform GetDachupoint(byte playerindex)
    {
        // Any index above 3, such as 255, returns seat 0's point instead of indexing past the
        // array.
        if (playerindex > 3)
            return DachuPoint[0];
        return DachuPoint[playerindex];
    }
}
