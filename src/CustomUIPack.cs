/*
 * Implements the prize-wheel betting panel, a five-row leaderboard, the daily-task system and a
 * box that can be resized and dragged. ZPXiaZhuFrm keeps per-slot bet counts and a per-unit amount
 * on a UIGameZP, checks each change against the player's balance and cap, and runs the countdown
 * that drives the lights and the eventTimeOver callbacks. DayTaskWWW turns game events into task
 * ids, posts them to GameConfig.URL_Daytask and rebuilds the shared CurDayTask list from the JSON
 * reply. UIFrmDayTask and DayTaskItem then show that list six rows at a time, and claiming a prize
 * posts oper 2. DragRange clamps its own local position every frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class ZPXiaZhuFrm:MonoBehaviour{
	[SerializeField]private ZPEduFrm myEduFrm;
	[SerializeField]private UIZPMyInfo myInfo;
	/// <summary>
	/// lbxiazhuC holds one label per bet slot, indexed like myUiGameZp.XiazhuCounts, and the clear
	/// loop expects seven of them.
	/// </summary>
	[SerializeField]UILabel lbxiazhu,lballcoin,lbtimereduce;
	[SerializeField]UILabel[] lbxiazhuC;
	[SerializeField]UISprite[] icoSprits;
	[SerializeField]UILabel lbedu;
	[SerializeField]private GameObject lbStop, lbWait, lbGo;
	/// <summary>
	/// spLights needs at least twelve sprites: indices 0-3, 4-7 and 8-11 take colours from
	/// lightColorsb, lightColorsg and lightColorsr.
	/// </summary>
	[SerializeField]UISprite [] spLights;

	public UILabel lbTip;
	public UIGameZP myUiGameZp;
	public GameObject myAlertDialog;

	/// <summary>
	/// The three arrays hold the same four colours, each rotated by one place, so at any tick the
	/// three light groups show different colours.
	/// </summary>
	Color[] lightColorsb = new Color[]{new Color32(90,188,207,0xff), Color.green, new Color32(255,51,51,0xff), new Color32(209,245,11,0xff)};
	Color[] lightColorsg = new Color[] {Color.green, new Color32(255,51,51,0xff), new Color32(209,245,11,0xff), new Color32(90,188,207,0xff)}; 
	Color[] lightColorsr = new Color[] {new Color32(255,51,51,0xff), new Color32(209,245,11,0xff), new Color32(90,188,207,0xff), Color.green}; 

	/// <summary>
	/// UserMoney and MaxMoney are in raw coins, while bet amounts are in units of 10000, so every
	/// check multiplies by 10000 before comparing.
	/// </summary>
	long UserMoney=0;
	int MaxMoney;
	long curUserMoney;
	bool isRounding;
	int x;
	int y;

	public event TimeOver eventTimeOver;
	void Start(){
		SetWaitForPrize(false);
	}
	public void SetLock(bool val)
	{
		// While isRounding is true, every bet, clear and repeat entry point returns without doing
		// anything.
		isRounding = val;
		if(isRounding)
		{
			SetStopLB(true);
		}
		else
		{
			SetStopLB(false);
		}
	}
	public void Setlballcoin(int val){
		// Shows the pool in units of 10000 using float division, so 123456 displays as 12.3456.
		lballcoin.text = "奖池："+ val/10000.0f + "万";
	}
	public void Setlbtimereduce(int val,int stimes2,int Usermoney,int maxMoney){

		// SetValues has to run first so the balance and cap are in place before the countdown
		// starts and the bet checks read them.
		SetValues(Usermoney, maxMoney);
		startTimereduces(val,stimes2);
	}
	public void SetValues(int Usermoney,int maxMoney)
	{
		UserMoney = Usermoney;
		curUserMoney = Usermoney;
		MaxMoney = maxMoney;
	}
	public void startTimereduces(int val,int stimes2)
	{
		StartCoroutine(Settimereduce(val,stimes2));

	}
	/// <summary>
	/// Each pass waits 0.5 s and val drops on every second pass, so one count lasts one second
	/// while the lights step twice. With val=10 and stimes2=5, the loop runs while val &gt; -6: it
	/// shows 10..0 on the timer, then shows the wait tip from 5 down to 0.
	/// </summary>
	IEnumerator Settimereduce(int val,int stimes2)
	{
		x = 0;
		while(val > -stimes2-1)
		{
			if(val>= 0)
				lbtimereduce.text = val.ToString();
			if(val <= 0)
				lbTip.text = "等待开奖 " + (val+stimes2);
			// y cycles 0,1,2,3 as x grows, so the colour pattern repeats every two seconds.
			y = x%4;
			for(int i = 0; i<4; i++)
			{
				spLights[i].color = lightColorsb[ y];
				spLights[i+4].color = lightColorsg[y];
				spLights[i+8].color = lightColorsr[y];
			}
			yield return new WaitForSeconds(0.5f);
			x++;
			Debug.LogWarning(DateTime.Now + " timer:" + val + ", x:" + x);
			// eventTimeOver gets the value after it has been decremented, so listeners see 9 first
			// when counting down from 10.
			if(x%2 == 1){
				val--;
				if(eventTimeOver != null){
					eventTimeOver(val);
				}
			}
		}

	}

	public void SetStopLB(bool f){
		lbStop.SetActive(f);
	}
	public void SetWaitForPrize(bool f){
		lbWait.SetActive(f);
	}
	public void SetTimer(bool f){
		lbtimereduce.gameObject.SetActive(f);
	}
	public void SetGoLB(bool f){
		lbGo.SetActive(f);
	}

	public void XiazhuCount0()
	{
		XiazhuCount(0);
	}
	/// <summary>
	/// The cap is checked before the balance, so when both fail only the cap message appears. A bet
	/// adds one to slot i and one to the total, and both checks use the total plus one.
	/// </summary>
	void XiazhuCount(int i)
	{	
		if(!isRounding)
		{
			if(CalcuationTopNext())
			{
				if(CalcuationPoorNext())//判断余额是否足够
				{
					//判断是否最大值封顶
					{
						//下注声音
						SoundHelper.Self.PlaySound("xiazhu");
						//下注数一次
						myUiGameZp.XiazhuCounts[i]++;
						//下注总注数加一
						myUiGameZp.XiaZhuZongCount++;
						//下注显示一次
						lbxiazhuC[i].text = myUiGameZp.XiazhuCounts[i].ToString();
						// Green marks a slot that holds a bet. XiaZhuClear sets it back to white.
						lbxiazhuC[i].color = new Color(0,1,0);
						
						//显示余额
						showMoney(true);
					}
				}else{
					alertPoor();
				}
			}else{
				alertTop();
			}
		}
	}
	public void XiazhuCount1()
	{
		XiazhuCount(1);
	}
	public void XiazhuCount2()
	{
		XiazhuCount(2);
	}
	public void XiazhuCount3()
	{
		XiazhuCount(3);
	}
	public void XiazhuCount4()
	{
		XiazhuCount(4);
	}
	public void XiazhuCount5()
	{
		XiazhuCount(5);
	}
	public void XiazhuCount6()
	{
		XiazhuCount(6);
	}
	
	void alertTop()
	{	
		// The message depends on myUiGameZp.top: when it is 0 the under-100k-coins message is
		// shown, otherwise the cap-reached message.
		if(myUiGameZp.top == 0)
		{
			UIManage.Self.GetFrm<UIFrmTips>().Show("您的金币少于10万，不能下注",3);
		}
		else
			UIManage.Self.GetFrm<UIFrmTips>().Show("您的投注值已封顶",3);
	}
	/// <summary>
	/// Changing the unit amount keeps the current total count and checks the new amount against it.
	/// For example, amount 10 with 3 bets needs 300000 coins both within the cap and within the
	/// balance.
	/// </summary>
	public void SetEdu(int val	)
	{
		if(!isRounding)
		{
			if(CalcuationMoneyTop(val))
			{
				if(CalcuationMoneyPoor(val))
				{
					myUiGameZp.XiazhuEdu = val;
					showMoney(true);
				}
				else{
					alertPoor();
				}
			}
			else{
				alertTop();
			}
		}
	}
	void alertPoor()
	{
		SoundHelper.Self.PlaySound("cannotxiazhu");
		UIManage.Self.GetFrm<UIFrmTips>().Show("您的金币余额不足",3);//不能下注余额不足提示
	}
	bool CalcuationPoorRepeat()
	{
		// The repeat checks use the previous round's amount and total. Amount 5 with 4 bets needs
		// 200000 coins.
		return myUiGameZp.XiazhuEduOld*myUiGameZp.XiaZhuZongCountOld * 10000 <= UserMoney;
	}
	bool CalcuationTopRepeat()
	{
		return myUiGameZp.XiazhuEduOld*myUiGameZp.XiaZhuZongCountOld * 10000 <= MaxMoney;
	}
	
	bool CalcuationPoorNext()
	{
		// For example, amount 5 with 3 bets placed tests 5*4*10000 = 200000 against UserMoney.
		return myUiGameZp.XiazhuEdu*(myUiGameZp.XiaZhuZongCount+1) * 10000 <= UserMoney;
	}
	
	bool CalcuationTopNext()
	{
		return myUiGameZp.XiazhuEdu*(myUiGameZp.XiaZhuZongCount+1) * 10000 <= MaxMoney;
	}
	
	bool CalcuationMoneyPoor(int edu)
	{
		return edu * myUiGameZp.XiaZhuZongCount * 10000 <= UserMoney;
	}
	bool CalcuationMoneyTop(int edu)
	{
		return edu * myUiGameZp.XiaZhuZongCount * 10000 <= MaxMoney;
	}
	
	void showMoney(bool isRefreshGold)
	{
		// curCostMoney stays in units of 10000. With amount 5 and 3 bets it becomes 15, and 150000
		// is subtracted from the shown balance.
		myUiGameZp.curCostMoney = myUiGameZp.XiazhuEdu * myUiGameZp.XiaZhuZongCount;
		curUserMoney = UserMoney - myUiGameZp.curCostMoney * 10000;
		if(isRefreshGold)
		{
			// When isRefreshGold is false the labels still update, but the balance shown in myInfo
			// is left as it was.
			myInfo.SetMoney(curUserMoney);
		}
		lbxiazhu.text = "下注总额 " +myUiGameZp.XiazhuEdu.ToString()+ "万 X " + myUiGameZp.XiaZhuZongCount.ToString() + " = " + myUiGameZp.curCostMoney.ToString() +"万";
		lbedu.text = "额度\n" + myUiGameZp.XiazhuEdu.ToString() +"万";
		
	}
		
	public void XiaZhuClear()
	{
		if(!isRounding)
			XiaZhuClear(true);
	}
	public void XiaZhuClear(bool isRefreshGold)
	{
		if(!isRounding)
		{
			myUiGameZp.XiaZhuZongCount = 0;
			myUiGameZp.curCostMoney = 0;

			// Always resets seven slots, so XiazhuCounts and lbxiazhuC must each hold at least
			// seven entries.
			for(int a = 0; a < 7 ; a++)
			{
				myUiGameZp.XiazhuCounts[a] = 0;
				
				lbxiazhuC[a].text = myUiGameZp.XiazhuCounts[a].ToString();
				lbxiazhuC[a].color = new Color(1,1,1);
			}
			showMoney(isRefreshGold);
			myEduFrm.Hide();
		}
	}
	
	
	public void XiaZhuRepeat() {
		if(!isRounding)
		{
			// Clears first so the previous round is copied into empty slots, and the balance
			// checks work from a zero total.
			XiaZhuClear();
			if(CalcuationTopRepeat())
			{
				if(CalcuationPoorRepeat())
				{
					myUiGameZp.XiazhuEdu = myUiGameZp.XiazhuEduOld;
					// Only the amounts 1, 5 and 10 select a button in myEduFrm. Any other value
					// leaves it unchanged before it is hidden again below.
					switch(myUiGameZp.XiazhuEdu)
					{
					case 1:
						myEduFrm.Show(0);
						break;
					case 5:
						myEduFrm.Show(1);
						break;
					case 10:
						myEduFrm.Show(2);
						break;
					}
					myUiGameZp.XiaZhuZongCount = myUiGameZp.XiaZhuZongCountOld;
					for(int a = 0; a< myUiGameZp.XiazhuCounts.Length;a++)
					{
						myUiGameZp.XiazhuCounts[a] = myUiGameZp.XiazhuCountsOld[a];
						lbxiazhuC[a].text = myUiGameZp.XiazhuCounts[a].ToString();
						// Slots restored with zero keep the white colour set by the clear.
						if(myUiGameZp.XiazhuCounts[a] != 0)
						{
							lbxiazhuC[a].color = new Color(0,1,0);
						}
					}
					showMoney(true);
					
					myEduFrm.Hide();
					
				}
				else{
					alertPoor();
				}
			}
			else{
				alertTop();
			}
		}
	}


	public void init(){

		// Unlocks betting and hides the stop marker directly rather than through SetLock, and
		// blanks the countdown label.
		isRounding = false;
		lbStop.SetActive(false);
		lbtimereduce.text = string.Empty;
	}
}

public class ZPpaihangbangFrm:MonoBehaviour{
	[SerializeField]UILabel[] lbpaihangbangs;
	public void Setpaihangb(string[] phbstr,string[] phbmoneystr){
		// Always fills exactly five rows, so both arrays need at least five items. The bracketed
		// hex codes are NGUI colour tags and [-] closes each one.
		for(int a = 0; a < 5; a++)
			lbpaihangbangs[a].text = "[63B7AB]" + (a+1).ToString() + " " + phbstr[a] + "[-]\n    [C2F3EC]" + phbmoneystr[a] + "[-]";
	}
}

/// <summary>
/// 日常任务刷新
/// </summary>
public class DayTaskItem : MonoBehaviour
{
	/// <summary>
	/// One row of the daily-task list. Show binds a TaskItem, and a null hides the row.
	/// </summary>
	[SerializeField]
	private UITexture txPrizeIco;

	[SerializeField]
	private UILabel lbTaskName;
	[SerializeField]
	private UILabel lbPrize;
	[SerializeField]
	private UILabel lbTaskNum;
	[SerializeField]
	private GameObject ObjComplete;
	TaskItem tempval;
	/// <summary>
	/// Maps a prize_type number to the id passed to GameWWW.GetCoinTexture or to GetSrcItemById.
	/// UIFrmDayTask keeps an identical copy.
	/// </summary>
	int[] ico = { 0 ,3 ,-1 ,1 ,-1 ,1, 2 ,3, 4, -1 ,5,6};
	public void Show(TaskItem val)
	{
		if(val == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		tempval = val;
		lbTaskName.text = val.desc;
		ObjComplete.SetActive(false);
		// prize is used as a format string, and prize_num fills its {0}.
		lbPrize.text = string.Format(val.prize, val.prize_num);
		// prize_type values below 5 use a coin texture. Larger values look up an item icon from
		// GameConfig.SrcItemList.
		if(int.Parse(val.prize_type) < 5)
		{
			txPrizeIco.mainTexture = GameWWW.GetCoinTexture(ico[int.Parse(val.prize_type)]);
		}else{
			ItemSrc srcPeijian = GameConfig.SrcItemList.GetSrcItemById(ico[int.Parse(val.prize_type)]);
			txPrizeIco.mainTexture = srcPeijian.GetItemIco();
		}
		// State "0" shows progress/total with the progress in yellow. State "1" shows the complete
		// marker. Any other state shows strYiWanCheng.
		if(val.state == "0"){
			lbTaskNum.text = "[ffff00]"+val.progress + "[-]/" + val.totalp;
		}else if(val.state == "1"){
			lbTaskNum.text = string.Empty;
			ObjComplete.SetActive(true);
		}else{
			lbTaskNum.text = ConstString.Constring.strYiWanCheng;
		}

	}
	void OnDrag()
	{
		// Forwards drags on a row to the list so it can page its window of tasks.
		UIFrmDayTask.Self.DragFriend();
	}
	//任务领取
	public void sm_click()
	{
		// Only tasks in state "1" (done, not yet claimed) can be claimed.
		if(tempval.state == "1")
			UIFrmDayTask.Self.GetPrzie(tempval);
	}
}

/// <summary>
/// 日常任务万维
/// </summary>
public class DayTaskWWW:MonoBehaviour
{
	/// <summary>
	/// Singleton: only the first instance to wake is kept. UIFrmDayTask's Awake reads Self, so this
	/// object must wake before it.
	/// </summary>
	static DayTaskWWW self=null;
	public static DayTaskWWW Self
	{
		get{
			return self;
		}
	}
	void Awake()
	{
		if(self==null)
			self=this;
	}
	
	/// <summary>
	/// Static and shared. UIFrmDayTask reads and sorts it directly, and getDayTaskjson replaces its
	/// contents after each server reply.
	/// </summary>
	public static List<TaskItem> CurDayTask = new List<TaskItem>();
	
	public event Event_BeginDayTask event_BeginDayTask;
	
	/// <summary>
	/// Set by getDayTaskjson when any task in the reply has state "1".
	/// </summary>
	public static bool canGet=false;
	
	/// <summary>
	/// 记录上一条TaskID
	/// </summary>
	string tempstr = string.Empty;

	/// <summary>
	/// Per-game counters, zeroed by NewGame and raised by xiaohupai. hupai then compares them
	/// against its thresholds.
	/// </summary>
	int hucount;
	int zimoPH;
	int qingyiseZimo;
	public void NewGame(){
		hucount = 0;
		zimoPH = 0;
		qingyiseZimo = 0;
		tempstr = string.Empty;
	}
	public void MatchOper(GameMatchInfo match) {
		string taskIds = string.Empty;
		// Task (1,3) counts for any finished match, and (3,5) only when myRanking is 1. Matching
		// open tasks are sent together as a comma-joined id list.
		int taskid = FindTaskItem(1,3);
		if(taskid > -1 && CurDayTask[taskid].state == "0"){
			taskIds = CurDayTask[taskid].id;
		}
		if(match.myRanking == 1) {
			taskid = FindTaskItem(3,5);
			if(taskid > -1 && CurDayTask[taskid].state == "0"){
				if(taskIds != string.Empty)
					taskIds = taskIds + "," + CurDayTask[taskid].id;
				else{
					taskIds = CurDayTask[taskid].id;
				}
			}
		}
		if(taskIds != string.Empty)
			DayTaskOper(1,taskIds);
	}
	/// <summary>
	/// True from DayTaskOper until the request returns.
	/// </summary>
	static bool isDayT = false;
	/// <summary>
	/// Evaluated once per hand result. The counter thresholds mean, for example, that (2,4) only
	/// counts once hucount reaches 5.
	/// </summary>
	public void hupai(SuanfenRet sf){

		if(sf.defen[0] > 0)//1-2
			updateTask(1,2,1);
		if(hucount > 4)//2-4
			updateTask(2,4,1);
		if(zimoPH > 1)//2-6
			updateTask(2,6,1);
		if(qingyiseZimo > 2)//3-4
			updateTask(3,4,1);
		if(sf.ani0[0][1] == GameString.cnString.sf_buting)//3-7
			updateTask(3,7,1);
		if(sf.ani0[0][0] == GameString.cnString.sf_huazhu)//3-8
			updateTask(3,8,1);
		if(GameRun.Self.currDeskData.JiaBeiVal[0] > 1)//2-7
			updateTask(2,7,1);
	}
	/// <summary>
	/// Each winning hand adds to hucount. Self-drawn PiHu and QingYiSe wins are only counted here,
	/// and hupai turns those counts into task progress.
	/// </summary>
	public void xiaohupai(RETHupaifen val){
		hucount++;
		//2-1
		if(val.ismenqing){
			updateTask(2,1,1);

			if(val.huname == GameString.cnString.Hu_QingYiSe)//3-2
				updateTask(3,2,1);

			if(val.huname == GameString.cnString.Hu_QP)//3-3
				updateTask(3,3,1);
		}
		if(val.zimo){
			if(val.huname == GameString.cnString.Hu_PiHu)//2-6
				zimoPH++;
			if(val.huname == GameString.cnString.Hu_QingYiSe)
				qingyiseZimo++;
		}

		if(val.huname == GameString.cnString.Hu_QingYiSe)//2-2
			updateTask(2,2,1);

		if(val.huname == GameString.cnString.Hu_PengPengHu)//2-5
			updateTask(2,5,1);

		if(val.huname == GameString.cnString.Hu_QP)//3-1
			updateTask(3,1,1);

	}
	/// <summary>
	/// 杠牌
	/// </summary>
	public void gameoper(PaiOper oper){
		// Only OPER_AGANG counts, toward task (2,3).
		if(oper == PaiOper.OPER_AGANG)
			updateTask(2,3,1);
	}
	
	/// <summary>
	/// 更新任务
	/// </summary>
	/// <param name="Type1">Type1.</param>
	/// <param name="Type2">Type2.</param>
	/// <param name="progress">几个1进度.</param>
	public void updateTask(int Type1,int Type2,int progress){
		// Ids of open matching tasks pile up in tempstr with a trailing comma. For example, ids 12
		// and 15 give "12,15,".
		int ts = FindTaskItem(Type1,Type2);
		if(ts > -1)
			if(CurDayTask[ts].state == "0")
				tempstr = tempstr+CurDayTask[ts].id+",";
		// A call for (1,1) sends the batch. Its own id is appended first if that task is open,
		// then the trailing comma is cut so "12,15," is sent as "12,15". tempstr is only emptied
		// by NewGame.
		if(Type1 == 1 && Type2 == 1){
			if(tempstr != string.Empty){
				tempstr = tempstr.Substring(0,tempstr.LastIndexOf(','));
				DayTaskOper(1,tempstr);
			}
		}
	}
	
	int FindTaskItem(int type1,int type2)
	{
		// Returns the first task whose type strings match, or -1 if none does.
		for(int a=0;a<CurDayTask.Count;a++)
		{
			if(CurDayTask[a].type1 == type1.ToString() && CurDayTask[a].type2 == type2.ToString())
			{
				return a;
			}
		}
		return -1;
	}
	

	
	
	public void DayTaskOper(int oper,string arr8){
		isDayT = true;
		StartCoroutine(DayTaskOperJson(oper,arr8));
	}
	IEnumerator DayTaskOperJson(int oper,string arr8){

		int currtime = MessageLogic.Time_Server;
		// oper, Uid, sp, pwdMd5, platform number and server time are joined in the same order as
		// arr0..arr5. The result goes through MessageDate.JalrevexPwdMd5 and is sent as arr6.
		string skey = oper + Desk.Players[0].Uid.ToString() + Desk.Players[0].sp.ToString() + Desk.Players[0].pwdMd5 + ((int)Application.platform).ToString() +  currtime.ToString();
		skey = MessageDate.JalrevexPwdMd5(skey);
		WWWForm form =new WWWForm();
		form.AddField("arr0",oper);
		form.AddField("arr1",Desk.Players[0].Uid);
		form.AddField("arr2",Desk.Players[0].sp);
		form.AddField("arr3",Desk.Players[0].pwdMd5);
		form.AddField("arr4",(int)Application.platform);
		form.AddField("arr5",currtime);
		form.AddField("arr6",skey);
		form.AddField("arr7",Desk.Players[0].Gameid);
		form.AddField("arr8",arr8);
		WWW www= new WWW(GameConfig.URL_Daytask,form);
		yield return www;
		isDayT = false;
		// When the request has an error or an empty body, nothing is parsed and event_BeginDayTask
		// is not raised.
		if(www.error == null){
			if(www.text != string.Empty){
				getDayTaskjson(www.text,oper,arr8);
			}
		}
	}

	void getDayTaskjson(string json,int oper,string arr8){
		DayTaskList dayTask = null;
		try{
			dayTask = JsonMapper.ToObject<DayTaskList>(json);
			// The list is emptied before the reply is merged in. If parsing throws, the error is
			// logged, the list may be left empty, and the event is still raised.
			CurDayTask.Clear ();
			canGet=false;
			CurDayTask.AddRange(dayTask.data);
			// Of tasks (1,1), (1,2) and (1,3): when (1,1) is claimed it is dropped, and (1,3) is
			// also dropped unless (1,2) was claimed and dropped. When (1,1) is not claimed, (1,2)
			// and (1,3) are always dropped.
			if(RemoveItem(1,1,false)){
				if(!RemoveItem(1,2,false)){
					RemoveItem(1,3,true);
				}
			}else{
				RemoveItem(1,2,true);
				RemoveItem(1,3,true);
			}

			// Walks backward so removing an entry does not skip the next one. Claimed tasks (state
			// "2") are removed, which leaves only states "0" and "1" in the list.
			for(int a = CurDayTask.Count-1; a>=0; a--)
			{
				if(CurDayTask[a].state == "1")
					canGet = true;
				if(CurDayTask[a].state == "2")
					CurDayTask.Remove(CurDayTask[a]);
			}
		}catch(Exception e){
			Debug.LogError(e.Message);
		}
		if(event_BeginDayTask!=null)
			event_BeginDayTask(oper);
	}

	/// <summary>
	/// 移除输赢条目
	/// </summary>
	bool RemoveItem(int t1,int t2,bool must){
		// With must set, the first match is removed whatever its state. Otherwise it is removed
		// only when already claimed. Returns true when something was removed.
		if(FindTaskItem(t1,t2) > -1){
			if(must){
				CurDayTask.Remove(CurDayTask[FindTaskItem(t1,t2)]);
				return true;
			}else{
				if(CurDayTask[FindTaskItem(t1,t2)].state == "2"){
					CurDayTask.Remove(CurDayTask[FindTaskItem(t1,t2)]);
					return true;
				}
			}
		}
		return false;
	}
}
public class DayTaskList{
	public string arr0;
	public string arr1;
	public string result;
	public string msg;
	public List<TaskItem> data = new List<TaskItem>();
}
public class TaskItem
{
	public string id;//命令号
	public string type1;//任务理由
	public string type2;//ID
	public string totalp;//完成度
	public string progress;//完成进度
	public string prize;//奖励文笔
	public string prize_type;//1元宝2银币3钻石数
	public string prize_num;//奖励个数
	public string desc;//任务描述
	public string gameid;//游戏ID
	public string state;//任务状态 0未完成 1完成未领取 2完成已经领取

}






/// <summary>
/// 日常任务
/// </summary>

#region Ui Frm DayTask

/// <summary>
/// Ui frm day task.
/// </summary>
public class UIFrmDayTask : UIFrmBase {
	/// <summary>
	/// Singleton like DayTaskWWW: only the first instance is kept.
	/// </summary>
	static UIFrmDayTask self=null;
	public static UIFrmDayTask Self
	{
		get{
			return self;
		}
	}
	void Awake()
	{
		if(self==null)
			self=this;
		// Needs DayTaskWWW.Self to be set already, otherwise this line has nothing to subscribe
		// to.
		DayTaskWWW.Self.event_BeginDayTask += new Event_BeginDayTask(Self_event_BeginDayTask);
	}
	
	void Self_event_BeginDayTask(int oper) {
		// Only claim replies (oper 2) pop the prize panel to 1.2x. onFinished is cleared so any
		// ScaleDone left from a close animation does not run.
		if(oper==2){
			PrizeItemAni = TweenScale.Begin(PrizeItem, 0.2f, new Vector3(1.2f,1.2f,1f));
			PrizeItemAni.onFinished.Clear();
			PrizeListObj.SetActive(false);
		}
	}
	
	[SerializeField] DayTaskItem[] myDayTaskItem;
	[SerializeField] Transform DayTaskItemT;
	[SerializeField] UIPanel DayTaskItemP;
	[SerializeField] GameObject PrizeItem;
	[SerializeField] UITexture txPrizeIco;
	[SerializeField] UILabel lbPrizeDesc;
	[SerializeField] GameObject PrizeListObj;
	TweenScale PrizeItemAni;
	
	[SerializeField] GameObject TaskCom;
	
	public override void Show()
	{
		base.Show();
		TaskCom.SetActive(false);
		RefreshList();
		PrizeItem.SetActive(false);
	}
	//任务关闭
	public void sm_click_close()
	{
		Hide();
	}
	public void RefreshList()
	{
		// Puts the scroll view back at the top and resets the window to indices 0..5, which is six
		// rows.
		DayTaskItemT.localPosition = new Vector3(0,5,0);
		DayTaskItemP.clipOffset = new Vector2(0,-5);
		curFriendStartid = 0;
		curFriendEndid = 5;
		// Sorts by state descending, then by id ascending. Since claimed tasks were removed,
		// claimable ones ("1") come before open ones ("0"). id and state must parse as integers.
		DayTaskWWW.CurDayTask.Sort (delegate(TaskItem a, TaskItem b) {
			if(a.state != b.state){
				return int.Parse(b.state)-int.Parse(a.state);
			}else{
				return  int.Parse(a.id)-int.Parse(b.id);
			}
		});
		foreach(DayTaskItem t in myDayTaskItem)
		{
			t.Show(null);
		}
		
		// At most six rows are filled here. FchangeShow shows the rest.
		int end = 6;
		if(DayTaskWWW.CurDayTask.Count < 6){
			end = DayTaskWWW.CurDayTask.Count;
		}
		
		for(int a=0;a<end;a++){
			myDayTaskItem[a].Show(DayTaskWWW.CurDayTask[a]);
		}
		
		PrizeListObj.SetActive(true);
		
		
		if(DayTaskWWW.CurDayTask.Count==0)
		{
			TaskCom.SetActive(true);
		}
	}

	/// <summary>
	/// 领取任务奖励
	/// </summary>
	public void GetPrzie(TaskItem val)
	{
		// Sends oper 2 with the task id. The reply rebuilds CurDayTask and raises
		// event_BeginDayTask(2).
		DayTaskWWW.Self.DayTaskOper(2,val.id);
		
		PrizeItem.SetActive(true);
		
		lbPrizeDesc.text = string.Format(val.prize, val.prize_num);
		if(int.Parse(val.prize_type) < 5)
		{
			txPrizeIco.mainTexture = GameWWW.GetCoinTexture(ico[int.Parse(val.prize_type)]);
		}else{
			ItemSrc srcPeijian = GameConfig.SrcItemList.GetSrcItemById(ico[int.Parse(val.prize_type)]);
			txPrizeIco.mainTexture = srcPeijian.GetItemIco();
		}
		
		velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn,Desk.Players[0],null,"DayTask GetPrz");
	}

	int[] ico = { 0 ,3 ,-1 ,1 ,-1 ,1, 2 ,3, 4, -1 ,5,6};
	
	public void sm_click_btnPrizeItem()
	{
		// Shrinks the prize panel to zero over AniTime, then ScaleDone refreshes the list.
		PrizeItemAni = TweenScale.Begin(PrizeItem, AniTime, Vector3.zero);
		PrizeItemAni.onFinished.Clear();
		PrizeItemAni.onFinished.Add(new EventDelegate(ScaleDone));
	}
	void ScaleDone()
	{
		RefreshList();
	}
	
	int curFriendStartid=0;
	int curFriendEndid=5;
	public void DragFriend()
	{
		// Scrolling past y 6 pages back and past y 217 pages forward. Each page moves the six-row
		// window by three tasks.
		if(DayTaskItemT.localPosition.y < 6){
			FchangeShow(true);
		}else if(DayTaskItemT.localPosition.y > 217){
			FchangeShow(false);
		}
	}
	void FchangeShow(bool down)
	{
		int temp = 0;
		if(down){
			if(curFriendStartid != 0){
				curFriendEndid = curFriendEndid - 3;
				curFriendStartid = curFriendStartid - 3;
				// Moves the view to 218, just past the forward threshold, so the rows that were
				// just rebound line up with where they sat before. Start moves in steps of 3 from
				// 0, so the window always stays start..start+5.
				DayTaskItemT.localPosition = new Vector3(0,218,0);
				DayTaskItemP.clipOffset = new Vector2(0,-218);
				
				if(curFriendEndid < 5)
					curFriendEndid = 5;
				for(int a = curFriendStartid; a<=curFriendEndid;a ++){
					myDayTaskItem[temp].Show(DayTaskWWW.CurDayTask[a]);
					temp++;
				}
				
			}
			
		}else{
			// For example, with 8 tasks, the window 0..5 moves to 3..8. Rows for indices 3..7 are
			// filled and the sixth row is hidden because index 8 is past the end.
			if(curFriendEndid < DayTaskWWW.CurDayTask.Count-1){
				curFriendStartid = curFriendStartid + 3;
				curFriendEndid = curFriendEndid + 3;
				DayTaskItemT.localPosition = new Vector3(0,5,0);
				DayTaskItemP.clipOffset = new Vector2(0,-5);
				for(int a = curFriendStartid; a<=curFriendEndid;a ++){
					if(a > DayTaskWWW.CurDayTask.Count-1){
						myDayTaskItem[temp].Show(null);
					}else{
						myDayTaskItem[temp].Show(DayTaskWWW.CurDayTask[a]);
					}
					temp++;
				}	
			}
		}
		
	}
	
}

#endregion

public class DragRange:MonoBehaviour{

	Transform tranself;
	[SerializeField]
	private Vector2 RangeMod = new Vector2(640,480);
	Vector2 Range = Vector2.zero;
	UISprite uisp;
	[SerializeField]
	private UIScrollBar scb;
	BoxCollider box;
	Vector2 size = Vector2.zero;
	Vector3 pos = Vector3.zero;

	void Start () {
		tranself = transform;
		// Needs a BoxCollider on the same object, since its x and y size set how far the box may
		// move.
		box = collider as BoxCollider;
		size = new Vector2(box.size.x,box.size.y);
		uisp = GetComponent<UISprite>();
		/// 计算出可拖动范围
		Range = (RangeMod-size)/2;
	}
	
	void Update () {
		// Reclamps every frame, so drags, tweens and resizes can never leave the box outside the
		// range.
		pos = tranself.localPosition;
		if(pos.x < -Range.x)
			pos.x = -Range.x;
		else if(pos.x > Range.x)
			pos.x = Range.x;
		
		if(pos.y < -Range.y)
			pos.y = -Range.y;
		else if(pos.y > Range.y)
			pos.y = Range.y;
		
		tranself.localPosition = pos;
	}
	public void sm_ScaleVal(){
		// Scroll value 0..1 maps to a square side of 80..480. At 480 the vertical range becomes 0,
		// so the box is held at the centre height.
		int side = (int)Mathf.Lerp(80,480,scb.value);
		size = new Vector2(side,side);
		box.size = new Vector3(side,side,0);
		uisp.width = side;
		uisp.height = side;
		Range = (RangeMod-size)/2;
	}
}
