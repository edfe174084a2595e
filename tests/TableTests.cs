using System;
using Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Config;

public class TableTests
{
    private static ActionBoardManager Board
    {
        get { return Singleton<ActionBoardManager>.Instance; }
    }

    private static ChatManager Chat
    {
        get { return Singleton<ChatManager>.Instance; }
    }

    private static GuessCardsManager Guess
    {
        get { return Singleton<GuessCardsManager>.Instance; }
    }

    /// <summary>
    /// Guest login through the Login scene; the board starts with no automatic action.
    /// </summary>
    private static uint LogIn()
    {
        TestGame.Start();
        Engine.Click("TuButton");
        Assert.True(Engine.RunUntil(() => MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess));
        lock (TestGame.Server.Received)
        {
            TestGame.Server.Received.Clear();
        }
        Board.Clear();
        Board.autoType = AutoChipInType.kAutoChipInTypeNull;
        return Singleton<Player>.Instance.UserId;
    }

    /// <summary>
    /// Seats the player as the room would: seated, in the room's player list.
    /// </summary>
    private static void SitDown(byte seat, uint bankRoll)
    {
        Player me = Singleton<Player>.Instance;
        me.IsSitdown = true;
        Singleton<RoomDataCenter>.Instance.players.Clear();
        Singleton<RoomDataCenter>.Instance.players.Add(new PlayerStatusInfo { userId = me.UserId, seatNo = seat, BankRoll = bankRoll });
    }

    private static byte[] Body(params object[] fields)
    {
        ByteBuffer buffer = new ByteBuffer();
        foreach (object field in fields)
        {
            if (field is byte) buffer.WriteByte((byte)field);
            else if (field is ushort) buffer.WriteUshort((ushort)field);
            else if (field is uint) buffer.WriteUint((uint)field);
            else buffer.WriteUlong((ulong)field);
        }
        return buffer.ToArray();
    }

    /// <summary>
    /// A 16399 body: call 200, raise 400 to 5000, all-in 800, each where the type carries it.
    /// </summary>
    private static byte[] BoardBody(byte timerNo, BoardActionType type)
    {
        switch (type)
        {
            case BoardActionType.kBoardActionTypeCheck: return Body(timerNo, (byte)type, 400u, 5000u);
            case BoardActionType.kBoardActionTypeCall: return Body(timerNo, (byte)type, 200u, 400u, 5000u);
            case BoardActionType.kBoardActionTypeAllin: return Body(timerNo, (byte)type, 200u, 800u);
            default: return Body(timerNo, (byte)type, 200u);
        }
    }

    private static ActionInfo PushBoard(byte timerNo, BoardActionType type)
    {
        ActionInfo changed = null;
        Board.actionBoardChangedHandler = info => changed = info;
        TestGame.Server.Push(16399, BoardBody(timerNo, type));
        Assert.True(Engine.RunUntil(() => changed != null));
        return changed;
    }

    /// <summary>
    /// Body of the first packet of that command the server got since the last call, taken off the list.
    /// </summary>
    private static byte[] Sent(ushort cmd)
    {
        byte[] body = null;
        Assert.True(Engine.RunUntil(() =>
        {
            lock (TestGame.Server.Received)
            {
                int i = TestGame.Server.Received.FindIndex(p => p.Key == cmd);
                if (i >= 0)
                {
                    body = TestGame.Server.Received[i].Value;
                    TestGame.Server.Received.RemoveAt(i);
                }
            }
            return body != null;
        }));
        return body;
    }

    private static string Banner()
    {
        GameObject banner = Engine.Find("NormalBanner");
        return banner == null ? null : banner.GetComponent<Text>().text;
    }

    // ---- Board actions (16399, 16398, 4101, 4129)

    [Fact]
    public void BoardActionOnMyTurnRefreshesTheBoardAndClosesChatAndGuessViews()
    {
        LogIn();
        SitDown(3, 5000);
        ChatManager.ShowChatView();
        Guess.ShowGuessCardsView();

        ActionInfo changed = PushBoard(3, BoardActionType.kBoardActionTypeCall);

        Assert.Equal(3, Singleton<RoomDataCenter>.Instance.timerPosition.Value);
        Assert.Equal(200u, changed.avInfo.callValue);
        Assert.Equal(200u, Board.chipInValue);
        Assert.True(Board.ShowQuickBet);
        Assert.False(Chat.isShow);
        Assert.True(Chat.isAutoClose);
        Assert.False(Guess.isShow);
        Assert.True(Guess.isAutoHide);
    }

