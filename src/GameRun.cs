/*
 * Drives the local client's view of one four-player mahjong round as a MonoBehaviour singleton.
 * Start caches the sibling tile components (wall, hands, discards, melds, flower/hu area),
 * subscribes to hand events and to static MessageLogic events, and loads an advertisement texture.
 * Server-driven G_ methods (begin, dingque, huanpai, qipai, oper, hupai, suanfen, reconnect)
 * update currDeskData and mjHelper, then start coroutines that animate tiles and afterwards ask
 * mjHelper which operations the local player may take, showing them through uiGameOper with a
 * countdown. Index 0 stands for the local player, and server seat ids are turned into these
 * relative indices through Desk. State shared between calls includes ishuanpai, chaTingClick,
 * islastonepai, the dice copy in shaizi and the recorded winning tiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameRun : MonoBehaviour
{
    /// <summary>
    /// Length of huArr; playHupaiAni only counts tile values from 10 to 43, which stay inside this
    /// bound.
    /// </summary>
    private const int CNT_STRING_MAX_MAJIANG = 46;
    /// <summary>
    /// The five tile components are looked up with GetComponent in Start, so they must sit on the
    /// same GameObject as this script or later calls on them would throw.
    /// </summary>
    private DeskPai playerDeskPai;
    public HandsPai playerHandsPai;
    public DachuPai playerDachupai;
    private CpgPai playerCpgPai;
    private BuhuaPai playerBuhuaPai;

    /// <summary>
    /// Dice controller; playFapaiAni rolls it at the deal and playHuanpai rolls it again to pick
    /// the swap direction.
    /// </summary>
    [SerializeField]
    private CtrSaizi ctrSaizi;
    [SerializeField]
    private CtrDeskSeat deskSeat;
    [SerializeField]
    private CameraAni ctrCamera;

    /// <summary>
    /// Read when a leave-room result arrives with a negative room index: value 2 shows a tip dialog
    /// and leaves once it closes, any other value leaves at once.
    /// </summary>
    public int EnterRoomRet = 0;
    /// <summary>
    /// Shared round state; CurrGameState is set to 2 at G_Begin, 3 at G_Suanfen and back to 0 in
    /// G_SuanFenOver, and MessageLogic_event_Desk checks it for 3 to delay showing the main
    /// buttons.
    /// </summary>
    public DeskData currDeskData = new DeskData();
    [HideInInspector]
    public MJHelper mjHelper = new MJHelper();
    /// <summary>
    /// Set by ActiveOperPai when a ting operation is offered; while true, hovering a hand tile
    /// shows the waits for discarding it. Cleared on each local discard and in G_Init.
    /// </summary>
    bool chaTingClick = false;
    /// <summary>
    /// Copy of the four dice values taken in G_Begin; playHuanpai later rolls shaizi[1] to decide
    /// which way the swap goes.
    /// </summary>
    byte[] shaizi = new byte[4];
    /// <summary>
    /// Count of winning tiles per tile value, raised in playHupaiAni and rebuilt from hu records in
    /// G_ReConnect.
    /// </summary>
    byte[] huArr = new byte[CNT_STRING_MAX_MAJIANG];//麻将弃牌数组
    /// <summary>
    /// Per-player hu sound id chosen by uiSuanfen in playHupaiAni and later passed to
    /// OperHuPaiSound in G_Oper.
    /// </summary>
    byte[] husoundindex = new byte[4];
    /// <summary>
    /// Local player's winning tile values without repeats; playQipaiAni hands it to
    /// mjHelper.CheckHuGang after the local player has won.
    /// </summary>
    public List<byte> Myhuarr = new List<byte>();//胡的牌的数组，不重复

    /// <summary>
    /// Renderer for the room advertisement; it stays hidden unless a texture is obtained directly
    /// in Start or through GetimgCallback.
    /// </summary>
    [SerializeField]
    Renderer ad_Material;
    /// <summary>
    /// 是否是换牌状态
    /// </summary>
    public bool ishuanpai = false;
    /// <summary>
    /// 是否是 海底捞月
    /// </summary>
    public bool islastonepai = false;
    /// <summary>
    /// Set by the first Start only, so Self is null before any Start runs and a later instance
    /// never replaces the first.
    /// </summary>
    private static GameRun self = null;
    public static GameRun Self
    {
        get { return self; }
    }
    void Start()
    {
        if (self == null)
        {
            self = this;
        }
        // Components must be resolved before the hand event subscription below, which dereferences
        // playerHandsPai.
        playerDeskPai = this.GetComponent<DeskPai>();
        playerHandsPai = this.GetComponent<HandsPai>();
        playerDachupai = this.GetComponent<DachuPai>();
        playerCpgPai = this.GetComponent<CpgPai>();
        playerBuhuaPai = this.GetComponent<BuhuaPai>();
        // Hand tile events and four static MessageLogic events are routed to the handlers below;
        // since the MessageLogic events are static, each Start adds one more subscription.
        playerHandsPai.eventsHandsPai += playerHandsPai_eventsHandsPai;
        MessageLogic.event_DecodeMsg_2_11 += MessageLogic_event_DecodeMsg_2_11;
        MessageLogic.event_Desk += MessageLogic_event_Desk;
        MessageLogic.event_DeskPlayerChangeInfo += MessageLogic_event_DeskPlayerChangeInfo;
        MessageLogic.event_DecodeMsg_2_75 += MessageLogic_event_DecodeMsg_2_75;
        #region 广告图片
        // Slot 3 of Room_AdName holds the icon name for this scene; the literal "false" means no
        // advertisement is loaded.
        string ad_iconurl = OperWWW.Room_AdName[3];
        string Url = string.Format(GameConfig.URL_GameAdPic, GameConfig.GameId, ad_iconurl);
        if (ad_iconurl != "false")
        {
            Texture2D tex;
            // A texture returned directly is applied at once; one delivered later reaches
            // GetimgCallback with the same tag 3. Any exception is treated as no texture.
            try
            {
                tex = GameWWW.GetTexture(GameConfig.ImgDataPath + ad_iconurl, Url, 3, GetimgCallback);
            }
            catch (System.Exception)
            {
                tex = null;
            }
            if (tex != null)
            {
                ad_Material.material.mainTexture = tex;
                ad_Material.gameObject.SetActive(true);
            }
        }
        #endregion
    }
    /// <summary>
    /// 获取图片回调
    /// </summary>
    /// <param name="ret"></param>
    /// <param name="Tex"></param>
    /// <param name="arg"></param>
    private void GetimgCallback(int ret, Texture2D Tex, object arg)
    {
        // Applies the texture only for a zero result and the tag 3 used in Start; arg must be a
        // boxed int, or the cast throws.
        if (ret == 0 && (int)arg == 3)
        {
            ad_Material.material.mainTexture = Tex;
            ad_Material.gameObject.SetActive(true);
        }
    }
    #region 骰子回调
    /// <summary>
    /// 算分结束
    /// </summary>
    public void G_SuanFenOver()
    {
        // Resets the game state to 0 and refreshes all four seats, which covers the seat refreshes
        // skipped while MessageLogic.IsInSuanFen held in MessageLogic_event_DeskPlayerChangeInfo.
        currDeskData.CurrGameState = 0;
        MessageLogic.OnSuanFenOver();
        DayTaskWWW.Self.updateTask(1, 1, 1);
        for (byte i = 0; i < 4; i++)
        {
            uiUserinfo.Self.SetUserInfo(i);
        }
        // Only value 1 sends the pool request; value 2, set by a type 4 desk message during
        // scoring, falls through to showing the main buttons here.
        if (currDeskData.rec4_100Cmd == 1)//请求上局总奖池总金币
        {
            GameMsg.Self.SendMsg_4_100();
        }
        else
        {
            uiMainOper.Self.ShowGameOper(1);
        }
    }

    /// <summary>
    /// 是否能进入房间，钻石房和竞技房进入条件
    /// </summary>
    public void showPay()
    {
        // Minimum coins come from the current room type's LimitCoin entry for the current coin
        // type; the purchase popup opens only for coin type 0 when Players[0].m_Coin0 is below it.
        long LimitValue = Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex).LimitCoin[Room.currRoomInfo.coinType].limitMin;
        if (Desk.Players[0].m_Coin0 < LimitValue && Room.currRoomInfo.coinType == 0)//钱币小于最低入场限制(金币房才会弹)
        {
            bool ret = true;
            List<RoomType> RoomArr = Room.RoomList;
            Player selfInfo = Desk.Players[0];
            for (int i = 0; i < RoomArr.Count; i++)
            {
                if (RoomArr[i].RoomState >= 0 && Room.checkCanEnterRoom(selfInfo, RoomArr[i], true))
                {
                    ret = false;
                    break;
                }
            }
            // Opens the purchase frame for the local player with the current room type.
            UIManage.Self.GetFrm<UIFrmPayOne>().Show(Desk.Players[0], 0, Room.GetRoomTypeByRoomIndex(Room.currRoomInfo.roomIndex));//显示购买金币提示，给出路径
        }
    }
    #endregion
    /// <summary>
    /// 命令开始震动
    /// </summary>
    public void G_CameraAni()
    {
        // Also started from the room-enter result and from reconnect.
        ctrCamera.Begin();
    }
    #region 游戏礼物购买成功
    /// <summary>
    /// 收到游戏礼物购买信息
    /// </summary>
    private void MessageLogic_event_DecodeMsg_2_75(int itemid, int num, int effictid, int use_uid, int usetarget_uid, int cointype, int coinval, int len, string desc)
    {
        // Both players are looked up by uid; a uid not at the desk leaves its index at -1, and
        // that -1 is passed on to ShowEff as is.
        Player usePlayer = Desk.GetPlayerByID(use_uid);//使用者
        Player useTarget = Desk.GetPlayerByID(usetarget_uid);//被使用者
        int useIndex = -1;
        int useTargetIndex = -1;
        if (usePlayer != null) useIndex = usePlayer.PlayerIndex;
        if (useTarget != null) useTargetIndex = useTarget.PlayerIndex;
        // Item 3 only stores num as the user's JiaBei value; item 4 mutes chat when the local
        // player is the target and plays an effect; items 5 and 6 play an effect with coinval;
        // items 1, 2 and any other id do nothing.
        switch (itemid)
        {
            case 1:
                break;
            case 2:
                break;
            case 3://除霉
                if (useIndex > -1)
                {
                    currDeskData.JiaBeiVal[useIndex] = num;
                }
                break;
            case 4:
                if (usetarget_uid == Desk.Players[0].Uid)
                {
                    UIFrmGameChat.Self.NoChat(1, usePlayer);
                }
                uiEffObj.Self.ShowEff(useIndex, useTargetIndex, itemid, 0);
                break;
            case 5:
                uiEffObj.Self.ShowEff(useIndex, useTargetIndex, itemid, coinval);
                break;
            case 6:
                uiEffObj.Self.ShowEff(useIndex, useTargetIndex, itemid, coinval);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 收到赠送信息更新UI
    /// </summary>
    private void Rec_Gift(string desc)
    {
        // Shows the given text through ShowAllSuccesTips with 3 as its second argument.
        UIManage.Self.ShowAllSuccesTips(desc, 3);
    }
    #endregion
    /// <summary>
    /// 自己的手牌操作
    /// </summary>
    /// <param name="val"></param>
    /// <param name="way"></param>
    void playerHandsPai_eventsHandsPai(Majiang val, int way)
    {
        // way 0 plays the click sound and either picks a swap tile or discards; way 1 plays the
        // hover sound and highlights matching tiles; way 2 clears the highlight. DaojishiOver also
        // enters here with way 0.
        switch (way)
        {
            case 0:
                SoundHelper.Self.PlaySound("mouseClick");
                // During the swap phase a click only chooses a tile for uiMainOper; nothing is
                // discarded.
                if (ishuanpai)//换牌时，手牌操作是选择需要换的牌
                {
                    uiMainOper.Self.huanpaii(val);
                }
                else
                {
                    // The discard is sent and animated locally right away; when the server then
                    // echoes OPER_CHUPAI for index 0, G_Oper only rechecks ting instead of
                    // animating the tile again.
                    if (playerHandsPai.CanChupai)
                    {
                        chaTingClick = false;
                        GameMsg.Self.SendMsg_4_21(PaiOper.OPER_CHUPAI, val.PaiVal, 0);
                        uiGameOper.Self.Hide();
                        PaiArr.ReColor();
                        PaiArr.UnLockColor();
                        StartCoroutine(playDapaiAni(0, val.PaiVal));//打牌
                    }
                }
                break;
            case 1:
                if (!ishuanpai)//放牌高亮
                {
                    val.ISelected = true;
                    SoundHelper.Self.PlaySound("mouseIn");
                    playerDachupai.FindPaiChangecol(val.PaiVal);//其余玩家出牌高亮区
                    playerCpgPai.FindPaiChangecol(val.PaiVal);
                    // Uses the first OPER_TING in CurrOper and stops there whether or not the
                    // hovered tile is one of its keys.
                    if (chaTingClick)
                    {
                        // tingPaiDic maps a tile to discard onto the waits that discard leaves,
                        // which showTingArr displays.
                        foreach (PlayerOper P in mjHelper.CurrOper)
                        {
                            if (P.Oper == PaiOper.OPER_TING)//听牌操作
                            {
                                if (P.tingPaiDic.ContainsKey(val.PaiVal))//打出的这张牌是听牌数组里的牌
                                {
                                    uiGameOper.Self.showTingArr(P.tingPaiDic[val.PaiVal]);//剩余的牌
                                }
                                break;
                            }
                        }
                    }
                }
                break;
            case 2:
                if (!ishuanpai)
                {
                    val.ISelected = false;
                    PaiArr.ReColor();
                    // Hides the ting wait display only while ting mode is on, matching where way 1
                    // showed it.
                    if (chaTingClick)
                    {
                        uiGameOper.Self.HideShowTing();
                    }
                }
                break;
            default:
                break;
        }

    }
    #region 房间与桌子消息
    /// <summary>
    /// 收到房间进出结果
    /// </summary>
    private void MessageLogic_event_DecodeMsg_2_11(int ret, int opt, CurrRoomInfo roomInfo, string desc)
    {
        // ret 1 with opt 1 starts the camera move; ret 1 with opt 2 closes the game panels and,
        // when the new room index is negative, leaves the game.
        if (ret == 1 && opt == 1)//进入房间, 镜头开场
        {
            G_CameraAni();
        }
        if (ret == 1 && opt == 2)
        {
            uiMainOper.Self.Hide();
            uiDaojishi.Self.Hide();
            UIManage.Self.GetFrm<UIFrmTips>().Hide();
            if (roomInfo.roomIndex < 0)
            {
                if (EnterRoomRet == 2)
                {
                    UIFrmGirlTips girlTips = UIManage.Self.GetFrm<UIFrmGirlTips>();
                    girlTips.Show(1, ConstString.Constring.strmenkan, 1);
                    // LeaveGame is deferred to girlTips_eventFrmHide so the player sees the tip
                    // before leaving.
                    girlTips.eventFrmHide += girlTips_eventFrmHide;
                }
                else
                {
                    UIManage.Self.LeaveGame();
                }
            }
        }
    }
    /// <summary>
    /// 提示框关闭后离开游戏
    /// </summary>
    private void girlTips_eventFrmHide()
    {
        UIManage.Self.LeaveGame();
    }
    /// <summary>
    /// 桌上玩家信息变化
    /// </summary>
    private void MessageLogic_event_DeskPlayerChangeInfo(Player p, int type)
    {
        // Type 21 hides another player's info and type 20 shows it, both only for DeskType 1; type
        // 0 refreshes the seat unless scoring is running. Other types are ignored.
        switch (type)
        {
            case 21:
                if (Desk.DeskType == 1 && p.PlayerIndex != 0)
                {
                    uiUserinfo.Self.HideUser(p.PlayerIndex, false);
                }
                break;
            case 20:
                if (Desk.DeskType == 1)
                {
                    uiUserinfo.Self.ShowUserInfo(p.PlayerIndex);
                }
                break;
            case 0:
                if (!MessageLogic.IsInSuanFen)
                {
                    uiUserinfo.Self.SetUserInfo(p.PlayerIndex);
                }
                break;
        }
    }
    /// <summary>
    /// 桌子消息
    /// </summary>
    private void MessageLogic_event_Desk(int type, string desc)
    {
        // Type 1 hides the main buttons for DeskType 0, or else shows the desk password tip and
        // the buttons; type 2 sends 4_1 and hides the tip; type 4 shows the buttons unless
        // scoring; type 5 hides them when present.
        switch (type)
        {
            case 1:
                // 4_1(true) is sent here only when G_SuanFenOverState equals 8; type 2 sends it
                // unconditionally.
                if (MessageLogic.G_SuanFenOverState == 8)
                {
                    GameMsg.Self.SendMsg_4_1(true);
                }
                if (Desk.DeskType == 0)
                {
                    uiMainOper.Self.Hide();
                }
                else
                {
                    UIManage.Self.GetFrm<UIFrmTips>().Show(string.Format(ConstString.Constring.strCreateDeskTip, Desk.DeskPwd));
                    uiMainOper.Self.ShowGameOper(1);
                }
                break;
            case 2:
                GameMsg.Self.SendMsg_4_1(true);
                UIManage.Self.GetFrm<UIFrmTips>().Hide();
                break;
            case 4:
                // While scoring (state 3) the buttons are not shown now; rec4_100Cmd = 2 lets
                // G_SuanFenOver show them when scoring ends.
                if (currDeskData.CurrGameState != 3)
                {
                    uiMainOper.Self.ShowGameOper(1);
                }
                else
                {
                    currDeskData.rec4_100Cmd = 2;
                }
                break;
            case 5:
                if (uiMainOper.Self != null)
                {
                    uiMainOper.Self.Hide();
                }
                break;
            default:
                break;
        }
    }
    #endregion
    /// <summary>
    /// 自己可出牌
    /// </summary>
    public bool CanChupai
    {
        get
        {
            return playerHandsPai.CanChupai;
        }
    }
    /// <summary>
    /// 手牌可以操作
    /// </summary>
    /// <param name="oper"></param>
    public void ActiveOperPai(PlayerOper oper)
    {
        // Other operations highlight the tiles usable for oper.Pai; a ting offer instead locks
        // tiles according to the oper and turns on chaTingClick so hovering shows the waits.
        if (oper.Oper != PaiOper.OPER_TING)
        {
            playerHandsPai.ActiveOperPai(oper.Pai, oper.Oper);
        }
        else
        {
            playerHandsPai.LockOperPai(oper);
            chaTingClick = true;
        }
    }
    #region 开启关闭镜头动画（3D镜头）
    public void G_Open3DAni(bool val)
    {
        ctrCamera.Open_Acc_Camera(val);
    }
    #endregion
    /// <summary>
    /// 获取胡牌镜头焦点
    /// </summary>
    /// <param name="playerindex"></param>
    /// <returns></returns>
    public Majiang GetHupaiLookAt(byte playerindex)
    {
        return playerHandsPai.GetHupaiLookAt(playerindex);
    }
    /// <summary>
    /// 倒计时结束默认打出手牌
    /// </summary>
    public void DaojishiOver()
    {
        // Goes through the click handler with a random hand tile, so it only discards when
        // CanChupai holds and not in the swap phase, where it would choose a swap tile instead.
        this.playerHandsPai_eventsHandsPai(playerHandsPai.GetMyHandRandomPai(), 0);
        PaiArr.ReColor();
    }
    /// <summary>
    /// 换牌倒计时结束
    /// </summary>
    public void HuanPaijishiOver()
    {
        int[] arr = new int[3];
        // AutoHuanpai must return at least three values; any zero among the first three stops the
        // automatic swap from being sent.
        arr = Self.playerHandsPai.AutoHuanpai();
        bool benableauto = true;
        for (int i = 0; i < 3; i++)
        {
            if (arr[i] == 0)
            {
                benableauto = false;
            }
        }
        if (benableauto)
        {
            // Sorts the three tiles ascending before sending; e.g. {25,13,17}: i=0 swaps with j=1
            // giving {13,25,17}, then i=1 swaps with j=2 giving {13,17,25}.
            for (byte i = 0; i < arr.Length; i++)
            {
                for (byte j = i; j < arr.Length; j++)
                {
                    if (arr[i] > arr[j])
                    {
                        int temp = arr[i];
                        arr[i] = arr[j];
                        arr[j] = temp;
                    }
                }
            }
            GameMsg.Self.SendMsg_4_11((byte)arr[0], (byte)arr[1], (byte)arr[2]);//发送换牌，假如自己没换牌，默认帮换
            uiMainOper.Self.showhuanpai(false);
        }
        // Selection is cleared and the local hand re-sorted whether or not the swap was sent.
        foreach (Majiang val in Self.playerHandsPai.MyPaiArr)
        {
            if (val.ISelected == true)
            {
                val.ISelected = false;
            }
        }
        Self.playerHandsPai.SortHandsPai(0, true);

    }
    #region 初始化游戏界面
    /// <summary>
    /// 初始化游戏
    /// </summary>
    public void G_Init(bool caifu)
    {
        // Resets every tile component and the helper; currDeskData is only reset when caifu is
        // true, and user info only at DeskType 0 while the local player has no desk id above 0.
        playerDeskPai.Init();
        playerHandsPai.Init();
        playerDachupai.Init();
        playerCpgPai.Init();
        playerBuhuaPai.Init();
        mjHelper.Init();
        if (caifu)
        {
            currDeskData.Init();
        }
        deskSeat.Init();
        chaTingClick = false;
        uiGameOper.Self.Hide();
        if (Desk.DeskType == 0)
        {
            if (Desk.Players[0].Deskid <= 0)
            {
                uiUserinfo.Self.Init();
            }
        }
    }
    #endregion
    #region 准备状态
    /// <summary>
    /// 准备状态
    /// </summary>
    public void G_PlayerReady(byte playerindex, byte state)
    {
        // Stores the ready state on the player at that index; no UI is updated here.
        Desk.Players[playerindex].State = state;
    }
    #endregion
    #region 开始
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void G_Begin(byte zhuangIdx, byte[] saizi, List<byte> paiArr)
    {
        // A round already in state 1 keeps its current tile components; any other state clears
        // them first.
        if (currDeskData.CurrGameState != 1)
        {
            this.G_Init(false);
        }
        uiUserinfo.Self.Init();
        UIFrmGameChat.Self.NoChat(0, null);

        MessageLogic.OnGameStart();
        uiMainOper.Self.GameBegin();
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        if (!Desk.Players[0].IsReConnect)
        {
            uiGameBegin.Self.Show();
        }
        // saizi must hold at least four values; the copy is kept for the later swap animation.
        for (int i = 0; i < 4; i++)
        {
            shaizi[i] = saizi[i];
        }
        currDeskData.CurrGameState = 2;
        // paiArr is the local player's hand, loaded into the helper and into hand index 0 before
        // the deal animation starts.
        mjHelper.AddPai(paiArr);
        playerDeskPai.SetSaiziArr(zhuangIdx, saizi);
        playerHandsPai.SetPlayerHandsPai(0, paiArr);
        StartCoroutine(playFapaiAni(zhuangIdx, saizi));//播放发牌动画
        DayTaskWWW.Self.NewGame();
    }
    #endregion
    #region 定缺
    /// <summary>
    /// 定缺
    /// </summary>
    public void G_Dingque(byte playerindex, byte val)
    {
        // Values 1 to 3 are stored as val + 1 (e.g. 2 becomes 3), and for the local player they
        // also set mjHelper.QueHuase and re-sort the hand. 4 shows a 10 second countdown with a
        // wait tip; 5 hides the wall and shows every player's choice. Other values are ignored.
        switch (val)
        {
            case 1:
            case 2:
            case 3:
                currDeskData.DingQueArr[playerindex] = (byte)(val + 1);
                if (playerindex == 0)
                {
                    mjHelper.QueHuase = currDeskData.DingQueArr[playerindex];
                    playerHandsPai.SortHandsPai(0, true);
                }
                break;
            case 4:
                uiDaojishi.Self.ShowOper(4, 10f);
                UIManage.Self.GetFrm<UIFrmTips>().Show(ConstString.Constring.strwaitque);
                break;
            case 5:
                playerDeskPai.Hide();
                UIManage.Self.GetFrm<UIFrmTips>().Hide();
                uiUserinfo.Self.ShowUserQue(currDeskData.DingQueArr);
                break;
        }

    }
    #endregion
    #region 换牌
    /// <summary>
    /// 开始换牌
    /// </summary>
    /// <param name="playerindex"></param>
    public void G_Huanpai(byte playerindex, byte Hpai1, byte Hpai2, byte Hpai3)
    {
        playerDeskPai.Hide();
        StartCoroutine(playHuanpai(playerindex, Hpai1, Hpai2, Hpai3));
    }
    /// <summary>
    /// 播放换牌动画
    /// </summary>
    /// <param name="site"></param>
    private IEnumerator playHuanpai(byte site, byte Hpai1, byte Hpai2, byte Hpai3)
    {
        // site doubles as a code: 4 starts the choosing step, values above 4 report one seat's
        // swap as seat site - 5, and values below 4 equal to the local seat play the exchange. A
        // value below 4 for another seat does nothing.
        if (site == 4)//请求换牌
        {
            uiMainOper.Self.showhuanpai(true);
            // Hand tiles are enabled and ishuanpai set so clicks route to uiMainOper.huanpaii; a
            // 15 second countdown ends in HuanPaijishiOver.
            foreach (Majiang item in playerHandsPai.MyPaiArr)
            {
                item.EventsEnable = true;
            }
            ishuanpai = true;//换牌状态
            uiMainOper.Self.ShowWenzi(0, true);//请选择要换的三张
            uiDaojishi.Self.ShowOper(4, 15f);
        }
        else if (site > 4)//返回换牌结果
        {
            byte playerindex = 0;
            byte myseat = Desk.GetMySiteID();
            // Turns a seat id into an index relative to the local seat; e.g. with myseat 2, site 8
            // gives seat 3 and index 1, site 5 gives seat 0 and index 4 - 2 + 0 = 2, and seat 2
            // gives 0.
            site -= (byte)5;
            if (site > myseat)
            {
                playerindex = (byte)(site - myseat);
            }
            else if (site < myseat)
            {
                playerindex = (byte)(4 - myseat + site);
            }
            else if (site == myseat)
            {
                playerindex = 0;
                // The three tiles chosen in uiMainOper are run through the helper as discards so
                // its hand no longer holds them.
                mjHelper.Oper(playerindex, PaiOper.OPER_CHUPAI, uiMainOper.Self.Huanpaival[0], 0);
                mjHelper.Oper(playerindex, PaiOper.OPER_CHUPAI, uiMainOper.Self.Huanpaival[1], 0);
                mjHelper.Oper(playerindex, PaiOper.OPER_CHUPAI, uiMainOper.Self.Huanpaival[2], 0);
            }
            playerDachupai.Huanpai(playerindex,true);
            if (site != myseat)
            {
                // Another player's hand hides its three swapped tiles; the local hand was updated
                // through the helper above.
                playerHandsPai.HuanpaiHide(playerindex);
            }
            yield return new WaitForSeconds(1f);
        }
        else if (site < 4 && site == Desk.GetMySiteID())//换牌结果只有自己才播动画
        {

            yield return new WaitForSeconds(1f);
            SoundHelper.Self.PlaySound("saizi");
            // Both dice show shaizi[1], and HuanpaiSaizi maps that value to the direction used for
            // the text and for moving the swap tiles.
            ctrSaizi.Play(shaizi[1], shaizi[1], 0.7f, true);
            yield return new WaitForSeconds(1f);
            int huanDirection = ctrSaizi.HuanpaiSaizi(shaizi[1]);
            uiMainOper.Self.ShowWenzi(huanDirection, false);
            playerDachupai.MoveHuanpai(huanDirection);
            yield return new WaitForSeconds(1.5f);
            playerDachupai.huanyuanpos();
            uiMainOper.Self.ShowWenzi(5, false);
            playerDachupai.HuanpaiMove(Hpai1, Hpai2, Hpai3);

            playerDachupai.HuanpaiStand();
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < 4; i++)
            {
                playerDachupai.Huanpai((byte)i, false);
            }

            // Only the local hand gets the received tile values; the other three hands are shown
            // with zeros.
            playerHandsPai.ShowHuanpai(0, Hpai1, Hpai2, Hpai3);
            playerHandsPai.ShowHuanpai(1, 0, 0, 0);
            playerHandsPai.ShowHuanpai(2, 0, 0, 0);
            playerHandsPai.ShowHuanpai(3, 0, 0, 0);
            yield return new WaitForSeconds(0.5f);
            playerHandsPai.SortHandsPai(0, true);
            playerHandsPai.SortHandsPai(1, true);
            playerHandsPai.SortHandsPai(2, true);
            playerHandsPai.SortHandsPai(3, true);
            // The received tiles enter the helper as dealt tiles, and 4_13 is sent a second later
            // to end the swap state on the server.
            mjHelper.AddPai(PaiOper.OPER_FAPAI, Hpai1);
            mjHelper.AddPai(PaiOper.OPER_FAPAI, Hpai2);
            mjHelper.AddPai(PaiOper.OPER_FAPAI, Hpai3);
            yield return new WaitForSeconds(1f);
            GameMsg.Self.SendMsg_4_13();//解除换牌状态
        }
    }
    #endregion
    #region 采桑
    /// <summary>
    /// 命令采桑
    /// </summary>
    /// <param name="caifu"></param>
    /// <param name="zhuozidijin"></param>
    /// <param name="daipiao"></param>
    public void G_SetCaifu(int caifu, int zhuozidijin, int daipiao) 
    {
        // The desk base is the table base times caifu, e.g. 100 * 2 = 200; G_ReConnect uses the
        // same product.
        currDeskData.CaifuPower = caifu;
        currDeskData.DeskDijin = zhuozidijin * caifu;
        currDeskData.daipiao = daipiao;//代饼
    }
    #endregion
    #region 启牌
    /// <summary>
    /// 开始启牌
    /// </summary>
    /// <param name="playerIndex"></param>
    public void G_Qipai(byte playerIndex, PaiOper oper, byte pai, int leftnum)
    {
        // Stores one less than leftnum, e.g. 20 becomes 19, and shows that count on the seat
        // display.
        currDeskData.DeskLeftPai = leftnum - 1;      //牌末尾是0
        currDeskData.CurrPaiVal = 0;                 //默认现在可以出牌的值无效
        currDeskData.CurrPlayerIndex = playerIndex;
        deskSeat.ShowLeft(currDeskData.DeskLeftPai);
        deskSeat.ShowOper(playerIndex);

        // Only the local player's real draw is added to the helper here, before the animation
        // runs.
        if (playerIndex == 0 && pai != 0)
        {
            mjHelper.AddPai(oper, pai);
        }
        // A leftnum of 0 or 1 marks the last tile, which stops playQipaiAni from calling
        // CheckHuGang; this method does not set it back.
        if (leftnum < 2)
        {
            islastonepai = true;
        }
        // A zero tile means no draw to animate: the swap phase ends, hand events open, and for the
        // local player the self-draw options are checked with an 8 second countdown.
        if (pai == 0)
        {
            ishuanpai = false;//不在换牌状态
            playerHandsPai.OpenEvents(true);
            playerHandsPai.HuanpaiRechoose();
            if (playerIndex == 0)
            {
                mjHelper.CheckOperZimo(0, currDeskData.DeskLeftPai);
                uiGameOper.Self.CheckOper(false, pai);
                uiDaojishi.Self.ShowOper(2, 8f);
            }
        }
        else
        {
            StartCoroutine(playQipaiAni(playerIndex, oper, pai));
        }
    }
    #endregion
    #region 操作
    /// <summary>
    /// 对应不同的操作
    /// </summary>
    /// <param name="playerIndex"></param>
    /// <param name="oper"></param>
    /// <param name="pai"></param>
    /// <param name="hold"></param>
    public void G_Oper(byte playerIndex, PaiOper oper, byte pai, byte hold)
    {
        // Every operation hides the countdown, updates the helper and plays effect, sound and seat
        // highlight; the local player also gets a camera shake and a task update.
        uiDaojishi.Self.Hide();
        mjHelper.Oper(playerIndex, oper, pai, hold);
        EffectHelper.Self.ShowOperEffect(playerIndex, oper);
        SoundHelper.Self.PlayOper(playerIndex, oper, pai);
        deskSeat.ShowOper(playerIndex);
        if (playerIndex == 0)
        {
            ctrCamera.Shake(oper);
            DayTaskWWW.Self.gameoper(oper);
        }
        switch (oper)
        {
            case PaiOper.OPER_CHUPAI:
                // Other players' discards animate here; the local discard was already animated on
                // click, so only ting is rechecked.
                if (playerIndex != 0)
                {
                    StartCoroutine(playDapaiAni(playerIndex, pai));
                }
                else
                {
                    mjHelper.checkTing(true);
                }
                break;
            case PaiOper.OPER_CHI_L:
            case PaiOper.OPER_CHI_M:
            case PaiOper.OPER_CHI_R:
            case PaiOper.OPER_PENG:
            case PaiOper.OPER_MGANG:
            case PaiOper.OPER_BGANG:
            case PaiOper.OPER_AGANG:
                StartCoroutine(playOperAni(playerIndex, oper, pai));
                if (oper == PaiOper.OPER_BGANG)
                {
                    // A BGANG also records its tile as the current tile value.
                    currDeskData.CurrPaiVal = pai;
                }
                break;
            case PaiOper.OPER_PIZI:
            case PaiOper.OPER_LAIZIG:
            case PaiOper.OPER_BUHUA:
                StartCoroutine(playLzgangAni(playerIndex, oper, pai));
                break;
            case PaiOper.OPER_TING:
                break;
            case PaiOper.OPER_JIABEI:
                break;
            case PaiOper.OPER_HU:
                // The push-down animation plays only on a non-local player's first hu, because
                // HaveHupai is set right after.
                if (!currDeskData.HaveHupai[playerIndex] && playerIndex != 0)//第一次胡牌
                {
                    playerHandsPai.playhuPupaiAni(playerIndex);
                }
                currDeskData.HaveHupai[playerIndex] = true;
                // With hold 4 the tile is taken out of the winner's hand, and for the local player
                // also out of the helper; any hold below 4 hides the discard area instead.
                if (hold == 4)
                {
                    playerHandsPai.Chupai(playerIndex, pai);
                    if (playerIndex == 0)
                    {
                        mjHelper.Oper(playerIndex, PaiOper.OPER_CHUPAI, pai, hold);
                        mjHelper.checkTing(true);
                    }
                }
                else if (hold < 4)
                {
                    playerDachupai.Hide();
                }
                playerHandsPai.PlayerHuAni(playerIndex, hold);
                // Uses the sound id stored by playHupaiAni for this player; if that has not run
                // yet the earlier value is used.
                SoundHelper.Self.OperHuPaiSound(playerIndex, pai, hold, husoundindex[playerIndex]);//胡牌提示ui
                break;
            case PaiOper.OPER_ZHAHU:
                PaiArr.ReColor();
                break;
            default:
                break;
        }

    }
    #endregion
    #region 胡牌
    /// <summary>
    /// 播放胡牌动画
    /// </summary>
    public void G_Hupai(RETHupaifen Hsf, RETLosefen Lsf, byte lastpai)
    {
        StartCoroutine(playHupaiAni(Hsf, Lsf, lastpai));
    }
    /// <summary>
    /// 播放胡牌动画
    /// </summary>
    private IEnumerator playHupaiAni(RETHupaifen Hsf, RETLosefen Lsf, byte lastpai)
    {
        // Stores the hu sound id that G_Oper later plays for this seat.
        husoundindex[Hsf.site] = uiSuanfen.Self.SethuSoundid(Hsf.huname, Hsf.ismenqing);
        if (lastpai > 9 && lastpai < 44)//记录胡的牌防止抢杠胡时报错，胡牌直接加1
        {
            huArr[lastpai]++;
        }
        if (Hsf.site == 0 && !Myhuarr.Contains(lastpai))
        {
            Myhuarr.Add(lastpai);//存入胡的牌不重复
        }


        byte index = 0;//判断站什么位置,胡牌可能有两家放炮不可能站有两家的位置
        // A single loser gives that player's relative index; more than one loser uses 5, which is
        // passed on to GetDachupoint and ShowOper.
        if (Lsf.site.Count == 1)
        {
            index = Desk.GetPlayerIndexBySiteId(Lsf.site[0]);
        }
        else//点炮人放在自己胡牌上面（抢杠）
        {
            index = 5;
        }
        Transform fromtrans;
        // A win on a discard starts from the loser's discard point; a self-draw starts from the
        // winner's hand tile, waiting 0.2 seconds first for non-local players.
        if (!Hsf.zimo)
        {
            fromtrans = playerDachupai.GetDachupoint(index);
        }
        else
        {
            if (Hsf.site != 0)
            {
                yield return new WaitForSeconds(0.2f);
            }
            fromtrans = playerHandsPai.GetZeroPai(Hsf.site, lastpai).gameObject.transform;
        }
        playerBuhuaPai.ShowOper(Hsf.site, lastpai, index, fromtrans, Hsf.zimo);
        uiSuanfen.Self.ShowHupai(Hsf, Lsf, lastpai);
        // Yielding a non-instruction value waits a single frame.
        yield return 1;
    }
    #endregion
    #region 算分
    /// <summary>
    /// Hides the operation UI, sets state 3 and starts the scoring animation; RoomList needs at
    /// least two entries for the room check.
    /// </summary>
    public void G_Suanfen(SuanfenRet sf)
    {
        uiGameOper.Self.Hide();
        uiGameOper.Self.ShowTingBtn(false);
        MessageLogic.OnGameSuanFen();
        currDeskData.CurrGameState = 3;
        uiMainOper.Self.Hide();
        StartCoroutine(playSuanfenAni(sf));
        if (Room.RoomList[1].RoomIndex == Room.currRoomInfo.roomIndex)
        {
            DayTaskWWW.Self.updateTask(3, 6, 1);
        }
        uiBtnFunction.Self.Init();
    }
    #endregion
    #region 断线重连
    /// <summary>
    /// 断线重连界面
    /// </summary>
    /// <param name="hands"></param>
    /// <param name="mypai"></param>
    /// <param name="leftNum"></param>
    /// <param name="zhuangidx"></param>
    /// <param name="saizi"></param>
    /// <param name="pizi"></param>
    /// <param name="laiziArr"></param>
    /// <param name="gangArr"></param>
    /// <param name="caifu"></param>
    /// <param name="daipiao"></param>
    public void G_ReConnect(byte[] hands, List<byte> mypai, byte leftNum, byte zhuangidx, byte[] saizi, byte pizi, List<byte> laiziArr, List<byte> gangArr, int caifu, int daipiao, List<byte[]> dachuArr, byte waitfor, byte lastpai, int fangjiandijin, byte desk_state)
    {
        // Rebuilds a whole round from server records after a reconnect, then restores each tile
        // component and the helper and resumes whichever wait was pending.
        int dacount = dachuArr.Count;
        int cpg = 0;//记录碰杠总共有多少个（用来移除不触发的牌。。）
        // desk_state below 33 puts the client back into the swap state, and exactly 32 also sends
        // 4_13.
        if (desk_state < 33)
        {
            ishuanpai = true;
        }
        else
        {
            ishuanpai = false;
        }
        if (desk_state == 32)
        {
            GameMsg.Self.SendMsg_4_13();//居然重连不会恢复，强刷一次
        }
        MessageLogic.OnGameStart();
        uiMainOper.Self.Hide();
        uiUserinfo.Self.Reconnect();
        currDeskData.DeskDijin = fangjiandijin * caifu;
        currDeskData.daipiao = daipiao;
        // PlayerIndex maps a seat id to the local relative index and is used for every record
        // below.
        byte[] PlayerIndex = new byte[4];
        for (byte i = 0; i < 4; i++)
        {
            PlayerIndex[i] = Desk.GetPlayerIndexBySiteId(i);
            currDeskData.JiaBeiVal[i] = Desk.Players[i].JiabeiNum;
            currDeskData.JinYan[i] = Desk.Players[i].JinYan;
        }
        if (Desk.Players[0].JinYan == 1)
        {
            UIFrmGameChat.Self.NoChat(1, null);
        }
        uiUserinfo.Self.ReShowUserBei(currDeskData.JiaBeiVal);
        uiBtnFunction.Self.ReShow();
        G_CameraAni();
        UIManage.Self.GetFrm<UIFrmTips>().Hide();
        deskSeat.ShowZhuang(zhuangidx);

        List<byte>[] dachuList = new List<byte>[4];
        List<byte>[] buhuaList = new List<byte>[4];
        List<byte>[] cpg_paiList = new List<byte>[4];
        List<PaiOper>[] cpg_operList = new List<PaiOper>[4];
        for (int i = 0; i < 4; i++)
        {
            dachuList[i] = new List<byte>();
            buhuaList[i] = new List<byte>();
            cpg_paiList[i] = new List<byte>();
            cpg_operList[i] = new List<PaiOper>();

        }

        // Each record holds oper, seat, tile and hu flags; records with oper 0 are skipped, which
        // is how tiles already consumed by a meld are left out.
        for (int i = 0; i < dacount; i++)
        {
            if (dachuArr[i][0] > 0)
            {
                PaiOper oper = (PaiOper)dachuArr[i][0];
                byte palyPindex = PlayerIndex[dachuArr[i][1]];
                byte palyIndex, paiVal = dachuArr[i][2], hupaizt = dachuArr[i][3];
                byte[] huQingque = new byte[4];
                if (oper == PaiOper.OPER_HU)
                {
                    huArr[paiVal]++;
                    for (int j = 0; j < 4; j++)
                    {
                        // Bit j of hupaizt marks seat j as a winner; e.g. 5 sets bits 0 and 2, so
                        // seats 0 and 2 get HaveHupai and later the tile in their hu list.
                        huQingque[j] = (byte)(hupaizt & ((int)(Mathf.Pow(2, j))));
                        if (huQingque[j] != 0)
                        {
                            byte index = Desk.GetPlayerIndexBySiteId((byte)j);
                            currDeskData.HaveHupai[index] = true;
                        }
                    }
                }
                switch (oper)
                {
                    case PaiOper.OPER_CHUPAI:
                        dachuList[palyPindex].Add(paiVal);
                        mjHelper.Re_Oper(palyPindex, oper, paiVal,0);
                        break;
                    case PaiOper.OPER_CHI_L:
                    case PaiOper.OPER_CHI_M:
                    case PaiOper.OPER_CHI_R:
                    case PaiOper.OPER_PENG:
                        // A chi or peng owns the next two records; the owner is taken from record
                        // i + 1 and the lowest of the three tiles is kept, e.g. 15, 13, 14 stores
                        // 13.
                        palyIndex = PlayerIndex[dachuArr[i + 1][1]];

                        byte tmp = paiVal;
                        if (dachuArr[i + 1][2] < tmp) tmp = dachuArr[i + 1][2];
                        if (dachuArr[i + 2][2] < tmp) tmp = dachuArr[i + 2][2];
                        cpg_paiList[palyIndex].Add(tmp);
                        cpg_operList[palyIndex].Add(oper);
                        dachuArr[i + 1][0] = 0;
                        dachuArr[i + 2][0] = 0;
                        mjHelper.Re_Oper(palyIndex, oper, tmp, 0);
                        break;
                    case PaiOper.OPER_MGANG:
                        // A ming kong consumes the next three records and takes its owner from
                        // record i + 1; an angang consumes three but keeps the record's own seat,
                        // and a BGANG is one record.
                        palyIndex = PlayerIndex[dachuArr[i + 1][1]];
                        cpg_paiList[palyIndex].Add(paiVal);
                        cpg_operList[palyIndex].Add(oper);
                        dachuArr[i + 1][0] = 0;
                        dachuArr[i + 2][0] = 0;
                        dachuArr[i + 3][0] = 0;
                        // cpg counts kongs, flower or laizi records and hu records; it is passed
                        // to playerDeskPai.ReConncet.
                        cpg++;
                        mjHelper.Re_Oper(palyIndex, oper, paiVal, 0);
                        break;
                    case PaiOper.OPER_BGANG:
                        cpg_paiList[palyPindex].Add(paiVal);
                        cpg_operList[palyPindex].Add(oper);
                        cpg++;
                        mjHelper.Re_Oper(palyPindex, oper, paiVal, 0);
                        break;
                    case PaiOper.OPER_AGANG:
                        cpg_paiList[palyPindex].Add(paiVal);
                        cpg_operList[palyPindex].Add(oper);
                        dachuArr[i + 1][0] = 0;
                        dachuArr[i + 2][0] = 0;
                        dachuArr[i + 3][0] = 0;
                        cpg++;
                        mjHelper.Re_Oper(palyPindex, oper, paiVal, 0);
                        break;
                    case PaiOper.OPER_PIZI:
                    case PaiOper.OPER_LAIZIG:
                    case PaiOper.OPER_BUHUA:
                        buhuaList[palyPindex].Add(paiVal);
                        cpg++;
                        mjHelper.Re_Oper(palyPindex, oper, paiVal, 0);
                        break;
                    case PaiOper.OPER_HU:
                        for (int j = 0; j < 4; j++)
                        {
                            if (huQingque[j] > 0)
                            {
                                byte index = Desk.GetPlayerIndexBySiteId((byte)j);
                                buhuaList[index].Add(paiVal);
                            }
                        }
                        cpg++;
                        mjHelper.Re_Oper(palyPindex, oper, paiVal ,4);
                        break;
                    default:
                        break;
                }


            }
        }
        // 100 means no discard is awaited; with waitfor above 1 the awaited player is the seat of
        // the last record.
        byte WaitforPlayer = 100;
        if (waitfor > 1)
        {
            WaitforPlayer = PlayerIndex[dachuArr[dachuArr.Count - 1][1]];//要等的人是刚出完牌的玩家
        }
        List<byte> LaiziHuPai = new List<byte>(mypai);
        playerHandsPai.ReConncet(hands, LaiziHuPai, lastpai, waitfor);
        playerCpgPai.ReConnect(cpg_paiList, cpg_operList);
        playerBuhuaPai.ReConncet(buhuaList);
        playerDeskPai.ReConncet(zhuangidx, saizi, leftNum, cpg, pizi);
        playerDachupai.ReConncet(dachuList, WaitforPlayer);
        mjHelper.ReConncet(null, null, mypai, cpg_paiList[0], cpg_operList[0]);
        // waitfor 1 restores the left count and checks self-draw options with a 2 second
        // countdown; waitfor 2 sends a pass; ting is rechecked for every value except 1.
        switch (waitfor)
        {
            case 1:
                currDeskData.DeskLeftPai = leftNum;
                mjHelper.CheckOperZimo(lastpai, leftNum);
                uiGameOper.Self.CheckOper(false, lastpai);
                uiDaojishi.Self.ShowOper(2, 2f);
                break;
            case 2:
                GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, 0, 0);
                break;
            default:
                break;
        }
        if (waitfor != 1)
        {
            mjHelper.checkTing(true);
        }
    }
    #endregion
    #region 断线重连时算分不放炮移除牌
    /// <summary>
    /// Hands each component its remaining tiles after a reconnect score: wall, per-player hands and
    /// per-player kong tiles.
    /// </summary>
    public void G_SetLeftPai(List<byte>[] PlayerHandpai, List<byte>[] PlayeragangPai, List<byte> DeskPai)
    {
        playerDeskPai.SetLeftPai(DeskPai);
        playerHandsPai.SetLeftPai(PlayerHandpai);
        playerCpgPai.SetLeftPai(PlayeragangPai);
    }
    #endregion
    #region 荒庄
    /// <summary>
    /// 荒庄
    /// </summary>
    public void G_Huangzhuang()
    {
        uiMainOper.Self.Hide();
        StartCoroutine(huanzhaung());
    }
    private IEnumerator huanzhaung()
    {
        // The effect lasts 5 seconds and the hands fall after 3.
        EffectHelper.Self.ShowEffect(EffectNameIndex.Huang, this.gameObject.transform, 5f);
        yield return new WaitForSeconds(3f);
        playerHandsPai.PlayDaoPaiAnim();
    }
    #endregion
    #region 动画
    /// <summary>
    /// 播放算分动画
    /// </summary>
    /// <param name="sf"></param>
    private IEnumerator playSuanfenAni(SuanfenRet sf)
    {
        // Visible local tiles switch to 3D after 1 second, the hands fall 0.5 seconds later, and
        // the score panel opens after 2 more seconds.
        yield return new WaitForSeconds(1f);
        foreach (Majiang pai in playerHandsPai.MyPaiArr)
        {
            if (pai.Visible)
            {
                pai.To3D = true;
            }
        }
        yield return new WaitForSeconds(0.5f);
        playerHandsPai.PlayDaoPaiAnim();//放两秒左右玩家手牌灰色
        yield return new WaitForSeconds(2f);
        uiSuanfen.Self.ShowSuanfen(sf, true);
        SoundHelper.Self.PlaySound("hupai");
    }
    /// <summary>
    /// 播放发牌动画
    /// </summary>
    /// <param name="zhuangIdx"></param>
    /// <param name="saizi"></param>
    private IEnumerator playFapaiAni(byte zhuangIdx, byte[] saizi)
    {
        // The deal starts after 9 seconds of waits (5 + 1 + 1 + 0.5 + 1.5).
        float aniDeltaTime = 0.1f;
        yield return new WaitForSeconds(5f);
        uiGameBegin.Self.Hide();
        yield return new WaitForSeconds(1f);
        uiUserinfo.Self.ShowUserBei(currDeskData.JiaBeiVal);
        yield return new WaitForSeconds(1f);
        deskSeat.ShowZhuang(zhuangIdx);
        SoundHelper.Self.PlaySound("begin");
        yield return new WaitForSeconds(0.5f);
        playerDeskPai.Show();
        ctrSaizi.Play(saizi[0], saizi[1], 1.5f, true);
        SoundHelper.Self.PlaySound("saizi");
        yield return new WaitForSeconds(1.5f);


        // Three rounds give four tiles to each player in turn from the dealer, with hand positions
        // 1, 5 and 9; e.g. dealer 2 deals to 2, 3, 0, 1, and after 12 steps zhuangIdx is back at
        // the dealer.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                playerDeskPai.Fapai(4, true);
                playerHandsPai.Fapai(zhuangIdx, (byte)(i * 4 + 1), 4);
                zhuangIdx = (byte)((zhuangIdx + 1) % 4);
                yield return new WaitForSeconds(aniDeltaTime);
            }
        }
        // The dealer then takes two more tiles at positions 13 and 0, and the next three players
        // one each at position 13, so the dealer holds 14 tiles and the others 13.
        playerDeskPai.Fapai(0);
        playerDeskPai.Fapai(3);
        playerHandsPai.Fapai(zhuangIdx, 13, 1);
        playerHandsPai.Fapai(zhuangIdx, 0, 1);
        zhuangIdx = (byte)((zhuangIdx + 1) % 4);
        yield return new WaitForSeconds(aniDeltaTime);
        for (int i = 0; i < 3; i++)
        {
            playerDeskPai.Fapai(1, true);
            playerHandsPai.Fapai(zhuangIdx, 13, 1);
            zhuangIdx = (byte)((zhuangIdx + 1) % 4);
            yield return new WaitForSeconds(aniDeltaTime);
        }
        // 4_10 is sent once the deal animation finishes; the local hand is sorted a second later.
        GameMsg.Self.SendMsg_4_10();
        yield return new WaitForSeconds(1f);
        playerHandsPai.SortHandsPai(0, false);
    }
    /// <summary>
    /// 播放启牌动画
    /// </summary>
    /// <param name="palyeridx"></param>
    /// <param name="oper"></param>
    /// <param name="pai"></param>
    private IEnumerator playQipaiAni(byte palyeridx, PaiOper oper, byte pai)
    {
        // Discards are cleared and one frame passes before the draw is shown.
        playerDachupai.ClearDachu();
        yield return 1;
        // A plain draw calls the wall with true; kong, pizi, laizi and flower draws call it with
        // false, and the local hand is locked for 0.3 seconds.
        if (oper == PaiOper.OPER_NULL)
        {
            playerDeskPai.Fapai(1, true);
            playerHandsPai.Qipai(palyeridx, oper, pai);
        }
        else if (oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_BGANG || oper == PaiOper.OPER_AGANG || oper == PaiOper.OPER_PIZI || oper == PaiOper.OPER_LAIZIG || oper == PaiOper.OPER_BUHUA)
        {
            playerDeskPai.Fapai(1, false);
            playerHandsPai.Qipai(palyeridx, oper, pai);
            if (palyeridx == 0)
            {
                playerHandsPai.OpenEvents(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        if (palyeridx == 0)
        {

            // After the local player has won, only hu and, unless on the last tile, CheckHuGang
            // are checked; the countdown appears only when a kong is offered and no hu is.
            if (currDeskData.HaveHupai[0])
            {
                #region 自己胡牌摸牌啊
                mjHelper.CheckhuOper(pai);
                if (!islastonepai)//当开始摸牌时才检测抢杠花
                {
                    mjHelper.CheckHuGang(pai, Myhuarr);
                }
                uiGameOper.Self.CheckOper(false, pai);
                List<PlayerOper> ret = mjHelper.CurrOper;
                for (int j = 0; j < ret.Count; j++)
                {
                    if (ret[j].Oper == PaiOper.OPER_AGANG || ret[j].Oper == PaiOper.OPER_BGANG)//杠2回倒计时
                    {
                        bool cangang = true;
                        for (int i = 0; i < ret.Count; i++)
                        {
                            if (ret[i].Oper == PaiOper.OPER_HU)
                            {
                                cangang = false;
                            }
                        }
                        if (cangang)
                        {
                            uiDaojishi.Self.ShowOper(2, 8f);
                        }
                    }
                }
                // With no option offered, after 1 second the drawn tile is discarded automatically
                // when the first hand tile is visible.
                if (mjHelper.CurrOper.Count == 0)
                {
                    yield return new WaitForSeconds(1f);
                    if (playerHandsPai.MyPaiArr[0].Visible)//杠后摸牌
                    {
                        playerHandsPai.Chupai(0, pai);
                        playerDachupai.Chupai(0, pai);
                        GameMsg.Self.SendMsg_4_21(PaiOper.OPER_CHUPAI, pai, 0);
                    }
                }
                #endregion
            }
            else
            {
                // Before a win the full self-draw options are checked, and hand events reopen 0.2
                // seconds after the countdown starts.
                mjHelper.CheckOperZimo(pai,currDeskData.DeskLeftPai);
                uiGameOper.Self.CheckOper(false, pai);
                uiDaojishi.Self.ShowOper(2, 8f);
                yield return new WaitForSeconds(0.2f);
                playerHandsPai.OpenEvents(true);
            }
        }
    }
    /// <summary>
    /// 播放碰杠吃动画
    /// </summary>
    /// <param name="playIndex"></param>
    /// <param name="oper"></param>
    /// <param name="pai"></param>
    private IEnumerator playOperAni(byte playIndex, PaiOper oper, byte pai)
    {
        // The used hand tiles are hidden and the meld shown; a BGANG leaves the discard area
        // visible.
        playerHandsPai.HideOperPai(playIndex, oper, pai);
        playerCpgPai.ShowOper(playIndex, oper, pai, true);
        playerHandsPai.SortHandsPai(playIndex, false);
        if (oper != PaiOper.OPER_BGANG)
        {
            playerDachupai.Hide();
        }

        yield return 1;
        // After one frame the local player, if allowed to discard, gets options without hu;
        // another player's BGANG makes the local player run CheckOperQG on the current discard.
        if (playIndex == 0 && playerHandsPai.CanChupai)
        {
            mjHelper.CheckOperNoHu(currDeskData.DeskLeftPai);
            uiGameOper.Self.CheckOper(false, pai);
            uiDaojishi.Self.ShowOper(2, 8f);
        }
        else if (playIndex != 0 && oper == PaiOper.OPER_BGANG)
        {
            mjHelper.CheckOperQG(PaiArr.CurrDachuPai);
            uiGameOper.Self.CheckOper(true, pai);
        }
    }
    /// <summary>
    /// 播放打牌动画
    /// </summary>
    /// <param name="playIndex"></param>
    /// <param name="val"></param>
    private IEnumerator playDapaiAni(byte playIndex, byte val)
    {
        // A player who has already won waits one extra frame before the discard moves.
        if (playIndex != 0 && currDeskData.HaveHupai[playIndex])
        {
            yield return 3;
        }
        currDeskData.CurrPaiVal = val;
        playerHandsPai.Chupai(playIndex, val);
        playerDachupai.Chupai(playIndex, val);
        yield return new WaitForSeconds(0.1f);
        // Hands of players who have already won are not re-sorted; other players' hands are sorted
        // with true as the second argument.
        if (!currDeskData.HaveHupai[playIndex])
        {
            playerHandsPai.SortHandsPai(playIndex, playIndex != 0);
        }

        if (playIndex != 0)
        {
            // When the local player has won, only hu on the discard is checked; if nothing is
            // offered and the first hand tile is hidden after 1 second, a pass is sent.
            if (currDeskData.HaveHupai[0])//自己已胡
            {
                mjHelper.CheckHupai(PaiArr.CurrDachuPai);
                uiGameOper.Self.CheckOper(false, val);
                if (mjHelper.CurrOper.Count == 0)//所有人都放弃胡别人的牌时，自己放弃胡就要移除剩余的牌最后一张牌
                {
                    yield return new WaitForSeconds(1f);
                    if (!playerHandsPai.MyPaiArr[0].Visible)
                    {
                        GameMsg.Self.SendMsg_4_21(PaiOper.OPER_GUO, 0, 0);
                    }
                }
            }
            else
            {
                // Otherwise all claims on the discard are checked, with the remaining wall count.
                mjHelper.CheckOper(PaiArr.CurrDachuPai, currDeskData.DeskLeftPai);
                uiGameOper.Self.CheckOper(true, val);
            }
        }
    }
    /// <summary>
    /// 癞子补花杠动画
    /// </summary>
    /// <param name="pai"></param>
    /// <param name="playIndex"></param>
    /// <returns></returns>
    private IEnumerator playLzgangAni(byte playIndex, PaiOper oper, byte pai)
    {
        // Same flow as playOperAni, but the tile goes to the flower area and no options are
        // checked afterwards.
        playerHandsPai.HideOperPai(playIndex, oper, pai);
        playerBuhuaPai.ShowOper(playIndex, oper, pai);
        playerHandsPai.SortHandsPai(playIndex, false);
        yield return 1;
    }
    #endregion
    #region 检查是否花猪
    public bool Checkhuazhu(byte playerIndex)
    {
        // Adds each suit's count from hand ([i,0]) to that suit's meld count, and returns true
        // only when all three suits are present; e.g. hand {5,3,0} plus melds {0,0,1} gives true,
        // with no melds gives false.
        int[,] handPai = new int[3, 15];
        int[] cpgPai = new int[3];
        int[] huaseCount = new int[3];
        handPai = playerHandsPai.CheckHuase(playerIndex);//如果手牌没牌了则返回0
        cpgPai = playerCpgPai.CheckHuase(playerIndex);
        for (int i = 0; i < 3; i++)
        {
            huaseCount[i] = handPai[i, 0] + cpgPai[i];
        }
        for (int i = 0; i < 3; i++)
        {
            if (huaseCount[i] < 1)
            {
                return false;
            }
        }
        return true;
    }
    #endregion
    #region 得到桌面上未露出的牌张数
    public int GetDeskNoShow(byte val)
    {
        // Forwards to the helper's count of unseen tiles for that value.
        return mjHelper.GetDeskNoShow(val);
    }
    #endregion
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
}
