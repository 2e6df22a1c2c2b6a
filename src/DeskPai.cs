/*
 * Lays out and tracks a 108-tile wall on four sides. Start builds every tile once under the four
 * key points, plus a separate laizi tile. SetSaiziArr fills PaiIndex with the draw order, worked
 * out from the dealer seat and the first die. The Fapai overloads then hide tiles and remove them
 * from that list, taking from the head, the tail or a given position. Head, Tail and
 * UpdateLaiziPos read the ends of the same list. Init sets the visible flag and Hide or ReConncet
 * clears it; while it is clear, several update calls return at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 麻将牌堆管理类
/// </summary>
 public class DeskPai:PaiArr
    {
        private const int cnRowNum = 14;
        private const int cnLayerNum = 2;
        private Majiang Laizipi;

        /// <summary>
        /// Every wall tile in creation order: side 0 holds indices 0–27, side 1 28–53, side 2 54–81
        /// and side 3 82–107. Within a side, a tile's index is row*2+layer.
        /// </summary>
        private List<Majiang> AllPai=new List<Majiang>();
        private Vector3[] allPaiPos = new Vector3[28];
        /// <summary>
        /// Indices into AllPai of the tiles still in the wall, in draw order from the head (front)
        /// to the tail (back).
        /// </summary>
        private List<int> PaiIndex=new List<int>();
        private bool visible = true;

        public Majiang LaiziPi
        {
            get { return Laizipi; }
        }

        public Majiang Head
        {
            get 
            {
                if (PaiIndex.Count > 0)
                {
                    return AllPai[PaiIndex[0]];
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// When the second-to-last entry is exactly one above the last, that tile is the tail;
        /// otherwise the last one is. Example: a list ending 19,18 gives 19. Once 19 is gone it
        /// ends 20,18 and gives 18, and then 21,20 gives 21. Fapai from the tail removes tiles in
        /// this same order.
        /// </summary>
        public Majiang Tail
        {
            get 
            {
                int count = PaiIndex.Count;
                if (count > 0)
                {
                    if (count - 2 > -1 && PaiIndex[count - 2] - PaiIndex[count - 1] == 1)
                        return AllPai[PaiIndex[count - 2]];
                    else
                        return AllPai[PaiIndex[count - 1]];
                }
                else
                    return null;
            }
        }
        
        /// <summary>
        /// InitAllPos must run first because the loop reads its offsets. Sides 0 and 2 get 14 rows
        /// and sides 1 and 3 get 13, so 2*(14+13+14+13)=108 tiles are made, all hidden.
        /// </summary>
        void Start()
        {
            InitAllPos();
            int rownum = cnRowNum;
            for (int keyindex = 0; keyindex < 4; keyindex++)
            {
                if (keyindex % 2 == 0)
                    rownum = cnRowNum;
                else
                    rownum = cnRowNum - 1;
                for (int row = 0; row < rownum; row++)
                {
                    for (int layer = 0; layer < cnLayerNum; layer++)
                    {
                        int posindex = row * cnLayerNum + layer;
                        GameObject pai = Instantiate(prefPai) as GameObject;
                        Majiang pm = pai.GetComponent<Majiang>();

                        pm.SetParent(keyPoint[keyindex]);
                        pm.LocalPos = allPaiPos[posindex];
                        pm.Visible = false;
                        AllPai.Add(pm);
                    }
                }
            }
            GameObject laizi = Instantiate(prefPai) as GameObject;
            Laizipi = laizi.GetComponent<Majiang>();
            Laizipi.SetParent(transform);
            Laizipi.Visible = false;
        }

        /// <summary>
        /// The offset of row r, layer l is xoffset*r + yoffset*l, plus a random shift along zoffset
        /// of at most 3% either way. All four sides share these 28 offsets; 13-row sides use only
        /// the first 26.
        /// </summary>
        private void InitAllPos()
        {
            for (int row = 0; row < cnRowNum; row++)
            {
                for (int layer = 0; layer < cnLayerNum; layer++)
                {
                    int posindex = row * cnLayerNum + layer;
                    allPaiPos[posindex] = xoffset * row + yoffset * layer;
                    allPaiPos[posindex] += zoffset * Random.Range(-1.0f, 1.0f) * 0.03f;
                }
            }
        }

        public void Init()
        {
            visible = true;
            Laizipi.Visible = false;
            foreach (Majiang pm in AllPai)
            {
                pm.Visible = false;
            }
        }

        /// <summary>
        /// Hides the same tiles as Init but clears visible, so the gated methods return at once
        /// until Init runs again.
        /// </summary>
        public void Hide()
        {
            visible = false;
            Laizipi.Visible = false;
            foreach (Majiang pm in AllPai)
            {
                pm.Visible = false;
            }
        }

        public void Show()
        {
            foreach (Majiang pm in AllPai)
            {
                pm.Visible = true;
            }
        }

        public void ReConncet(byte zhuangIdx,byte[] saizi,int leftpai,int ganpai,byte pizi)
        {
            Hide();
        }

        /// <summary>
        /// Does nothing unless at least num tiles remain, and it does not check visible. From the
        /// head it removes PaiIndex[0] each time; from the tail it uses the same pair rule as Tail.
        /// </summary>
        public void Fapai(int num,bool ishead)
        {
            if (ishead)
            {
                if (PaiIndex.Count >= num)
                {
                    for (int i = 0; i < num; i++)
                    {
                        AllPai[PaiIndex[0]].Visible = false;
                        PaiIndex.RemoveAt(0);
                    }
                }
            }
            else
            {
                if (PaiIndex.Count >= num)
                {
                    for (int i = 0; i < num; i++)
                    {
                        int count = PaiIndex.Count;
                        if (count - 2 > -1 && PaiIndex[count - 2] - PaiIndex[count - 1] == 1)
                        {
                            AllPai[PaiIndex[count - 2]].Visible = false;
                            PaiIndex.RemoveAt(count - 2);
                        }
                        else
                        {
                            AllPai[PaiIndex[count - 1]].Visible = false;
                            PaiIndex.RemoveAt(count - 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// indx is a position in PaiIndex, not an AllPai index; a position past the end is ignored.
        /// </summary>
        public void Fapai(int indx)
        {
            if (!visible)
                return;

            if (PaiIndex.Count > indx)
            {
                AllPai[PaiIndex[indx]].Visible = false;
                PaiIndex.RemoveAt(indx);
            }
        }

        /// <summary>
        /// sizeDir picks a side from the dealer seat and saizi[0]. Whether it shares the dealer's
        /// parity picks both the base index and the row offset. Example: dealer 0 and saizi[0]=5
        /// give sizeDir 0 with the same parity, base 0 and offset 13-5=8. Then
        /// startRemPos=0+16+1=17, and PaiIndex becomes 17,16,…,0,107,106,…,18, all 108 tiles.
        /// </summary>
        public void SetSaiziArr(byte zhuangIdx,byte[] saizi)
        {
            if (!visible)
                return;

            int dirBasePos = 0;
            int oferbasepos = 0;
            PaiIndex.Clear();
            byte faPaiSite = 0;
            faPaiSite = saizi[0];
            int sizeDir = (zhuangIdx + faPaiSite - 1) % 4;
            if (sizeDir % 2 == zhuangIdx % 2)
            {
                if (sizeDir == 0)
                {
                    dirBasePos = 0;
                }
                else if (sizeDir == 1)
                {
                    dirBasePos = 26;
                }
                else if (sizeDir == 2)
                {
                    dirBasePos = 54;
                }
                else if (sizeDir == 3)
                {
                    dirBasePos = 80;
                }
                oferbasepos = 13 - faPaiSite;
            }
            else
            {
                if (sizeDir == 0)
                {
                    dirBasePos = 0;
                }
                else if (sizeDir == 1)
                {
                    dirBasePos = 28;
                }
                else if (sizeDir == 2)
                {
                    dirBasePos = 54;
                }
                else if (sizeDir == 3)
                {
                    dirBasePos = 82;
                }
                oferbasepos = 12 - faPaiSite;
            }
            // Every base and 2*oferbasepos is even, so startRemPos is always odd.
            int startRemPos = dirBasePos + oferbasepos * 2 + 1;
            for (int i = startRemPos; i > -1; i--)
            {
                PaiIndex.Add(i);
            }
            for (int i = 107; i > startRemPos; i--)
            {
                PaiIndex.Add(i);
            }
        }

        /// <summary>
        /// Nothing moves unless at least two tiles remain. When the tail is a pair, the laizi tile
        /// copies the tail's pose and the tail plays mjNextAni with true, whatever playanim is.
        /// Otherwise it copies the tile one index above the last entry; a list ending 20,18 puts it
        /// at 19.
        /// </summary>
        public void UpdateLaiziPos(bool playanim)
        {
            if (!visible)
                return;

            if (PaiIndex.Count > 0)
            {
                int count = PaiIndex.Count;
                if (count - 2 > -1)
                {
                    if (PaiIndex[count - 2] - PaiIndex[count - 1] == 1)
                    {
                        Laizipi.transform.position = Tail.transform.position;
                        Laizipi.transform.rotation = Tail.transform.rotation;
                        if(playanim)
                            Tail.PlayAni(MjAni.mjNextAni, true);
                        else
                            Tail.PlayAni(MjAni.mjNextAni, true);
                    }
                    else
                    {
                        Laizipi.transform.position = AllPai[PaiIndex[count-1]+1].transform.position;
                        Laizipi.transform.rotation = AllPai[PaiIndex[count-1]+1].transform.rotation;
                    }
                }
            }
        }

        public void SetLeftPai(List<byte> DeskPai)
        {
            if (!visible)
                return;

            StartCoroutine(FenLeftPai(DeskPai));
        }

        /// <summary>
        /// Gives DeskPai[i] to the i-th tile in draw order, one tile per frame. The list needs at
        /// least as many entries as PaiIndex held when the coroutine started.
        /// </summary>
        IEnumerator FenLeftPai(List<byte> DeskPai)
        {
            int leng = PaiIndex.Count;
            for (int i = 0; i < leng; i++)
            {
                AllPai[PaiIndex[i]].PaiVal = DeskPai[i];
                yield return 1;
            }
        }

        /// <summary>
        /// Only ever sets the highlight; a value that does not match leaves the laizi tile's colour
        /// as it was.
        /// </summary>
        public void FindPaiChangecol(byte val)
        {
            if (!visible)
                return;

            if (Laizipi.PaiVal == val)
            {
                ChangeColor(Laizipi, MjColor.select);
            }
        }
    }