    [Theory]
    [InlineData(AutoChipInType.kAutoChipInTypeCall, BoardActionType.kBoardActionTypeCall, ChipInType.kChipInTypeCall, 200u)]
    [InlineData(AutoChipInType.kAutoChipInTypeCallAny, BoardActionType.kBoardActionTypeCheck, ChipInType.kChipInTypeCheck, 400u)]
    [InlineData(AutoChipInType.kAutoChipInTypeCallAny, BoardActionType.kBoardActionTypeAllin, ChipInType.kChipInTypeCall, 200u)]
    [InlineData(AutoChipInType.kAutoChipInTypeCheckOrFold, BoardActionType.kBoardActionTypeFold, ChipInType.kChipInTypeFold, 200u)]
    public void AutomaticActionIsSentWhenMyTurnComes(AutoChipInType auto, BoardActionType board, ChipInType sent, uint amount)
    {
        LogIn();
        SitDown(3, 5000);
        ChatManager.ShowChatView();
        Board.autoType = auto;
        Board.autoCallValue = 200;

        PushBoard(3, board);

        Assert.Equal(Body((byte)sent, amount), Sent(4101));
        Assert.Equal(AutoChipInType.kAutoChipInTypeNull, Board.autoType);
        Assert.True(Chat.isShow);
    }

    [Fact]
    public void AutomaticActionWaitsWhileTheTimerIsOnAnotherSeat()
    {
        LogIn();
        SitDown(3, 5000);
        Singleton<RoomDataCenter>.Instance.players.Add(new PlayerStatusInfo { userId = 1, seatNo = 5, BankRoll = 5000 });
        Board.autoType = AutoChipInType.kAutoChipInTypeCall;
        Board.autoCallValue = 200;

        PushBoard(5, BoardActionType.kBoardActionTypeCall);

        Assert.Equal(AutoChipInType.kAutoChipInTypeCall, Board.autoType);
    }

    [Fact]
    public void MyChipInSendsItsAmountAndReopensAutoClosedViews()
    {
        LogIn();
        SitDown(3, 5000);
        ChatManager.ShowChatView();
        Guess.ShowGuessCardsView();
        PushBoard(3, BoardActionType.kBoardActionTypeAllin);

        Board.RequestChipIn(ChipInType.kChipInTypeCall);
        Assert.Equal(Body((byte)ChipInType.kChipInTypeCall, 200u), Sent(4101));
        Assert.True(Chat.isShow);
        Assert.False(Chat.isAutoClose);
        Assert.True(Guess.isShow);
        Assert.False(Guess.isAutoHide);

        Board.RequestChipIn(ChipInType.kChipInTypeAllin);
        Assert.Equal(Body((byte)ChipInType.kChipInTypeAllin, 800u), Sent(4101));

        Board.chipInValue = 1500;
        Board.RequestChipIn(ChipInType.kChipInTypeRaise);
        Assert.Equal(Body((byte)ChipInType.kChipInTypeRaise, 1500u), Sent(4101));

        MonoBehaviorSingleton<SocketManager>.Instance.SendPacket(ActionBoardCode.RequestShowHand());
        Assert.Empty(Sent(4129));
    }

    [Fact]
    public void AnotherPlayersChipInReachesThePlayerChipinHandler()
    {
        LogIn();
        ChipInType type = ChipInType.kChipInTypeNull;
        uint user = 0;
        Board.playerChipinHandler = (t, u) => { type = t; user = u; };

        TestGame.Server.Push(16398, Body((byte)ChipInType.kChipInTypeRaise, 4242u));

        Assert.True(Engine.RunUntil(() => user == 4242));
        Assert.Equal(ChipInType.kChipInTypeRaise, type);
    }

