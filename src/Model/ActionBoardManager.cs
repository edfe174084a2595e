/*
 * Keeps the local player's betting controls in step with the table. Decoded board-action messages
 * and room events update the current ActionInfo. RefreshActionBoard then re-checks any
 * pre-selected auto action against what the server now allows, and when the timer reaches the
 * local player's seat the armed action is sent as a chip-in packet. UI code listens through the
 * public delegates, which fire on board, quick-bet, show-hand and chip-in changes. The constructor
 * subscribes to the packet and room singletons, and Init or ReloadRoom rebuild state from
 * RoomDataCenter.
 */
using UnityEngine;
using Model;
using System;

public class ActionBoardManager : Singleton<ActionBoardManager> {

	#region Delegate
	public delegate void ShowHandStatusChange (bool show);
	public delegate void ReloadActionBoard();
	public delegate void ActionBoardChanged(ActionInfo info);
	public delegate void AutoChipin(Config.ChipInType type);
	public delegate void PlayerChipin(Config.ChipInType type, uint userId);
	public delegate void QuickBetStatusChanged(bool show);
	public delegate void TouchQuickBet(ulong betValue);
	public delegate void CancelSelectAutoAction();
	#endregion
	
	/// <summary>
	/// Pre-selected action to take automatically on the local player's next turn;
	/// kAutoChipInTypeNull means none is armed.
	/// </summary>
	public Config.AutoChipInType autoType;
	/// <summary>
	/// Amount an armed auto call was chosen for; a later, larger call cancels that auto call.
	/// </summary>
	public uint autoCallValue;
	/// <summary>
	/// Amount sent with the next chip-in, set per board type by RefreshActionBoard and cleared
	/// after an auto action.
	/// </summary>
	public uint chipInValue;
	public uint allInValue;
	public ActionInfo actionInfo;
	
	public ShowHandStatusChange showHandStatusChangeHandler;
	private bool showHand;
	
	public ReloadActionBoard reloadActionBoard;
	public ActionBoardChanged actionBoardChangedHandler;
	public AutoChipin autoChipinHandler;
	public PlayerChipin playerChipinHandler;
	public QuickBetStatusChanged quickBetStatusChangedHandler;
	private bool showQuickBet;
	public TouchQuickBet touchQuickBetHandler;
	public CancelSelectAutoAction cancelSelectAutoActionHandler;

	/// <summary>
	/// Each set raises showHandStatusChangeHandler when one is attached, even if the value is
	/// unchanged.
	/// </summary>
	public bool ShowHand {
		get {
			return showHand;
		}
		set {
			showHand = value;
			if(showHandStatusChangeHandler != null)
			{
				showHandStatusChangeHandler(showHand);
			}
		}
	}
	
	public bool ShowQuickBet {
		get {
			return showQuickBet;
		}
		set {
			showQuickBet = value;
			if(quickBetStatusChangedHandler != null)
			{
				quickBetStatusChangedHandler(showQuickBet);
			}
		}
	}

	/// <summary>
	/// Subscribing here ties the manager to the packet decoder and room event singletons;
	/// RemoveHandler detaches only the game-begin, pop-player and settlement handlers.
	/// </summary>
	public ActionBoardManager()
	{
		Singleton<PacketDataManager>.Instance.SocketDataDecodeCompleteMethod += 
			SocketDataDecodeCompleted;

		Singleton<RoomManager>.Instance.gameBeginHandler += GameBegin;
		Singleton<RoomManager>.Instance.popPlayerHandler += PopPlayer;
		Singleton<RoomEventSystem>.Instance.reloadRoomHandler += ReloadRoom;
		Singleton<RoomEventSystem>.Instance.settlementHandler += StartSettlement;		
	}

	public void Init()
	{
		// Only a room whose state value is 1 is rebuilt; the auto-call amount is taken from the
		// stored call value, and the board is refreshed against the stored timer seat.
		if(Singleton<RoomDataCenter>.Instance.state.Value == 1)
		{
			ActionInfo info = new ActionInfo();
			info.timerNo = Singleton<RoomDataCenter>.Instance.timerPosition.Value;
			info.autoCallMoney = Singleton<RoomDataCenter>.Instance.action.Value.callValue;
			info.avInfo = Singleton<RoomDataCenter>.Instance.action.Value;
			this.actionInfo = info;
			RefreshActionBoardChanged(actionInfo);
			RefreshActionBoard(info.avInfo, info.avInfo.callValue, Singleton<RoomDataCenter>.Instance.timerPosition.Value);
		}		
	}

