/*
 * Requests video frames for one history entry. The entry is named by its system, time, number and
 * direction, and the frames by the requested and current frame indexes, a view index and an
 * Options integer, all copied as given. GetFrameEntry rebuilds the entry as a single-entry
 * HistoryTableEntries on the receiving side.
 */
using DorvaFen.Core.Classes.Serialization;
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class VideoSnapshotsRequest : AbstractMessage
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
        public int ReqFrameIdx { get; set; }

        [SerializableValue(8)]
        public int CurrFrameIdx { get; set; }

        [SerializableValue(9)]
        public int ViewIdx { get; set; }

        [SerializableValue(10)]
        public int Options { get; set; }

        /// <summary>
        /// entry must not be null; only its four identifying fields are kept.
        /// </summary>
        public VideoSnapshotsRequest(string id, DateTime dateTime, HistoryTableEntries entry, int reqFrameIdx, int currFrameIdx, int viewIdx, int options) : base(MessageType.VideoSnapshotsRequest, id, dateTime)
        {
            SystemId = entry.Channel;
            EntryDateTime = entry.EntryDate;
            EntryNumber = entry.EntryNumber;
            EntryDirection = entry.EntryDirection;
            ReqFrameIdx = reqFrameIdx;
            CurrFrameIdx = currFrameIdx;
            ViewIdx = viewIdx;
            Options = options;
        }

        public VideoSnapshotsRequest() : base(MessageType.VideoSnapshotsRequest, "0", DateTime.Now)
        {
            SystemId = Constants.SYSTEM_ID_UNDEFINED;
            // Both frame indexes start as UNDEFINED_FRAME_IDX and the view as -1, so an unfilled
            // request names no frame or view.
            ReqFrameIdx = Constants.UNDEFINED_FRAME_IDX;
            CurrFrameIdx = Constants.UNDEFINED_FRAME_IDX;
            ViewIdx = -1;
            EntryDateTime = DateTime.MinValue;
            Options = 0;
        }

        /// <summary>
        /// Builds a new single-entry wrapper on every read.
        /// </summary>
        public HistoryTableEntries GetFrameEntry => HistoryTableEntries.CreateForSingleEntry(SystemId, EntryDateTime, EntryNumber, EntryDirection);

    }
}
