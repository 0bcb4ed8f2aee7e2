/*
 * Wraps one configured hardware device for an inspection channel. Init creates the hardware object
 * by reflection from its configuration entry, connects with retries, and starts a background loop
 * that polls the connection, reconnects and reboots the device when failures pile up.
 * OnHardwareEvent splits each hardware event into sensor, camera, recognition, detection and error
 * parts and re-raises them as this class's events; an error rebuilds the connection off the event
 * thread. A single ManualResetEvent is the shared stop signal for the connect waits and the watch
 * loop. Most public methods dereference the hardware object without a null check, so Init must
 * have created it first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Interfaces.Hardware;
using DorvaFen.Core.Interfaces.Services;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Events.Services;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Utilities;
using DorvaFen.Core.Services.ExecutionParameters;

namespace DorvaFen.Core.Classes.Inspection
{
    public class InspectionDevice : BasicDevice
    {
        #region fields
        private static ILogger _logger = new NLogLogger(typeof(InspectionDevice).ToString());
        /// <summary>
        /// Set by UpdateHardwareParameters from the sensor's configuration; it stays Undefined for
        /// hardware that is not a sensor.
        /// </summary>
        public VehicleDirection Direction;
        private DeviceConnectionState _connectionState;
        private IHardware _device;
        private IRenderTarget _renderTarget;
        /// <summary>
        /// Serves both as an interruptible sleep and as the stop flag: while it is set, every wait
        /// on it returns at once, so connect attempts are skipped and the watch loop exits.
        /// </summary>
        private ManualResetEvent _deviceControlTaskSleep;
        private Task _deviceControlTask;
        /// <summary>
        /// Cleared by every hardware event and set again at the end of each watch loop pass, so a
        /// recent event makes the next pass skip its IsConnected poll.
        /// </summary>
        private bool _checkIsRequired;
        /// <summary>
        /// Holds 0 or 1 and is swapped with Interlocked.Exchange, so only the first error starts a
        /// recovery; it returns to 0 after the watch loop is restarted.
        /// </summary>
        private int _recovering;
        /// <summary>
        /// Times at which the watch loop saw the device go from connected to disconnected, trimmed
        /// to the last 60 minutes; three or more queue a reboot.
        /// </summary>
        private List<DateTime> _connectionFailureList;
        private const int MAX_CONNECT_ATTEMPTS = 5;
        #endregion // fields

        #region properties

        /// <summary>
        /// Falls back to an empty list when no hardware exists yet or the hardware reports none, so
        /// loops over services run zero times instead of throwing.
        /// </summary>
        public IEnumerable<string> Services => _device?.Services ?? new List<string>();

        public HardwareDescriptor Descriptor { get; private set; }

        /// <summary>
        /// The setter notifies listeners and services on every assignment, even if the value is
        /// unchanged; the watch loop compares before assigning, but Close and RebootDevice assign
        /// unconditionally.
        /// </summary>
        public DeviceConnectionState ConnectionState
        {
            get { return _connectionState; }
            private set
            {
                _connectionState = value;
                InvokeDeviceConnectionStateChanged();
            }
        }
        #endregion // properties

        #region internals
        /// <summary>
        /// Each descriptor-based constructor adds its instance under a lock on this list; the
        /// static lookups below search it by system id, guid and location.
        /// </summary>
        internal static List<InspectionDevice> Devices { get; } = new List<InspectionDevice>();
        /// <summary>
        /// Never returns null: with no match, the caller gets a MissingDevice carrying the
        /// requested ids.
        /// </summary>
        public static BasicDevice GetBasicDevice(int systemId, string guid, int location)
        {
            BasicDevice device = Devices.Find(x => x.SystemId == systemId && x.Guid.Equals(guid) && x.Location == location);
            if (device == null)
            {
                device = new MissingDevice
                {
                    Guid = guid,
                    Location = location,
                    SystemId = systemId
                };
            }
            return device;
        }
        public static IDictionary<BasicDevice, IEnumerable<string>> GetSupportedServices(int systemId)
        {
            return Devices.Where(x => x.SystemId == systemId).ToDictionary(x => (BasicDevice)x, x => x.Services);
        }
        #endregion // internals

        #region events
        public event EventHandler<InspectionStateEventArgs> InspectionStateRequest;
        public event EventHandler<InspectionMilestoneEventArgs> InspectionMilestoneRequest;
        public event EventHandler<FrameDescription> NewBottomImagePart;
        public event EventHandler<RecognitionEventArgs> IntermediateRecognitionResults;
        public event EventHandler<DetectionEventArgs> IntermediateDetectionResults;
        public event EventHandler<DeviceConnectionState> DeviceConnectionStateChanged;
        #endregion // events

        #region construction
        public InspectionDevice() { }
        /// <summary>
        /// Maps the descriptor's Channel to SystemId and its Id to Location, the keys
        /// GetBasicDevice matches on.
        /// </summary>
        public InspectionDevice(HardwareDescriptor desc)
        {
            Descriptor = desc;
            SystemId = Descriptor.Channel;
            Guid = Descriptor.Guid;
            Location = Descriptor.Id;
            lock (Devices)
            {
                Devices.Add(this);
            }
        }
        #endregion // construction

        #region public methods

        /// <summary>
        /// Returns true only if the first connection succeeded. The watch loop starts whatever the
        /// result, so a device that failed here keeps being retried. Any exception, including one
        /// from the configuration lookup, is logged and turns into false.
        /// </summary>
        public async Task<bool> Init()
        {
            bool res = false;
            try
            {
                HardwareInfo info = ConfigurationManager.AllDevicesInfo[Descriptor.Guid];
                if (info != null && typeof(IHardware).IsAssignableFrom(info.DeviceClass))
                {
                    // A public parameterless constructor is preferred; otherwise a public method
                    // named GetInstance is used. The cast gives both operands of ?? the common
                    // type MethodBase.
                    var ctorOrMethod = 
                            info.DeviceClass.GetConstructor(new Type[0]) 
                            ?? (MethodBase)info.DeviceClass.GetMethod("GetInstance");
                    if (ctorOrMethod != null)
                    {
                        if (ctorOrMethod.IsConstructor)
                        {
                            _device = (ctorOrMethod as ConstructorInfo)?.Invoke(null) as IHardware;

                        }
                        else
                        {
                            // The target passed to Invoke is null and so is the argument list, so
                            // this path only works for a static, parameterless GetInstance.
                            _device = ctorOrMethod.Invoke(null, null) as IHardware;
                        }
                    }
                    else
                    {
                        _logger.Error($"Failed to create instance of {info.DeviceClass}. Unable to find default constructor or parameterless instance getter");
                    }

                    if (_device != null)
                    {
                        // The stop event must exist and be unset before ConnectToDevice, which
                        // waits on it before every attempt.
                        _deviceControlTaskSleep = new ManualResetEvent(false);
                        _device.HardwareEvent += OnHardwareEvent;
                        DeviceConnectionState state = await ConnectToDevice();
                        res = state == DeviceConnectionState.CONNECTED;
                        _deviceControlTask = Task.Run(ControlDeviceConnection);
                        // Set after the loop starts so its first pass polls the device.
                        _checkIsRequired = true;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error($"Failed to init {Descriptor.ToShortString()}", e);
            }
            return res;
        }

        /// <summary>
        /// Asks the hardware directly rather than returning the cached ConnectionState; the result
        /// is UNDEFINED while no hardware object exists.
        /// </summary>
        public DeviceConnectionState GetConnectionState()
        {
            var result = DeviceConnectionState.UNDEFINED;
            if (_device != null)
            {
                result = _device.IsConnected(Descriptor.Parameters) ? DeviceConnectionState.CONNECTED : DeviceConnectionState.DISCONNECTED;
            }
            return result;
        }

        public void FillCameraCapabilities(CameraCapabilities cameraCapabilities)
        {
            ICamera camera = _device as ICamera;
            if (camera != null)
            {
                cameraCapabilities.SupportsRTSP = camera.SupportsRTSP;
                cameraCapabilities.RTSPUrl = camera.RTSPUrl;
            }
        }

        public bool IsCompatibleWith(Type typeOfDevice)
        {
            return typeOfDevice.IsAssignableFrom(_device.GetType());
        }

        public bool IsIImageConstructor()
        {
            return _device is IImageConstructor;
        }

        /// <summary>
        /// The target is kept so later Prepare calls pass the same one; this call prepares the
        /// hardware without a file prefix and re-reads Direction.
        /// </summary>
        public void SetRenderTarget(IRenderTarget target)
        {
            _renderTarget = target;
            BasicServiceParameters parameters = new BasicServiceParameters
            {
                Descriptor = Descriptor,
                RenderTarget = target
            };
            UpdateHardwareParameters(parameters);
        }

        /// <summary>
        /// Sends a LaunchParameter to each of the hardware's services whose registered type derives
        /// from typeOfService. A failing service makes the result false, but the remaining services
        /// are still processed and nothing is logged.
        /// </summary>
        public bool SetServicesLaunchedState(Type typeOfService, bool isLaunched = true)
        {
            bool result = true;
            foreach (string service in _device.Services)
            {
                try
                {
                    var info = ConfigurationManager.ServiceInfo[service];
                    if (typeOfService.IsAssignableFrom(info.ServiceType))
                    {
                        ExecuteService(service,
                            new LaunchParameter
                            {
                                IsLaunched = isLaunched
                            });
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Works like SetServicesLaunchedState with a PauseParameter, but logs each failing
        /// service.
        /// </summary>
        public bool SetServicesPausedState(Type typeOfService, bool isPaused = true)
        {
            bool result = true;
            foreach (string service in _device.Services)
            {
                ServiceInfo info = null;
                try
                {
                    info = ConfigurationManager.ServiceInfo[service];
                    if (typeOfService.IsAssignableFrom(info.ServiceType))
                    {
                        ExecuteService(service,
                            new PauseParameter
                            {
                                IsPaused = isPaused
                            });
                    }
                }
                catch (Exception e)
                {
                    _logger.Error($"Service {info?.ServiceDescription} exception", e);
                    result = false;
                }
            }
            return result;
        }

        public async Task<bool> UpdateParameters()
        {
            return await _device.SetParameters(Descriptor.Parameters);
        }

        /// <summary>
        /// The prefix is appended to path without a separator, so path must already end with one.
        /// It is path plus "service_mode" in service mode, otherwise path plus the start time as 14
        /// digits (year, month, day, hour, minute, second).
        /// </summary>
        public void Prepare(bool isServiceMode, string path, DateTime startTime)
        {
            BasicServiceParameters parameters = new BasicServiceParameters
            {
                FilePrefix = isServiceMode ? path + "service_mode" : $"{path}{startTime:yyyyMMddHHmmss}",
                Descriptor = Descriptor,
                RenderTarget = _renderTarget
            };
            UpdateHardwareParameters(parameters);
        }

        public void SetInspectionMilestone(DateTime dt, bool ignore)
        {
            _device.SetMilestone(dt, ignore);
        }

        public bool GetInspectionResults(InspectionFinishedEventArgs args)
        {
            return _device.GetResults(args);
        }

        public void ClearInspectionData()
        {
            _device.Clear();
        }

        /// <summary>
        /// Unlike the launch and pause setters, this sends to every service without a type filter;
        /// a failing service is logged and the rest still run.
        /// </summary>
        public void SetServiceMode(bool isInServiceMode)
        {
            foreach (var service in _device.Services)
            {
                ServiceInfo info = null;
                try
                {
                    info = ConfigurationManager.ServiceInfo[service];
                    ExecuteService(service, new ServiceModeParameter
                    {
                        IsInServiceMode = isInServiceMode
                    });
                }
                catch (Exception e)
                {
                    _logger.Error($"Service {info?.ServiceDescription} exception", e);
                }
            }
        }

        /// <summary>
        /// Order matters: setting the stop event ends pending connect waits and the watch loop,
        /// waiting on the task keeps that loop off the hardware before it is closed, and only then
        /// is DISCONNECTED published to listeners and services. The event stays set afterwards, so
        /// later connect attempts are skipped until something resets it.
        /// </summary>
        public void Close()
        {
            _logger.Trace($"SystemId: {SystemId}, Type: {Descriptor.Type}, DeviceId: {Descriptor.Id}");
            _deviceControlTaskSleep?.Set();
            _deviceControlTask?.Wait();
            _device?.Close();
            ConnectionState = DeviceConnectionState.DISCONNECTED;
        }

        internal IHardware GetHardwareDevice()
        {
            return _device;
        }
        #endregion // public methods

        #region private methods

        /// <summary>
        /// Direction is reset first, so hardware that is not a sensor always leaves it Undefined. A
        /// multi-channel sensor gives the direction of the channel linked to this object, and a
        /// plain sensor gives its own.
        /// </summary>
        private void UpdateHardwareParameters(BasicServiceParameters parameters)
        {
            Direction = VehicleDirection.Undefined;
            if (_device is ISensor sensor)
            {
                if (sensor is IMultiChannelSensor multiChannelSensor)
                {
                    var channelIndex = multiChannelSensor.GetChannelForLinkedObject(this);
                    Direction = multiChannelSensor.GetDirectionForChannel(channelIndex);
                }
                else
                {
                    Direction = sensor.Direction;
                }
            }
            _device.Prepare(parameters);
        }

        /// <summary>
        /// Hardware that is not a sensor, or an event flagged as a sensor error, produces nothing.
        /// </summary>
        private void ProcessSensorEvent(SensorStateChangedEventArgs e)
        {
            _logger.Trace($"SystemId: {SystemId}; DeviceId: {Descriptor.Id}; Error: {e.SensorErrorDetected}; StateChanged: {e.ContainsStateChange}; ContainsMotionPauseData: {e.ContainsMotionPause}(MotionPaused: {e.MotionPaused}); Milestone: {e.ContainsMilestone}");
            if (!(_device is ISensor))
                return;
            
            if (!e.SensorErrorDetected)
            {
                if (e.ContainsStateChange)
                {
                    bool bRaiseStateChanged = true;
                    // On multi-channel hardware, state changes for channels linked to other
                    // objects are ignored; pause and milestone requests below are forwarded
                    // without this channel check.
                    if (_device.IsMultiChannel && ( e.Channel != ((IMultiChannelDevice)_device).GetChannelForLinkedObject(this)))
                        bRaiseStateChanged = false;
                    if (bRaiseStateChanged)
                        RaiseStateChanged();
                }

                if (e.ContainsMotionPause)
                {
                    InspectionStateRequest?.Invoke(this, new InspectionStateEventArgs { Paused = e.MotionPaused });
                }

                if (e.ContainsMilestone)
                {
                    InspectionMilestoneRequest?.Invoke(this, new InspectionMilestoneEventArgs
                    {
                        MilestoneDT = e.BorderDT,
                        IgnoreMilestone = e.IgnoreBorder
                    });
                }

            }
        }

        /// <summary>
        /// Only non-null frames marked as bottom-image parts are forwarded; other camera frames are
        /// dropped.
        /// </summary>
        private void ProcessCameraEvent(NewCameraFrameEventArgs e)
        {
            if (e.Frame != null && e.IsBottomImage)
            {
                NewBottomImagePart?.Invoke(this, e.Frame);
            }
        }

        private void ProcessRecognitionEvent(RecognitionEventArgs e)
        {
            IntermediateRecognitionResults?.Invoke(this, e);
        }

        private void ProcessDetectionEvent(DetectionEventArgs e)
        {
            IntermediateDetectionResults?.Invoke(this, e);
        }

        private void ProcessErrorEvent(ErrorEventArgs e)
        {
            _logger.Error($"{Descriptor.ToLongString()} error: {e.Description} ({e.ErrorCode})");
            // Recovery runs off the event thread: Close stops the watch loop and waits for it, the
            // event is cleared so the connect loop will wait again, and the watch loop is
            // restarted whatever the reconnect result. A device closed on purpose keeps the event
            // set and stays closed, and errors during a recovery start no other.
            if (_deviceControlTaskSleep.WaitOne(0) || Interlocked.Exchange(ref _recovering, 1) == 1)
                return;
            Task.Run(() =>
            {
                Close();
                _deviceControlTaskSleep?.Reset();
                ConnectToDevice().ContinueWith(t =>
                {
                    _deviceControlTask = Task.Run(ControlDeviceConnection);
                    _checkIsRequired = true;
                    _recovering = 0;
                });
            });
        }

        /// <summary>
        /// Makes up to MAX_CONNECT_ATTEMPTS attempts. Each attempt closes the device, waits one
        /// second on the stop event and then opens it and applies parameters. If the stop event is
        /// set, each wait returns at once and the attempt is skipped, so the method quickly returns
        /// DISCONNECTED.
        /// </summary>
        private async Task<DeviceConnectionState> ConnectToDevice()
        {
            int attempt = 0;
            bool res = false;

            // The post-increment lets the body run with attempt 1 through 5, and the loop ends
            // early on the first successful attempt.
            while (!res && (attempt++ < MAX_CONNECT_ATTEMPTS))
            {
                // The device is closed unless it is multi-channel hardware with no channel linked
                // to this object (index below zero).
                if(!_device.IsMultiChannel || (_device.IsMultiChannel && ((IMultiChannelDevice)_device).GetChannelForLinkedObject(this) >= 0))
                    _device.Close();

                if (!_deviceControlTaskSleep.WaitOne(1000))
                {
                    bool openSuccess = _device.Open();
                    bool paramsSuccess = false;
                    if (openSuccess)
                    {
                        // The channel lock is held across SetParameters and linking, so the
                        // channel is linked to this object only after its parameters were
                        // accepted.
                        if (_device.IsMultiChannel)
                            ((IMultiChannelDevice)_device).AcquireChannelLock();
                        paramsSuccess = await _device.SetParameters(Descriptor.Parameters);
                        if (paramsSuccess && _device.IsMultiChannel)
                            ((IMultiChannelDevice)_device).LinkChannelWithObject(this);
                        if (_device.IsMultiChannel)
                            ((IMultiChannelDevice)_device).ReleaseChannelLock();
                    }
                    res = openSuccess && paramsSuccess;

                    // A device that opened and accepted parameters but does not yet report
                    // connected gets one more check after a second before the attempt counts as
                    // failed.
                    if (res && !_device.IsConnected(Descriptor.Parameters))
                    {
                        await Task.Delay(1000);
                        res = _device.IsConnected(Descriptor.Parameters);
                    }
                    _logger.Trace($"SystemId: {SystemId}, Type: {Descriptor.Type}, DeviceId: {Descriptor.Id} attempt {attempt} results: Open: {openSuccess}, SetParameters: {paramsSuccess}, Success: {res}");
                }
            }
            return res ? DeviceConnectionState.CONNECTED : DeviceConnectionState.DISCONNECTED;
        }

        /// <summary>
        /// Raises the event first and then pushes the new state to every hardware service; a
        /// failing service is logged and the rest are still notified.
        /// </summary>
        private void InvokeDeviceConnectionStateChanged()
        {
            DeviceConnectionStateChanged?.Invoke(this, _connectionState);
            foreach (string service in Services)
            {
                ServiceInfo info = null;
                try
                {
                    info = ConfigurationManager.ServiceInfo[service];
                    ExecuteService(service,
                        new HardwareStateParameter
                        {
                            DeviceState = _connectionState
                        });
                }
                catch (Exception e)
                {
                    _logger.Error($"Service {info?.ServiceDescription} exception", e);
                }
            }
        }

        /// <summary>
        /// The loop runs until the stop event is set. Its wait changes with the outcome: 5000 ms
        /// while connected, 100 ms after a successful reconnect so the next pass quickly
        /// republishes CONNECTED, and 30000 ms after a failed reconnect, which also queues a
        /// reboot.
        /// </summary>
        private async Task ControlDeviceConnection()
        {
            _connectionFailureList = new List<DateTime>();
            int timeout = 5000;
            bool queuedForReboot = false;
            int rebootAttempt = 0;
            while (!_deviceControlTaskSleep.WaitOne(timeout))
            {
                if (_checkIsRequired)
                {
                    DeviceConnectionState isConnected = _device.IsConnected(Descriptor.Parameters)
                        ? DeviceConnectionState.CONNECTED
                        : DeviceConnectionState.DISCONNECTED;
                    switch (isConnected)
                    {
                        case DeviceConnectionState.DISCONNECTED:
                            // A failure is recorded only on the transition, so repeated failed
                            // polls while already DISCONNECTED count once.
                            if (ConnectionState != isConnected)
                            {
                                ConnectionState = isConnected;
                                DateTime now = DateTime.Now;
                                _connectionFailureList.Add(now);
                                _connectionFailureList.RemoveAll(x => (now - x).TotalMinutes > 60);
                            }
                            // ConnectionState is not updated from this result; the next pass polls
                            // again and publishes any change.
                            isConnected = await ConnectToDevice();
                            timeout = isConnected == DeviceConnectionState.CONNECTED ? 100 : 30000;
                            if (timeout == 30000)
                                queuedForReboot = true;
                            break;
                        case DeviceConnectionState.CONNECTED:
                            rebootAttempt = 0;
                            timeout = 5000;
                            if (isConnected != ConnectionState)
                            {
                                ConnectionState = isConnected;
                            }
                            // Three transitions to DISCONNECTED within 60 minutes queue a reboot
                            // even though the device is connected now.
                            if (_connectionFailureList.Count >= 3)
                                queuedForReboot = true;
                            break;
                    }
                }
                // Re-arming here limits an event-triggered skip to a single pass.
                _checkIsRequired = true;

                if (queuedForReboot)
                {
                    bool bRebootResult = false;
                    // At most three reboots run in a row. Once rebootAttempt reaches 3, the reboot
                    // stays queued but does not run until a connected poll or a successful reboot
                    // resets the counter.
                    if (rebootAttempt < 3)
                    {
                        rebootAttempt++;
                        bRebootResult = await RebootDevice();
                        queuedForReboot = false;
                    }
                    if(bRebootResult && (ConnectionState == DeviceConnectionState.CONNECTED))
                    {
                        timeout = 100;
                        rebootAttempt = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Only IRebootableDevice hardware is touched; other hardware returns false with no state
        /// change. It tries each supported RebootMethod in the order Enum.GetValues yields and
        /// stops at the first success. It then clears the failure history either way and reconnects
        /// after a success, or only re-polls after a failure.
        /// </summary>
        private async Task<bool> RebootDevice()
        {
            bool rebootSuccess = false;
            IRebootableDevice rebootDevice = _device as IRebootableDevice;
            if (rebootDevice != null)
            {
                ConnectionState = DeviceConnectionState.DISCONNECTED;
                foreach (var rm in Enum.GetValues(typeof(RebootMethod)))
                {
                    if (rebootDevice.IsRebootMethodSupported((RebootMethod)rm))
                    {
                        _logger.Trace($"Rebooting device (SystemId: {SystemId}, Type: {Descriptor.Type}, DeviceId: {Descriptor.Id}) using {Enum.GetName(typeof(RebootMethod), rm)}");
                        rebootSuccess |= rebootDevice.Reboot((RebootMethod)rm);
                        _logger.Trace($"Rebooting device (SystemId: {SystemId}, Type: {Descriptor.Type}, DeviceId: {Descriptor.Id}) using {Enum.GetName(typeof(RebootMethod), rm)} result: {rebootSuccess}");
                    }
                    if (rebootSuccess)
                        break;
                }
                _connectionFailureList.Clear();
                ConnectionState = rebootSuccess ? await ConnectToDevice() : (_device.IsConnected(Descriptor.Parameters) ? DeviceConnectionState.CONNECTED : DeviceConnectionState.DISCONNECTED);
            }
            return rebootSuccess;
        }
        #endregion // private methods

        #region BasicDevice overrides
        /// <summary>
        /// Reading State always throws, so scenario code must go through StateMatchedWith instead.
        /// </summary>
        public override IScenarioObjectState State
        {
            get { throw new NotSupportedException(); }
        }
        /// <summary>
        /// Falls back to an empty string when there is no hardware or it returns null.
        /// </summary>
        public override string GetDeviceInfo()
        {
            return _device?.GetAdditionalInfo() ?? "";
        }
        /// <summary>
        /// Only sensors can match. The scenario state is turned into a SensorState, and on
        /// multi-channel hardware the channel linked to this object is filled in before the sensor
        /// compares.
        /// </summary>
        public override bool StateMatchedWith(IScenarioObjectState state)
        {
            bool result = false;
            if (_device is ISensor)
            {
                var sensorState = new SensorState(state);
                if (_device.IsMultiChannel)
                    sensorState.Channel = ((IMultiChannelDevice)_device).GetChannelForLinkedObject(this);
                result = ((ISensor)_device).StateMatchedWith(sensorState);
            }
            _logger.Trace($"Result = {result}");
            return result;
        }

        public override void ExecuteService(string serviceGuid, IExecutionParameter parameter)
        {
            _device.ExecuteService(serviceGuid, parameter);
        }

        public override string ToUiString()
        {
            return base.ToUiString();
        }
        #endregion // BasicDevice overrides

        #region private handlers
        /// <summary>
        /// One HardwareEventArgs can carry several parts, and each non-null part is handled. The
        /// error part is handled last, so the other parts are dispatched before any recovery
        /// starts. Clearing _checkIsRequired first tells the watch loop that the device just spoke.
        /// </summary>
        private void OnHardwareEvent(object sender, HardwareEventArgs e)
        {
            _checkIsRequired = false;
            if (e.SensorEvent != null)
            {
                ProcessSensorEvent(e.SensorEvent);
            }
            if (e.CameraEvent != null)
            {
                ProcessCameraEvent(e.CameraEvent);
            }
            if (e.RecognitionEvent != null)
            {
                ProcessRecognitionEvent(e.RecognitionEvent);
            }
            if (e.DetectionEvent != null)
            {
                ProcessDetectionEvent(e.DetectionEvent);
            }
            if (e.ErrorEvent != null)
            {
                ProcessErrorEvent(e.ErrorEvent);
            }
        }
        #endregion // private handlers
    }
}
