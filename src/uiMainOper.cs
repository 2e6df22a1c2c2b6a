/*
 * Drives the in-game action button panel and the three-tile selection step. ShowGameOper picks
 * which entries of btnArr are active from a type code, the desk type and the game state. The
 * button handlers reset the round with GameRun.Self.G_Init, show the ready view and send desk
 * messages chosen by the state of Desk.Players[0]. huanpaii builds Huanpaival as tiles are tapped,
 * ShowWenzi and showhuanpai switch the panel into that mode, and sm_Huan_click checks, sorts and
 * sends the three values. Hide and HideSelf close the panel and clear the countdown's IsAutoState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using System.Net.Sockets;
using ClientSocket;
using UnityEngine.UI;


public class uiMainOper : MonoBehaviour 
{
		/// <summary>
		/// Set by sm_Ready_Click and cleared by GameBegin and by type 2. While it is set, the next
		/// type 1 ShowGameOper on a non-Pay desk runs sm_Begin_Click and OnLeaveDesk instead of
		/// showing buttons.
		/// </summary>
		private bool haveClickJixu;
		[SerializeField] private GameObject[] btnArr;
		[SerializeField] private UILabel btnTxtArr;
		[SerializeField] private UILabel lbhuanpai;
		/// <summary>
		/// Holds at most three values, all in one value/10 group, with 40 counted in group 3.
		/// sm_Huan_click sorts it in place before sending.
		/// </summary>
		public List<byte> Huanpaival = new List<byte> (); 
		private GameObject objSelf;
		/// <summary>
		/// Only the first instance to wake becomes Self; later instances leave it unchanged.
		/// </summary>
		private static uiMainOper self = null;
		public static uiMainOper Self
		{
			get{ return self;}
		}

		void Awake () 
		{
				if (self == null)
				{
						self = this;
				}
				objSelf = gameObject;
				// The panel starts hidden. Hide also stops the countdown when uiDaojishi.Self
				// exists.
				Hide ();
		}

		public void GameBegin()
		{
				Huanpaival.Clear();
				haveClickJixu = false;
				Hide ();
		}

		/// <summary>
		/// A login state other than 3 just hides the panel. Otherwise the panel is shown with
		/// btnArr[8] and the label off, and type picks the buttons. Type 1 shows btnArr[0], or
		/// btnArr[5] on a Pay desk, plus btnArr[7]. Type 2 shows btnArr[1], btnArr[2] and btnArr[7]
		/// with a caption that depends on the desk. Type 3 shows btnArr[3] and btnArr[7]. Other
		/// type values leave the remaining buttons as they were.
		/// </summary>
		public void ShowGameOper(byte type)
		{
				objSelf.SetActive (true);
				btnArr[8].SetActive(false);
				lbhuanpai.gameObject.SetActive(false);
				if(MessageLogic.m_LoginState ==3 )
				{
						if(type == 1)
						{
								if (Desk.DeskType == (byte)DeskType.Pay)
								{
										//支持邀请状态下不显示任何按键
										if(GameRun.Self.currDeskData.CurrGameState == (byte)GameState.Inviteing)
										{
												// Returning here leaves the panel active with
												// whatever buttons were set earlier, apart from
												// btnArr[8].
												return;
										}

										btnArr[0].SetActive(false);
										//替换为开始游戏
										btnArr[5].SetActive(true);	
										btnArr[6].SetActive(false);
								}
								else 
								{
										if(haveClickJixu)
										{
												// sm_Begin_Click ends in Hide, so the panel stays
												// closed. OnLeaveDesk then shows the ready view and
												// sends SendMsg_3_1(1, 0, 0).
												sm_Begin_Click();
												OnLeaveDesk();
												return;
										}
										//支持邀请状态下不显示任何按键
										if(GameRun.Self.currDeskData.CurrGameState == (byte)GameState.Inviteing)
										{
												return;
										}
										btnArr[0].SetActive(true);
										btnArr[5].SetActive(false);
										btnArr[6].SetActive(false);
								}
								btnArr[1].SetActive(false);
								btnArr[2].SetActive(false);
								btnArr[3].SetActive(false);
								btnArr[4].SetActive(false);
								btnArr[7].SetActive(true);

						}
						else if(type == 2)
						{
								if (Desk.DeskType == (byte)DeskType.Pay)
								{
										//朋友桌 退出桌子
										btnTxtArr.text = GameString.cnString.btn_QuitDesk;
								}
								else
								{
										//好友桌 加入新桌子
										btnTxtArr.text = GameString.cnString.btn_ChangeDesk;
								}
								btnArr[0].SetActive(false);
								btnArr[1].SetActive(true);
								btnArr[2].SetActive(true);
								btnArr[3].SetActive(false);
								btnArr[4].SetActive(false);
								btnArr[5].SetActive(false);
								btnArr[6].SetActive(false);
								btnArr[7].SetActive(true);
								haveClickJixu = false;

								// The countdown starts on Free desks, and on other desks only when
								// the owner is not Desk.Players[0].
								if (Desk.DeskType == (byte)DeskType.Free || Desk.Owner != Desk.Players[0].Uid)
								{
										uiDaojishi.Self.ShowOper((byte)3, 10);
								}

						}

						else if(type == 3)
						{
								btnArr[0].SetActive(false);
								btnArr[1].SetActive(false);
								btnArr[2].SetActive(false);
								btnArr[3].SetActive(true);
								btnArr[4].SetActive(false);
								btnArr[5].SetActive(false);
								btnArr[6].SetActive(false);
								btnArr[7].SetActive(true);

						}
				}
				else
				{
						Hide();
				}
		}
		/// <summary>
		/// Hides every button and enables only btnArr[8]. The panel itself is active only when
		/// huanpai is true.
		/// </summary>
		public void showhuanpai(bool huanpai)
		{
				objSelf.SetActive (huanpai);
			foreach (var item in btnArr) {
				item.gameObject.SetActive(false);
			}
			btnArr[8].SetActive(true);
		}
		/// <summary>
		/// Unlike HideSelf, this also hides the countdown. Both methods clear its IsAutoState.
		/// </summary>
		public void Hide()
		{
				if (uiDaojishi.Self != null)
				{
						uiDaojishi.Self.Hide();
						uiDaojishi.Self.IsAutoState = false;
				}
				
				objSelf.SetActive (false);
		}

		public void HideSelf ()
		{
				if (uiDaojishi.Self != null)
				{
						uiDaojishi.Self.IsAutoState = false;
				}

				objSelf.SetActive (false);
		}

		public void sm_share_click()
		{
    		uiBtnFunction.Self.sm_share_click();
				velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null, "Game click_share");
		}

		public void sm_kuaichong_click()
		{
        UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 3, Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex));
		}

		private void OnLeaveDesk()
		{
				uiGameBegin.Self.ShowReady();
				MessageLogic.SendMsg_3_1 (1, 0, 0);
		}

		/// <summary>
		/// Messages depend on the state of Desk.Players[0]. GameNoBegin sends SendMsg_3_1(1, 0, 0)
		/// and Gameing sends nothing. Any other state sends SendMsg_4_1(true) on a Free desk; on
		/// other desks it leaves the desk and the room, then either shows a tip while IsInGameing
		/// is set or leaves the game. Hide runs even when the login state is not 3.
		/// </summary>
		public void sm_Begin_Click()
		{
				velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null, "Game click_Gamestart");
				if(MessageLogic.m_LoginState ==3 )
				{
						GameRun.Self.G_Init(true);
						uiGameBegin.Self.ShowReady();
						if(Desk.Players[0].State == (byte)GameState.GameNoBegin ) //新进桌子 只有一个人 已成功退出桌子 或者还未进入
						{
								MessageLogic.SendMsg_3_1 (1, 0, 0);
						}
						else if(Desk.Players[0].State != (byte)GameState.Gameing)
						{
								//朋友桌		开桌&清零积分
								if (Desk.DeskType == (byte)DeskType.Free)
								{
										GameMsg.Self.SendMsg_4_1(true);

								}
								else//好友桌 退出桌子
								{
										MessageLogic.SendMsg_3_1 (2, 0, 0);
										MessageLogic.SendMsg_2_11 (2, Room.currRoomInfo.roomIndex, 0, 0,0,0);
										if(MessageLogic.IsInGameing)
										{
												//退出好友房提示
												UIManage.Self.GetFrm<UIFrmGirlTips>().Show(2, ConstString.Constring.strNoLeave, 1);
										}
										else
										{
												UIManage.Self.LeaveGame (); //直接退出房间
										}
								}
						}
			    }
					Hide();
		}

		/// <summary>
		/// Follows the same flow as sm_Begin_Click, except that states other than GameNoBegin and
		/// Gameing always send SendMsg_4_1(true), whatever the desk type. It also sets
		/// haveClickJixu, so the next type 1 ShowGameOper calls sm_Begin_Click itself.
		/// </summary>
		public void sm_Ready_Click()
		{
				velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null, "Game click_GoOnGame");

				if (MessageLogic.m_LoginState == 3)
				{
						haveClickJixu = true;

						GameRun.Self.G_Init(true);
						uiGameBegin.Self.ShowReady();
						
						if(Desk.Players[0].State == (byte)GameState.GameNoBegin ) //新进桌子 只有一个人 已成功退出桌子 或者还未进入
						{
								MessageLogic.SendMsg_3_1 (1, 0, 0);
						}
						else if(Desk.Players[0].State != (byte)GameState.Gameing)//朋友桌		开桌&清零积分
						{
								GameMsg.Self.SendMsg_4_1(true);
						}
				
				}
				Hide();
		}

		/// <summary>
		/// Any state past GameNoBegin, Gameing included, first sends SendMsg_3_1(2, 0, 0). A Free
		/// desk then sends SendMsg_3_1(1, 0, 0), and other desks send SendMsg_2_11 for the current
		/// room. A player still in GameNoBegin sends only SendMsg_3_1(1, 0, 0).
		/// </summary>
		public void sm_Leave_Click()
		{
				velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null, "Game click_ChangeDesk");
				
				if (MessageLogic.m_LoginState == 3)
				{
						GameRun.Self.G_Init(true);
						uiGameBegin.Self.ShowReady();
						if(Desk.Players[0].State != (byte)GameState.GameNoBegin )
						{
								MessageLogic.SendMsg_3_1 (2, 0, 0);

								//朋友桌		开桌&清零积分
								if (Desk.DeskType == (byte)DeskType.Free)
								{
                    MessageLogic.SendMsg_3_1(1, 0, 0);
                }
								else//好友桌 退出桌子
								{
										MessageLogic.SendMsg_2_11 (2, Room.currRoomInfo.roomIndex, 0, 0,0,0);
								}
						}
						else if(Desk.Players[0].State == (byte)GameState.GameNoBegin )
						{
								MessageLogic.SendMsg_3_1 (1, 0, 0);
						}

				}
				Hide();
		}
		public void sm_UnAuto_Click ()
		{
			HideSelf();
		}

		/// <summary>
		/// Every state leaves the game; only Gameing sends SendMsg_4_1(false) first.
		/// </summary>
		public void sm_back_click()
		{
				velnetraTalkingData.Self.SetUserEvent(UserWant.Game,Desk.Players[0],null, "Game click_GoBackHall");

				if(Desk.Players[0].State == (byte)GameState.GameNoBegin)
				{
						UIManage.Self.LeaveGame ();
				}
				else if(Desk.Players[0].State != (byte)GameState.Gameing)
				{
						UIManage.Self.LeaveGame ();
				}
				else
				{
						GameMsg.Self.SendMsg_4_1(false);
						UIManage.Self.LeaveGame ();
				}
				Hide();
		}
		

		/// <summary>
		/// With iswenzi true, only t == 0 acts: it shows btnArr[8] and the tip without touching the
		/// panel or the other buttons. With iswenzi false, t == 5 hides the panel through
		/// showhuanpai(false). Any other t shows the panel, hides btnArr[8] and shows the label; t
		/// values 1 to 3 build new text, and other values keep the previous text.
		/// </summary>
		public void ShowWenzi(int t,bool iswenzi){
		if (iswenzi) {
				if(t==0){
			btnArr[8].SetActive(true);
			lbhuanpai.text = GameString.cnString.Huan_tishi;
			lbhuanpai.gameObject.SetActive(true);
		}	
		}else {
			if(t==5){
				showhuanpai(false);
				return;
			}
			showhuanpai(true);
			if(t==1){
				lbhuanpai.text = GameString.cnString.Huan_Huanpai+GameString.cnString.Huan_Xiajia+","+GameString.cnString.Huan_Dedao+GameString.cnString.Huan_Shangjia+GameString.cnString.Huan_Depai;
			}else if(t==2){
				lbhuanpai.text = GameString.cnString.Huan_Huanpai+GameString.cnString.Huan_Duijia+","+GameString.cnString.Huan_Dedao+GameString.cnString.Huan_Duijia+GameString.cnString.Huan_Depai;
			}else if(t==3){
				lbhuanpai.text = GameString.cnString.Huan_Huanpai+GameString.cnString.Huan_Shangjia+","+GameString.cnString.Huan_Dedao+GameString.cnString.Huan_Xiajia+GameString.cnString.Huan_Depai;
			}	
			btnArr[8].SetActive(false);
			lbhuanpai.gameObject.SetActive(true);
			}
		}
		/// <summary>
		/// Toggles one tile. A new pick is refused when three are already held, when the first pick
		/// fails CheckHandscount, or when its value/10 group differs from the first held value,
		/// with 40 taken as group 3. Example: with [21] held, tapping 23 (group 2) adds it and
		/// tapping 31 is ignored. Deselecting removes one matching value and clears the flag.
		/// </summary>
		public void huanpaii(Majiang pai){
			if(!pai.ISelected){
				if(Huanpaival.Count==3){
					return;
				}
				if(!GameRun.Self.playerHandsPai.CheckHandscount(pai.PaiVal)&&Huanpaival.Count==0){
					return;
				}
				if(Huanpaival.Count!=0){
					int firstSuit = Huanpaival[0]/10;
					int newSuit = pai.PaiVal/10;
					if(pai.PaiVal==40){
						newSuit=3;
					}
					if(Huanpaival[0]==40){
						firstSuit=3;
					}
				if(newSuit!=firstSuit){
					return;
				}
			}else{
				Huanpaival.Clear();
				}
			pai.ISelected = true;
			Huanpaival.Add(pai.PaiVal);
			}else if(Huanpaival.Contains(pai.PaiVal)){
				Huanpaival.Remove(pai.PaiVal);
				pai.ISelected = false;
			}
		}
		/// <summary>
		/// Clears the hand's selection through HuanpaiRechoose and empties the list, so huanpaii
		/// starts again from a first pick.
		/// </summary>
		public void sm_ReChoose_click(){
			GameRun.Self.playerHandsPai.HuanpaiRechoose();
			Huanpaival.Clear();
		}
		public void sm_Huan_click(){
			// Acts only with exactly three values while GameRun.Self.ishuanpai is set and
			// checkishuanpai passes.
			if(Huanpaival.Count==3&&GameRun.Self.ishuanpai){
			if(checkishuanpai(Huanpaival)){

					// Sorts ascending in place, swapping whenever an earlier value is larger, so
					// the message carries the values from low to high. Example: [27,21,24] becomes
					// [21,27,24] and then [21,24,27].
					for(byte i = 0;i< Huanpaival.Count;i++){
						for(byte j = i;j<Huanpaival.Count;j++){
							if(Huanpaival[i]> Huanpaival[j]){
								byte temp = Huanpaival[i];
								Huanpaival[i] = Huanpaival[j];
								Huanpaival[j] = temp;
							}
						}
					}

				GameMsg.Self.SendMsg_4_11(Huanpaival[0],Huanpaival[1],Huanpaival[2]);
				uiDaojishi.Self.Hide();
				showhuanpai(false);
				// Each sent value is hidden from the hand. All selection flags are cleared before
				// the hand is sorted again.
				GameRun.Self.playerHandsPai.FindAndHide(Huanpaival[0],0);
				GameRun.Self.playerHandsPai.FindAndHide(Huanpaival[1],0);
				GameRun.Self.playerHandsPai.FindAndHide(Huanpaival[2],0);
				foreach(var item in GameRun.Self.playerHandsPai.MyPaiArr){
					if(item.ISelected)
					{
						item.ISelected = false;
					}

				}
				GameRun.Self.playerHandsPai.SortHandsPai(0, true);
			}
			}
		}
		/// <summary>
		/// Checks only neighbouring pairs. A pair matches when the tens digits are equal, or when
		/// one value is 40 and the other is in the 30s. Example: [31,40,35] passes and [21,31,35]
		/// fails at the first pair. A list with fewer than two values returns true.
		/// </summary>
		public bool checkishuanpai(List<byte> huanpaival){
						for(int i=0;i<huanpaival.Count-1;i++){
							if(huanpaival[i]/10==huanpaival[i+1]/10){
								continue;
							}else if(huanpaival[i]==40 && huanpaival[i+1]/10==3){
								continue;

							}else if(huanpaival[i]/10==3 && huanpaival[i+1]==40){
								continue;
							}else{
								return false;
							}
						}
			return true;
		}
}