    [Theory]
    [InlineData(BoardActionType.kBoardActionTypeCheck, AutoChipInType.kAutoChipInTypeCall, 200u, AutoChipInType.kAutoChipInTypeNull)]
    [InlineData(BoardActionType.kBoardActionTypeCheck, AutoChipInType.kAutoChipInTypeCheckOrFold, 0u, AutoChipInType.kAutoChipInTypeCheck)]
    [InlineData(BoardActionType.kBoardActionTypeCall, AutoChipInType.kAutoChipInTypeCheck, 0u, AutoChipInType.kAutoChipInTypeNull)]
    [InlineData(BoardActionType.kBoardActionTypeCall, AutoChipInType.kAutoChipInTypeCall, 200u, AutoChipInType.kAutoChipInTypeCall)]
    [InlineData(BoardActionType.kBoardActionTypeCall, AutoChipInType.kAutoChipInTypeCall, 100u, AutoChipInType.kAutoChipInTypeNull)]
    [InlineData(BoardActionType.kBoardActionTypeCall, AutoChipInType.kAutoChipInTypeCheckOrFold, 0u, AutoChipInType.kAutoChipInTypeFold)]
    [InlineData(BoardActionType.kBoardActionTypeFold, AutoChipInType.kAutoChipInTypeCall, 100u, AutoChipInType.kAutoChipInTypeNull)]
    [InlineData(BoardActionType.kBoardActionTypeAllin, AutoChipInType.kAutoChipInTypeCall, 500u, AutoChipInType.kAutoChipInTypeNull)]
    [InlineData(BoardActionType.kBoardActionTypeWaitCall, AutoChipInType.kAutoChipInTypeCall, 100u, AutoChipInType.kAutoChipInTypeNull)]
    [InlineData(BoardActionType.kBoardActionTypeWaitCall, AutoChipInType.kAutoChipInTypeCheck, 0u, AutoChipInType.kAutoChipInTypeNull)]
    public void RefreshActionBoardKeepsOnlyAnAutomaticActionTheNewBoardAllows(BoardActionType type, AutoChipInType before, uint chosenAt, AutoChipInType after)
    {
        SitDown(3, 5000);
        Board.autoType = before;
        Board.autoCallValue = chosenAt;

        Board.RefreshActionBoard(new ActionValueInfo { playerActionType = (byte)type, callValue = 200, raiseMinValue = 400, raiseMaxValue = 5000, allInValue = 800 }, 200, 3);

        Assert.Equal(after, Board.autoType);
    }

    [Theory]
    [InlineData(BoardActionType.kBoardActionTypeCheck, 400u, 5000u, 5000u, true, 400u)]
    [InlineData(BoardActionType.kBoardActionTypeCheck, 400u, 400u, 5000u, false, 400u)]
    [InlineData(BoardActionType.kBoardActionTypeCheck, 0u, 0u, 5000u, false, 0u)]
    [InlineData(BoardActionType.kBoardActionTypeCall, 400u, 400u, 5000u, false, 500u)]
    [InlineData(BoardActionType.kBoardActionTypeFold, 400u, 5000u, 5000u, false, 500u)]
    [InlineData(BoardActionType.kBoardActionTypeWaitCall, 0u, 0u, 300u, false, 300u)]
    public void RefreshActionBoardSetsTheAmountAndTheQuickBet(BoardActionType type, uint raiseMin, uint raiseMax, uint bankRoll, bool quickBet, uint chipIn)
    {
        SitDown(3, bankRoll);
        Board.ShowQuickBet = true;

        Board.RefreshActionBoard(new ActionValueInfo { playerActionType = (byte)type, callValue = 500, raiseMinValue = raiseMin, raiseMaxValue = raiseMax }, 500, 3);

        Assert.Equal(quickBet, Board.ShowQuickBet);
        Assert.Equal(chipIn, Board.chipInValue);
    }

    // ---- Room events (game begin, player leaving, settlement, reload)

