/*
 * Tells clients that history records on one system have changed, and carries the kind of change
 * and the affected vehicle entries keyed by time.
 */
using System;
using System.Collections.Generic;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class NotifyRecordsChangedMessage : AbstractMessage
    {
        [SerializableValue(3)]
        public NotifyType NotifyType { get; set; }

        [SerializableValue(4)]
        public Int32 SystemId { get; set; } = 0;

        [SerializableValue(5)]
        public Dictionary<DateTime, InspectionVehicleInfo> Entries { get; set; }

        public NotifyRecordsChangedMessage(string id, DateTime dateTime, int systemId, NotifyType type, Dictionary<DateTime, InspectionVehicleInfo> newEntries) : base(MessageType.RecordsChangedNotification, id, dateTime)
        {
            NotifyType = type;
            SystemId = systemId;
            // A null dictionary becomes an empty one, so receivers can enumerate Entries without a
            // null check.
            Entries = newEntries ?? new Dictionary<DateTime, InspectionVehicleInfo>();
        }

        public NotifyRecordsChangedMessage() : base(MessageType.RecordsChangedNotification, "0", DateTime.Now)
        {
            NotifyType = NotifyType.None;
            // Both constructors set SystemId, so the initializer's 0 is always replaced.
            SystemId = Constants.SYSTEM_ID_UNDEFINED;
            Entries = new Dictionary<DateTime, InspectionVehicleInfo>();
        }
    }
} 
