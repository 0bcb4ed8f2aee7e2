/*
 * Asks whether a history entry may be edited. The entry is named by its system, time, number and
 * direction, copied from a HistoryTableEntries. GetRequestedEntry rebuilds a single-entry wrapper
 * from those four fields on the receiving side.
 */
using DorvaFen.Core.Classes.Serialization;
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class VehicleEditPermissionRequest : AbstractMessage
    {
        [SerializableValue(3)]
        public int SystemId { get; set; }

        [SerializableValue(4)]
        public DateTime EntryDateTime { get; set; }

        [SerializableValue(5)]
        public string EntryNumber { get; set; }

        [SerializableValue(6)]
        public Inspection.VehicleDirection EntryDirection { get; set; }

        /// <summary>
        /// entry is dereferenced at once, so it must not be null.
        /// </summary>
        public VehicleEditPermissionRequest(string id, DateTime dateTime, HistoryTableEntries entry) : base(MessageType.VehicleEditPermissionRequest, id, dateTime)
        {
            SystemId = entry.Channel;
            EntryDateTime = entry.EntryDate;
            EntryNumber = entry.EntryNumber;
            EntryDirection = entry.EntryDirection;
        }

        public VehicleEditPermissionRequest() : base(MessageType.VehicleEditPermissionRequest, "0", DateTime.Now)
        {
            SystemId = Constants.SYSTEM_ID_UNDEFINED;
            // EntryNumber stays null and EntryDirection keeps its default until deserialization
            // fills them.
            EntryDateTime = DateTime.MinValue;
        }

        public HistoryTableEntries GetRequestedEntry => HistoryTableEntries.CreateForSingleEntry(SystemId, EntryDateTime, EntryNumber, EntryDirection);
    }
}