    [Fact]
    public void RoomEventsChangeTheBoard()
    {
        uint me = LogIn();
        SitDown(2, 5000);
        ActionInfo changed = null;
        Board.actionBoardChangedHandler = info => changed = info;
        bool reloaded = false;
        Board.reloadActionBoard = () => reloaded = true;

        Board.autoType = AutoChipInType.kAutoChipInTypeFold;
        GameBeginInfo begin = new GameBeginInfo { acInfo = new ActionInfo { timerNo = 2, autoCallMoney = 100 } };
        begin.acInfo.avInfo = new ActionValueInfo { playerActionType = (byte)BoardActionType.kBoardActionTypeCall, callValue = 100, raiseMinValue = 200, raiseMaxValue = 1000 };
        Singleton<RoomManager>.Instance.gameBeginHandler(begin);
        Assert.Equal(AutoChipInType.kAutoChipInTypeNull, Board.autoType);
        Assert.Same(begin.acInfo, changed);
        Assert.Equal(100u, Board.chipInValue);
        Assert.True(Board.ShowQuickBet);

        Board.autoType = AutoChipInType.kAutoChipInTypeCall;
        PopPlayersInfo pop = new PopPlayersInfo();
        pop.players.Add(new PlayerStatusInfo { userId = me + 1 });
        Singleton<RoomManager>.Instance.popPlayerHandler(pop);
        Assert.Equal(AutoChipInType.kAutoChipInTypeCall, Board.autoType);
        pop.players.Add(new PlayerStatusInfo { userId = me });
        Singleton<RoomManager>.Instance.popPlayerHandler(pop);
        Assert.Equal(AutoChipInType.kAutoChipInTypeNull, Board.autoType);
        Assert.False(Board.ShowQuickBet);

        Board.ShowQuickBet = true;
        Singleton<RoomEventSystem>.Instance.settlementHandler(new SettlementInfo());
        Assert.False(Board.ShowQuickBet);

        RoomDataCenter room = Singleton<RoomDataCenter>.Instance;
        room.state.Value = 1;
        room.timerPosition.Value = 2;
        room.action.Value = new ActionValueInfo { playerActionType = (byte)BoardActionType.kBoardActionTypeCheck, raiseMinValue = 300, raiseMaxValue = 300 };
        Singleton<RoomEventSystem>.Instance.reloadRoomHandler();
        room.state.Value = 0;
        Assert.True(reloaded);
        Assert.Same(room.action.Value, changed.avInfo);
        Assert.Equal(2, Board.actionInfo.timerNo);
        Assert.Equal(300u, Board.chipInValue);
        Assert.False(Board.ShowQuickBet);
    }

    [Fact]
    public void IsAllInComparesMyRollPlusTableBetWithTheBet()
    {
        Singleton<Player>.Instance.UserId = 10;
        SitDown(4, 800);
        Singleton<RoomEventSystem>.Instance.playerBetValueOnTableHandler = seat => seat == 4 ? 200ul : 0ul;

        Assert.Equal(1000ul, Board.GetMyRollAndBetValue());
        Assert.True(Board.IsAllIn(1000));
        Assert.False(Board.IsAllIn(999));

        Singleton<Player>.Instance.IsSitdown = false;
        Assert.False(Board.IsAllIn(1000));

        Singleton<Player>.Instance.IsSitdown = true;
        Singleton<RoomDataCenter>.Instance.players.Clear();
        Assert.False(Board.IsAllIn(1000));
        Assert.Equal(0ul, Board.GetMyRollAndBetValue());
    }

    // ---- Chip gifts (4111, 16424)

    private static byte[] GiftResult(uint sender, uint receiver, uint success, uint fail)
    {
        return Body((byte)1, success, fail, 40000u, 9000ul, 3000ul, 3000u, sender, receiver);
    }

    [Fact]
    public void ChipGiftIsSentAndItsResultMovesMyChips()
    {
        uint me = LogIn();
        SendChipsManager gifts = MonoBehaviorSingleton<SendChipsManager>.Instance;
        gifts.RequestSendChip(777, 500);
        Assert.Equal(Body(777u, 500u), Sent(4111));

        SendChipInfo moved = null;
        Singleton<RoomEventSystem>.Instance.sendChipToPlayerHandler = info => moved = info;
        TestGame.Server.Push(16424, GiftResult(me, 777, 2, 0));

        Assert.True(Engine.RunUntil(() => moved != null));
        Assert.Equal(9000ul, Singleton<Player>.Instance.GameChips);
        Assert.Equal(40000u, gifts.dayLimited);
        Assert.Equal("Chips sent!", Banner());
    }

