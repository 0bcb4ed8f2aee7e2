/*
 * Asks for one inspection event. It flattens a HistoryTableEntries into SystemId and Entries for
 * serialization and rebuilds it through GetEntries. ScrollPart and RequestedFrameIndx travel
 * alongside the entries.
 */
using System;
using System.Collections.Generic;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class InspectionEventRequest : AbstractMessage
    {
        [SerializableValue(3)]
        public int SystemId { get; set; }

        [SerializableValue(4)]
        public List<HistoryTableEntry> Entries { get; set; }

        [SerializableValue(5)]
        public int ScrollPart { get; set; }

        [SerializableValue(6)]
        public int RequestedFrameIndx { get; set; }

        /// <summary>
        /// entries must not be null; its Channel and its list reference are copied into the message
        /// fields.
        /// </summary>
        public InspectionEventRequest(string id, DateTime dateTime, int requestedFrameIndx, int scrollPart, HistoryTableEntries entries)
            : base(MessageType.InspectionEventRequest, id, dateTime)
        {
            SystemId = entries.Channel;
            Entries = entries.Entries;
            RequestedFrameIndx = requestedFrameIndx;
            ScrollPart = scrollPart;
        }

        public InspectionEventRequest() : base(MessageType.InspectionEventRequest, "0", DateTime.Now)
        {
            SystemId = Constants.SYSTEM_ID_UNDEFINED;
            Entries = new List<HistoryTableEntry>();
            RequestedFrameIndx = Constants.UNDEFINED_FRAME_IDX;
            ScrollPart = Constants.UNDEFINED_SCROLL_PART;
        }

        /// <summary>
        /// Builds a new wrapper on each call that shares this message's Entries list rather than
        /// copying it.
        /// </summary>
        public HistoryTableEntries GetEntries { get { return new HistoryTableEntries(SystemId, Entries); } }
    }
}
