/*
 * Connects a TcpClient on a background thread, writes the socket login packet first and feeds
 * every chunk it reads into PacketDataManager. The main thread then decodes the packets, and this
 * component picks out the login result. The receive thread touches no Unity object: it only sets
 * the volatile dropped flag, and Update turns that flag into clearing isLoginSuccess and asking
 * SocketManager to reconnect. client is the one current connection, and a thread reports a drop
 * only while its own TcpClient is still that connection.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace com.ralroria.socialpoker
{
    /// <summary>
    /// The game socket: connects, sends the socket login and, on its own thread, hands what arrives
    /// to PacketDataManager. A dropped connection starts the SocketManager's reconnect.
    /// </summary>
    public class SocketLogin : MonoBehaviour
    {
        public Action socketLoginFailHandler;
        private string ip;
        private string port;
        private TcpClient client;
        private volatile bool dropped;

        private void Awake()
        {
            // Subscribed for the component's life; OnDestroy unsubscribes, so the shared
            // PacketDataManager stops calling a destroyed component.
            Singleton<PacketDataManager>.Instance.SocketDataDecodeCompleteMethod += SocketDataDecodeCompleted;
        }

        private void Update()
        {
            if (dropped)
            {
                // Cleared first, so one drop starts one reconnect.
                dropped = false;
                Log.PrintLog("Socket dropped", LogChannel.Socket);
                MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess = false;
                MonoBehaviorSingleton<SocketManager>.Instance.StartReconnect();
            }
        }

        private void OnDestroy()
        {
            Singleton<PacketDataManager>.Instance.SocketDataDecodeCompleteMethod -= SocketDataDecodeCompleted;
            Close();
        }

        public void StartSocketLogin(string ip, string port)
        {
            this.ip = ip;
            this.port = port;
            StartReconnect();
        }

        public void StartReconnect()
        {
            // Any earlier connection is closed first; because Close nulls client before closing,
            // that connection's thread ends without flagging a drop.
            Close();
            Player player = Singleton<Player>.Instance;
            bool facebook = player.PlayerLoginType == Config.LoginType.kLoginTypeFb;
            // The login packet is built here on the main thread from Player's fields; the receive
            // thread only writes it.
            Packet login = LoginCode.SocketLogin(facebook, player.FacebookId, player.UserId, player.Token);
            Log.PrintLog("SocketLogin " + ip + ":" + port + " uid " + player.UserId + (facebook ? " fbid " + player.FacebookId : string.Empty), LogChannel.Socket);
            TcpClient tcp = new TcpClient();
            // Set before the thread starts, so the thread's tcp == client check holds until Close
            // or a later StartReconnect replaces it.
            client = tcp;
            new Thread(() => Receive(tcp, login)) { IsBackground = true }.Start();
        }

        public void SendPacket(Packet packet)
        {
            Log.PrintLog("Send " + BitConverter.ToUInt16(packet.data, 0), LogChannel.Socket);
            try
            {
                // Writes on the calling thread. If the connection is not up yet, or client is null
                // after Close, the exception is logged and the packet is lost.
                client.GetStream().Write(packet.data, 0, packet.data.Length);
            }
            catch (Exception e)
            {
                Log.PrintLogWarring("SendPacket: " + e.Message);
            }
        }

        public void ManuallyDisconnectSocket()
        {
            // Close clears client first, so the receive thread ending here raises no drop; the
            // Socket_Disconnect task chain then runs.
            Close();
            Destroy(this);
            MonoBehaviorSingleton<TaskManager>.Instance.TaskCompleted(TaskName.Socket_Disconnect);
        }

        private void Close()
        {
            if (client != null)
            {
                // Cleared first, so the receive thread does not take the close for a drop.
                TcpClient closing = client;
                client = null;
                closing.Close();
            }
        }

        private void Receive(TcpClient tcp, Packet login)
        {
            try
            {
                // A failed connect, a read error or a socket closed under it all land in the catch
                // and end the same way as a stream that reached its end.
                tcp.Connect(ip, int.Parse(port));
                NetworkStream stream = tcp.GetStream();
                stream.Write(login.data, 0, login.data.Length);
                byte[] buffer = new byte[4096];
                int count;
                // Stops once this component is gone (a scene reset drops it without OnDestroy).
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0 && this != null)
                {
                    Singleton<PacketDataManager>.Instance.AddData(buffer, count);
                }
            }
            catch (Exception)
            {
            }
            tcp.Close();
            // A connection that StartReconnect or ManuallyDisconnectSocket has already replaced
            // fails this check, so only the current one counts as dropped.
            if (tcp == client)
            {
                dropped = true;
            }
        }

        private void SocketDataDecodeCompleted(ushort cmd, object objectStruct)
        {
            // Only the login result, command 20486, concerns this component: result 0 marks the
            // login successful, and any other value calls the fail handler.
            if (cmd != 20486)
            {
                return;
            }
            byte result = ((Model.LoginResultInfo)objectStruct).result;
            Log.PrintLog("SocketLogin result " + result, LogChannel.Socket);
            if (result == 0)
            {
                MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess = true;
            }
            else if (socketLoginFailHandler != null)
            {
                socketLoginFailHandler();
            }
        }
    }
}
