/*
 * Fills one player's row on the scoring panel. Awake collects the two labels of each item row, and
 * Init resets the row for one SuanfenRet entry and picks colours by the sign of the score.
 * ShowItem, ShowJiabei and ShowDafei reveal parts of the row, and ShowDefen rolls the total in
 * digit by digit through the numberAni coroutine. Negative values get a white face with a blue
 * bottom gradient; zero and positive values get a yellow face with an orange one.
 */
using UnityEngine;
using System.Collections;

public class uiSfItem : MonoBehaviour 
{
		[SerializeField] private UILabel lbNick;
		[SerializeField] private GameObject[] objItem;
		[SerializeField] private UILabel txtDefen;
		[SerializeField] private UISprite imgDafei;
		[SerializeField] private UILabel lbJiabei;

		/// <summary>
		/// Row i of objItem maps to itemArr[i,0] (child txt00) and itemArr[i,1] (child txt01), so
		/// objItem may hold at most four entries.
		/// </summary>
		private UILabel[,] itemArr = new UILabel[4, 2];

		void Awake () 
		{
				Transform trans = null;
				for (int i = 0; i < objItem.Length; i++)
				{
						trans = objItem[i].transform;
						itemArr[i, 0] = trans.FindChild("txt00").GetComponent<UILabel>();
						itemArr[i, 1] = trans.FindChild("txt01").GetComponent<UILabel>();
				}
		}

		/// <summary>
		/// Runs after Awake. index selects the entry in both ret.userNames and ret.defen, and every
		/// item row, the total text, the image and the label are cleared first.
		/// </summary>
		public void Init (SuanfenRet ret, int index)
		{
				lbNick.text = ret.userNames[index];
				foreach (var item in objItem) 
				{
						item.SetActive (false);
				}

				txtDefen.text = string.Empty;
				imgDafei.enabled = false;
				lbJiabei.gameObject.SetActive (false);

				Color gradientBottom,color, gradientTop;
						if (ret.defen[index] < 0)
						{
								gradientTop = new Color32 (255, 255, 255, 255);
								color = new Color32 (255, 255, 255, 255);
								gradientBottom = new Color32 (0, 69, 163, 255);
						}
						else
						{
								gradientTop =  new Color32 (255, 255, 255, 255);
								color = new Color32 (255, 254, 154, 255);
								gradientBottom = new Color32 (255, 111, 0, 255);
						}
				
				txtDefen.color = color;
				txtDefen.gradientTop = gradientTop;
				txtDefen.gradientBottom =gradientBottom;
		}

		/// <summary>
		/// line must be a row filled in Awake. The value gets a plus sign only when positive: 5
		/// shows "+5", 0 shows "0" and -5 shows "-5".
		/// </summary>
		public void ShowItem (string txt, long fen, int line)
		{
				objItem[line].SetActive (true);
				
				Color gradientBottom,color, gradientTop;
				if (fen < 0)
				{
						gradientTop = new Color32 (255, 255, 255,255);
						color = new Color32 (255, 255, 255,255);
						gradientBottom = new Color32 (0, 69, 163, 255);
				}
				else
				{
						gradientTop =  new Color32 (255, 255, 255, 255);
				        color = new Color32 (255, 254, 154, 255);
						gradientBottom = new Color32 (255, 111, 0, 255);
				}
				
				itemArr[line, 0].text = txt;
				if (fen > 0)
				{
						itemArr[line, 1].text = "+" + fen.ToString ();
				}
				else
				{
						itemArr[line, 1].text = fen.ToString ();
				}
				itemArr[line, 1].color = color;
				itemArr[line, 1].gradientTop = gradientTop;
				itemArr[line, 1].gradientBottom = gradientBottom;
		}

		public void ShowJiabei (int val, int line)
		{
				lbJiabei.gameObject.SetActive (true);
				lbJiabei.text = val.ToString () + ConstString.Constring.strLoginTip10 + ConstString.Constring.strKaiShi;
				lbJiabei.transform.localPosition = new Vector3 (45, 120 - (line * 70), 0);
		}

		public void ShowDafei ()
		{
				imgDafei.enabled = true;
		}

