/*
 * Shows each seat's claimed melds on the table and replays them after a reconnect. Each seat owns
 * 16 hidden tile objects, four groups of four, laid out by InitAllPos. Each new meld takes the
 * next group, chosen by how many PlayerOper records the seat already has in currOper. ShowOper
 * fills and reveals the group, an added quad later reveals the fourth tile of a matching triplet's
 * group, and CheckHuase counts one seat's visible tiles by suit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One recorded meld: the seat, the operation and the tile value it was called with.
/// </summary>
public class PlayerOper
{
    public PaiOper Oper = PaiOper.OPER_NULL;
    public byte Pai;
    public byte Pindex;
    public Dictionary<byte, List<byte>> tingPaiDic;
    public PlayerOper(byte pindex, PaiOper oper, byte pai)
    {
        Pindex = pindex;
        Oper = oper;
        Pai = pai;
    }
}


/// <summary>
/// 吃碰杠胡牌的展示
/// </summary>
public class CpgPai : PaiArr {

    /// <summary>
    /// Extra gap placed between neighbouring melds.
    /// </summary>
    private readonly Vector3 Oper_width = 0.2f * xoffset;
    private const int cnOperNum = 4;//最多执行次数
    private const int cnOperPai = 4;//包括杠牌，执行下来，牌最多个数
    
    //声明
    private List<Majiang>[] AllPai = new List<Majiang>[4];   //4个玩家
    /// <summary>
    /// Slot k of meld m is at index m·4 + k; slot 3 holds the fourth tile of a quad.
    /// </summary>
    private Vector3[] allPaiPos = new Vector3[cnOperNum * cnOperPai];

    private List<PlayerOper>[] currOper = new List<PlayerOper>[4];

    // Use this for initialization
	void Start () 
    {
	    //初始化二维数组
        for (int i = 0; i < 4; i++)
        {
            AllPai[i] = new List<Majiang>();
            currOper[i] = new List<PlayerOper>();
        }          

        InitAllPos();

        for (int playerIndex = 0; playerIndex < 4; playerIndex++)
        {
            for (int row = 0; row < cnOperNum; row++)
            {
                for (int line = 0; line < cnOperPai; line++)
                {
                    int index = row * cnOperPai + line;
                    GameObject newpai = Instantiate(prefPai) as GameObject;

                    Majiang mj = newpai.GetComponent<Majiang>();
                    mj.SetParent(keyPoint[playerIndex]);
                    mj.LocalPos = allPaiPos[index];
                    mj.Visible = false;
                    AllPai[playerIndex].Add(mj);
                }
            }
        }
	}

    private void InitAllPos()
    {
        for (int row = 0; row < cnOperNum; row++)               //行
            for (int line = 0; line < cnOperPai; line++)               //列
            {
                int index = row * cnOperPai + line;
                if (line == 3)
                {
                    // The fourth tile sits one yoffset away from slot 1, the middle of the three.
                    // Slot 1 was placed earlier in this loop, so its jitter carries over, and new
                    // jitter is added on top.
                    allPaiPos[index] = allPaiPos[index - 2] - yoffset;//第四行，覆盖
                }
                else
                {
                    // Example: meld 2, slot 1 is at 7·xoffset plus two gaps of 0.2·xoffset.
                    allPaiPos[index] = xoffset * (row * 3 + line) + Oper_width * row;
                }

                allPaiPos[index] += zoffset * Random.Range(-1f, 1f) * 0.03f;
            }
    }


    /// <summary>
    /// 初始化
    /// </summary>
	public void Init()
	{			
		// Clearing the records sends the next meld back to group 0.
		foreach(List<PlayerOper> tmp in currOper)
            tmp.Clear();

        for (int playerIndex = 0; playerIndex < 4; playerIndex++)
            foreach (Majiang tmp in AllPai[playerIndex])
            {
                tmp.Visible = false;
                tmp.TurnRound = false;
            }
        
	}

    /// <summary>
    /// 牌，被找到，标色
    /// </summary>
    public void FindPaiChangecol(byte val)
    {
        for (int playerIndex = 0; playerIndex < 4; playerIndex++)
            foreach (Majiang tmp in AllPai[playerIndex])
            {
                if (tmp.Visible && tmp.PaiVal == val)
                    ChangeColor(tmp, MjColor.select);
            }
    }

    /// <summary>
	/// 展示玩家操作
	/// </summary>
    public void ShowOper(byte playerIndex, PaiOper oper, byte val, bool needani)
	{
        float waittime = 0.3f;//协程等待的时间
        // Start of the group for the new meld. With four melds already recorded it would be 16,
        // past the last slot, so a seat can show at most four melds.
        int currentid = currOper[playerIndex].Count * cnOperPai;
        byte shownum = 0;
        switch (oper)
        {
            // The chi cases arrange the run around val. For val 5, CHI_L shows 5, 6, 7; CHI_M
            // shows 6, 5, 7; CHI_R shows 7, 5, 6.
            case PaiOper.OPER_CHI_L:
                AllPai[playerIndex][currentid].PaiVal = val;
                AllPai[playerIndex][currentid + 1].PaiVal = (byte)(val + 1);
                AllPai[playerIndex][currentid + 2].PaiVal = (byte)(val + 2);
                currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));//吃的牌
                shownum = 3;
                break;
            case PaiOper.OPER_CHI_M:
                AllPai[playerIndex][currentid].PaiVal = (byte)(val + 1);
                AllPai[playerIndex][currentid + 1].PaiVal = val;
                AllPai[playerIndex][currentid + 2].PaiVal = (byte)(val + 2);
                currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));//吃的牌
                shownum = 3;
                break;
            case PaiOper.OPER_CHI_R:
                AllPai[playerIndex][currentid].PaiVal = (byte)(val + 2);
                AllPai[playerIndex][currentid + 1].PaiVal = val;
                AllPai[playerIndex][currentid + 2].PaiVal = (byte)(val + 1);
                currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));//吃的牌
                shownum = 3;
                break;
            case PaiOper.OPER_PENG:
                AllPai[playerIndex][currentid].PaiVal = val;
                AllPai[playerIndex][currentid + 1].PaiVal = val;
                AllPai[playerIndex][currentid + 2].PaiVal = val;
                currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));//吃的牌
                shownum = 3;
                break;
            case PaiOper.OPER_MGANG:
                AllPai[playerIndex][currentid].PaiVal = val;
                AllPai[playerIndex][currentid + 1].PaiVal = val;
                AllPai[playerIndex][currentid + 2].PaiVal = val;
                AllPai[playerIndex][currentid + 3].PaiVal = val;
                currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));//吃的牌
                shownum = 4;
                break;
            // An added quad makes no new record. It finds the seat's triplet of the same value,
            // reveals that group's fourth slot and changes the record to OPER_BGANG, so it cannot
            // match again. shownum stays 0, so no animation or sound follows.
            case PaiOper.OPER_BGANG://第四个显示牌的时候，亮出来
                for (int i = 0; i < currOper[playerIndex].Count; i++)
                {
                    if (currOper[playerIndex][i].Oper == PaiOper.OPER_PENG)
                    {
                        int index = i * cnOperPai;
                        if (currOper[playerIndex][i].Pai == val)
                        {
                            AllPai[playerIndex][index + 3].PaiVal = val;
                            AllPai[playerIndex][index + 3].Visible = true;
                            currOper[playerIndex][i].Oper = oper;

                            //重绘制指示牌
                            CurrDachuPai = AllPai[playerIndex][index + 3];
                            CurrDachuPai.Owner = playerIndex;
                            break;
                        }                        
                    }
                }
                break;
            case PaiOper.OPER_AGANG:
                AllPai[playerIndex][currentid].PaiVal = val;
                AllPai[playerIndex][currentid + 1].PaiVal = val;
                AllPai[playerIndex][currentid + 2].PaiVal = val;
                AllPai[playerIndex][currentid + 3].PaiVal = val;
                currOper[playerIndex].Add(new PlayerOper(playerIndex, oper, val));//吃的牌
                // All four tiles are revealed and flagged TurnRound except the stacked fourth.
                // shownum stays 0, so the reveal and animation block below is skipped.
                for (int i = 0; i < cnOperPai; ++i)
                {
                    AllPai[playerIndex][currentid + i].Visible = true;
                    AllPai[playerIndex][currentid + i].TurnRound = true;
                }
                AllPai[playerIndex][currentid + 3].TurnRound = false;
                break;
            default:
                break;
        }

        if (shownum > 0)
        {
            for (int i = 0; i < shownum; i++)
            {
                AllPai[playerIndex][currentid + i].Visible = true;
            }
            if (needani)
            {
                // The first tile of the meld is sent to the last discard's transform and then back
                // over waittime; if there is no discard, the meld just appears.
                if (CurrDachuPai != null)
                {
                    AllPai[playerIndex][currentid].MoveTo(null, CurrDachuPai.transform, -1);
                    AllPai[playerIndex][currentid].MoveBack(waittime);
                }
                
            }            
            StartCoroutine(PlaySound(oper, waittime));
        }
        
	}

    /// <summary>
    /// 播放声音
    /// </summary>
    IEnumerator PlaySound(PaiOper oper, float time)
    {
        if (oper == PaiOper.OPER_CHI_L || oper == PaiOper.OPER_CHI_M || oper == PaiOper.OPER_CHI_R
            || oper == PaiOper.OPER_PENG || oper == PaiOper.OPER_MGANG)
        {
            yield return new WaitForSeconds(time - 0.05f);
        }
    }

    /// <summary>
    /// 重新连接重新恢复
    /// </summary>
    public void ReConnect(List<byte>[] operarr, List<PaiOper>[] opertype)
    {
        // operarr and opertype are parallel lists for each seat, replayed in recorded order with
        // no animation. An added quad finds its triplet only if that triplet was replayed earlier.
        for (int playerIndex = 0; playerIndex < 4; ++playerIndex)
        {
            for (int i = 0; i < opertype[playerIndex].Count; ++i)
                this.ShowOper((byte)playerIndex, opertype[playerIndex][i], operarr[playerIndex][i], false);
        }
    }

    /// <summary>
    /// 检测缺门
    /// </summary>
    public int[] CheckHuase(byte playerIndex)
    {
        // Counts for Huase 2, 3 and 4, in that order. For example, two visible triplets of Huase 3
        // give {0, 6, 0}. Hidden slots and other Huase values are not counted.
        int[] numarr = new int[3];
        for (int i = 0; i < 3; ++i)
        {
            numarr[i] = 0;
        }
        foreach (Majiang tmp in AllPai[playerIndex])
        {
            if (tmp.Huase == 2 && tmp.Visible)
            {
                numarr[0]++;
            }
            else if (tmp.Huase == 3 && tmp.Visible)
            {
                numarr[1]++;
            }
            else if (tmp.Huase == 4 && tmp.Visible)
            {
                numarr[2]++;
            }
        }

        return numarr;
    }

    /// <summary>
    /// 重置牌数量
    /// </summary>
    public void SetLeftPai(List<byte>[] PlayeragangPai)
    {
        // 亮暗杠：每家的第k个暗杠取服务器给的第k个值，四张都翻正面
        for (int playerIndex = 0; playerIndex < 4; playerIndex++)
        {
            int k = 0;
            for (int i = 0; i < currOper[playerIndex].Count && k < PlayeragangPai[playerIndex].Count; i++)
            {
                if (currOper[playerIndex][i].Oper != PaiOper.OPER_AGANG)
                    continue;
                byte val = PlayeragangPai[playerIndex][k++];
                for (int j = 0; j < cnOperPai; j++)
                {
                    AllPai[playerIndex][i * cnOperPai + j].PaiVal = val;
                    AllPai[playerIndex][i * cnOperPai + j].TurnRound = false;
                }
            }
        }
    }
}
