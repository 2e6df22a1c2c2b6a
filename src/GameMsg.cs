/*
 * Decodes mahjong game messages of main command 4 into calls on GameRun.Self, and builds the
 * matching command-4 requests sent to the server. Awake keeps the first instance as the static
 * Self and subscribes DealGameMsg to MessageLogic.event_MessageArrivaled; OnDestroy removes that
 * subscription. Each DealMsg handler reads fields in exact wire order from the MessageDate, so one
 * read out of place shifts every later field. Server seat ids are turned into local player indices
 * through Desk.GetPlayerIndexBySiteId before use, and index 0 is treated as the local player. Each
 * SendMsg method creates a MessageDate, writes the header with command 4 and its subcommand,
 * appends bytes and sends it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMsg:MonoBehaviour {
	/// <summary>
	/// Set only by the first Awake; a later instance does not replace it but still subscribes to
	/// the message event.
	/// </summary>
	private static GameMsg self = null;
	public static GameMsg Self{
		get{
			return self;
		}
	}
	// Use this for initialization
	void Awake () 
	{
		if(self == null)
		{
			self = this;
		}
		//注册收到消息事件
		MessageLogic.event_MessageArrivaled += DealGameMsg;
	}

	void OnDestroy()
	{
		// The static event holds a delegate to this instance, so removing it here stops messages
		// from reaching a destroyed component.
		MessageLogic.event_MessageArrivaled -= DealGameMsg;
	}

	//处理麻将游戏的消息
	private void DealGameMsg(MessageDate msg)
	{
		// Other main commands are ignored here, and unknown subcommands fall through to the empty
		// default.
		if(msg.MessageCmd == 4)
		{
			switch(msg.MessageSCmd)
			{
			case 1: //玩家准备
				DealMsg_4_1(msg);
				break;
				
			case 10: //游戏开局
				DealMsg_4_10(msg);
				break;
				
			case 11: //换牌结果
				DealMsg_4_11(msg);
				break;
			case 12: //财富
				DealMsg_4_12(msg);
				break;
			case 15: //定缺
				// C# evaluates arguments left to right, so the first byte read is the seat id and
				// the second is the value passed with it.
				GameRun.Self.G_Dingque(Desk.GetPlayerIndexBySiteId(msg.ReadByte()),msg.ReadByte());
				break;
				
			case 20: //背牌
				DealMsg_4_20(msg);
				break;
				
			case 21: //出牌
				DealMsg_4_21(msg);
				break;
				
			case 22: //通知胡牌
				DealMsg_4_22(msg);
				break;
				
			case 48: //胡牌
				DealMsg_4_48(msg);
				break;
				
			case 49: //同步剩余的牌
				DealMsg_4_49(msg);
				break;
				
			case 50: //剪息牌
				DealMsg_4_50(msg);
				break;
			case 51: //荒庄
				GameRun.Self.G_Huangzhuang();
				break;
				
			case 60: //断线重连
				DealMsg_4_60(msg);
				break;
			case 100: //离开房间
				DealMsg_4_100(msg);
				break;
			default:
				break;
			}
		}
	}

	//玩家发送准备
	public void SendMsg_4_1(bool isReady)
	{
		MessageDate sendDate = new MessageDate();
		MessageManage.InitMessageHead(sendDate, 4, 1);
		// The ready flag goes out as a byte value: 20 for ready, 10 otherwise.
		byte act = 10;
		if(isReady)
		{
			act = 20;
		}

		sendDate.WriteDate(act);
		MessageManage.SendMessage(sendDate);
	}
	//发送开局消息
	public void SendMsg_4_10()
	{
		MessageDate sendDate = new MessageDate();
		MessageManage.InitMessageHead(sendDate, 4, 10);
		byte data = Desk.GetMySiteID();
		sendDate.WriteDate(data);
		MessageManage.SendMessage(sendDate);
	}
	//发送换牌消息
	public void SendMsg_4_11(byte Hpai1,byte Hpai2,byte Hpai3)
	{
		MessageDate sendDate = new MessageDate();
		MessageManage.InitMessageHead(sendDate, 4, 11);
		// The seat id is sent offset by 5, so seat 2 goes out as 7.
		byte siteId = (byte)(Desk.GetMySiteID()+5);
		sendDate.WriteDate(siteId);
		sendDate.WriteDate(Hpai1);//被换的牌
		sendDate.WriteDate(Hpai2);//被换的牌
		sendDate.WriteDate(Hpai3);//被换的牌
		MessageManage.SendMessage(sendDate);
	}
	//发送进行游戏中的出牌消息
	public void SendMsg_4_21(PaiOper oper,byte pai,byte type)
	{
		MessageDate sendDate = new MessageDate();
		MessageManage.InitMessageHead(sendDate, 4, 21);
		byte siteId = Desk.GetMySiteID();
		sendDate.WriteDate(siteId);
		sendDate.WriteDate((byte)oper);//出牌方式
		sendDate.WriteDate(pai);//牌
		// The fourth byte is always written as 0.
		sendDate.WriteDate((byte)0);//预留
		MessageManage.SendMessage(sendDate);
	}
	//发送抢杠胡的消息
	public void SendMsg_4_22()
	{
		MessageDate sendDate = new MessageDate();
		MessageManage.InitMessageHead(sendDate, 4, 22);
		byte siteId = Desk.GetMySiteID();
		sendDate.WriteDate(siteId);
		sendDate.WriteDate((byte)0);//预填0
		MessageManage.SendMessage(sendDate);
	}

	//离开房间消息
	public void SendMsg_4_100()
	{
		MessageDate sendDate = new MessageDate();
		MessageManage.InitMessageHead(sendDate, 4, 100);
		// The body is always the single byte 1.
		sendDate.WriteDate((byte)1);
		MessageManage.SendMessage(sendDate);
	}

	//玩家准备
	private void DealMsg_4_1(MessageDate msg)
	{
		byte siteId = msg.ReadByte();
		byte ready = msg.ReadByte();
		byte playerIndex = Desk.GetPlayerIndexBySiteId(siteId);
		GameRun.Self.G_PlayerReady(playerIndex,ready);
	}
	//玩家游戏开局数据
	private void DealMsg_4_10(MessageDate msg)
	{
		// Layout: banker seat, a second seat byte, four dice bytes, one skipped byte, a tile
		// count, then that many tile bytes.
		byte bankSiteId = msg.ReadByte();//庄家
		byte zhuangDice = msg.ReadByte();
		byte[] fleaDice = new byte[4];
		fleaDice[0] = msg.ReadByte();
		fleaDice[1] = msg.ReadByte();
		fleaDice[2] = msg.ReadByte();
		fleaDice[3] = msg.ReadByte();
		msg.ReadByte();
		byte count = msg.ReadByte();
		
		List<byte> muster = new List<byte>();
		for(int i=0;i<count;i++)
		{
			muster.Add (msg.ReadByte());
		}
		byte bankPlayerIndex = Desk.GetPlayerIndexBySiteId(bankSiteId);
		// The second byte is itself treated as a seat id and mapped to the player index passed to
		// G_Begin.
		byte playerIndex = Desk.GetPlayerIndexBySiteId(zhuangDice);

		//乱顺序
		if(bankPlayerIndex == 0)
		{
			byte tempB;
			int randtemp1;
			int randtemp2;
			// Makes 100 swaps of two random positions; a pair may name the same position, leaving
			// the list unchanged for that step.
			for(int i=0;i<100;i++)//乱顺序
			{
				// Random.Range with int bounds excludes the maximum, giving 1 to 99 before the
				// modulus, so count must be nonzero here.
				randtemp1 = Random.Range(1,100)%count;
				randtemp2 = Random.Range(1,100)%count;
				
				tempB = muster[randtemp1];
				muster[randtemp1] = muster[randtemp2];
				muster[randtemp2] = tempB;
			}
			GameRun.Self.G_Begin(playerIndex,fleaDice,muster);
		}
	}
	//换牌
	private void DealMsg_4_11(MessageDate msg)
	{
		byte siteid = msg.ReadByte();
		byte newpai1 = msg.ReadByte();
		byte newpai2 = msg.ReadByte();
		byte newpai3 = msg.ReadByte();
		GameRun.Self.G_Huanpai(siteid,newpai1,newpai2,newpai3);

	}
	//财富
	private void DealMsg_4_12(MessageDate msg)
	{
		// Four int32 values arrive, and the fourth is read only to consume it; note that
		// G_SetCaifu takes the multiplier before the wealth value.
		int fangjiandijing = msg.ReadInt32();
		int caifu = msg.ReadInt32();
		int beilv = msg.ReadInt32();
		msg.ReadInt32();

		GameRun.Self.G_SetCaifu(fangjiandijing,beilv,caifu);
	}

	//发送已准备插入财富倍数
	public void SendMsg_4_13()
	{
		MessageDate sendDate = new MessageDate();
		MessageManage.InitMessageHead(sendDate, 4, 13);
		// This request writes the action byte before the seat id, the reverse of the other
		// requests.
		byte act = 1;
		byte mysiteid = Desk.GetMySiteID();
		sendDate.WriteDate(act);
		sendDate.WriteDate(mysiteid);
		MessageManage.SendMessage(sendDate);
	}

	//游戏开始出牌
	private void DealMsg_4_20(MessageDate msg)
	{
		byte siteid = msg.ReadByte();
		// Fields have mixed widths: byte seat, int32 operation, byte tile, int32 remaining count.
		int opertype = msg.ReadInt32();
		byte pai = msg.ReadByte();
		int leftnum = msg.ReadInt32();
		byte playerid = Desk.GetPlayerIndexBySiteId(siteid);
		GameRun.Self.G_Qipai(playerid,(PaiOper)opertype,pai,leftnum);

	}
	//提示显示出牌操作
	private void DealMsg_4_21(MessageDate msg)
	{
		byte siteid = msg.ReadByte();
		PaiOper type = (PaiOper)(msg.ReadByte());
		byte pai = msg.ReadByte();
		
		byte reservation = msg.ReadByte();
		byte playerid = Desk.GetPlayerIndexBySiteId(siteid);
		GameRun.Self.G_Oper(playerid,type,pai,reservation);
	}
	//弹出抢杠胡选择
	private void DealMsg_4_22(MessageDate msg)
	{
		byte siteid = msg.ReadByte();
		byte isask = msg.ReadByte();
		byte playerid = Desk.GetPlayerIndexBySiteId(siteid);
		long hutype1 = msg.ReadInt64();
		long hutype2 = msg.ReadInt64();
		long hutype3 = msg.ReadInt64();
		// All three int64 values are read before the check, so the message is fully consumed even
		// when it concerns another player.
		if(playerid == 0)
		{
			GameRun.Self.mjHelper.AskHuCallBack(isask,hutype1,hutype2,hutype3);
		}
	}
	//玩家胡牌
	private void DealMsg_4_48(MessageDate msg)
	{
		int fangjiandijing = msg.ReadInt32();
		int caifu = msg.ReadInt32();
		int daipiao = msg.ReadInt32();
		int fanshu = msg.ReadInt32();
		byte xuanpaitype = msg.ReadByte();//选牌类型
		byte sigang = msg.ReadByte();//四杠
		byte wugang = msg.ReadByte();//五杠
		byte zuidagang = msg.ReadByte();//最大杠

		RETHupaifen huresult = new RETHupaifen();
		huresult.fangjiandijing = fangjiandijing;
		huresult.daipiao = daipiao;
		huresult.caifu = caifu;


		// The seat and hu-type fields come after the eight leading fields, so those must be read
		// first to keep the position right.
		byte siteid = msg.ReadByte();
		byte playerid = Desk.GetPlayerIndexBySiteId(siteid);
		long hutype1 = msg.ReadInt64();
		long hutype2 = msg.ReadInt64();
		long hutype3 = msg.ReadInt64();
		byte mgang = msg.ReadByte();
		byte agang = msg.ReadByte();
		huresult.SetHutype(hutype1,hutype2,hutype3);
		huresult.site = playerid;
		huresult.hutype0 = hutype1;
		huresult.hutype1 = hutype2;
		huresult.hutype2 = hutype3;
		huresult.mgang = mgang;
		huresult.agang = agang;
		byte count = msg.ReadByte();

		RETLosefen loselist = new RETLosefen();
		// Each loser entry is three bytes: a raw seat id (not mapped to a player index), then two
		// bytes stored in the mgang and agang lists.
		for(int i=0;i<count;i++)
		{
			byte siteid2 = msg.ReadByte();
			byte losefen = msg.ReadByte();
			byte flag = msg.ReadByte();
			loselist.site.Add(siteid2);
			loselist.mgang.Add(losefen);
			loselist.agang.Add(flag);
		}
		byte chajiaoleft = msg.ReadByte();

		GameRun.Self.G_Hupai(huresult,loselist,chajiaoleft);

		// site holds the mapped player index, so 0 means the local player.
		if(huresult.site == 0)//如果是玩家，统计小胡赢得的次数
		{
			DayTaskWWW.Self.xiaohupai(huresult);
		}
	}
	//同步剩余牌数
	private void DealMsg_4_49(MessageDate msg)
	{
		byte otherhunum = msg.ReadByte();
		// Four lists indexed by player index; players not listed in the message keep an empty
		// list.
		List<byte>[] otherHuMusters = { new List<byte>(), new List<byte>(), new List<byte>(), new List<byte>() };
		for(byte i=0;i<otherhunum;i++)
		{
			byte siteid = Desk.GetPlayerIndexBySiteId(msg.ReadByte());
			// A seat that appears twice keeps only its last entry, because the list is replaced.
			otherHuMusters[siteid] = new List<byte>();
			byte count = msg.ReadByte();

			byte pai = 0x00;
			byte num = 0;
			byte sum = 0;
			// Tiles arrive as (tile, repeat) pairs until the repeats reach count; count 5 with
			// pairs (a,2),(b,3) yields a,a,b,b,b.
			while(sum < count)
			{
				pai = msg.ReadByte();
				num = msg.ReadByte();
				for(int j = 0;j < num;j++)
				{
					otherHuMusters[siteid].Add (pai);
				}
				sum += num;
			}
		}
		//牌墩
		byte cardcount = msg.ReadByte();
		List<byte> cardheapMuster = new List<byte>();
		for(int i=0;i<cardcount;i++)
		{
			cardheapMuster.Add (msg.ReadByte());
		}
		//杠牌
		byte gangcardcount = msg.ReadByte();
		List<byte>[] gangcardheap = { new List<byte>(), new List<byte>(), new List<byte>(), new List<byte>() };
		// Each gang entry is a seat byte, a count byte, then that many tiles.
		for(byte i=0;i<gangcardcount;i++)
		{
			byte tempseatid = msg.ReadByte();
			byte tempplyid = Desk.GetPlayerIndexBySiteId(tempseatid);
			gangcardheap[tempplyid] = new List<byte>();
			byte tempgangnum = msg.ReadByte();
			for(byte j=0;j<tempgangnum;j++)
			{
				gangcardheap[tempplyid].Add(msg.ReadByte());
			}
		}
		GameRun.Self.G_SetLeftPai(otherHuMusters,gangcardheap,cardheapMuster);
	}
	//游戏结果
	private void DealMsg_4_50(MessageDate msg)
	{
		
		// Header: seat, type, four int32 values, then four bytes, the last of which is the number
		// of scoring records.
		byte siteid = msg.ReadByte();
		byte type = msg.ReadByte();
		int fangjiandijin=msg.ReadInt32();
		int caifubeilv=msg.ReadInt32();
		int daipiao = msg.ReadInt32();  //代表飘的分数
		int totalzffs =msg.ReadInt32();//总支付番数
		byte cntFanDian = msg.ReadByte();   
		byte siteFanDian = msg.ReadByte();   
		byte paosite = msg.ReadByte();    
		byte cntFanShu = msg.ReadByte();    
		
		SuanfenRet result = new SuanfenRet();
		result.init();
		result.caifubeilv = caifubeilv;
		result.fangjiandijin = fangjiandijin;
		result.daipiao = daipiao;
		int fanshuCount = cntFanShu;
		// These arrays hold 70 records, so more than 70 records would index past their end.
		byte [] winsite = new byte[70];
		long [] htype1 = new long[70];
		long [] htype2 =new long[70];
		for(int j=0;j<4;j++)
		{
			result.Allfanshu[j] = new List<int>();
			
		}
		
		// Each record has four signed score bytes ordered by seat, win seat, type, pao seat and
		// two int64 hu-type values.
		for(int i=0; i<fanshuCount;i++)
		{
			
			sbyte[] allplyScore = new sbyte[4];
			int[] esplyScoere = new int[4];
			for(int j=0;j<4;j++)
			{
				// Each byte is reinterpreted as signed, so 250 becomes -6.
				allplyScore[j] = (sbyte)msg.ReadByte();
			}
			winsite[i] = msg.ReadByte();
			byte type2 = msg.ReadByte();
			byte paosite2 = msg.ReadByte();
			
			htype1[i] = msg.ReadInt64();
			htype2[i] = msg.ReadInt64();
			result.winsite.Add(winsite[i]);
			result.type.Add(type2);
			result.paosite.Add(paosite2);
			result.hutype1.Add(htype1[i]);
			result.hutype2.Add(htype2[i]);
			// The winning seat sums over the other seats: a negative score adds its magnitude plus
			// daipiao, a positive one adds 256 minus it plus daipiao; with scores -3, -3, 0 and
			// daipiao 1 the winner gets 8.
			for(int j=0;j<4;j++)
			{
				if(winsite[i] == j)
				{
					for(byte k=0;k<4;k++)
					{
						if(k!=winsite[i])
						{
							if(allplyScore[k] < 0)
							{
								esplyScoere[j] += Mathf.Abs(allplyScore[k])+daipiao;
							}
							else if(allplyScore[k] > 0)
							{
								esplyScoere[j] += 256-allplyScore[k]+daipiao;
							}
						}	
					}
				}
				else if(allplyScore[j] > 0)
				{
					// A positive byte on a non-winner becomes -(256 - value) - daipiao, so 5 with
					// daipiao 0 gives -251; a zero leaves the entry at 0.
					esplyScoere[j] = -(256-allplyScore[j])-daipiao;
				}
				else if(allplyScore[j] < 0)
				{
					esplyScoere[j] = allplyScore[j]-daipiao;
				}
			}
			// Scores are indexed by seat here and stored under each seat's player index.
			for(byte j=0;j<4;j++)
			{
				byte playerid = Desk.GetPlayerIndexBySiteId(j);
				result.Allfanshu[playerid].Add(esplyScoere[j]);
			}
			string hutypename = result.SetHutype(htype1[i],htype2[i]);

			byte winplayer = Desk.GetPlayerIndexBySiteId(winsite[i]);
			if(result.hutypename[winplayer].Count == 0)
			{
				result.hutypename[winplayer].Add(hutypename);
				// Index i is this record's score because each record appends one value to every
				// mapped player's list.
				result.hutypedianshu[winplayer].Add(result.Allfanshu[winplayer][i]);
			}
			else
			{
				bool flag = false;
				for(int j=0;j<result.hutypename[winplayer].Count;j++)
				{
					// Records with the same hu-type name add their points to one entry; the flag
					// keeps the name from being added twice.
					if(result.hutypename[winplayer][j] == hutypename)
					{
						result.hutypedianshu[winplayer][j]+=result.Allfanshu[winplayer][i];
						flag = true;
					}
				}
				if(flag == false)
				{
					result.hutypename[winplayer].Add(hutypename);
					result.hutypedianshu[winplayer].Add(result.Allfanshu[winplayer][i]);
				}
			}
		}
		// After the records come four status bytes by seat, then four score bytes by seat.
		byte[] paiinfo = new byte[4];
		byte[] fenshu = new byte[4];
		for(byte i=0;i<4;i++)
		{
			byte playerid = Desk.GetPlayerIndexBySiteId(i);
			paiinfo[i] = msg.ReadByte();
			result.Alluserpaiinfo[playerid] = paiinfo[i];
		}
		for(byte i=0;i<4;i++)
		{
			fenshu[i] = msg.ReadByte();
		}


		List<byte> huplayer = new List<byte>();
		List<byte> listreport = new List<byte>();
		int[] huazhudianshu = new int[4];//嘟噜数
		int[] tingpaidianshu = new int[4]; //退税数
		// Status 2 marks a winning seat; status 3 and 4 seats are collected for the penalty checks
		// below.
		for(int i=0; i<4; i++)
		{
			if(paiinfo[i] == 2)
			{
				huplayer.Add((byte)i);
			}
			else if(paiinfo[i] == 3 || paiinfo[i] == 4)
			{
				listreport.Add((byte)i);//0未听0大叫
			}
		}

		for(int i=0; i<4; i++)
		{
			//查花猪
			if(paiinfo[i] == 3)
			{
				for(int j=0; j<huplayer.Count; j++) //  玩家i为花猪
				{
					// For each winner the status-3 seat loses winner score plus daipiao plus its
					// own score, and the total is tripled; with winners at 2 and 3, own score 1
					// and daipiao 0 that is -(3+4)*3 = -21.
					huazhudianshu[i] -= fenshu[huplayer[j]]+daipiao+fenshu[i];//嘟噜数
				}
				huazhudianshu[i] *= 3; //嘟噜数
			}

			if(paiinfo[i] == 4) //玩家i未听牌
			{
				for(int j=0; j<huplayer.Count; j++)
				{
					// The same sum without tripling applies to a status-4 seat.
					tingpaidianshu[i] -= fenshu[huplayer[j]]+daipiao+fenshu[i];
				}
			}
		}

		for(int i=0; i<4; i++)
		{
			if(paiinfo[i] == 2) //玩家胡牌玩家
			{
				for(int j=0; j<listreport.Count; j++)
				{
					if(paiinfo[listreport[j]] == 3) //查花猪
					{
						// Each winner gains the mirror amount from every status-3 or status-4
						// seat, tripled only for status 3.
						huazhudianshu[i] += (fenshu[listreport[j]] + fenshu[i] + daipiao)*3;
					}
					else //查未听
					{
						tingpaidianshu[i] += fenshu[listreport[j]]+ fenshu[i] + daipiao;
					}
				}
			}
		}
		// The penalty arrays were indexed by seat and are stored here by player index.
		for(byte i=0;i<4;i++)
		{
			byte playerid = Desk.GetPlayerIndexBySiteId(i);
			result.Allhuazhudianshu[playerid] = huazhudianshu[i];
			result.Alltingpaidianshu[playerid] = tingpaidianshu[i];
		}

		result.AllFanshu(result.Allfanshu);
		for(byte i=0;i<4;i++)
		{
			result.AddAniString(i,GameString.cnString.sf_huazhu,result.Allhuazhudianshu[i],1);
			result.AddAniString(i,GameString.cnString.sf_chajiao,result.Alltingpaidianshu[i],1);
			if(result.hutypedianshu[i].Count > 0)
			{
				// Only the first two hu-type totals are shown; a missing one shows 0.
				result.AddAniString(i,"hutype1",result.hutypedianshu[i][0],1);
			}
			else
			{
				result.AddAniString(i,"hutype1",0,1);
			}
			if(result.hutypedianshu[i].Count > 1)
			{
				result.AddAniString(i,"hutype2",result.hutypedianshu[i][1],1);
			}
			else
			{
				result.AddAniString(i,"hutype2",0,1);
			}
			result.AddAniString(i,GameString.cnString.sf_lose,result.alllosefanshu[i],1);
		}

		//计算本局输赢
		long alldefen0 = msg.ReadInt64();
		long alldefen1 = msg.ReadInt64();
		long alldefen2 = msg.ReadInt64();
		long alldefen3 = msg.ReadInt64();
		result.defen[Desk.GetPlayerIndexBySiteId(0)] = alldefen0;
		result.defen[Desk.GetPlayerIndexBySiteId(1)] = alldefen1;
		result.defen[Desk.GetPlayerIndexBySiteId(2)] = alldefen2;
		result.defen[Desk.GetPlayerIndexBySiteId(3)] = alldefen3;
		// Minimum coin of the current room and coin type; a player whose coin plus this round's
		// score falls below it is marked isdafei.
		long money = Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex).LimitCoin[Room.currRoomInfo.coinType].limitMin;
		for(byte i=0;i<4;i++)
		{
			result.userNames[i] = Desk.Players[i].Nick;
			long zongjin = Desk.Players[i].m_Coin0;
			long hou = zongjin+result.defen[i];
			if(hou<money)
			{
				result.isdafei[i] = true;
			}
			// isjiabei is set only for a player with at least one hu-type entry who is not marked
			// isdafei.
			if(result.hutypedianshu[i].Count>0 && result.isdafei[i]==false)
			{
				result.isjiabei[i]= true;
			}
		}

		GameRun.Self.G_Suanfen(result);
		DayTaskWWW.Self.hupai(result);
	}

	//断线重连
	private void DealMsg_4_60(MessageDate msg)
	{
		// Layout starts with a byte, three int32 values and four tile counts ordered by seat.
		byte pailenth = msg.ReadByte();
		int fangjiandijin = msg.ReadInt32();
		int caifubeilv = msg.ReadInt32();
		int daipiao = msg.ReadInt32();
		byte[] playerpainum = new byte[4];
		byte[] playerpaicount = new byte[4];
		msg.ReadDate(ref playerpainum);
		for(byte i=0;i<4;i++)
		{
			byte playerid = Desk.GetPlayerIndexBySiteId(i);
			playerpaicount[playerid] = playerpainum[i];
		}
		List<byte> shouPaiUp = new List<byte>();
		byte recePai = 0;
		// The local hand uses the same (tile, repeat) pairs as subcommand 49, read until the local
		// player's count is reached.
		while(recePai < playerpaicount[0])
		{
			byte pai = msg.ReadByte();
			byte num = msg.ReadByte();
			for(int i = 0;i < num; i++)
			{
				shouPaiUp.Add (pai);
			}
			recePai += num;
		}
		byte[] fleaDice = new byte[4]; 
		msg.ReadDate(ref fleaDice);
		byte zhuangPai = msg.ReadByte();//正在打的牌（33表示谁摸了一张牌进来）
		byte discards = msg.ReadByte();
		List<byte> discardsArr = new List<byte>();
		for(int i=0;i<discards;i++)
		{
			discardsArr.Add (msg.ReadByte());
		}
		byte selectNum = msg.ReadByte();
		List<byte> huMuster = new List<byte>();
		for(int i=0;i<selectNum;i++)
		{
			byte tempPai = msg.ReadByte();
			// Tiles already present among the discards are left out of huMuster.
			if(!discardsArr.Contains(tempPai))
			{
				huMuster.Add(tempPai);
			}
		}
		byte gangNum = msg.ReadByte();
		List<byte[]> gangMuster = new List<byte[]>();
		// Each gang entry is a fixed four bytes.
		for(byte i=0;i<gangNum;i++)
		{
			byte[] tempGang = new byte[4];
			msg.ReadDate(ref tempGang);
			gangMuster.Add (tempGang);
		}
		byte hugou = msg.ReadByte();
		byte myOper = msg.ReadByte();

		byte tempSeatId = msg.ReadByte();
		byte Id = Desk.GetPlayerIndexBySiteId(tempSeatId); 
		int gangpai = msg.ReadInt32();
		byte cmdLength = msg.ReadByte();
		byte roomtype = msg.ReadByte();
		//0:玩家牌数，1：左侧玩家的牌数，2：右侧，3：对家
		GameRun.Self.G_ReConnect(playerpaicount,
		 shouPaiUp,
		 myOper, //最近出牌位置
		 Id,	//最近动作位置
		 fleaDice,
		 zhuangPai,//最近动作摸的牌用 
		 discardsArr,
		 huMuster,
		gangpai,
		daipiao,
		 gangMuster,
		hugou, cmdLength, fangjiandijin, roomtype);
	}

	private void DealMsg_4_100(MessageDate msg)
	{
		byte result = msg.ReadByte();
		// The result byte is kept on the desk data whatever its value.
		GameRun.Self.currDeskData.rec4_100Cmd = result;
		// The && short-circuits, so MessageLogic.OnGameOver is called only when the result is 2.
		if(result == 2 && MessageLogic.OnGameOver()==0)
		{
			uiMainOper.Self.ShowGameOper(2);
		}
	}
}
