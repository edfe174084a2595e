/*
 * Handles chip gifts. Requests go out through SendChipsCode and SocketManager. Results arrive as
 * decoded socket data from PacketDataManager, and command 16424 carries a SendChipInfo. On a
 * result it updates the local player's chips as sender or receiver, shows banners to the sender,
 * stores today's limit and raises a room event when any chips went through. It also derives the
 * min, max and step for a send amount from the player's chips and the room blind.
 */
using UnityEngine;

public class SendChipsManager : MonoBehaviorSingleton<SendChipsManager>
{
    Model.SendChipInfo sendChipInfo;

    //天发送筹码限制
    public uint dayLimited = 50000;

    public uint minSendChips = 1;
    public uint maxSendChips = 10000;

    public SendChipsManager()
    {
        // The subscription is made in the constructor, so results are handled as soon as the
        // instance exists, before Init.
        Singleton<PacketDataManager>.Instance.SocketDataDecodeCompleteMethod += SocketDataDecodeCompleted;
    }

    public override void Init()
    {

    }

    public void Logout()
    {
    }

    /// <summary>
    /// 收到赠送筹码的消息
    /// </summary>
    public void SocketDataDecodeCompleted(ushort cmd, object objectStruct)
    {
        // Other commands are ignored, and the cast assumes 16424 always carries a SendChipInfo.
        if (cmd != 16424) return;
        sendChipInfo = (Model.SendChipInfo)objectStruct;
        if (Singleton<Player>.Instance.IsMe(sendChipInfo.senderId))
        {
            Singleton<Player>.Instance.GameChips = sendChipInfo.gameMoneySender;
            string contents;
            // Both nonzero gives the mixed banner, and failMoney 0 gives the success banner. With
            // successMoney 0 and failMoney nonzero, no banner is shown.
            if (sendChipInfo.failMoney != 0 && sendChipInfo.successMoney != 0)
            {
                string text = LocalizeString.LocalizeStringKey("give_chips_error");// {0}个成功，{1}个失败
                contents = string.Format(text, sendChipInfo.successMoney, sendChipInfo.failMoney);
                Singleton<BannerManager>.Instance.ShowNormalBannerText(contents);
            }
            else if (sendChipInfo.failMoney == 0)
            {
                Singleton<BannerManager>.Instance.ShowNormalBannerText(LocalizeString.LocalizeStringKey("chips_send_success"));
            }
        }
        else if (Singleton<Player>.Instance.IsMe(sendChipInfo.receiverId))
        {
            Singleton<Player>.Instance.GameChips = sendChipInfo.gameMoneyReceiver;
        }

        // Overwritten on every result, whether or not this player took part.
        dayLimited = sendChipInfo.limitTodayMoney;
        // The room event fires only if some chips went through, e.g. success 500 and fail 0.
        if (sendChipInfo.successMoney > 0)
        {
            Singleton<RoomEventSystem>.Instance.SendSendChipToPlayerEvent(sendChipInfo);
        }
    }

    public void RequestSendChip(uint uid, uint chips)
    {
        MonoBehaviorSingleton<SocketManager>.Instance.SendPacket(SendChipsCode.RequestSendChip(uid, chips));
    }

    private void ToMeSendChipLimited()
    {
        Singleton<BannerManager>.Instance.ShowNormalBannerText(LocalizeString.LocalizeStringKey("give_chips_limit_sender"));
    }

    private void ToOtherRecvLimited()
    {
        Singleton<BannerManager>.Instance.ShowNormalBannerText(LocalizeString.LocalizeStringKey("givemoney_err_player_cannot_accept"));
    }

    public void ToLimited()
    {
        // A remaining limit of 0 means the sender is at their own limit; otherwise the receiver is
        // taken to be unable to accept.
        if (dayLimited == 0)
        {
            ToMeSendChipLimited();
        }
        else
        {
            ToOtherRecvLimited();
        }
    }

    public uint GetMaxSendChips()
    {
       uint maxValue = 10000;
        // Below 105 chips the max is 100, below 1050 it is 1000, and otherwise it stays 10000.
        if (Singleton<Player>.Instance.GameChips < 105)
        {
            maxValue = 100;
        }
        else if (Singleton<Player>.Instance.GameChips < 1050)
        {
            maxValue = 1000;
        }
      
        // If the minimum is not below the max, the max resets to 10000. For example, in the lobby
        // with 80 chips the max is 100 and the min is 200, so the max becomes 10000.
        if (GetMinSendChips() >= maxValue)                              
        {
            maxValue = 10000;
        }
        return maxValue;
    }

    public uint GetStep()
    {
        // One hundredth of the max: 10000 gives 100, 1000 gives 10 and 100 gives 1.
        return GetMaxSendChips() / 100;
    }

    public uint GetMinSendChips()
    {
        uint minValue = 1;
        if (MonoBehaviorSingleton<SceneLoaderManager>.Instance.currentSceneName == "Room")
        {
            uint bigBlind = Singleton<RoomDataCenter>.Instance.blind.bigBlind;
            // The room minimum is the big blind capped at 1000, so a big blind of 2000 gives 1000
            // and 50 gives 50. Outside the Room scene the minimum is fixed at 200.
            minValue = bigBlind > 1000 ? 1000 : bigBlind;
         }
        else
        {
            minValue = 200;
        }
        return minValue;
    }
}
