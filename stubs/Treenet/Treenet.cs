// Stand-in for the maker's socket client (Cynelor.Treenet): a small TCP client sending and receiving framed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Cynelor.Treenet.Interface;

namespace Cynelor.Treenet.Interface
{
    public interface IConnection
    {
        bool IsConnected { get; }
    }

    /// <summary>Hears of connects and disconnects, and of each frame the server sends.</summary>
    public interface IConnectionObserver
    {
        void GetConnectionEvent(IConnection connection, bool isConnected);

        void GetReceiveEvent(IConnection connection, int protocol, byte[] content) { }
    }
}

namespace Cynelor.Treenet
{
    public class ClientConfig
    {
        public string Address;
        public int Port;
        public int BufferSize;
    }

    /// <summary>A command of the given size; the frame carries no protocol of its own (id 0).</summary>
    public class LargeCmd : INetCmd
    {
        readonly byte[] m_content;
        public LargeCmd(int size) { m_content = new byte[size]; }
        public Enum Protocol { get { return null; } }
        public byte[] Content { get { return m_content; } }
        public int Length { get { return m_content.Length; } }
    }

    /// <summary>
    /// One connection to the game server. A frame is the protocol id and the length (32-bit little-endian each),
    /// then the content. Address and port come from the settings SPEEDRUNNING_SERVER_ADDRESS and
    /// SPEEDRUNNING_SERVER_PORT (default 127.0.0.1:9300, the server stand-in's default).
    /// </summary>
    public class TreenetService : IConnection
    {
        public const int DefaultPort = 9300;

        static TreenetService s_instance;
        public static TreenetService Instance { get { return s_instance ?? (s_instance = new TreenetService()); } }

        readonly List<IConnectionObserver> m_observers = new List<IConnectionObserver>();
        readonly object m_lock = new object();
        ClientConfig m_config;
        TcpClient m_client;

        public string Address = Environment.GetEnvironmentVariable("SPEEDRUNNING_SERVER_ADDRESS") ?? "127.0.0.1";
        public int Port = int.TryParse(Environment.GetEnvironmentVariable("SPEEDRUNNING_SERVER_PORT"), out int port) ? port : DefaultPort;
        public int BufferSize = 8192;

        public bool IsConnected { get { lock (m_lock) return m_client != null && m_client.Connected; } }

        public void Setup(ClientConfig config) { m_config = config; }

        public void Register(IConnectionObserver observer)
        {
            lock (m_lock)
            {
                if (!m_observers.Contains(observer)) m_observers.Add(observer);
            }
        }

        /// <summary>Connects in the background, closing any connection there was; observers hear the outcome from that thread.</summary>
        public void Connect()
        {
            DisConnect();
            ClientConfig config = m_config ?? new ClientConfig { Address = Address, Port = Port, BufferSize = BufferSize };
            new Thread(() => Run(config)) { IsBackground = true }.Start();
        }

        void Run(ClientConfig config)
        {
            var client = new TcpClient { ReceiveBufferSize = Math.Max(config.BufferSize, 1024) };
            try
            {
                client.Connect(config.Address, config.Port);
            }
            catch (SocketException)
            {
                client.Dispose();
                Notify(false);
                return;
            }
            lock (m_lock) m_client = client;
            Notify(true);
            try
            {
                var reader = new BinaryReader(client.GetStream());
                while (true)
                {
                    int protocol = reader.ReadInt32();
                    int length = reader.ReadInt32();
                    byte[] content = reader.ReadBytes(length);
                    if (content.Length < length) break;
                    foreach (IConnectionObserver o in Observers()) o.GetReceiveEvent(this, protocol, content);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException)
            {
            }
            bool wasCurrent;
            lock (m_lock)
            {
                wasCurrent = m_client == client;
                if (wasCurrent) m_client = null;
            }
            client.Dispose();
            if (wasCurrent) Notify(false);
        }

        // An observer that is a destroyed scene object hears nothing more.
        IConnectionObserver[] Observers()
        {
            lock (m_lock)
            {
                m_observers.RemoveAll(o => o is UnityEngine.Object u && u == null);
                return m_observers.ToArray();
            }
        }

        void Notify(bool connected)
        {
            foreach (IConnectionObserver o in Observers()) o.GetConnectionEvent(this, connected);
        }

        public void DisConnect()
        {
            TcpClient client;
            lock (m_lock)
            {
                client = m_client;
                m_client = null;
            }
            if (client == null) return;
            client.Dispose();
            Notify(false);
        }

        public void Send(INetCmd cmd)
        {
            TcpClient client;
            lock (m_lock) client = m_client;
            if (client == null) return;
            var frame = new MemoryStream();
            var writer = new BinaryWriter(frame);
            writer.Write(cmd.Protocol == null ? 0 : Convert.ToInt32(cmd.Protocol));
            writer.Write(cmd.Length);
            writer.Write(cmd.Content, 0, Math.Min(cmd.Length, cmd.Content.Length));
            try
            {
                client.GetStream().Write(frame.ToArray(), 0, (int)frame.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                DisConnect();
            }
        }
    }
}
