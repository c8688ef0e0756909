// Stand-in for the Fleck WebSocket server library: a small RFC 6455 server on TcpListener
// with the members the program uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Fleck
{
    public interface IWebSocketConnectionInfo
    {
        Guid Id { get; }
    }

    /// <summary>
    /// Fleck's own IWebSocketConnection also declares Close, OnBinary, OnPing and OnPong; this one
    /// has none of them, so through it a server cannot close a connection or receive binary
    /// messages.
    /// </summary>
    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }
        Action OnClose { get; set; }
        Action<string> OnMessage { get; set; }
        Action<Exception> OnError { get; set; }
        Task Send(string message);
        Task Send(byte[] message);
        IWebSocketConnectionInfo ConnectionInfo { get; }
        bool IsAvailable { get; }
    }

    public static class FleckLog
    {
        public static void Info(string message) { Console.WriteLine("{0} [Info] {1}", DateTime.Now, message); }
    }

    public class WebSocketServer : IDisposable
    {
        private readonly IPAddress address;
        private readonly int port;
        private readonly List<WebSocketConnection> connections = new List<WebSocketConnection>();
        private TcpListener listener;

        /// <summary>
        /// location like "ws://0.0.0.0:9000"; 0.0.0.0 listens on every address.
        /// </summary>
        public WebSocketServer(string location)
        {
            var uri = new Uri(location);
            IPAddress parsed;
            address = IPAddress.TryParse(uri.Host, out parsed) ? parsed : Dns.GetHostAddresses(uri.Host)[0];
            port = uri.Port;
        }

        /// <summary>
        /// Listens now (a bind failure throws here); each client gets config, then its own thread.
        /// </summary>
        public void Start(Action<IWebSocketConnection> config)
        {
            listener = new TcpListener(address, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; } // listener stopped
                    var connection = new WebSocketConnection(client);
                    lock (connections) connections.Add(connection);
                    config(connection);
                    new Thread(() =>
                    {
                        connection.Run();
                        lock (connections) connections.Remove(connection);
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            if (listener != null) listener.Stop();
            WebSocketConnection[] open;
            lock (connections) open = connections.ToArray();
            foreach (var connection in open) connection.Close(1001);
        }
    }

    internal class WebSocketConnection : IWebSocketConnection, IWebSocketConnectionInfo
    {
        private const string AcceptGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";
        private readonly TcpClient client;
        private readonly object sendLock = new object();
        private NetworkStream stream;
        private BufferedStream reader;
        private volatile bool open;
        private volatile bool closed;

        public WebSocketConnection(TcpClient client)
        {
            this.client = client;
            Id = Guid.NewGuid();
            OnOpen = OnClose = () => { };
            OnMessage = message => { };
            OnError = error => { };
        }

        public Guid Id { get; private set; }
        public Action OnOpen { get; set; }
        public Action OnClose { get; set; }
        public Action<string> OnMessage { get; set; }
        public Action<Exception> OnError { get; set; }
        public IWebSocketConnectionInfo ConnectionInfo { get { return this; } }
        public bool IsAvailable { get { return open && !closed; } }

        public Task Send(string message) { return SendFrame(1, Encoding.UTF8.GetBytes(message)); }

        public Task Send(byte[] message) { return SendFrame(2, message); }

        public void Run()
        {
            try
            {
                stream = client.GetStream();
                reader = new BufferedStream(stream);
                if (Handshake())
                {
                    open = true;
                    OnOpen();
                    ReadFrames();
                }
            }
            catch (EndOfStreamException) { } // the client dropped the connection without a close frame
            catch (Exception ex)
            {
                if (open && !closed)
                {
                    OnError(ex);
                    Close(ex is InvalidDataException ? 1002 : 1011); // protocol error / unexpected condition
                }
            }
            Close(1006);
        }

        /// <summary>
        /// Reads the HTTP upgrade request and answers 101 with Sec-WebSocket-Accept, or 400.
        /// </summary>
        private bool Handshake()
        {
            var header = new StringBuilder();
            while (header.Length < 4 || header.ToString(header.Length - 4, 4) != "\r\n\r\n")
            {
                int b = reader.ReadByte();
                if (b < 0 || header.Append((char)b).Length > 16384) return false;
            }
            string key = null;
            foreach (var line in header.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && line.Substring(0, colon).Trim().Equals("Sec-WebSocket-Key", StringComparison.OrdinalIgnoreCase))
                    key = line.Substring(colon + 1).Trim();
            }
            bool upgrade = key != null && header.ToString().StartsWith("GET ");
            string response = "HTTP/1.1 400 Bad Request\r\nConnection: close\r\nContent-Length: 0\r\n\r\n";
            if (upgrade)
            {
                using (var sha1 = SHA1.Create())
                    response = "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: "
                        + Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + AcceptGuid))) + "\r\n\r\n";
            }
            byte[] bytes = Encoding.ASCII.GetBytes(response);
            lock (sendLock) stream.Write(bytes, 0, bytes.Length);
            return upgrade;
        }

        /// <summary>
        /// Reads masked client frames until close: text (also fragmented) goes to OnMessage, ping
        /// gets a pong, close is answered with the same status code.
        /// </summary>
        private void ReadFrames()
        {
            var fragments = new MemoryStream();
            int fragmentOpcode = 0;
            while (!closed)
            {
                byte[] head = ReadExact(2);
                bool fin = (head[0] & 0x80) != 0;
                int opcode = head[0] & 0x0F;
                long length = head[1] & 0x7F;
                if ((head[1] & 0x80) == 0) throw new InvalidDataException("Client frame is not masked");
                if (length >= 126)
                {
                    byte[] extended = ReadExact(length == 126 ? 2 : 8);
                    length = 0;
                    foreach (byte b in extended) length = (length << 8) | b;
                }
                if (length < 0 || length > int.MaxValue) throw new InvalidDataException("Frame too large");
                byte[] mask = ReadExact(4);
                byte[] payload = ReadExact((int)length);
                for (int i = 0; i < payload.Length; i++) payload[i] ^= mask[i % 4];

                switch (opcode)
                {
                    case 0: // continuation
                    case 1: // text
                    case 2: // binary
                        if (opcode != 0) { fragments.SetLength(0); fragmentOpcode = opcode; }
                        else if (fragmentOpcode == 0) throw new InvalidDataException("Unexpected continuation frame");
                        fragments.Write(payload, 0, payload.Length);
                        if (fin)
                        {
                            // Binary messages are dropped: nothing in the program reads them.
                            if (fragmentOpcode == 1) OnMessage(Encoding.UTF8.GetString(fragments.ToArray()));
                            fragmentOpcode = 0;
                        }
                        break;
                    case 8: Close(payload.Length >= 2 ? (payload[0] << 8) | payload[1] : 1000); return;
                    case 9: SendFrame(10, payload); break; // ping -> pong
                    case 10: break;
                    default:
                        throw new InvalidDataException("Unknown opcode " + opcode);
                }
            }
        }

        private byte[] ReadExact(int count)
        {
            var buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = reader.Read(buffer, read, count - read);
                if (n <= 0) throw new EndOfStreamException("Connection closed by client");
            }
            return buffer;
        }

        /// <summary>
        /// Writes one frame under the connection's lock; a write failure raises OnError and closes.
        /// </summary>
        private Task SendFrame(int opcode, byte[] payload)
        {
            var done = new TaskCompletionSource<object>();
            lock (sendLock)
            {
                if (!IsAvailable)
                {
                    done.SetException(new InvalidOperationException("Data sent while closing or after close."));
                    return done.Task;
                }
                try { WriteFrame(opcode, payload); done.SetResult(null); return done.Task; }
                catch (Exception ex) { done.SetException(ex); }
            }
            OnError(done.Task.Exception.InnerException);
            Close(1006);
            return done.Task;
        }

        /// <summary>
        /// One unmasked server frame; callers hold sendLock.
        /// </summary>
        private void WriteFrame(int opcode, byte[] payload)
        {
            var frame = new MemoryStream();
            frame.WriteByte((byte)(0x80 | opcode));
            if (payload.Length < 126)
                frame.WriteByte((byte)payload.Length);
            else if (payload.Length <= 0xFFFF)
                frame.Write(new[] { (byte)126, (byte)(payload.Length >> 8), (byte)payload.Length }, 0, 3);
            else
            {
                frame.WriteByte(127);
                for (int shift = 56; shift >= 0; shift -= 8) frame.WriteByte((byte)((long)payload.Length >> shift));
            }
            frame.Write(payload, 0, payload.Length);
            stream.Write(frame.GetBuffer(), 0, (int)frame.Length);
        }

        /// <summary>
        /// Sends a close frame (none for 1006), closes the socket and raises OnClose once if the
        /// connection had opened.
        /// </summary>
        internal void Close(int code)
        {
            bool wasOpen;
            lock (sendLock)
            {
                if (closed) return;
                wasOpen = open;
                try { if (open && code != 1006) WriteFrame(8, new[] { (byte)(code >> 8), (byte)code }); }
                catch (Exception) { }
                closed = true;
                client.Close();
            }
            if (wasOpen) OnClose();
        }
    }
}
