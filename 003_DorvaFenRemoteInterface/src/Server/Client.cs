using System;
using System.Net;
using System.Net.Sockets;
using DorvaFen.Core.Classes.Remote.Messages.MessageTypes;

namespace DorvaFen.Remote.Interface.Server
{
    /// <summary>
    /// A client connected to the server: its id, its link and the worker that carries its
    /// messages. A client that reconnects from the same end point keeps its id.
    /// </summary>
    public class Client : IDisposable
    {
        private readonly object _syncObj = new object();
        private TcpClient _tcpClient;
        private NetworkStreamWorker _worker;
        private EventHandler<AbstractMessage> _messageHandler;

        public string Id { get; }

        public EndPoint EndPoint { get; private set; }

        public bool IsDisconnected { get; private set; }

        /// <summary>
        /// Raised with this client as the sender when its link is lost.
        /// </summary>
        public event EventHandler<Exception> ClientDisconnected;

        public Client(string id, TcpClient tcpClient)
        {
            Id = id;
            InitializeNewConnection(tcpClient);
        }

        /// <summary>
        /// Takes a new link of a client that had lost its previous one.
        /// </summary>
        public void InitializeNewConnection(TcpClient tcpClient)
        {
            lock (_syncObj)
            {
                _worker?.Dispose();
                _tcpClient?.Close();

                _tcpClient = tcpClient;
                EndPoint = tcpClient.Client.RemoteEndPoint;
                _worker = new NetworkStreamWorker(tcpClient.GetStream());
                _worker.MessageReceived += OnMessageReceived;
                _worker.StreamNotAvailable += OnStreamNotAvailable;
                IsDisconnected = false;
            }
        }

        public void StartListeningToClient()
        {
            _worker.StartReceivingMessageFromStream();
        }

        /// <summary>
        /// Replaces the handler that receives the client's messages, with this client as the sender.
        /// </summary>
        public void SubscribeToMessagesFromClient(EventHandler<AbstractMessage> handler)
        {
            _messageHandler = handler;
        }

        /// <summary>
        /// A message to a lost client is dropped.
        /// </summary>
        public void SendMessageToClient(AbstractMessage msg, bool needToResponse = false)
        {
            NetworkStreamWorker worker;
            lock (_syncObj)
            {
                if (IsDisconnected)
                    return;
                worker = _worker;
            }

            worker.SendMessageToStream(msg, needToResponse);
        }

        public void Dispose()
        {
            lock (_syncObj)
            {
                IsDisconnected = true;
                _worker?.Dispose();
                _tcpClient?.Close();
            }
        }

        private void OnMessageReceived(object sender, AbstractMessage message)
        {
            if (sender == _worker)
                _messageHandler?.Invoke(this, message);
        }

        private void OnStreamNotAvailable(object sender, Exception e)
        {
            lock (_syncObj)
            {
                if (sender != _worker || IsDisconnected)
                    return;
                IsDisconnected = true;
                _worker.Dispose();
                _tcpClient.Close();
            }

            ClientDisconnected?.Invoke(this, e);
        }
    }
}
