/*
 * Connects to a remote server over TCP, sends typed request messages and turns the server's
 * replies into .NET events. Connect picks a free local port and binds a TcpClient to it. It
 * retries on one server port, then steps the server port upward. Once connected, it wraps the
 * stream in a NetworkStreamWorker and sends a subscribe request. Each incoming message is routed
 * by its runtime type to a ProcessMessage overload found by reflection, and most overloads raise
 * the matching event through BeginInvoke. The Send methods write through the worker, so they need
 * a successful Connect first; Disconnect or a lost stream disposes the worker and closes the
 * client.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Remote.Interface.Server;
using System.IO;
using System.Reflection;
using DorvaFen.Core.Classes.Remote.Messages.MessageTypes;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Utilities;
using System.Threading.Tasks;

namespace DorvaFen.Remote.Interface.Client
{
        /// <summary>
        /// The delegates below give the event signatures; in each ProcessMessage overload their
        /// parameters are filled from fields of the single received message.
        /// </summary>
        public delegate void RecordsChangedNotificationHandler(object sender, int systemId, NotifyType type, Dictionary<DateTime, InspectionVehicleInfo> newEntries);

        public delegate void FrameReceivedEventHandler(object sender, HistoryTableEntries entry, VideoSnapshots snapshots);

        public delegate void VehicleEditResponseEventHandler(object sender, int systemId, string message, VehicleEditStatus status, InspectionVehicleInfo vehicleInfoSet);
        public delegate void VehicleEditPermissionResponseEventHandler(object sender, HistoryTableEntries entry, VehicleEditPermissionStatus status);
        public delegate void HardwareStateChangedNotificationHandler(object sender, HardwareDescriptor device, DeviceConnectionState state);
        public delegate void HardwareStateReceivedHandler(object sender, List<HardwareConnectionStateEvent> states);
        public delegate void SetReferenceImageMessageHandler(object sender, string number, byte[] imgData);

        public delegate void CameraCapabilitiesResponseEventHandler(object sender, List<CameraCapabilities> capabilities);

        public class DorvaFenRemoteClient : IDisposable
        {
            private readonly static ILogger _logger = new NLogLogger(typeof(DorvaFenRemoteClient).ToString());

            /// <summary>
            /// Starts true and is set true again by Dispose; Connect sets it false only when a
            /// connection is made. Disconnect and OnStreamNotAvailable check it so teardown happens
            /// once.
            /// </summary>
            public bool IsDisconnected;

            /// <summary>
            /// Holds the configured server address and port. The port Connect actually reaches may
            /// be higher, because retries step a copy of this endpoint.
            /// </summary>
            public IPEndPoint ServerEndPoint;
            /// <summary>
            /// Filled by the port scan on the first Connect, unless a constructor supplied it, and
            /// then reused by every later Connect.
            /// </summary>
            public IPEndPoint LocalEndPoint;

            /// <summary>
            /// Shared by every instance as the next local port the scan tries. It moves past each
            /// port handed out, so two clients in one process do not get the same port from the
            /// scan.
            /// </summary>
            private static int _localPort = Constants.DEFAULT_CLIENT_PORT;

            /// <summary>
            /// Serializes the scan and the updates to _localPort across instances, so concurrent
            /// Connect calls cannot select the same port.
            /// </summary>
            private static readonly object _portLock = new object();

            /// <summary>
            /// Client id sent in every request. It starts as Constants.DEFAULT_ID and is replaced
            /// when the server sends a SetIdMessage.
            /// </summary>
            string _id;

            TcpClient _client;
            NetworkStreamWorker _worker;

            /// <summary>
            /// Set by AbortConnect, read at the head of each pass of the retry loop in Connect, and
            /// cleared when Connect returns.
            /// </summary>
            bool _abortRequested;

            /// <summary>
            /// Maps a message type to the ProcessMessage overload that takes it; each constructor
            /// builds it through RegisterMessageHandlers.
            /// </summary>
            Dictionary<Type, MethodInfo> _messageHandlers;

            #region Events

            public event EventHandler<InspectionEventResponse> InspectionEventResponseReceived;
            public event EventHandler<HistoryTableEntries> SearchInHistoryTableReceived;
            public event EventHandler<List<HistoryTableEntries>> GetFullHistoryTableResponseReceived;

            public event EventHandler<bool> ServerConfiguredForWagonReceived;

            public event EventHandler<List<SystemConfiguration>> SystemConfigurationReceived;


            public event RecordsChangedNotificationHandler RecordsChangedNotificationReceived;

            public event HardwareStateChangedNotificationHandler HardwareStateChangedNotificationReceived;

            public event FrameReceivedEventHandler FrameReceived;

            public event VehicleEditResponseEventHandler VehicleEditResponseReceived;
            public event VehicleEditPermissionResponseEventHandler VehicleEditPermissionResponseReceived;
            public event HardwareStateReceivedHandler HardwareStateReceived;

            public event EventHandler<CentralizedDbData> CentralDbDeltaResponseReceived;

            public event EventHandler<string> ReferenceImageRequestReceived;
            public event SetReferenceImageMessageHandler SetReferenceImageMessageReceived;
            public event CameraCapabilitiesResponseEventHandler CameraCapabilitiesResponseReceived;
        


            #endregion

            /// <summary>
            /// These three raisers use BeginInvoke, so handlers run on a thread-pool thread and the
            /// caller does not wait for them.
            /// </summary>
            protected virtual void OnServerDisconnected()
            {
                if (ServerDisconnected != null)
                    ServerDisconnected.BeginInvoke(this, EventArgs.Empty, null, null);
            }

            protected virtual void OnConnectionFailed(Exception e)
            {
                if (ConnectionFailed != null)
                    ConnectionFailed.BeginInvoke(this, e, null, null);
            }

            protected virtual void OnClientConnected(EndPoint e)
            {
                if (ClientConnected != null)
                    ClientConnected.BeginInvoke(this, e, null, null);
            }

            public event EventHandler ServerDisconnected;

            public event EventHandler<Exception> ConnectionFailed;

            public event EventHandler<EndPoint> ClientConnected;

            public event EventHandler DataReceiveError;

            /// <summary>
            /// Held while a message handler is invoked, so incoming messages are dispatched one at
            /// a time.
            /// </summary>
            readonly object _syncObj = new object();

            public DorvaFenRemoteClient() : this(IPAddress.Parse(Constants.DEFAULT_IP), Constants.DEFAULT_SERVER_PORT)
            {
            }

            public DorvaFenRemoteClient(string serverIp, int serverPort = Constants.DEFAULT_SERVER_PORT)
                : this(IPAddress.Parse(serverIp), serverPort)
            {
            }

            public DorvaFenRemoteClient(IPEndPoint serverEndPoint)
                : this(serverEndPoint.Address, serverEndPoint.Port)
            {
            }

            /// <summary>
            /// Initialize sets ServerEndPoint, which Connect reads. RegisterMessageHandlers must
            /// have run before any message arrives, since ServerMessageProcessing looks up
            /// _messageHandlers.
            /// </summary>
            public DorvaFenRemoteClient(IPAddress serverIp, int serverPort)
            {
                Initialize(serverIp, serverPort);
                RegisterMessageHandlers();
            }

            /// <summary>
            /// Skips Initialize and keeps the given local endpoint, so Connect binds to it directly
            /// instead of scanning for a free port.
            /// </summary>
            public DorvaFenRemoteClient(IPEndPoint serverEndPoint, IPEndPoint localEndPoint)
            {
                ServerEndPoint = serverEndPoint;
                LocalEndPoint = localEndPoint;
                _id = Constants.DEFAULT_ID;
                IsDisconnected = true;
                RegisterMessageHandlers();
            }

            /// <summary>
            /// Resets the id to DEFAULT_ID and marks the client disconnected; LocalEndPoint is left
            /// as it is.
            /// </summary>
            private void Initialize(IPAddress serverIp, int serverPort = Constants.DEFAULT_SERVER_PORT)
            {
                ServerEndPoint = new IPEndPoint(serverIp, serverPort);
                _id = Constants.DEFAULT_ID;
                IsDisconnected = true;
            }

            /// <summary>
            /// Scans upward from _localPort for a port with neither an active TCP listener nor an
            /// active connection on this machine, and returns it with IPAddress.Any. Example:
            /// _localPort is 5001, a listener holds 5001 and 5002 is free. The loop rejects 5001,
            /// picks 5002 and leaves _localPort at 5003.
            /// </summary>
            private static IPEndPoint SetLocalEndPoint()
            {
                lock (_portLock)
                {
                    IPEndPoint localEndPoint = null;

                    bool portSelected = false;

                    var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

                    var tcpEndPointListeners = ipGlobalProperties.GetActiveTcpListeners();

                    var tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();


                    while (!portSelected && _localPort <= IPEndPoint.MaxPort)
                    {
                        var inUse = tcpEndPointListeners.FirstOrDefault(ep => ep.Port == _localPort);
                        var workInProgress =
                            tcpConnInfoArray.FirstOrDefault(connection => connection.LocalEndPoint.Port == _localPort);


                        if (inUse == null && workInProgress == null)
                        {
                            portSelected = true;
                            localEndPoint = new IPEndPoint(IPAddress.Any, _localPort);
                        }

                        // Also runs for the chosen port, so the next call starts one above it.
                        _localPort++;
                    }

                    if (portSelected)
                    {
                        // The counter moves past every port it hands out, so later calls in one
                        // process usually pick a different port and log this warning.
                        if (localEndPoint?.Port != Constants.DEFAULT_CLIENT_PORT)
                        {
                            _logger.Warn($"Client port busy. Client port changed to {localEndPoint?.Port}");
                        }
                    }

                    // Once the scan has passed the top port (65535), the counter restarts at
                    // DEFAULT_SERVER_PORT for the next call.
                    if (_localPort == IPEndPoint.MaxPort + 1)
                    {
                        _localPort = Constants.DEFAULT_SERVER_PORT;
                    }

                    // Throws when no port up to IPEndPoint.MaxPort was free. Connect calls this
                    // outside its try block, so the returned task faults instead of returning
                    // false.
                    return localEndPoint ?? throw new Exception("Can't set local port to client!");
                }
            }


            /// <summary>
            /// Replaces the server endpoint and resets the id through Initialize, then runs the
            /// normal Connect.
            /// </summary>
            public async Task<bool> Connect(string serverIp, int serverPort = Constants.DEFAULT_SERVER_PORT)
            {
                var ip = IPAddress.Parse(serverIp);
                Initialize(ip, serverPort);

                return await Connect();
            }

            /// <summary>
            /// Returns true once connected. It returns false if binding fails, if all retries and
            /// port changes are used up, or if AbortConnect stops the loop.
            /// </summary>
            public async Task<bool> Connect()
            {
                if (LocalEndPoint == null)
                {
                    LocalEndPoint = SetLocalEndPoint();
                }

                try
                {
                    // If binding fails, no try can be made, so the connection fails at once.
                    _client = new TcpClient(LocalEndPoint);
                }
                catch (Exception e)
                {
                    _logger.Error("", e);
                    OnConnectionFailed(e);
                    return false;
                }

                _logger.Info($"Connecting to server IP: {ServerEndPoint.Address} and port: {ServerEndPoint.Port}");

                // attempts counts tries on the current server port; changeServerPortAttempt counts
                // which port is in use, starting with the configured one.
                bool connectionEstablished = false;
                int attempts = 1;

                int changeServerPortAttempt = 1;

                // Stepping a copy keeps ServerEndPoint at the configured port, so a later Connect
                // starts from it again.
                IPEndPoint serverEndPoint = new IPEndPoint(ServerEndPoint.Address, ServerEndPoint.Port);

                // An abort is seen only here, after the current attempt and its delay finish.
                // Leaving the loop this way raises no ConnectionFailed.
                while (!connectionEstablished && changeServerPortAttempt <= Constants.MAX_CHANGE_PORT_COUNT && !_abortRequested)
                {
                    try
                    {
                        await  _client.ConnectAsync(serverEndPoint.Address, serverEndPoint.Port);                        
                        // Listening must start before the subscribe request, because
                        // SubscribeToNotifications writes through the _worker that
                        // StartListenToServer creates.
                        StartListenToServer();

                        SubscribeToNotifications();

                        connectionEstablished = true;
                    }
                    catch (SocketException e)
                    {
                        _logger.Warn($"Can't connect to server. Retry number - {attempts}");

                        // Every failed attempt waits RETRY_TIMEOUT, including the last one before
                        // giving up.
                        await Task.Delay(Constants.RETRY_TIMEOUT);

                        // Example with MAX_RETRY_COUNT 3 and MAX_CHANGE_PORT_COUNT 2 on port 5000:
                        // three failures on 5000 reset attempts and move to 5001. Three more
                        // failures there reach the final branch, which raises ConnectionFailed.
                        // That is MAX_RETRY_COUNT times MAX_CHANGE_PORT_COUNT tries in all.
                        if (attempts == Constants.MAX_RETRY_COUNT)
                        {
                            if (changeServerPortAttempt == Constants.MAX_CHANGE_PORT_COUNT)
                            {
                                _logger.Error("Server disconnected! Error: ", e);

                                // Pushing the counter past the limit is what ends the while loop
                                // after the continue.
                                changeServerPortAttempt++;

                                // The TcpClient is closed only on this final failure; between
                                // attempts the same client is tried again.
                                _client.Close();

                                OnConnectionFailed(e);

                                continue;
                            }

                            if (changeServerPortAttempt < Constants.MAX_CHANGE_PORT_COUNT)
                            {
                                attempts = 1;
                                changeServerPortAttempt++;
                                serverEndPoint.Port++;
                                _logger.Info($"Server not avaliable. Changing port to: {serverEndPoint.Port}");
                                continue;
                            }
                        }

                        attempts++;
                    }
                }

                if (connectionEstablished)
                {
                    // ClientConnected receives the endpoint actually reached, which may carry a
                    // stepped port.
                    OnClientConnected(serverEndPoint);
                }

                IsDisconnected = !connectionEstablished;
                // Clearing the flag lets a later Connect run. A flag set while no Connect is
                // running stays set, so the next Connect makes no attempt, returns false and
                // clears it.
                _abortRequested = false;

                return connectionEstablished;
            }


            public void AbortConnect()
            {
                _abortRequested = true;
            }

            /// <summary>
            /// Waits five seconds and sends one EchoRequest. Together with the EchoResponse handler
            /// this forms a repeating echo that continues as long as the server answers.
            /// </summary>
            public async Task SendEcho()
            {
                await Task.Delay(5000);
                SendEchoRequest();
            }

            /// <summary>
            /// Like every Send method, this writes through _worker, which exists only after a
            /// successful Connect.
            /// </summary>
            public void GetHistoryTableRequest()
            {
                _logger.Info($"Send GetFullHistoryTableRequest with ID {_id} to server {ServerEndPoint.Address}");

                var req = new GetHistoryTableRequest(_id, DateTime.Now);
                _worker.SendMessageToStream(req);
            }

            public void GetHistoryTableRequest(int channel, string searchedPlateNumber, DateTime searchFrom, DateTime searchTo, bool detectedObjectsPresent)
            {
                _logger.Info($"Send GetListRequest with ID {_id} to server {ServerEndPoint.Address}");

                var req = new GetHistoryTableRequest(_id, DateTime.Now, channel, searchedPlateNumber, searchFrom, searchTo, detectedObjectsPresent);
                _worker.SendMessageToStream(req);
            }

            /// <summary>
            /// The defaults ask for frame 0 and scroll part 1.
            /// </summary>
            public void SendInspectionEventRequest(HistoryTableEntries entries, int requestedFrameIndx = 0, int scrollPart = 1)
            {
                _logger.Info($"Send InspectionEventRequest with ID {_id} to server {ServerEndPoint.Address}. Scrollpart:{scrollPart}, FrameIndx:{requestedFrameIndx}");

                var req = new InspectionEventRequest(_id, DateTime.Now, requestedFrameIndx, scrollPart, entries);
                _worker.SendMessageToStream(req);
            }

            public void SendFrameRequest(int reqFrameIdx, int currFrameIdx, HistoryTableEntries entry, int viewIdx)
            {
                // Forwards with options set to 0.
                SendFrameRequestEx(reqFrameIdx, currFrameIdx, entry, viewIdx, 0);
            }

            public void SendFrameRequestEx(int reqFrameIdx, int currFrameIdx, HistoryTableEntries entry, int viewIdx, int options)
            {
                VideoSnapshotsRequest req = new VideoSnapshotsRequest(_id, DateTime.Now, entry, reqFrameIdx, currFrameIdx, viewIdx, options);
                // This is the only request in this class sent with needToResponse set.
                _worker.SendMessageToStream(req, needToResponse: true);
            }

            public void SendVehicleEditRequest(int channel, VehicleInfoEditEventArgs args, RecordMap numbersMap, CropResults crop)
            {
                _logger.Info($"Send VehicleEditRequest with ID {_id} to server {ServerEndPoint.Address}.");

                VehicleEditRequest req =
                    new VehicleEditRequest(_id, DateTime.Now, channel, args);

                // The record map is serialized into memory and sent as a byte array. ToArray
                // copies the whole buffer regardless of stream position, and the stream is
                // released before the send.
                using (MemoryStream ms = new MemoryStream())
                {
                    numbersMap.SaveToStream(ms);

                    req.NumbersMap = ms.ToArray();
                    req.BottomImageCrop = crop;

                }

                _worker.SendMessageToStream(req);
            }

            public void SendVehicleEditPermissionRequest(HistoryTableEntries entry)
            {
                _logger.Info($"Send VehicleEditPermissionRequest with ID {_id} to server {ServerEndPoint.Address}.");

                VehicleEditPermissionRequest req =
                    new VehicleEditPermissionRequest(_id, DateTime.Now, entry);

                _worker.SendMessageToStream(req);
            }

            public void SendHardwareStateRequest()
            {
                HardwareStateRequest req = new HardwareStateRequest(_id, DateTime.Now);

                _worker.SendMessageToStream(req); 
            }

            public void SendCentralizedDbDeltaRequest(bool fullDeltaRequest)
            {
                CentralizedDbDeltaRequest req = new CentralizedDbDeltaRequest(_id, DateTime.Now, fullDeltaRequest);

                _worker.SendMessageToStream(req);
            } 

            public void SendReferenceImageResponse((bool, string, byte[]) response)
            {
                // The tuple's items go into the response in order: the flag, the string and the
                // image bytes, the same triple ReferenceImageResponseHandler takes.
                ReferenceImageResponse req = new ReferenceImageResponse(_id, DateTime.Now, response.Item1, response.Item2, response.Item3);

                _worker.SendMessageToStream(req);
            }

            public void SendServerDbDeltasMessage(CentralizedDbData serverData)
            {
                ServerDbDeltaMessage req = new ServerDbDeltaMessage(_id, DateTime.Now, serverData);

                _worker.SendMessageToStream(req);
            }

            public void SendCameraCapabilitiesRequest(int channel = Constants.SYSTEM_ID_UNDEFINED, int cameraId = -1)
            {
                CameraCapabilitiesRequest req = new CameraCapabilitiesRequest(_id, DateTime.Now, channel, cameraId);
                _worker.SendMessageToStream(req);
            }

            /// <summary>
            /// Does nothing when already disconnected. Otherwise it disposes, which leaves
            /// IsDisconnected true, so a second call returns at once.
            /// </summary>
            public void Disconnect()
            {
                if (IsDisconnected) 
                    return;

                _logger.Info("Client disconnecting...");
                Dispose();
            }

            /// <summary>
            /// Unlike Disconnect, runs every time it is called; the null checks let it run on a
            /// client that never connected.
            /// </summary>
            public void Dispose()
            {
                _worker?.Dispose();
                _client?.Close();
                IsDisconnected = true;
                _logger.Info("Client data disposed!");
            }

            private void StartListenToServer()
            {
                // Connect calls this right after ConnectAsync succeeds, where Connected is true.
                if (_client == null || !_client.Connected)
                    throw new Exception("Can't listen to not connected server! Before start listening use Connect(), instead!");

                NetworkStream serverStream = _client.GetStream();
                _worker = new NetworkStreamWorker(serverStream);
                // The three handlers are attached before reception starts, so no message or stream
                // failure can arrive without a handler.
                _worker.MessageReceived += ServerMessageProcessing;
                _worker.StreamNotAvailable += OnStreamNotAvailable;
                _worker.ErrorOccured += OnError;

                _worker.StartReceivingMessageFromStream();

                _logger.Info("Client started. Start listen to server messages.");
            }

            private void SubscribeToNotifications()
            {
                // The subscribe request carries the current _id, which is DEFAULT_ID on a first
                // connection.
                _logger.Info($"Send Subscribe message with ID {_id} to server {ServerEndPoint.Address}");

                var subscribeMsg = new SubscribeRequest(_id, DateTime.Now);
                _worker.SendMessageToStream(subscribeMsg);
            }

            private void SendEchoRequest()
            {
                var msg = new EchoRequest(_id, DateTime.Now);
                _worker.SendMessageToStream(msg);
            }

            private void OnStreamNotAvailable(object sender, Exception e)
            {
                // If Dispose already ran, IsDisconnected is true, so ServerDisconnected is raised
                // at most once per connection.
                if (!IsDisconnected)
                {
                    OnServerDisconnected();
                    Disconnect();
                }
            }

            private void OnError(object sender, EventArgs e)
            {
                // Raised asynchronously with null event args; the worker's own arguments are not
                // passed on.
                if (DataReceiveError != null)
                    DataReceiveError.BeginInvoke(this, null, null, null);
            }

            #region Message handling

            void RegisterMessageHandlers()
            {
                // Uses the runtime type, so ProcessMessage overloads of a derived class are found
                // too. Keys are the first parameter's type, and ToDictionary throws if two found
                // methods share one.
                var methods = GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).Where(x => x.Name.Equals("ProcessMessage"));

                _messageHandlers = methods.ToDictionary(x => x.GetParameters()[0].ParameterType, x => x);
            }

            protected virtual void ProcessMessage(SetIdMessage msg)
            {
                // The server assigns the client id here; later requests carry it, and the first
                // echo is scheduled.
                _id = msg.ClientId;
                Task.Run(SendEcho);

            }

            protected virtual void ProcessMessage(SystemConfigurationMessage msg)
            {
                // This event runs synchronously on the receiving thread while _syncObj is held;
                // the configuration event after it is raised asynchronously.
                ServerConfiguredForWagonReceived?.Invoke(this, msg.IsConfiguredForWagon);

                SystemConfigurationReceived?.BeginInvoke(this, msg.GetConfigurations, null, null);

            }

            protected virtual void ProcessMessage(VideoSnapshotsResponse msg)
            {
                FrameReceived?.BeginInvoke(this, msg.GetFrameEntry, msg.Snapshots, null, null);
            }

            protected virtual void ProcessMessage(FullHistoryTableResponse msg)
            {
                if (GetFullHistoryTableResponseReceived != null)
                    GetFullHistoryTableResponseReceived.BeginInvoke(this, msg.GetTables, null, null);
            }

            protected virtual void ProcessMessage(SearchInHistoryTableResponse msg)
            {
                if (SearchInHistoryTableReceived != null)
                    SearchInHistoryTableReceived.BeginInvoke(this, msg.GetSearchedEntries, null, null);
            }

            protected virtual void ProcessMessage(NotifyRecordsChangedMessage msg)
            {
                RecordsChangedNotificationReceived?.BeginInvoke(this, msg.SystemId, msg.NotifyType, msg.Entries, null, null);
            }

            protected virtual void ProcessMessage(NotifyHardwareStateChangedMessage msg)
            {
                HardwareStateChangedNotificationReceived?.BeginInvoke(this, msg.Device, msg.DeviceState, null, null);
            }

            protected virtual void ProcessMessage(InspectionEventResponse msg)
            {
                if (InspectionEventResponseReceived != null)
                        InspectionEventResponseReceived.BeginInvoke(this, msg, null, null);
            }

            protected virtual void ProcessMessage(VehicleEditResponse msg)
            {
                VehicleEditResponseReceived?.BeginInvoke(this, msg.SystemId, msg.Message, msg.Status, msg.VehicleInfoSet, null, null);
            }

            protected virtual void ProcessMessage(VehicleEditPermissionResponse msg)
            {
                VehicleEditPermissionResponseReceived?.BeginInvoke(this, msg.GetSelectedEntry, msg.Status, null, null);
            }

            protected virtual void ProcessMessage(EchoResponse msg)
            {
                // Each echo reply schedules the next echo five seconds later.
                Task.Run(SendEcho);
            }

            protected virtual void ProcessMessage(HardwareStateResponse msg)
            {
                HardwareStateReceived?.BeginInvoke(this, msg.States, null, null);
            }

            protected virtual void ProcessMessage(CentralizedDbDeltaResponse msg)
            {
                CentralDbDeltaResponseReceived?.BeginInvoke(this, msg.CentralizedDbData, null, null);
            }

            protected virtual void ProcessMessage(ReferenceImageRequest msg)
            {
                ReferenceImageRequestReceived?.BeginInvoke(this, msg.Number, null, null);
            }

            protected virtual void ProcessMessage(SetReferenceImageMessage msg)
            {
                SetReferenceImageMessageReceived?.BeginInvoke(this, msg.Number, msg.Image, null, null);
            }

            protected virtual void ProcessMessage(CameraCapabilitiesResponse msg)
            {
                CameraCapabilitiesResponseReceived?.BeginInvoke(this, msg.Capabilities, null, null);
            }

            private void ServerMessageProcessing(object sender, AbstractMessage message)
            {
                var type = message.GetType();

                // Lookup uses the exact runtime type, so a message whose type derives from a
                // handled type is logged as unsupported.
                if (_messageHandlers.ContainsKey(type))
                {
                    // Only the dispatch is serialized. Handlers that use BeginInvoke return at
                    // once, so their subscribers run outside the lock.
                    lock (_syncObj)
                    {
                        try
                        {
                            var mi = _messageHandlers[type];
                            // Invoke wraps a handler's exception in TargetInvocationException,
                            // which is why the inner exception is logged; the error is logged and
                            // not rethrown.
                            mi.Invoke(this, new object[] {message});
                        }
                        catch (Exception e)
                        {
                            _logger.Error($"{e.InnerException}", e);
                        }

                        
                    }
                   
                }
                else
                {
                    _logger.Error("Received not supported type of message from server! Type: " + type.Name);
                }       
            }

            #endregion
        }
}