    [Theory]
    [InlineData(true, false, 2u, 1u, 9000ul, "2 sent, 1 failed.")]
    [InlineData(true, false, 0u, 1u, 9000ul, null)]
    [InlineData(false, true, 1u, 0u, 3000ul, null)]
    [InlineData(false, false, 1u, 0u, 1234ul, null)]
    public void ChipGiftResultSetsTheRightSide(bool iSent, bool iReceived, uint success, uint fail, ulong chips, string banner)
    {
        uint me = LogIn();
        SendChipsManager gifts = MonoBehaviorSingleton<SendChipsManager>.Instance;
        gifts.dayLimited = 0;
        Singleton<Player>.Instance.GameChips = 1234;
        SendChipInfo moved = null;
        Singleton<RoomEventSystem>.Instance.sendChipToPlayerHandler = info => moved = info;

        TestGame.Server.Push(16424, GiftResult(iSent ? me : 1, iReceived ? me : 2, success, fail));

        Assert.True(Engine.RunUntil(() => gifts.dayLimited == 40000));
        Assert.Equal(chips, Singleton<Player>.Instance.GameChips);
        Assert.Equal(banner, Banner());
        Assert.Equal(success > 0, moved != null);
    }

    [Theory]
    [InlineData("Room", 2000u, 100000ul, 1000u, 10000u, 100u)]
    [InlineData("Room", 50u, 500ul, 50u, 1000u, 10u)]
    [InlineData("Room", 0u, 50ul, 0u, 100u, 1u)]
    [InlineData("Hall", 50u, 500ul, 200u, 1000u, 10u)]
    [InlineData("Hall", 50u, 50ul, 200u, 10000u, 100u)]
    [InlineData("Hall", 50u, 1050ul, 200u, 10000u, 100u)]
    public void SendChipsRangeFollowsSceneBlindAndBalance(string scene, uint bigBlind, ulong chips, uint min, uint max, uint step)
    {
        MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName = scene;
        Singleton<RoomDataCenter>.Instance.blind.bigBlind = bigBlind;
        Singleton<Player>.Instance.GameChips = chips;
        SendChipsManager gifts = MonoBehaviorSingleton<SendChipsManager>.Instance;

        Assert.Equal(min, gifts.GetMinSendChips());
        Assert.Equal(max, gifts.GetMaxSendChips());
        Assert.Equal(step, gifts.GetStep());
    }

    [Theory]
    [InlineData(0u, "give_chips_limit_sender")]
    [InlineData(300u, "givemoney_err_player_cannot_accept")]
    public void ToLimitedTellsWhoseLimitWasReached(uint dayLimited, string key)
    {
        TestGame.Start();
        SendChipsManager gifts = MonoBehaviorSingleton<SendChipsManager>.Instance;
        gifts.dayLimited = dayLimited;

        gifts.ToLimited();

        Assert.Equal(LocalizeString.LocalizeStringKey(key), Banner());
    }

    // ---- Server notices (16423, 16523)

    private static string ShownBox()
    {
        Assert.True(Engine.RunUntil(() => Engine.Find("OkButton") != null));
        return Engine.Find("TokenErrorBox").transform.FindChild("Content").GetComponent<Text>().text;
    }

    [Fact]
    public void MaintenanceNoticeShowsItsMinutesAndOkLoadsLogin()
    {
        LogIn();
        MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName = "Room";

        TestGame.Server.Push(16423, Body((ushort)15));

        Assert.Equal("The server will be under maintenance in 15 minutes.", ShownBox());
        Engine.Click("OkButton");
        Assert.Equal("Login", MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName);
    }

    [Fact]
    public void DataErrorNoticeOkLogsOutDisconnectsAndLoadsLogin()
    {
        LogIn();
        MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName = "Room";
        Singleton<RoomManager>.Instance.isSendEnterRoomCmd = true;
        Singleton<Player>.Instance.isLogout = false;

        TestGame.Server.Push(16523, new byte[0]);

        Assert.Equal("Data error, please log in again.", ShownBox());
        Engine.Click("OkButton");
        Engine.Frame();
        Assert.True(Singleton<Player>.Instance.isLogout);
        Assert.False(Singleton<RoomManager>.Instance.isSendEnterRoomCmd);
        Assert.False(MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess);
        Assert.False(MonoBehaviorSingleton<SocketManager>.Instance.IsSocketConnect());
        Assert.Equal("Login", MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName);
    }
}
