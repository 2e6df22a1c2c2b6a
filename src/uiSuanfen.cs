/*
 * Animates per-player score rows after a win and toggles the scoring frame. Start caches, for each
 * of the four use cells, three row transforms with their defen label and four name children.
 * ShowHupai runs playerHupai, which computes each payer's amount, writes it back into Lsf.fenshu
 * and shows it on the next free row. The winner's total and name child follow, and the row is
 * cleared for all four players afterwards. ShowSuanfen shows or hides suanFenFrm; its overload
 * without data acts only after one show with data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class uiSuanfen : MonoBehaviour 
{
		[SerializeField] private uiHuPai huPaiFrm;
		[SerializeField] private uiFenFrm suanFenFrm;
		private bool haveSuanfenfrm;
		public bool zimo;

		/// <summary>
		/// Indexed [player, row]; the rows are the children first, second and thirdly of each use
		/// cell.
		/// </summary>
		private Transform[,] hucount = new Transform[4,3];
		//平胡  碰碰胡  清碰  清一色
		private Transform[,,] humame = new Transform[4, 4, 3];
		private UILabel[,] jiafen = new UILabel[4, 3];
		//颜色
		Color32 bwinColor = new Color32 (255, 247, 112, 255);
		Color32 ewinColor = new Color32 (251, 174, 0, 255);
		Color32 bloseColor = new Color32 (131, 239, 255, 255);
		Color32 eloseColor = new Color32 (0, 83, 251, 255);
		Color32 bnickColor = new Color32 (245, 198, 35, 255);
		Color32 enickColor = new Color32 (228, 180, 9, 255);
		Color32 bdefenwinColor = new Color32 (238, 255, 19, 255);
		Color32 edefenwinColor = new Color32 (255, 112, 17, 255);
		Color32 bdefenloseColor = new Color32 (0, 169, 255, 255);
		Color32 edefenloseColor = new Color32 (2, 74, 255, 255);
		Color32 bhuColor = new Color32 (255, 219, 0, 255);
		Color32 ehuColor = new Color32 (228, 104, 20, 255);

		//玩家1，2，3，4celll
		[SerializeField] private Transform[] use = new Transform[4];

		private static uiSuanfen self = null;
		public static uiSuanfen Self
		{
				get{ return self;}
		}

		/// <summary>
		/// Requires every use cell to have first, second and thirdly rows, each holding defen,
		/// hu_jiben, hu_pengpeng, hu_qingpeng and hu_qingyise.
		/// </summary>
		void Start () 
		{
				if (self == null)
				{
						self = this;
				}
				for (int i = 0; i < use.Length; i++)
				{
						hucount[i, 0] = use[i].FindChild("first").GetComponent<Transform>();
						hucount[i, 1] = use[i].FindChild("second").GetComponent<Transform>();
						hucount[i, 2] = use[i].FindChild("thirdly").GetComponent<Transform>();
						for (int j = 0; j < 3; j++)
						{
								jiafen[i, j] = hucount[i, j].FindChild("defen").GetComponent<UILabel>();
								humame[i, 0, j] = hucount[i, j].FindChild("hu_jiben").GetComponent<Transform>();
								humame[i, 1, j] = hucount[i, j].FindChild("hu_pengpeng").GetComponent<Transform>();
								humame[i, 2, j] = hucount[i, j].FindChild("hu_qingpeng").GetComponent<Transform>();
								humame[i, 3, j] = hucount[i, j].FindChild("hu_qingyise").GetComponent<Transform>();	
						}
				}
				
	}
		/// <summary>
		/// Fills tmp[i] with the child named user0, user1 and so on, in index order.
		/// </summary>
		private void FindTransform (Transform[] tmp)
		{
				for(int i = 0; i < tmp.Length; i++)
				{
						string name = "user" + i.ToString();
						tmp[i] = gameObject.transform.FindChild(name).GetComponent<Transform>();
				}
		}

		public void ShowHupai (RETHupaifen Hsf, RETLosefen Lsf, byte lastpai)
		{
				StartCoroutine (playerHupai(Hsf, Lsf,lastpai));
		}
	
		private IEnumerator playerHupai(RETHupaifen Hsf, RETLosefen Lsf, byte lastpai)
		{
				zimo = Hsf.zimo;
				int count = 0;
				// count is the number of the winner's rows already showing, capped at 2.
				// Overlapping calls therefore use the next row, and from the third call on, row 2
				// is reused.
				for (int i = 0; i < 3; i++)
				{
						if (hucount[Hsf.site, i].gameObject.activeSelf)
						{
								count++;
						}
				}
				if (count >= 3)
				{
						count = 2;
				}
				long Wdefen = 0;
				int id = Sethunameid(Hsf.huname);
				List<byte> shuindex = new List<byte>();
				for (int i = 0; i < Lsf.site.Count; i++)
				{
						byte index  = Desk.GetPlayerIndexBySiteId(Lsf.site[i]);
						shuindex.Add (index);
						// Each payer owes (fanshu + mgang + 2*agang + payer mgang + 2*payer agang
						// + daipiao) * fangjiandijing * caifu. Example: 2+1+0+0+2*1+0 = 5, and 5
						// times 10 times 1 gives 50. The result overwrites Lsf.fenshu[i] in the
						// caller's object and adds to the winner's total.
						long fenshu = (Hsf.fanshu+Hsf.mgang+Hsf.agang*2+Lsf.mgang[i]+Lsf.agang[i]*2+Hsf.daipiao)*Hsf.fangjiandijing*Hsf.caifu;
						Lsf.fenshu[i] = fenshu;
						jiafen[index,count].text = "-" + Lsf.fenshu[i].ToString();
						jiafen[index,count].gradientTop = bloseColor;
			            jiafen[index,count].gradientBottom = eloseColor;
						jiafen[index,count].gameObject.SetActive(true);
						Wdefen += fenshu;
				}
				// Payer labels appear first. Their rows and the winner's total follow 0.7 s later,
				// and everything in this row is hidden after another 1.5 s.
				yield return new WaitForSeconds (0.7f);
				foreach (var item in shuindex) {
					hucount[item,count].gameObject.SetActive(true);
				}
			    jiafen[Hsf.site, count].text = "+" + Wdefen.ToString();
			    jiafen[Hsf.site, count].gradientTop = bhuColor;
			    jiafen[Hsf.site, count].gradientBottom = ehuColor;
				jiafen[Hsf.site, count].gameObject.SetActive(true);
				hucount[Hsf.site,count].gameObject.SetActive(true);
				humame[Hsf.site, id, count].gameObject.SetActive(true);
				yield return new WaitForSeconds (1.5f);
				for (int i = 0; i < 4; i++)
				{
						hucount[i, count].gameObject.SetActive(false);
						jiafen[i, count].gameObject.SetActive(false);
						for (int j = 0; j < 4; j++)
						{
								humame[i, j, count].gameObject.SetActive(false);
						}
				}
		}

		/// <summary>
		/// Maps a name to the second index of humame: 0, 1, 3 and 2 in the order tested, or 10 for
		/// any other name.
		/// </summary>
		private int Sethunameid(string name)
		{
				if(name == GameString.cnString.Hu_PiHu)
				{
						return 0;
				}
				else if(name == GameString.cnString.Hu_PengPengHu)
				{
						return 1;
				}
		        else if(name == GameString.cnString.Hu_QingYiSe)
				{
						return 3;
				}
				else if(name == GameString.cnString.Hu_QP)
				{
						return 2;
				}
				return 10;
		}

	    /// <summary>
	    /// Returns 61 to 64 for the four names and 0 for any other name; ismenqing forces 65
	    /// whatever the name.
	    /// </summary>
	    public byte SethuSoundid(string name,bool ismenqing)
		{
				byte id =0;
				if(name == GameString.cnString.Hu_PiHu)
				{
						id= 61;
				}
				else if(name == GameString.cnString.Hu_PengPengHu)
				{
						id =  62;
				}
				else if(name == GameString.cnString.Hu_QingYiSe)
				{
						id =  63;
				}
				else if(name == GameString.cnString.Hu_QP)
				{
						id = 64;
				}
				if(ismenqing)
				{
						id = 65;
				}
				return id;
		}
	
	   public void ShowSuanfen (SuanfenRet ret, bool vis)
		{
				if (vis)
				{
						suanFenFrm.Show (ret);
						haveSuanfenfrm = true;
				}
				else
				{
						suanFenFrm.Hide ();
				}
		}

		/// <summary>
		/// Does nothing until the other overload has shown data once. After that, it reshows the
		/// frame with null instead of new data.
		/// </summary>
		public void ShowSuanfen (bool vis)
		{
				if (haveSuanfenfrm)
				{
						if (vis)
						{
								suanFenFrm.Show (null);
						}
						else
						{
								suanFenFrm.Hide ();
						}
				}
		}
}