	void StartSettlement (Model.SettlementInfo info)
	{
		GameOver();
	}

	void RefreshActionBoardChanged(ActionInfo info)
	{
		if (actionBoardChangedHandler != null) {
			actionBoardChangedHandler(info);
		}
	}

	/// <summary>
	/// A new hand clears any auto action before refreshing, so nothing carries over from the
	/// previous hand.
	/// </summary>
	void GameBegin(GameBeginInfo info)
	{
		autoType = Config.AutoChipInType.kAutoChipInTypeNull;
		actionInfo = info.acInfo;
		RefreshActionBoard (info.acInfo.avInfo, info.acInfo.autoCallMoney
		                    , info.acInfo.timerNo);
		RefreshActionBoardChanged (actionInfo);
	}

	public void RemoveHandler()
	{
		Singleton<RoomManager>.Instance.gameBeginHandler -= GameBegin;
		Singleton<RoomManager>.Instance.popPlayerHandler -= PopPlayer;
		Singleton<RoomEventSystem>.Instance.settlementHandler -= StartSettlement;	
	}

	public void PopPlayer(PopPlayersInfo info)
	{
		foreach(var p in info.players)
		{
			// Only the local player's removal matters; the loop stops at the first match, hiding
			// quick bet and disarming the auto action.
			if(Singleton<Player>.Instance.IsMe(p.userId))
			{
				HideQuickBet(true);
				autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				break;
			}
		}
	}

	public void GameOver()
	{
		HideQuickBet(true);
	}

	public void RefreshActionBoard(ActionValueInfo info, uint autoCallValue, byte timerNo)
	{
		// Players who are not seated get no board updates, so all fields keep their previous
		// values.
		if(!Singleton<Player>.Instance.IsSitdown)
		{
			return;
		}

		// Quick bet starts hidden so each branch only has to reveal it.
		HideQuickBet(true);
		switch ((Config.BoardActionType)info.playerActionType)
		{
			case Config.BoardActionType.kBoardActionTypeCheck:
				// With nothing to call, an auto call is dropped and check-or-fold narrows to
				// check.
				if (autoType == Config.AutoChipInType.kAutoChipInTypeCall)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				} 
				else if(autoType == Config.AutoChipInType.kAutoChipInTypeCheckOrFold)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeCheck;
				}

