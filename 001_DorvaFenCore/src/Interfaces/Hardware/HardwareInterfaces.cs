using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Interfaces.Services;
using DorvaFen.Core.Interfaces.Settings;

namespace DorvaFen.Core.Interfaces.Hardware
{
    /// <summary>
    /// A device driver from a hardware plug-in.
    /// </summary>
    public interface IHardware
    {
        event EventHandler<HardwareEventArgs> HardwareEvent;

        /// <summary>
        /// Identifiers of the services the device runs.
        /// </summary>
        IEnumerable<string> Services { get; }

        bool IsMultiChannel { get; }

        bool Open();

        void Close();

        bool IsConnected(IHardwareParameters parameters);

        Task<bool> SetParameters(IHardwareParameters parameters);

        void Prepare(IServiceParameters parameters);

        void SetMilestone(DateTime dt, bool ignore);

        bool GetResults(InspectionFinishedEventArgs args);

        void Clear();

        string GetAdditionalInfo();

        void ExecuteService(string serviceGuid, IExecutionParameter parameter);
    }

    /// <summary>
    /// A device shared by several channels.
    /// </summary>
    public interface IMultiChannelDevice : IHardware
    {
        int GetChannelForLinkedObject(object linkedObject);

        void AcquireChannelLock();

        void LinkChannelWithObject(object linkedObject);

        void ReleaseChannelLock();
    }

    /// <summary>
    /// A sensor that reports vehicle positions.
    /// </summary>
    public interface ISensor : IHardware
    {
        VehicleDirection Direction { get; }

        bool StateMatchedWith(SensorState state);
    }

    /// <summary>
    /// A sensor shared by several channels, one direction each.
    /// </summary>
    public interface IMultiChannelSensor : ISensor, IMultiChannelDevice
    {
        VehicleDirection GetDirectionForChannel(int channel);
    }

    /// <summary>
    /// A camera.
    /// </summary>
    public interface ICamera : IHardware
    {
        bool SupportsRTSP { get; }

        string RTSPUrl { get; }
    }

    /// <summary>
    /// A camera that builds the underside image.
    /// </summary>
    public interface IImageConstructor
    {
    }

    /// <summary>
    /// Ways to reboot a device.
    /// </summary>
    public enum RebootMethod
    {
        Software
    }

    /// <summary>
    /// A device that can be rebooted.
    /// </summary>
    public interface IRebootableDevice
    {
        bool IsRebootMethodSupported(RebootMethod method);

        bool Reboot(RebootMethod method);
    }
}
