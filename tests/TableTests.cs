/*
 * Tests the table's action board, chip gifts and server notices through the socket protocol of the
 * local game server. LogIn logs in, forgets packets received during login and clears any auto
 * action. Sit seats the player in seat 3 with an 800 bankroll. Body builds payloads, PushBoard
 * pushes a board update and waits for the board to change, and Sent waits for the next packet the
 * client sent with a given command.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Config;
using static Config.AutoChipInType;
using static Config.BoardActionType;
using static Config.ChipInType;

public class TableTests
{
    static ActionBoardManager Board => Singleton<ActionBoardManager>.Instance;
    static RoomDataCenter Room => Singleton<RoomDataCenter>.Instance;
    static Player Me => Singleton<Player>.Instance;
    static GuessCardsManager Guess => Singleton<GuessCardsManager>.Instance;
    static RoomEventSystem Events => Singleton<RoomEventSystem>.Instance;
    static SceneLoaderManager Scenes => MonoBehaviorSingleton<SceneLoaderManager>.Instance;
    static SendChipsManager Gifts => MonoBehaviorSingleton<SendChipsManager>.Instance;

    static void LogIn()
    {
        TestGame.Start();
        Engine.Click("TuButton");
        Assert.True(Engine.RunUntil(() => MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess));
        lock (TestGame.Server.Received) TestGame.Server.Received.Clear();
        Board.autoType = kAutoChipInTypeNull;
    }

    static void Sit()
    {
        Me.IsSitdown = true;
        Room.players.Clear();
        Room.players.Add(new PlayerStatusInfo { userId = Me.UserId, seatNo = 3, BankRoll = 800 });
    }

    static byte[] Body(params object[] fields)
    {
        var buffer = new ByteBuffer();
        foreach (object field in fields)
            if (field is byte b) buffer.WriteByte(b); else if (field is ushort u) buffer.WriteUshort(u); else if (field is uint i) buffer.WriteUint(i); else buffer.WriteUlong((ulong)field);
        return buffer.ToArray();
    }

    static void PushBoard(byte timer, BoardActionType t)
    {
        bool changed = false;
        Board.actionBoardChangedHandler = i => changed = true;
        // The board payload is timer seat, action type, then 200 (call value) and 400 (all-in
        // value), as later chip-in packets show, followed by 5000.
        TestGame.Server.Push(16399, Body(timer, (byte)t, 200u, 400u, 5000u));
        Assert.True(Engine.RunUntil(() => changed));
        Assert.Equal(timer, Room.timerPosition.Value);
    }

    static byte[] Sent(ushort cmd)
    {
        var r = TestGame.Server.Received;
        Assert.True(Engine.RunUntil(() => { lock (r) return r.Exists(p => p.Key == cmd); }));
        // The matching packet is removed, so calling Sent again for the same command returns the
        // next one in order.
        lock (r) { var p = r.Find(x => x.Key == cmd); r.Remove(p); return p.Value; }
    }

    static string Banner() => Engine.Find("NormalBanner")?.GetComponent<Text>().text;

    /// <summary>
    /// Timer 3 is the player's own seat, so the auto action is sent as command 4101 with call value
    /// 200 and the auto type is cleared. Timer 5 is another seat, so nothing is sent and the auto
    /// type stays. For example, CallAny on a Check board sends Check and on an All-in board sends
    /// Call.
    /// </summary>
    [Theory]
    [InlineData(kAutoChipInTypeCall, kBoardActionTypeCall, 3, kChipInTypeCall)]
    [InlineData(kAutoChipInTypeCallAny, kBoardActionTypeCheck, 3, kChipInTypeCheck)]
    [InlineData(kAutoChipInTypeCallAny, kBoardActionTypeAllin, 3, kChipInTypeCall)]
    [InlineData(kAutoChipInTypeCheckOrFold, kBoardActionTypeFold, 3, kChipInTypeFold)]
    [InlineData(kAutoChipInTypeCall, kBoardActionTypeCall, 5, kChipInTypeNull)]
    public void BoardActionSendsAutoAction(AutoChipInType auto, BoardActionType board, byte timer, ChipInType sent)
    {
        LogIn();
        Sit();
        Room.players.Add(new PlayerStatusInfo { userId = 1, seatNo = 5 });
        Board.autoType = auto;
        Board.autoCallValue = 200;
        PushBoard(timer, board);
        if (sent != kChipInTypeNull) Assert.Equal(Body((byte)sent, 200u), Sent(4101));
        Assert.Equal(sent == kChipInTypeNull ? auto : kAutoChipInTypeNull, Board.autoType);
    }

    [Fact]
    public void MyTurnClosesViewsMyChipInReopens()
    {
        LogIn();
        Sit();
        ChatManager.ShowChatView();
        Guess.ShowGuessCardsView();
        PushBoard(3, kBoardActionTypeAllin);
        // The player's turn closes the chat and guess-cards views.
        Assert.False(Singleton<ChatManager>.Instance.isShow || Guess.isShow);
        Board.RequestChipIn(kChipInTypeCall);
        Assert.Equal(Body((byte)kChipInTypeCall, 200u), Sent(4101));
        // Chipping in reopens both views; an all-in sends the all-in value 400.
        Assert.True(Singleton<ChatManager>.Instance.isShow && Guess.isShow);
        Board.RequestChipIn(kChipInTypeAllin);
        Assert.Equal(Body((byte)kChipInTypeAllin, 400u), Sent(4101));
        MonoBehaviorSingleton<SocketManager>.Instance.SendPacket(ActionBoardCode.RequestShowHand());
        // The show-hand request (command 4129) carries an empty body.
        Assert.Empty(Sent(4129));
    }

    [Fact]
    public void OthersChipInReachesHandler()
    {
        LogIn();
        var type = kChipInTypeNull;
        // Only chip-ins from user 4242 change the recorded type.
        Board.playerChipinHandler = (t, u) => type = u == 4242 ? t : type;
        TestGame.Server.Push(16398, Body((byte)kChipInTypeRaise, 4242u));
        Assert.True(Engine.RunUntil(() => type == kChipInTypeRaise));
    }

    /// <summary>
    /// Worked cases: CheckOrFold becomes Check when checking is possible and Fold when a call is
    /// needed. Call stays Call on a Call board. Every other combination listed clears the auto
    /// type.
    /// </summary>
    [Theory]
    [InlineData(kBoardActionTypeCheck, kAutoChipInTypeCall, kAutoChipInTypeNull)]
    [InlineData(kBoardActionTypeCheck, kAutoChipInTypeCheckOrFold, kAutoChipInTypeCheck)]
    [InlineData(kBoardActionTypeCall, kAutoChipInTypeCheck, kAutoChipInTypeNull)]
    [InlineData(kBoardActionTypeCall, kAutoChipInTypeCall, kAutoChipInTypeCall)]
    [InlineData(kBoardActionTypeCall, kAutoChipInTypeCheckOrFold, kAutoChipInTypeFold)]
    [InlineData(kBoardActionTypeAllin, kAutoChipInTypeCall, kAutoChipInTypeNull)]
    [InlineData(kBoardActionTypeWaitCall, kAutoChipInTypeCall, kAutoChipInTypeNull)]
    public void RefreshActionBoardAutoType(BoardActionType type, AutoChipInType before, AutoChipInType after)
    {
        Sit();
        Board.autoType = before;
        Board.autoCallValue = 200;
        Board.RefreshActionBoard(new ActionValueInfo { playerActionType = (byte)type, callValue = 200, allInValue = 800 }, 300, 3);
        Assert.Equal(after, Board.autoType);
    }

    [Fact]
    public void RoomEventsChangeTheBoard()
    {
        LogIn();
        Sit();
        ActionInfo changed = null;
        Board.actionBoardChangedHandler = i => changed = i;
        Board.autoType = kAutoChipInTypeFold;
        // Game start and being popped from the table both clear the auto action, and settlement
        // hides the quick-bet panel.
        Singleton<RoomManager>.Instance.gameBeginHandler(new GameBeginInfo { acInfo = new ActionInfo() });
        Assert.Equal(kAutoChipInTypeNull, Board.autoType);
        Board.autoType = kAutoChipInTypeCall;
        Singleton<RoomManager>.Instance.popPlayerHandler(new PopPlayersInfo { players = { new PlayerStatusInfo { userId = Me.UserId } } });
        Assert.Equal(kAutoChipInTypeNull, Board.autoType);
        Assert.False(Board.ShowQuickBet);
        Board.ShowQuickBet = true;
        Events.settlementHandler(new SettlementInfo());
        Assert.False(Board.ShowQuickBet);
        Room.state.Value = 1;
        Room.action.Value = new ActionValueInfo();
        Events.reloadRoomHandler();
        // Reloading the room in state 1 raises the board change with the stored action.
        Assert.Same(Room.action.Value, changed.avInfo);
        Events.playerBetValueOnTableHandler = seat => seat == 3 ? 200ul : 0ul;
        // Worked value: bankroll 800 plus the 200 bet on seat 3 gives 1000. Only that amount
        // counts as all-in, and with no players nothing does.
        Assert.Equal(1000ul, Board.GetMyRollAndBetValue());
        Assert.True(Board.IsAllIn(1000));
        Assert.False(Board.IsAllIn(999));
        Room.players.Clear();
        Assert.False(Board.IsAllIn(1000));
    }

    [Theory]
    [InlineData(true, 2u, 0u, "Chips sent!")]
    [InlineData(true, 2u, 1u, "2 sent, 1 failed.")]
    [InlineData(true, 0u, 1u, null)]
    [InlineData(false, 1u, 0u, null)]
    public void ChipGiftAndResult(bool iSent, uint success, uint fail, string banner)
    {
        LogIn();
        Gifts.RequestSendChip(777, 500);
        // The gift request is command 4111 with target 777 and amount 500.
        Assert.Equal(Body(777u, 500u), Sent(4111));
        bool moved = false;
        Events.sendChipToPlayerHandler = i => moved = true;
        // Result payload: flag byte, success count, fail count, day limit 40000, 9000 and 3000 as
        // ulongs, 3000 as uint, then sender and receiver ids.
        TestGame.Server.Push(16424, Body((byte)1, success, fail, 40000u, 9000ul, 3000ul, 3000u, iSent ? Me.UserId : 1, iSent ? 2 : Me.UserId));
        Assert.True(Engine.RunUntil(() => Gifts.dayLimited == 40000));
        // The sender's chips become 9000 and the receiver's 3000.
        Assert.Equal(iSent ? 9000ul : 3000ul, Me.GameChips);
        // Only the sender sees a banner: "Chips sent!" when nothing failed, counts when some
        // failed, none when nothing succeeded. The gift animation handler fires only when at least
        // one gift succeeded.
        Assert.Equal(banner, Banner());
        Assert.Equal(success > 0, moved);
    }

    [Theory]
    [InlineData("Room", 2000u, 100000ul, 1000u, 10000u, 100u)]
    [InlineData("Room", 50u, 50ul, 50u, 100u, 1u)]
    [InlineData("Hall", 50u, 500ul, 200u, 1000u, 10u)]
    [InlineData("Hall", 50u, 50ul, 200u, 10000u, 100u)]
    public void SendChipsRange(string scene, uint bigBlind, ulong chips, uint min, uint max, uint step)
    {
        // Rows taken from the assertions: in a Room with big blind 2000 and 100000 chips the range
        // is 1000 to 10000 in steps of 100. In the Hall the minimum is 200 whatever the blind.
        Scenes.currentSceneName = scene;
        Room.blind.bigBlind = bigBlind;
        Me.GameChips = chips;
        Assert.Equal(min, Gifts.GetMinSendChips());
        Assert.Equal(max, Gifts.GetMaxSendChips());
        Assert.Equal(step, Gifts.GetStep());
    }

    [Theory]
    [InlineData(0u, "give_chips_limit_sender")]
    [InlineData(300u, "givemoney_err_player_cannot_accept")]
    public void ToLimitedBanner(uint limit, string key)
    {
        TestGame.Start();
        // A day limit of 0 gives the sender's limit text; any other value tested gives the
        // receiver cannot-accept text.
        Gifts.dayLimited = limit;
        Gifts.ToLimited();
        Assert.Equal(LocalizeString.LocalizeStringKey(key), Banner());
    }

    [Theory]
    [InlineData(16423, "The server will be under maintenance in 15 minutes.")]
    [InlineData(16523, "Data error, please log in again.")]
    public void ServerNoticeOkLoadsLogin(ushort cmd, string text)
    {
        LogIn();
        Me.isLogout = false;
        // The body is one ushort, 15, which the maintenance text shows as minutes.
        TestGame.Server.Push(cmd, Body((ushort)15));
        Assert.True(Engine.RunUntil(() => Engine.FindAll<Text>().Exists(t => t.text == text)));
        Engine.Click("OkButton");
        Engine.Frame();
        // Both notices return to the Login scene on OK, but only 16523 logs out and closes the
        // socket.
        Assert.Equal(cmd == 16523, Me.isLogout);
        Assert.True(cmd == 16423 || !MonoBehaviorSingleton<SocketManager>.Instance.IsSocketConnect());
        Assert.Equal("Login", Scenes.currentSceneName);
    }
}