		public void ShowDefen (long defen)
		{
				// The sign goes into the prefix and the magnitude rolls up from 0, so -35 ends as
				// "-35".
				string flag = "+";
				if (defen < 0)
				{
						flag = "-";
				}
				StartCoroutine (numberAni(txtDefen, 0, (long)Mathf.Abs(defen), flag, 1));
		}

		/// <summary>
		/// 数字滚动显示
		/// </summary>
		/// <param name="num1">起始数据</param>
		/// <param name="num2">结束数据</param>
		/// <param name="time">所需时间</param>
		IEnumerator numberAni(UILabel lable, long num1, long num2,string flg,float time)
		{
				long endNum = num2;
				string lable_bstr = flg;
				float maxNumTime = 0.4f;
				
				bool bPlayer = false;
				string str1 = num1.ToString();
				string str2 = num2.ToString();
				
				int len1 = str1.Length;
				int len2 = str2.Length;
				string tmpstr = string.Empty;
				int len0;
				
				// Pads the shorter string with leading zeros so both have len0 digits; 0 and 35
				// become "00" and "35".
				if (len1 > len2)
				{
						len0 = len1;
						
						for (int i = 0; i < len0 - len2; i++)
						{
								tmpstr += "0";
						}
						str2 = tmpstr + str2;
				}
				else
				{
						len0 = len2;
						
						for (int i = 0; i < len0 - len1; i++)
						{
								tmpstr += "0";
						}
						str1 = tmpstr + str1;
				}
				
				// Splits the total time evenly across digits: time 1 with two digits gives 0.5 s
				// per digit.
				if (len0 > 0)
				{
						time = time / len0;
				}
				else
				{
						time = 0.3f;
				}
				
				int[] bEachNum = new int[len0];
				int[] eEachNum = new int[len0];
				for (int i = 0; i < len0; i++)
				{
						bEachNum[i] = int.Parse(str1[i].ToString());
				}
				for(int i = 0; i < len0; i++)
				{
						eEachNum[i] = int.Parse(str2[i].ToString());
				}
				
				// Rolling starts at the rightmost digit and moves left. When the numbers are
				// equal, nothing rolls and the loop only waits out the time.
				int currlen = len0 - 1;
				if (num1 != num2)
				{
						bPlayer = true;
				}
				
				float passTime = 0;
				float smoothval = 0;
				float midTime = Time.time;
				while (passTime < time)
				{
						passTime = Time.time - midTime;
						
						if(bPlayer)
						{
								string numStr = string.Empty;
								
								smoothval = passTime/time;
								
								if (passTime < time)
								{
										// The digit climbs from its start value toward its end
										// value plus 20 and is shown mod 10, so it spins through
										// the digits before settling. A 0 is shown as 1. Only the
										// displayed string uses p, and bEachNum is restored
										// afterwards.
										int p = (int)Mathf.Lerp(bEachNum[currlen],eEachNum[currlen] + 20,smoothval);
										p %= 10;
										if (p == 0)
										{
												p = 1;
										}
										int tmpnum = bEachNum[currlen];
										bEachNum[currlen] = p;
										for(int i = 0; i < bEachNum.Length; i++)
										{
												numStr += bEachNum[i];
										}
										bEachNum[currlen] = tmpnum;
								}
								else
								{
										// Fixes the finished digit, moves one place left and
										// restarts the timer. After the last digit, the exact end
										// value is shown and the loop exits because passTime is no
										// longer reset.
										bEachNum[currlen] = eEachNum[currlen];
										currlen--;
										if (currlen <= -1)
										{
												numStr = endNum.ToString();
												bPlayer = false;
										}
										else
										{
												passTime = 0;
												midTime = Time.time;
												for(int i = 0; i < bEachNum.Length; i++)
												{
														numStr += bEachNum[i];
												}
										}
										
										// With more than one digit, the leftmost digit rolls for
										// 0.4 s instead of the per-digit share. Example: 0 to 35
										// over 1 s gives 0.5 s for the right digit and 0.4 s for
										// the left.
										if (currlen == 0)
										{
												time = maxNumTime;
										}
								}
								
								// long.Parse drops leading zeros, so "05" is shown as 5 after the
								// sign prefix.
								long showNum = long.Parse(numStr);
								
								
								lable.text = lable_bstr + showNum.ToString();
						}
						
						// Yielding a plain value resumes the coroutine on the next frame.
						yield return 2;
				}
				yield return 2;
		}
}
