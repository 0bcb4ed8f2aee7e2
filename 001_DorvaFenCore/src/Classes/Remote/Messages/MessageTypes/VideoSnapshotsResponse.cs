/*
 * Returns the video snapshots for one history entry and echoes the entry's system, time, number
 * and direction, so GetFrameEntry can rebuild which entry the frames belong to.
 */
using DorvaFen.Core.Classes.Serialization;
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class VideoSnapshotsResponse : AbstractMessage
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
        public VideoSnapshots Snapshots { get; set; }

        public VideoSnapshotsResponse(string id, DateTime dateTime, HistoryTableEntries entry, VideoSnapshots snapshots) : base(MessageType.VideoSnapshotsResponse, id, dateTime)
        {
            SystemId = entry.Channel;
            EntryDateTime = entry.EntryDate;
            EntryNumber = entry.EntryNumber;
            EntryDirection = entry.EntryDirection;
            // Null snapshots become an empty VideoSnapshots, so Snapshots is never null after
            // construction.
            Snapshots = snapshots ?? new VideoSnapshots();
        }

        public VideoSnapshotsResponse() : base(MessageType.VideoSnapshotsResponse, "0", DateTime.Now)
        {
            SystemId = Constants.SYSTEM_ID_UNDEFINED;
            Snapshots = new VideoSnapshots();
            // new DateTime() equals DateTime.MinValue, the same placeholder the other messages
            // use; EntryNumber stays null.
            EntryDateTime = new DateTime();
        }

        public HistoryTableEntries GetFrameEntry => HistoryTableEntries.CreateForSingleEntry(SystemId, EntryDateTime, EntryNumber, EntryDirection);
    }
}
