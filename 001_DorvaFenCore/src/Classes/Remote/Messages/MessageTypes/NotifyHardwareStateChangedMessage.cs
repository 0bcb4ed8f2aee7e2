/*
 * Reports a change in one device's connection state, sending the notify kind, the device
 * descriptor and its new state in slots 3 to 5.
 */
using System;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Remote.Messages;
using DorvaFen.Core.Classes.Serialization;
using DorvaFen.Core.Classes.Settings;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class NotifyHardwareStateChangedMessage : AbstractMessage
    {
        [SerializableValue(3)]
        public NotifyType NotifyType { get; set; }

        [SerializableValue(4)]
        public HardwareDescriptor Device { get; set; }

        [SerializableValue(5)]
        public DeviceConnectionState DeviceState { get; set; }

        public NotifyHardwareStateChangedMessage(string id, DateTime dateTime, HardwareDescriptor device, DeviceConnectionState state) 
            : base(MessageType.HardwareStateChangedNotification, id, dateTime)
        {
            // Both constructors fix NotifyType to DeviceStateChanged, so only the setter can give
            // it another value.
            NotifyType = NotifyType.DeviceStateChanged;
            Device = device;
            DeviceState = state;
        }

        public NotifyHardwareStateChangedMessage() : base(MessageType.HardwareStateChangedNotification, "0", DateTime.Now)
        {
            NotifyType = NotifyType.DeviceStateChanged;
            // The default device is a descriptor with an undefined channel, so Device is never
            // null on a default-built message.
            Device = new HardwareDescriptor() { Channel = Constants.SYSTEM_ID_UNDEFINED };
            DeviceState = DeviceConnectionState.UNDEFINED;
        }

    }
}
