/*
 * Runs a TCP server that accepts remote clients, wraps each connection in a Client and turns their
 * requests into events for the host application. The application replies through the Send methods,
 * using the Id the event carried. The constructor picks a free port and maps each message type to
 * a ProcessMessage overload by reflection. Start launches the accept loop, and Stop cancels it and
 * disposes every client. Messages from all clients are handled one at a time under a shared lock.
 * The client that last requested a database delta becomes the centralized database host, the only
 * target of reference-image messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Remote.Messages.MessageTypes;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Utilities;
using ILogger = DorvaFen.Core.Interfaces.ILogger;

namespace DorvaFen.Remote.Interface.Server
{
    /// <summary>
    /// Instances are created stopped, so Start must be called before clients can connect. Every
    /// Send and Notify method returns without sending while IsStopped is true; the two
    /// reference-image methods check only the database host instead.
    /// </summary>
    public class DorvaFenRemoteServer
    {
        /// <summary>
        /// Set by each Start and waited on by Stop; null until the first Start.
        /// </summary>
        private Task _serverTask;

        /// <summary>
        /// Replaced with a fresh source on every Start because Stop cancels and disposes it; its
        /// token stops the listener inside ServerTask.
        /// </summary>
        private CancellationTokenSource _cancelSource;

        /// <summary>
        /// Serializes message handling from all clients and guards reads and writes of
        /// _centralizedDbHost.
        /// </summary>
        private readonly object _syncObj = new object();

        /// <summary>
        /// Known connections, matched by remote end point on reconnect; entries leave the set only
        /// when a new client arrives or the server stops.
        /// </summary>
        private readonly HashSet<Client> _clients;

        /// <summary>
        /// The client that last sent a CentralizedDbDeltaRequest; null until one does.
        /// </summary>
        private Client _centralizedDbHost;

        /// <summary>
        /// Built once in the constructor and keyed by exact message runtime type, so a subclass of
        /// a registered message type is rejected as unsupported.
        /// </summary>
        private Dictionary<Type, MethodInfo> _messageHandlers;

        private static readonly ILogger _logger = new NLogLogger(typeof(DorvaFenRemoteServer).ToString());

        /// <summary>
        /// Bound to all local addresses; the port may be higher than the one requested if that one
        /// was in use.
        /// </summary>
        public IPEndPoint LocalEndPoint { get; private set; }

        /// <summary>Gets a value that indicates whether server is not started.</summary>
        public bool IsStopped { get; private set; }

        #region Event Handlers

        /// <summary>Occurs when client wants to receive full history table.</summary>
        public event EventHandler<string> GetFullHistoryTableMessageReceived;

        /// <summary>Occurs when client wants to receive online inspection event result.</summary>
        public event InspectationEventHandler InspectionEventMessageReceived;

        /// <summary>Occurs when client wants to search in history table.</summary>
        public event SearchInHistoryTableEventHandler SearchInHistoryTableMessageReceived;

        /// <summary>Occurs when client requires to start of real time updating.</summary>
        public event EventHandler<string> SubscribeMessageReceived;

        /// <summary>Occurs when client wants to stop of real time updating.</summary>
        public event EventHandler<string> UnsubscribeMessageReceived;

        /// <summary>Occurs when client wants to receive video snapshots.</summary>
        public event SnapshotsRequestedEventHandler SnapshotsRequestReceived;

        /// <summary>Occurs when client sends edit data.</summary>
        public event VehicleEditRequestEventHandler VehicleEditRequestReceived;

        /// <summary>Occurs when client requests permission to edit data.</summary>
        public event VehicleEditPermissionRequestEventHandler VehicleEditPermissionRequestReceived;

        /// <summary>Occurs when client wants to receive hardware state.</summary>
        public event HardwareStateRequestedHandler HardwareStateRequested;

        /// <summary>Occurs when client wants to receive DB delta.</summary>
        public event CentralizedDbDeltaRequestHandler CentralizedDbDeltaRequestReceived;

        /// <summary>Occurs when client sends Reference image response.</summary>
        public event ReferenceImageResponseHandler ReferenceImageResponseReceived;

        /// <summary>Occurs when client sends DB delta updates.</summary>
        public event ServerDbDeltaMessageHandler ServerDbDeltaMessageReceived;

        /// <summary>Occurs when client wants to receive camera capabilities.</summary>
        public event CameraCapabilitiesRequestHandler CameraCapabilitiesRequestReceived;

        /// <summary>Occurs when client has disconnected from server.</summary>
        public event EventHandler<string> ClientDisconnected;

        #endregion

        #region Constructors

        /// <summary>
        /// Uses the default port, which is still shifted upward by SetLocalEndPoint if busy.
        /// </summary>
        public DorvaFenRemoteServer()
            : this(Constants.DEFAULT_SERVER_PORT)
        {
        }

        /// <summary>
        /// Throws for ports outside the valid range or when no free port is found; the server
        /// starts out stopped, so Start must follow.
        /// </summary>
        public DorvaFenRemoteServer(int port)
        {
            PortValidation(port);
            LocalEndPoint = SetLocalEndPoint(port);
            IsStopped = true;
            // This source is never used before Start replaces it.
            _cancelSource = new CancellationTokenSource();
            _clients = new HashSet<Client>();

            // Reflection runs over the runtime type, so overrides in a derived class are the ones
            // dispatched.
            RegisterMessageHandlers();
        }

        #endregion

        /// <summary>
        /// Validates if port is free and sets ip and port for local endpoint.
        /// </summary>
        /// <param name="port">Port number to start server on it</param>
        /// <returns>the LocalEndPoint of server.</returns>
        private static IPEndPoint SetLocalEndPoint(int port = Constants.DEFAULT_SERVER_PORT)
        {
            IPEndPoint localServerEndPoint = null;
            var isPortValidated = false;
            // Listener and connection tables are captured once, so every candidate port is checked
            // against the same snapshot.
            var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

            var activeTcpListeners = ipGlobalProperties.GetActiveTcpListeners();
            var connections = ipGlobalProperties.GetActiveTcpConnections();

            // Scans upward from the requested port: if 5000 and 5001 are held by listeners or
            // local connections, 5002 is chosen. If the scan passes MaxPort without a match, the
            // end point stays null.
            while (!isPortValidated && (port <= IPEndPoint.MaxPort))
            {
                var usedPortListeners = activeTcpListeners.FirstOrDefault(ep => ep.Port == port);

                var usedPortConnections = connections.FirstOrDefault(c => c.LocalEndPoint.Port == port);

                if (usedPortListeners == null && usedPortConnections == null)
                {
                    isPortValidated = true;
                    localServerEndPoint = new IPEndPoint(IPAddress.Any, port);
                }
                else
                {
                    port++;
                }
            }

            // Compares against the default constant rather than the requested port; when no port
            // was found, the null Port also differs, so the warning is logged before the throw
            // below.
            if (localServerEndPoint?.Port != Constants.DEFAULT_SERVER_PORT)
            {
                _logger.Warn($"Server port busy. Server port changed to {localServerEndPoint?.Port}");
            }

            // Null here means every port from the requested one up to MaxPort was busy.
            return localServerEndPoint ?? throw new Exception("Can't set local port to server!");
        }

        /// <summary>
        /// Relays a client's disconnect as the ClientDisconnected event carrying that client's Id;
        /// the exception argument is not forwarded.
        /// </summary>
        protected virtual void OnClientDisconnected(object sender, Exception e)
        {
            var client = (Client)sender;
            ClientDisconnected?.Invoke(this, client.Id);
        }

        #region Server Management

        public void Start()
        {
            // A second Start on a running server only logs a warning, so no second accept loop is
            // created.
            if (!IsStopped)
            {
                _logger.Warn("Trying to start already started server!");
                return;
            }

            _logger.Info("Starting server...");

            IsStopped = false;
            // A new source is needed each time because Stop disposes the previous one.
            _cancelSource = new CancellationTokenSource();
            // ServerTask reads LocalEndPoint when it runs, so a port changed by Restart(int) takes
            // effect here.
            _serverTask = Task.Run(ServerTask, _cancelSource.Token);
        }

        public void Stop()
        {
            if (IsStopped)
            {
                _logger.Warn("Trying to stop already stoped server!");
                return;
            }

            // Cancelling runs the callback registered in ServerTask, which stops the listener and
            // makes the pending accept throw; that catch path then disposes all clients.
            _cancelSource.Cancel();
            _serverTask.Wait();
            _serverTask.Dispose();
            // Disposed here and recreated in Start, so every Stop must be followed by Start before
            // the server is used again.
            _cancelSource.Dispose();
            IsStopped = true;

            _logger.Info("Server stopped!");
        }

        /// <summary>
        /// The new end point applies only once Restart starts the server again; the running
        /// listener keeps its old port until then.
        /// </summary>
        public void Restart(int port)
        {
            PortValidation(port);
            LocalEndPoint = SetLocalEndPoint(port);
            Restart();
        }

        /// <summary>
        /// On a stopped server Stop only logs a warning, so this simply starts it after the delay.
        /// </summary>
        public void Restart()
        {
            Stop();
            Thread.Sleep(Constants.SERVER_RESTART_TIMEOUT);
            Start();
        }

        #endregion

        #region Response Management

        /// <summary>
        /// Builds one message and sends that same instance to every connected client; disconnected
        /// entries stay in the set and are skipped.
        /// </summary>
        public void NotifyAllClientsRecordsChanged(
            int channel, NotifyType type, Dictionary<DateTime, InspectionVehicleInfo> entries)
        {
            // Returns quietly when there are no clients or the server is stopped, so no message is
            // built for nobody.
            if (_clients.Count == 0 || IsStopped)
            {
                return;
            }

            var msg = new NotifyRecordsChangedMessage(Constants.DEFAULT_ID, DateTime.Now, channel, type, entries);

            foreach (var client in _clients)
            {
                if (client.IsDisconnected)
                {
                    continue;
                }

                _logger.Info($"Notify client: {client.Id} about: {type} with SystemId:{channel}");
                client.SendMessageToClient(msg);
            }
        }

        /// <summary>
        /// Works like NotifyAllClientsRecordsChanged but skips the one client whose Id equals
        /// exceptedClientId; an Id that matches no client means everyone is notified.
        /// </summary>
        public void NotifyAllClientsExceptOneRecordsChanged(string exceptedClientId,
            int channel, NotifyType type, Dictionary<DateTime, InspectionVehicleInfo> entries)
        {
            if (_clients.Count == 0 || IsStopped)
            {
                return;
            }

            var msg = new NotifyRecordsChangedMessage(Constants.DEFAULT_ID, DateTime.Now, channel, type, entries);

            foreach (var client in _clients)
            {
                if (client.IsDisconnected || exceptedClientId == client.Id)
                {
                    continue;
                }

                _logger.Info($"Notify client: {client.Id} about: {type} with SystemId:{channel}");
                client.SendMessageToClient(msg);
            }
        }

        /// <summary>
        /// Same fan-out as the record notifications, logging one line per client that is sent the
        /// device state.
        /// </summary>
        public void NotifyAllClientsHardwareStateChanged(HardwareDescriptor device, DeviceConnectionState state)
        {
            if (_clients.Count == 0 || IsStopped)
            {
                return;
            }

            var msg = new NotifyHardwareStateChangedMessage(Constants.DEFAULT_ID, DateTime.Now, device, state);

            foreach (var client in _clients)
            {
                if (client.IsDisconnected)
                {
                    continue;
                }

                _logger.Info($"Notify client: {client.Id} about: {NotifyType.HardwareState} with device: {device} and state: {state}");
                client.SendMessageToClient(msg);
            }
        }

        /// <summary>
        /// Like the other Send methods, this returns silently when stopped or when the client is
        /// disconnected, but throws from DefineClientById for the default Id or an unknown Id.
        /// Callers must therefore pass an Id that came from one of the events.
        /// </summary>
        public void SendSystemConfigurationsToClient(string clientId, List<SystemConfiguration> configs, bool isWagon)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            var msg = new SystemConfigurationMessage(Constants.DEFAULT_ID, DateTime.Now, configs, isWagon);

            // A null configs list throws here, before anything is sent.
            _logger.Info($"Send {configs.Count} number of configs to client: {clientId}");

            cl.SendMessageToClient(msg);
        }

        public void SendFullHistoryTablesToClient(string clientId, List<HistoryTableEntries> entries)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            var msg = new FullHistoryTableResponse(Constants.DEFAULT_ID, DateTime.Now, entries);

            _logger.Info($"Send full history ({entries.Count} entries) to client: {clientId}");

            cl.SendMessageToClient(msg);
        }

        public void SendFoundEntriesToClient(string clientId, HistoryTableEntries entries)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            var msg = new SearchInHistoryTableResponse(Constants.DEFAULT_ID, DateTime.Now, entries);

            // entries.Entries must be non-null, or this log line throws before the send.
            _logger.Info($"Send found entries ({entries.Entries.Count} entries) to client: {clientId}");

            cl.SendMessageToClient(msg);
        }

        public void SendInspectionEventToClient(
            string clientId, InspectionData evnt, RecordRequestResult result)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            var msg = new InspectionEventResponse(Constants.DEFAULT_ID, DateTime.Now, evnt, result);

            // evnt itself may be null here, but a non-null evnt must carry a non-null VehicleInfo
            // for this line to succeed.
            _logger.Info($"Send InspectionEventToClient (Guid: {evnt?.Guid}, EntryDate: {evnt?.DT}, Number:{evnt?.VehicleInfo.PlateNumber}) to client: {clientId}");

            cl.SendMessageToClient(msg);
        }

        public void SendSnapshotsToClient(string clientId, HistoryTableEntries entry, VideoSnapshots snapshots)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            var msg = new VideoSnapshotsResponse(Constants.DEFAULT_ID, DateTime.Now, entry, snapshots);
            // Sent with an extra true argument and without a log line, unlike the neighbouring
            // sends.
            cl.SendMessageToClient(msg, true);
        }

        public void SendVehicleEditResponse(string clientId, int channel, string info, VehicleEditStatus status, InspectionVehicleInfo vehicleInfoSet)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            var msg = new VehicleEditResponse(Constants.DEFAULT_ID, DateTime.Now, channel, info, status, vehicleInfoSet);

            _logger.Info($"Send (VehicleEditStatus:{status}) to client: {clientId}");
            cl.SendMessageToClient(msg);
        }

        public void SendVehicleEditPermissionResponse(string clientId, HistoryTableEntries entry, VehicleEditPermissionStatus status)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            var msg = new VehicleEditPermissionResponse(Constants.DEFAULT_ID, DateTime.Now, entry, status);

            _logger.Info($"Send (VehicleEditPermissionStatus:{status}) to client: {clientId}");
            cl.SendMessageToClient(msg);
        }

        /// <summary>
        /// Also called by the EchoRequest handler, in which case it runs while the message lock is
        /// held.
        /// </summary>
        public void SendEchoResponse(string clientId)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            var msg = new EchoResponse(Constants.DEFAULT_ID, DateTime.Now);

            cl.SendMessageToClient(msg);
        }

        public void SendHardwareStateResponse(string clientId, List<HardwareConnectionStateEvent> states)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            _logger.Info("Send to client: " + clientId);

            var msg = new HardwareStateResponse(Constants.DEFAULT_ID, DateTime.Now, states);

            cl.SendMessageToClient(msg);
        }

        /// <summary>
        /// Replies to whichever client clientId names, which need not be the marked database host.
        /// </summary>
        public void SendCentralizedDbHostData(string clientId, CentralizedDbData data)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            _logger.Info("Send to client: " + clientId);

            var msg = new CentralizedDbDeltaResponse(Constants.DEFAULT_ID, DateTime.Now, data);

            cl.SendMessageToClient(msg);
        }

        /// <summary>
        /// Copies the host reference under the lock, then tests it outside the lock. c is set even
        /// when the host is disconnected, so callers use it only when true is returned.
        /// </summary>
        public bool IsCentralizedDbHostOnline(out Client c)
        {
            lock (_syncObj)
            {
                c = _centralizedDbHost;
            }

            return c != null && !c.IsDisconnected;
        }

        /// <summary>
        /// Sends nothing and reports nothing when no host is marked or the host is disconnected;
        /// IsStopped is not consulted.
        /// </summary>
        public void SendReferenceImageRequest(string number)
        {
            if (IsCentralizedDbHostOnline(out Client c))
            {
                var msg = new ReferenceImageRequest(Constants.DEFAULT_ID, DateTime.Now, number);

                c.SendMessageToClient(msg);
            }
        }

        /// <summary>
        /// Uses the same host check as SendReferenceImageRequest, with the image bytes carried in
        /// the message.
        /// </summary>
        public void SetReferenceImage(string number, byte[] imageData)
        {
            if (IsCentralizedDbHostOnline(out Client c))
            {
                var msg = new SetReferenceImageMessage(Constants.DEFAULT_ID, DateTime.Now, number, imageData);

                c.SendMessageToClient(msg);
            }
        }

        public void SendCameraCapabilitiesResponse(string clientId, List<CameraCapabilities> capabilities)
        {
            if (IsStopped)
            {
                return;
            }

            var cl = DefineClientById(clientId);

            if (cl.IsDisconnected)
            {
                return;
            }

            _logger.Info("Send to client: " + clientId);

            var msg = new CameraCapabilitiesResponse(Constants.DEFAULT_ID, DateTime.Now, capabilities);

            cl.SendMessageToClient(msg);
        }

        #endregion

        #region TCP Server

        /// <summary>
        /// Binds the listener, registers cancellation to stop it, then accepts clients one at a
        /// time until cancellation is requested.
        /// </summary>
        private async void ServerTask()
        {
            try
            {
                var listener = new TcpListener(LocalEndPoint);

                listener.Start();

                //subscribe to cancel request
                var token = _cancelSource.Token;
                // Stopping the listener is what unblocks AcceptTcpClientAsync, because the accept
                // call itself takes no token.
                token.Register(() => { listener.Stop(); });

                _logger.Info($"Server started on IP:{LocalEndPoint.Address} and Port:{LocalEndPoint.Port}");

                while (true)
                {
                    try
                    {
                        //accept the client connection
                        var tcpClient = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
                        // Client setup runs inside the accept loop, so the next accept begins only
                        // after ProcessNewClient returns.
                        ProcessNewClient(tcpClient);
                    }
                    catch (Exception e)
                    {
                        _logger.Error("Server failed connect to client.", e);
                        // Errors while not cancelled, including ones thrown by ProcessNewClient,
                        // are logged and the loop keeps accepting; only cancellation ends it,
                        // after every client is disposed.
                        if (token.IsCancellationRequested)
                        {
                            CleanupBeforeServerStopped();
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reached when the listener cannot be created or started, for example if the port
                // was taken after the scan. The failure is recorded as a malfunction rather than
                // rethrown, and IsStopped stays false.
                _logger.Error("Server failed to start.", e);
                GlobalStateWatcher.AddMalfunction(Malfunction.InspectorRemoteServerConnection);
            }
        }

        /// <summary>
        /// Emptying the set means clients that reconnect after a restart are treated as new and
        /// receive new Ids.
        /// </summary>
        private void CleanupBeforeServerStopped()
        {
            foreach (var client in _clients)
            {
                client.Dispose();
            }
            _clients.Clear();
        }

        /// <summary>
        /// Adds new client if such is not found or
        /// reinitialize disconnected client and start listening to it again.
        /// </summary>
        /// <param name="tcpClient">New or reconnecting client.</param>
        private void ProcessNewClient(TcpClient tcpClient)
        {
            // The remote end point includes the client's source port, so only a connection from
            // the same address and port is recognized as a reconnection.
            var clientEndPoint = tcpClient.Client.RemoteEndPoint;

            //reconnected client?
            var client = _clients.FirstOrDefault(c => c.EndPoint.Equals(clientEndPoint));

            // A known, disconnected end point keeps its Client object and Id and gets the new
            // socket. A known end point that is still connected falls through and is added as a
            // separate client.
            if (client != null && client.IsDisconnected)
            {
                client.InitializeNewConnection(tcpClient);
                client.StartListeningToClient();
                client.SubscribeToMessagesFromClient(ClientMessagesProcessing);

                return;
            }

            //new client; lost clients from other end points are dropped
            _clients.RemoveWhere(c => c.IsDisconnected);
            // Disconnected clients were removed just above, so their Ids no longer resolve in
            // DefineClientById; the new client gets a fresh Id.
            var newClient = new Client(GenerateId(), tcpClient);
            _clients.Add(newClient);
            newClient.SubscribeToMessagesFromClient(ClientMessagesProcessing);
            // This handler is attached once, when the Client object is created.
            newClient.ClientDisconnected += OnClientDisconnected;
            // Handlers are attached before listening starts, so messages and disconnects arriving
            // right away reach them.
            newClient.StartListeningToClient();
        }

        #endregion

        #region Message handling

        /// <summary>
        /// Collects every non-public instance method named ProcessMessage and keys it by the type
        /// of its second parameter. Each overload must take an id and a message, and no two
        /// overloads may share a message type, or the dictionary build throws.
        /// </summary>
        private void RegisterMessageHandlers()
        {
            var processingMessageMethods
                = GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).Where(x => x.Name.Equals("ProcessMessage"));

            // For example, ProcessMessage(string, EchoRequest) is stored under
            // typeof(EchoRequest).
            _messageHandlers = processingMessageMethods.ToDictionary(x => x.GetParameters()[1].ParameterType, x => x);
        }

        protected virtual void ProcessMessage(string id, VideoSnapshotsRequest msg)
        {
            // Raised synchronously, so subscribers run while the message lock is held.
            SnapshotsRequestReceived?.Invoke(this, id,
                msg.GetFrameEntry, msg.ReqFrameIdx, msg.CurrFrameIdx, msg.ViewIdx, msg.Options);
        }

        protected virtual void ProcessMessage(string id, SubscribeRequest msg)
        {
            // BeginInvoke runs the subscriber asynchronously, so the message lock is released
            // without waiting for it.
            SubscribeMessageReceived?.BeginInvoke(this, id, null, null);
        }

        protected virtual void ProcessMessage(string id, GetHistoryTableRequest msg)
        {
            // One request type covers both the full-table download and a filtered search, selected
            // by this flag.
            if (msg.IsFullTableRequested)
            {
                GetFullHistoryTableMessageReceived?.BeginInvoke(this, id, null, null);
            }
            else
            {
                SearchInHistoryTableMessageReceived?.BeginInvoke(this, id, msg.Channel, msg.GetHistorySearchEventArgs, null, null);
            }
        }

        protected virtual void ProcessMessage(string id, InspectionEventRequest msg)
        {
            InspectionEventMessageReceived?.BeginInvoke(this, id, msg.GetEntries, msg.RequestedFrameIndx, msg.ScrollPart, null, null);
        }

        protected virtual void ProcessMessage(string id, VehicleEditRequest msg)
        {
            // Raised synchronously, so a slow subscriber delays messages from every client.
            VehicleEditRequestReceived?.Invoke(this, id, msg.Channel,
                msg.GetVehicleInfoEditEventArgs, msg.GetNumbersMap, msg.BottomImageCrop);
        }

        protected virtual void ProcessMessage(string id, VehicleEditPermissionRequest msg)
        {
            VehicleEditPermissionRequestReceived?.Invoke(this, id, msg.GetRequestedEntry);
        }

        protected virtual void ProcessMessage(string id, UnsubscribeMessage msg)
        {
            UnsubscribeMessageReceived?.BeginInvoke(this, id, null, null);
        }

        protected virtual void ProcessMessage(string id, EchoRequest msg)
        {
            // Answered here directly without raising any event.
            SendEchoResponse(id);
        }

        protected virtual void ProcessMessage(string id, HardwareStateRequest msg)
        {
            HardwareStateRequested?.Invoke(this, id);
        }

        protected virtual void ProcessMessage(string id, CentralizedDbDeltaRequest msg)
        {
            // Marking comes first, so the host is already set when subscribers react; a later
            // request from another client replaces the host.
            MarkClientAsCentralizedDbHost(id);
            CentralizedDbDeltaRequestReceived?.Invoke(this, id, msg.FullDataRequest);
        }

        protected virtual void ProcessMessage(string id, ReferenceImageResponse msg)
        {
            // Subscribers receive only the response data, not the sending client's Id.
            ReferenceImageResponseReceived?.Invoke(msg.RefImageExists, msg.RefImageHash, msg.RefImage);
        }

        protected virtual void ProcessMessage(string id, ServerDbDeltaMessage msg)
        {
            // Asynchronous like the subscribe handlers, and it also drops the sender's Id.
            ServerDbDeltaMessageReceived?.BeginInvoke(msg.ServerDbData, null, null);
        }

        protected virtual void ProcessMessage(string id, CameraCapabilitiesRequest msg)
        {
            CameraCapabilitiesRequestReceived?.Invoke(id, msg.Channel, msg.CameraId);
        }

        /// <summary>
        /// Looks up the handler by exact runtime type; then, under the lock, it corrects the
        /// client's Id if needed and invokes the matching overload.
        /// </summary>
        private void ClientMessagesProcessing(object sender, AbstractMessage message)
        {
            var messageType = message.GetType();

            if (_messageHandlers.ContainsKey(messageType))
            {
                // One message at a time across all clients; handlers that raise events
                // synchronously keep the lock until their subscribers return.
                lock (_syncObj)
                {
                    try
                    {
                        //processing only received from this client
                        var client = (Client)sender;

                        // Done before the handler, so the client is told its Id even if the
                        // handler throws.
                        CheckClientId(client, message);

                        // The Id passed on comes from the Client object, not from the message.
                        _messageHandlers[messageType].Invoke(this, new object[] { client.Id, message });
                    }
                    catch (Exception e)
                    {
                        // MethodInfo.Invoke wraps handler exceptions in TargetInvocationException,
                        // so the inner exception holds the handler's actual error.
                        _logger.Error($"{e.InnerException}", e);
                    }
                }
            }
            else
            {
                // Unregistered types are logged with the Id the message claims, and then dropped.
                _logger.Error("Received not supported type of message! ClientId (from message): " + message.Id + ", Type:" + messageType.Name);
            }
        }

        #endregion

        /// <summary>
        /// Client can pass his Id on first connection.
        /// If not such - client gets unique id from the server.
        /// Unique ID for client is created by Guid on first connection.
        /// </summary>
        private static void CheckClientId(Client client, AbstractMessage message)
        {
            // Every message whose Id differs from the server-assigned one, such as one still
            // carrying the default Id, triggers another SetIdMessage; a matching Id sends nothing.
            if (client.Id == message.Id)
            {
                return;
            }

            var msg = new SetIdMessage(Constants.DEFAULT_ID, DateTime.Now, client.Id);

            client.SendMessageToClient(msg);
        }

        /// <summary>
        /// Generates unique id from client based on guide.
        /// </summary>
        private static string GenerateId()
        {
            // The N format gives 32 hex digits without hyphens.
            return Guid.NewGuid().ToString("N");
        }

        private static void PortValidation(int port)
        {
            // Accepts MinPort through MaxPort (0 to 65535); whether the port is free is checked
            // afterwards in SetLocalEndPoint.
            if (port > IPEndPoint.MaxPort || port < IPEndPoint.MinPort)
            {
                throw new Exception("This port is not allowed to server:" + port);
            }
        }

        /// <summary>
        /// Gets client with specified Id.
        /// </summary>
        /// <param name="clientId">Unique guid-based Id of client.</param>
        /// <returns>Client with specified Id.</returns>
        private Client DefineClientById(string clientId)
        {
            // The default Id is the one the server stamps on its own messages, so it never names a
            // client and is refused outright.
            if (clientId == Constants.DEFAULT_ID)
            {
                throw new Exception("Can't send data to unknown client!");
            }

            // Searches the set without taking _syncObj; an unknown Id, including one dropped after
            // its client disconnected, throws.
            return _clients.FirstOrDefault(client => client.Id == clientId)
                ?? throw new Exception("Can't find client with that ID!");
        }

        private void MarkClientAsCentralizedDbHost(string clientId)
        {
            // An unknown Id throws here and leaves the previous host in place. This runs inside
            // the message lock, which is what IsCentralizedDbHostOnline synchronizes with.
            _centralizedDbHost = DefineClientById(clientId);
        }
    }
}
