/*
 * Plays a thrown-item effect between two players. Play maps an item id to a flying object and an
 * impact effect in objArr, then scales and flies the object from transSend to the receiver.
 * laterani swaps the object for the effect after the 0.7 s flight and can fade an attached label.
 * Hide turns everything off, piaofen included, and Play calls it first.
 */
using UnityEngine;
using System.Collections;

public class uiUserEff : MonoBehaviour 
{
		[SerializeField] private GameObject[] objArr;
		public Transform transRec;
		public Transform transSend;
		public UILabel piaofen;
	
		public void Play (Transform tRec,int itemid, UILabel meilFen) 
		{
				// Only ids 5, 6 and 4 play anything, using objArr 0, 1 and 4 as the flying object
				// and 2, 3 and 5 as the effect. Any other id only hides everything. Id 5 skips the
				// frame animation.
				int obj = -1;   
				int eff = 2;
				bool isframe = true;   
				Hide ();
				if (itemid == 5)
				{
						obj = 0;
						eff = 2;
						isframe = false;
				}
				else if (itemid == 6)
				{
						obj = 1;   //拖鞋
						eff = 3;
				}
				else if (itemid == 4)
				{
						obj = 4;
						eff = 5;
				}
				if (obj > -1)
				{
						objArr[obj].SetActive (true);
						objArr[obj].transform.localPosition = Vector3.zero;
						objArr[obj].transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
						// The effect is placed at the receiver now. A 0.3 s scale-up plus a 0.4 s
						// flight after a 0.3 s delay takes 0.7 s, which laterani waits before
						// showing the effect.
						objArr[eff].transform.position = tRec.position;
						TweenScale.Begin (objArr[obj], 0.3f, new Vector3 (1f, 1f, 1f));
						TweenTransform tween = TweenTransform.Begin (objArr[obj], 0.4f, transSend, tRec);
						
						tween.delay = 0.3f;
						//播放飞行音效
						SoundHelper.Self.PlaySound ("eMove");
						if (meilFen != null)
						{
								//钻石魅力值
								meilFen.gameObject.SetActive (false);
								meilFen.transform.localPosition = Vector3.zero;
								meilFen.alpha = 1;
			
						}
						StartCoroutine (laterani (obj, eff, isframe, meilFen));
				}
		}

		private IEnumerator laterani (int obj, int eff, bool isframe, UILabel meilFen)
		{
				
				yield return new WaitForSeconds (0.7f);

				Hide ();
				objArr[eff].SetActive (true);

				if (meilFen != null)
				{
						meilFen.gameObject.SetActive (true);
						TweenAlpha.Begin (meilFen.gameObject, 1, 0);
						TweenPosition.Begin (meilFen.gameObject, 1, new Vector3 (0, 40, 0));
				}
				if (!isframe)
				{
						SoundHelper.Self.PlaySound ("eFlower");
						
						yield return new WaitForSeconds (1f);
						Hide ();
				}
				else
				{
						//播放帧动画结束之后 停留0.3秒后消失
						SoundHelper.Self.PlaySound ("eEgg");
						UITexture anitexture = objArr[eff].GetComponentInChildren<UITexture> ();
						int flame = 0;
						float x = 0, y = 0.5f;
						// Steps through eight cells, each a quarter wide and half high, at 0.15 s
						// each. The first four run across at y 0.5; then x resets and y moves to 1
						// for the next four.
						while (flame < 8)
						{
								anitexture.uvRect = new Rect (x, y, 0.25f, 0.5f);
								flame ++;
								if (flame == 4)
								{
										y = 1f;
										x = 0;
								}
								else
								{
										x = x + 0.25f;
								}
								yield return new WaitForSeconds (0.15f);
						}

						yield return new WaitForSeconds (0.3f);
						Hide ();
				}
		}

	    public void Hide()
	    {
				foreach (var item in objArr) 
				{
						item.SetActive(false);
				}
				piaofen.gameObject.SetActive(false);
		}

}
