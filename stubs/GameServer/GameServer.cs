// Plain stand-in of the game's servers (web server and game socket), on 127.0.0.1 only: it
// answers what the client asks and holds no game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
    public int HttpPort;
    public int SocketPort;
    public string Country = "HUNGARY";
    public string ReceiptAnswer = "<root><returnNo>1</returnNo><returnMsg>unpaid</returnMsg></root>";
    public string MigrationFile = Path.Combine(AppContext.BaseDirectory, "app_migration.json");
    public List<string> Requests = new List<string>();
    public List<KeyValuePair<ushort, byte[]>> Received = new List<KeyValuePair<ushort, byte[]>>();

    private HttpListener http;
    private TcpListener socket;
    private List<NetworkStream> clients = new List<NetworkStream>();
    private Dictionary<string, uint> uids = new Dictionary<string, uint>();

    public string Domain
    {
        get { return "127.0.0.1:" + HttpPort; }
    }

    public static void Main(string[] args)
    {
        GameServer server = new GameServer();
        server.Start();
        Console.WriteLine("Game server: http on " + server.Domain + ", socket on port " + server.SocketPort);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        SocketPort = ((IPEndPoint)socket.LocalEndpoint).Port;
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        HttpPort = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
        http.Start();
        new Thread(ServeHttp) { IsBackground = true }.Start();
        new Thread(AcceptClients) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        http.Stop();
        socket.Stop();
    }

    /// <summary>
    /// Sends a packet (command, body length, body) to every connected client.
    /// </summary>
    public void Push(ushort cmd, byte[] body)
    {
        byte[] packet = new byte[4 + body.Length];
        BitConverter.GetBytes(cmd).CopyTo(packet, 0);
        BitConverter.GetBytes((ushort)body.Length).CopyTo(packet, 2);
        body.CopyTo(packet, 4);
        lock (clients)
        {
            foreach (NetworkStream client in clients)
            {
                client.Write(packet, 0, packet.Length);
            }
        }
    }

    /// <summary>
    /// Drops every client's connection.
    /// </summary>
    public void DropClients()
    {
        lock (clients)
        {
            foreach (NetworkStream client in clients)
            {
                client.Close();
            }
        }
    }

    private void ServeHttp()
    {
        while (http.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = http.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string path = context.Request.Url.AbsolutePath;
            lock (Requests)
            {
                Requests.Add(context.Request.Url.PathAndQuery + (body.Length > 0 ? " " + body : ""));
            }
            string answer = Answer(path, body, context.Request.RemoteEndPoint.Address);
            context.Response.StatusCode = answer == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "not found");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private string Answer(string path, string body, IPAddress address)
    {
        switch (path)
        {
            case "/login.php":
                Dictionary<string, string> form = new Dictionary<string, string>();
                foreach (string pair in body.Split('&'))
                {
                    string[] kv = pair.Split('=');
                    form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
                }
                string fbid;
                string account = form.TryGetValue("fbid", out fbid) && fbid != "" ? "fb:" + fbid : "uuid:" + form["uuid"];
                uint uid;
                lock (uids)
                {
                    if (!uids.TryGetValue(account, out uid))
                    {
                        uid = (uint)(10000 + uids.Count + 1);
                        uids[account] = uid;
                    }
                }
                return "{\"uid\":" + uid + ",\"token\":\"" + Guid.NewGuid().ToString("N") + "\",\"ip\":\"127.0.0.1\",\"port\":\"" + SocketPort + "\"}";
            case "/country.php":
                return "{\"country\":\"" + (IPAddress.IsLoopback(address) ? Country : "USA") + "\"}";
            case "/android/verify_receipt.php":
            case "/ios/verify_receipt.php":
                return ReceiptAnswer;
            case "/android/app_migration.php":
                return File.ReadAllText(MigrationFile);
        }
        return null;
    }

    private void AcceptClients()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = socket.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            new Thread(() => ServeClient(client.GetStream())) { IsBackground = true }.Start();
        }
    }

    private void ServeClient(NetworkStream stream)
    {
        lock (clients)
        {
            clients.Add(stream);
        }
        try
        {
            byte[] head = new byte[4];
            while (ReadFully(stream, head))
            {
                ushort cmd = BitConverter.ToUInt16(head, 0);
                byte[] body = new byte[BitConverter.ToUInt16(head, 2)];
                if (!ReadFully(stream, body))
                {
                    break;
                }
                lock (Received)
                {
                    Received.Add(new KeyValuePair<ushort, byte[]>(cmd, body));
                }
                if (cmd == 20486)
                {
                    Push(20486, new byte[] { 0 });
                }
                else if (cmd == 4096)
                {
                    Push(16384, new byte[0]);
                }
            }
        }
        catch (Exception)
        {
        }
        lock (clients)
        {
            clients.Remove(stream);
        }
    }

    private static bool ReadFully(NetworkStream stream, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
            {
                return false;
            }
            read += n;
        }
        return true;
    }
}
