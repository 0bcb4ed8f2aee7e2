/*
 * Answers an edit-permission request, echoing the entry's system, time, number and direction along
 * with a status. GetSelectedEntry rebuilds the entry from the echoed fields, so the receiver can
 * tell which entry the status belongs to.
 */
using DorvaFen.Core.Classes.Serialization;
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class VehicleEditPermissionResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public int SystemId { get; set; }

        [SerializableValue(4)]
        public DateTime EntryDateTime { get; set; }

        [SerializableValue(5)]
        public string EntryNumber { get; set; }

        [SerializableValue(6)]
        public Inspection.VehicleDirection EntryDirection { get; set; }

        [SerializableValue(7)]
        public VehicleEditPermissionStatus Status { get; set; }

        /// <summary>
        /// entry must not be null; only its four identifying fields are kept.
        /// </summary>
        public VehicleEditPermissionResponse(string id, DateTime dateTime, HistoryTableEntries entry, VehicleEditPermissionStatus status) : base(MessageType.VehicleEditPermissionResponse, id, dateTime)
        {
            SystemId = entry.Channel;
            EntryDateTime = entry.EntryDate;
            EntryNumber = entry.EntryNumber;
            EntryDirection = entry.EntryDirection;
            Status = status;
        }

        public VehicleEditPermissionResponse() : base(MessageType.VehicleEditPermissionResponse, "0", DateTime.Now)
        {
            // EntryNumber stays null and Status is None until deserialization fills them.
            SystemId = Constants.SYSTEM_ID_UNDEFINED;
            EntryDateTime = DateTime.MinValue;
            Status = VehicleEditPermissionStatus.None;
        }

        /// <summary>
        /// Builds a new single-entry wrapper on every read.
        /// </summary>
        public HistoryTableEntries GetSelectedEntry => HistoryTableEntries.CreateForSingleEntry(SystemId, EntryDateTime, EntryNumber, EntryDirection);
    }
}