				// Quick bet shows when a raise is possible but hides again when the raise is
				// fixed: a raise range of 200 to 200 hides it, and 200 to 1000 shows it.
				if(info.raiseMinValue > 0)
				{
					HideQuickBet(false);
				}
				if(info.raiseMinValue == info.raiseMaxValue && info.raiseMaxValue != 0)
				{
					HideQuickBet(true);
				}
				chipInValue = info.raiseMinValue;
				break;
			case Config.BoardActionType.kBoardActionTypeCall:
				// An auto check cannot stand against a bet. An auto call survives only if the call
				// has not grown past the armed amount, so an armed 100 against a call of 300 is
				// cancelled. Check-or-fold becomes fold.
				if (autoType == Config.AutoChipInType.kAutoChipInTypeCheck)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				}
				else if(autoType == Config.AutoChipInType.kAutoChipInTypeCall
				        && info.callValue > this.autoCallValue)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				}
				else if(autoType == Config.AutoChipInType.kAutoChipInTypeCheckOrFold)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeFold;
				}
				chipInValue = info.callValue;
				// A fixed non-zero raise hides quick bet; any other range, including zero to zero,
				// shows it.
				if(info.raiseMinValue == info.raiseMaxValue && info.raiseMaxValue != 0)
				{
					HideQuickBet(true);
				}
				else
				{
					HideQuickBet(false);
				}
				break;
			case Config.BoardActionType.kBoardActionTypeFold:
				// Same re-check as the call case, but quick bet stays hidden.
				if(autoType == Config.AutoChipInType.kAutoChipInTypeCall
				   && info.callValue > this.autoCallValue)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				}
				if (autoType == Config.AutoChipInType.kAutoChipInTypeCheck)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				}
				else if(autoType == Config.AutoChipInType.kAutoChipInTypeCheckOrFold)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeFold;
				}
				chipInValue = info.callValue;
				break;
			case Config.BoardActionType.kBoardActionTypeAllin:
				// Here the armed amount is compared with the all-in amount, which is also kept for
				// RequestChipIn to send.
				if(autoType == Config.AutoChipInType.kAutoChipInTypeCall 
				   && info.allInValue > this.autoCallValue)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				}
				if (autoType == Config.AutoChipInType.kAutoChipInTypeCheck)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				}
				else if(autoType == Config.AutoChipInType.kAutoChipInTypeCheckOrFold)
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeFold;
				}
				allInValue = info.allInValue;
				chipInValue = info.callValue;
				break;
			case Config.BoardActionType.kBoardActionTypeWaitCall:
				// While waiting for others, the parameter autoCallValue is the pending call and
				// this.autoCallValue is the armed amount. The auto call is dropped if the pending
				// call grew, and an auto check is dropped if there is anything to call.
				if((autoType == Config.AutoChipInType.kAutoChipInTypeCall && 
				    this.autoCallValue < autoCallValue)
				   || (autoType == Config.AutoChipInType.kAutoChipInTypeCheck && autoCallValue != 0))
				{
					autoType = Config.AutoChipInType.kAutoChipInTypeNull;
				}
				var roll = Singleton<RoomDataCenter>.Instance.players.GetPlayerStatusInfo(Singleton<Player>.Instance.UserId).BankRoll;
				// The call is capped at the bankroll and becomes the new armed amount: a bankroll
				// of 150 against a pending call of 400 arms 150.
				chipInValue = Math.Min(roll, autoCallValue);
				this.autoCallValue = chipInValue;

				break;
			case Config.BoardActionType.kBoardActionTypeWait:
				break;
			case Config.BoardActionType.kBoardActionTypeNull:
				break;
			default:
				break;
		}
	}

	public void DoAutoAction()
	{
		// Looks up whoever holds the timer seat and acts only when that is the local player with
		// an auto action armed.
		PlayerStatusInfo info = Singleton<RoomDataCenter>.Instance.players.GetPlayerStatusInfo(actionInfo.timerNo);
		if(info != null)
		{
			uint userId = info.userId;
			if(Singleton<Player>.Instance.IsMe(userId))
			{
				if(autoType != Config.AutoChipInType.kAutoChipInTypeNull)
				{
					DoAutoAction((Config.BoardActionType)actionInfo.avInfo.playerActionType);
				}
			}
		}
	}

	public void DoAutoAction(Config.BoardActionType boardType)
	{
		Config.ChipInType chipinType = Config.ChipInType.kChipInTypeNull;
		if(autoType != Config.AutoChipInType.kAutoChipInTypeNull)
		{
			switch(autoType)
			{
				case Config.AutoChipInType.kAutoChipInTypeNull:
					break;
				case Config.AutoChipInType.kAutoChipInTypeCheck:
					chipinType = Config.ChipInType.kChipInTypeCheck;
					break;
				case Config.AutoChipInType.kAutoChipInTypeFold:
					chipinType = Config.ChipInType.kChipInTypeFold;
					break;
				case Config.AutoChipInType.kAutoChipInTypeCall:
					chipinType = Config.ChipInType.kChipInTypeCall;
					break;
				case Config.AutoChipInType.kAutoChipInTypeCallAny:
					// Call-any checks when checking is allowed and calls on call, fold or all-in
					// boards; on other boards the type stays kChipInTypeNull.
					switch(boardType)
					{
						case Config.BoardActionType.kBoardActionTypeCheck:
							chipinType = Config.ChipInType.kChipInTypeCheck;
							break;
						case Config.BoardActionType.kBoardActionTypeCall:
						case Config.BoardActionType.kBoardActionTypeFold:	
						case Config.BoardActionType.kBoardActionTypeAllin:
							chipinType = Config.ChipInType.kChipInTypeCall;
							break;
					}
					break;
			}
			RequestChipIn(chipinType);
		}
		// The auto action is one-shot: it and both amounts are reset, and autoChipinHandler is
		// raised here as well as inside RequestChipIn.
		autoType = Config.AutoChipInType.kAutoChipInTypeNull;
		autoCallValue = 0;
		chipInValue = 0;
		if(autoChipinHandler != null)
		{
			autoChipinHandler(chipinType);
		}
	}

	public void HideQuickBet(bool hide)
	{
		ShowQuickBet = !hide;
	}

	public void SelectQuickBet(ulong betValue)
	{
		if(touchQuickBetHandler != null)
		{
			touchQuickBetHandler(betValue);
		}
	}

	public void RequestChipIn(Config.ChipInType type)
	{
		// For all-in, handlers see the amount from the current actionInfo, but the packet is sent
		// with the allInValue stored by the last all-in refresh.
		if(type == Config.ChipInType.kChipInTypeAllin)
		{
			chipInValue = actionInfo.avInfo.allInValue;
		}
		
		HideQuickBet(true);
		if(autoChipinHandler != null)
		{
			autoChipinHandler(type);
		}
		if(type == Config.ChipInType.kChipInTypeAllin)
		{
			chipInValue = allInValue;
		}
		MonoBehaviorSingleton<SocketManager>.Instance.SendPacket(ActionBoardCode.RequestChipIn(type, chipInValue));

		// Chat and guess-cards views flagged as auto-closed or auto-hidden are shown again after
		// acting.
		if (Singleton<ChatManager>.Instance.isAutoClose)
		{
			ChatManager.ShowChatView();
		}
		if (Singleton<GuessCardsManager>.Instance.isAutoHide)
		{
			Singleton<GuessCardsManager>.Instance.ShowGuessCardsView();
		}
	}
	public void SocketDataDecodeCompleted(ushort cmd, object objectStruct)
	{
		switch(cmd)
		{
			// A board-action message updates the timer seat, re-checks the auto action against the
			// new board and notifies listeners before DoAutoAction runs, so the auto action uses
			// the re-checked type.
			case 16399:
				Model.BoardActionInfo info = (Model.BoardActionInfo)objectStruct;
				Singleton<RoomDataCenter>.Instance.timerPosition.Value = info.acInfo.timerNo;
				actionInfo = info.acInfo;
				RefreshActionBoard(actionInfo.avInfo, actionInfo.autoCallMoney, actionInfo.timerNo);
				RefreshActionBoardChanged(actionInfo);

	            // When the action type is below 5 and nothing is armed, the chat and guess-cards
	            // views are closed.
	            if (actionInfo.avInfo.playerActionType < 5 && autoType == Config.AutoChipInType.kAutoChipInTypeNull)
	            {
	                Singleton<ChatManager>.Instance.CloseChatView();
	                Singleton<GuessCardsManager>.Instance.Hide();
	            }
	            
				DoAutoAction();
				
				break;
			case 16398:
				// Any seat's chip-in is forwarded to playerChipinHandler as its type and user id.
				Model.PlayerChipInInfo chipInfo = (Model.PlayerChipInInfo)objectStruct;
				if(playerChipinHandler != null)
				{
					playerChipinHandler((Config.ChipInType)chipInfo.chipInType, chipInfo.userId);
				}
				break;
			default:
				break;
		}
	}

	public void PlayerLoginEnterRoom(PlayerLoginAndEnterRoomInfo prInfo)
	{
		// Only the stored ActionInfo is set here; no refresh or listener call happens until a
		// later update.
		if(prInfo.roomInfo.state == 1)
		{
			ActionInfo info = new ActionInfo();
			info.timerNo = prInfo.roomInfo.timerPosition;
			info.autoCallMoney = prInfo.roomInfo.avInfo.callValue;
			info.avInfo = prInfo.roomInfo.avInfo;
			actionInfo = info;
		}
	}

	/// <summary>
	/// If roll+bet <= betvalue means show allin
	/// </summary>
	/// <returns><c>true</c>, if process is allin, <c>false</c> otherwise.</returns>
	/// <param name="betValue">Bet value.</param>
	public bool IsAllIn(ulong betValue)
	{
		// Players who are not seated never count as all-in; with a bankroll of 300 and 200 already
		// bet, a bet value of 500 or more returns true.
		if(Singleton<Player>.Instance.IsSitdown)
		{
			PlayerStatusInfo psi = Singleton<RoomDataCenter>.Instance.players.GetPlayerStatusInfo(Singleton<Player>.Instance.UserId);
			if(psi == null)
			{
				Debug.LogWarning("No this player:" + Singleton<Player>.Instance.UserId);
				return false;
			}
			byte chairNumber = psi.seatNo;

			ulong myRoll = Singleton<RoomDataCenter>.Instance.players.GetPlayerStatusInfo(Singleton<Player>.Instance.UserId).BankRoll;
			ulong myBet = Singleton<RoomEventSystem>.Instance.SendPlayerBetValueOnTableEvent(chairNumber);
			return myRoll + myBet <= betValue;
		}
		return false;
	}

	public void Clear()
	{
		
		// Clearing quickBetStatusChangedHandler before resetting ShowQuickBet means the reset
		// notifies no one; the show-hand, reload, quick-bet touch and cancel handlers are kept.
		actionBoardChangedHandler = null;
		autoChipinHandler = null;
		playerChipinHandler = null;
		quickBetStatusChangedHandler = null;
		ShowQuickBet = false;
	}

	public ulong GetMyRollAndBetValue()
	{
		// Unlike IsAllIn, this does not check that the player is seated; a missing player yields
		// 0.
		PlayerStatusInfo psi = Singleton<RoomDataCenter>.Instance.players.GetPlayerStatusInfo(Singleton<Player>.Instance.UserId);
		if(psi == null)
		{
			Debug.LogWarning("No this player:" + Singleton<Player>.Instance.UserId);
			return 0;
		}
		byte chairNumber = psi.seatNo;
		
		ulong myRoll = Singleton<RoomDataCenter>.Instance.players.GetPlayerStatusInfo(Singleton<Player>.Instance.UserId).BankRoll;
		ulong myBet = Singleton<RoomEventSystem>.Instance.SendPlayerBetValueOnTableEvent(chairNumber);
		return myRoll + myBet;
	}

	void ReloadRoom()
	{
		if(reloadActionBoard != null)
		{
			reloadActionBoard();
		}
		// Listeners reload first, then quick bet is hidden and Init rebuilds the board from
		// RoomDataCenter.
		ShowQuickBet = false;
		Init();
	}
}
namespace Model{
	public class ActionValueInfo{
		public byte playerActionType;
		public uint allInValue;
		public uint raiseMinValue;
		public uint raiseMaxValue;
		public uint callValue;
		
	}
	public class ActionInfo{
		public byte timerNo;
		public uint autoCallMoney;
		public ActionValueInfo avInfo;
		
