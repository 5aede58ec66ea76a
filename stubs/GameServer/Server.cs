// Plain stand-in for the game server: the TCP side (frames of protocol id, length, then UTF-8 JSON).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace SpeedRunning.GameServer
{
    public class Server : IDisposable
    {
        /// <summary>CmdTypeC.JSon, the protocol of requests and replies.</summary>
        const int JsonProtocol = 6;

        readonly TcpListener m_listener;
        readonly List<TcpClient> m_clients = new List<TcpClient>();
        readonly object m_lock = new object();

        public Server(Settings settings)
        {
            Game = new Game(settings);
            m_listener = new TcpListener(IPAddress.Loopback, settings.Port);
        }

        public Game Game { get; private set; }

        public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

        public void Start()
        {
            m_listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    lock (m_lock) m_clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                var reader = new BinaryReader(stream);
                while (true)
                {
                    reader.ReadInt32();
                    int length = reader.ReadInt32();
                    string text = Encoding.UTF8.GetString(reader.ReadBytes(length));
                    var request = JsonNode.Parse(text) as JsonObject;
                    string function = (string)request?["function"];
                    var param = request?["param"] as JsonObject ?? new JsonObject();
                    foreach (JsonObject reply in Game.Handle(function, param))
                    {
                        Send(stream, reply);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException)
            {
            }
            finally
            {
                lock (m_lock) m_clients.Remove(client);
                client.Dispose();
            }
        }

        static void Send(Stream stream, JsonObject reply)
        {
            byte[] content = Encoding.UTF8.GetBytes(reply.ToJsonString());
            var frame = new MemoryStream();
            var writer = new BinaryWriter(frame);
            writer.Write(JsonProtocol);
            writer.Write(content.Length);
            writer.Write(content);
            stream.Write(frame.ToArray(), 0, (int)frame.Length);
        }

        public void Dispose()
        {
            m_listener.Stop();
            lock (m_lock)
            {
                foreach (TcpClient client in m_clients) client.Dispose();
                m_clients.Clear();
            }
        }
    }
}
