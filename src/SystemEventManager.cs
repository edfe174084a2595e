/*
 * Listens to every decoded socket packet and reacts to two system commands: 16423 shows a
 * maintenance alert built from the decoded ServerWillShutdownInfo, and 16523 shows a data error
 * box. Both boxes send the player back to the Login scene when confirmed. The data error path
 * first marks the player as logged out and disconnects the socket.
 */
using System;
using UnityEngine;
using Model;
using Protocol;
using UnityEngine.UI;

public class SystemEventManager : Singleton<SystemEventManager>
{
    public SystemEventManager()
    {
        // Subscribes in the constructor, so handling starts once the singleton instance exists;
        // the handler is never removed here.
        Singleton<PacketDataManager>.Instance.SocketDataDecodeCompleteMethod += SocketDataDecodeCompleted;
    }

    public void Init()
    {

    }

    public void SocketDataDecodeCompleted(ushort cmd, System.Object objectStruct)
    {
        switch (cmd)
        {
            case 16423:
                // The cast requires the decoded object for 16423 to be a ServerWillShutdownInfo;
                // anything else throws InvalidCastException.
                ServerWillShutdownInfo serverWillShutInfo = (Model.ServerWillShutdownInfo)objectStruct;
                ShowServerWillShutdownAlert(serverWillShutInfo.minuter);
                break;
            case 16523:
                ClientIllegal();
                break;
        }
    }


    public void ShowServerWillShutdownAlert(ushort minuter)
    {
        string info = string.Format(LocalizeString.LocalizeStringKey("maintain_info"), minuter);

        Singleton<BoxMangager>.Instance.CreateConfirmBoxOneOkButton(info, string.Empty, false, PopupType.TokenErrorBox, delegate (string tag, ButtonIndex index)
        {
            SceneLoaderManager.LoadNoTaskOnlyScene("Login");
        });
    }

    public void ClientIllegal()
    {
        string info = LocalizeString.LocalizeStringKey("data_error");

		Singleton<BoxMangager>.Instance.CreateConfirmBoxOneOkButton(info, string.Empty, false, PopupType.TokenErrorBox, delegate (string tag, ButtonIndex index)
        {
            Singleton<Player>.Instance.isLogout = true;
            MonoBehaviorSingleton<SocketManager>.Instance.DisconnectSocket();
            SceneLoaderManager.LoadNoTaskOnlyScene("Login");
        });
    }


    public void Test()
    {
        ServerWillShutdownInfo info = new ServerWillShutdownInfo();
        info.minuter = 5;

        ShowServerWillShutdownAlert(info.minuter);
    }
}