		public ActionInfo()
		{
			// avInfo is created up front, so decoding and callers can fill it without null checks.
			avInfo = new ActionValueInfo();
		}
		public static ActionInfo DecodeActionInfo(ByteBuffer buffer)
		{
			ActionInfo ai = new ActionInfo ();
			// Wire layout is the timer seat byte, the action type byte, then unsigned ints that
			// depend on the type; fields not read stay 0, and WaitCall fills autoCallMoney instead
			// of avInfo.
			ai.timerNo = buffer.ReadByte ();
			ai.avInfo.playerActionType = buffer.ReadByte ();
			switch ((Config.BoardActionType)ai.avInfo.playerActionType) {
			case Config.BoardActionType.kBoardActionTypeCheck:
				ai.avInfo.raiseMinValue = buffer.ReadUint ();
				ai.avInfo.raiseMaxValue = buffer.ReadUint ();
				break;
			case Config.BoardActionType.kBoardActionTypeCall:
				ai.avInfo.callValue = buffer.ReadUint ();
				ai.avInfo.raiseMinValue = buffer.ReadUint ();
				ai.avInfo.raiseMaxValue = buffer.ReadUint ();
				break;
			case Config.BoardActionType.kBoardActionTypeFold:
				ai.avInfo.callValue = buffer.ReadUint ();
				break;
			case Config.BoardActionType.kBoardActionTypeAllin:
				ai.avInfo.callValue = buffer.ReadUint ();
				ai.avInfo.allInValue = buffer.ReadUint ();
				break;
			case Config.BoardActionType.kBoardActionTypeWaitCall:
				ai.autoCallMoney = buffer.ReadUint ();
				break;
			case Config.BoardActionType.kBoardActionTypeWait:
				break;
			case Config.BoardActionType.kBoardActionTypeNull:
				break;
			default:
				break;
			}
			return ai;
		}
	}
	
	public class BoardActionInfo{
		public SocketHeader header;
		public ActionInfo acInfo;

		public static BoardActionInfo DecodeBoardActionInfo(ByteBuffer buffer)
		{
			BoardActionInfo bai = new BoardActionInfo ();
			bai.header = SocketDecode.DecodeHeader (buffer);
			
			// Skipping to the body start plus the header's body length keeps the buffer aligned
			// even if the body holds bytes the decoder does not read.
			int currentIndex = buffer.readIndex;
			bai.acInfo = ActionInfo.DecodeActionInfo (buffer);
			
			buffer.readIndex = currentIndex + bai.header.bodyLen;

			return bai;
		}
	}
}
