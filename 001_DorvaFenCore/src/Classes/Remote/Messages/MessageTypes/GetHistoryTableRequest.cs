/*
 * Asks for history rows, either the whole table or a search by channel, time range and plate
 * number. The default constructors fill the sentinel values that IsFullTableRequested checks.
 * GetHistorySearchEventArgs turns a search request into event arguments.
 */
using System;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class GetHistoryTableRequest : AbstractMessage
    {
        [SerializableValue(3)]
        public int Channel { get; set; }

        [SerializableValue(4)]
        public DateTime SearchedFromTime { get; set; }

        [SerializableValue(5)]
        public DateTime SearchedToTime { get; set; }

        [SerializableValue(6)]
        public string SearchedPlateNumber { get; set; }

        /// <summary>
        /// Unlike the fields above, this property carries no SerializableValue attribute.
        /// </summary>
        public bool DetectedObjectsPresent { get; set; }

        public GetHistoryTableRequest(string id, DateTime dateTime, int systemId, string searchedPlateNumber, DateTime searchFrom, DateTime searchTo, bool detectedObjectsPresent)
            : base(MessageType.GetHistoryTableRequest, id, dateTime)
        {
            Channel = systemId;
            SearchedFromTime = searchFrom;
            SearchedToTime = searchTo;
            SearchedPlateNumber = searchedPlateNumber;
            DetectedObjectsPresent = detectedObjectsPresent;
        }

        public GetHistoryTableRequest(string id, DateTime dateTime) : base(MessageType.GetHistoryTableRequest, id, dateTime)
        {
            InitEmptyFields();
        }

        public GetHistoryTableRequest() : base(MessageType.GetHistoryTableRequest, "0", DateTime.Now)
        {
            InitEmptyFields();
        }


        /// <summary>
        /// These four values form the full-table signature tested by IsFullTableRequested, so
        /// changing any default here changes that test.
        /// </summary>
        private void InitEmptyFields()
        {
            Channel = Constants.SYSTEM_ID_UNDEFINED;
            SearchedFromTime = DateTime.MinValue;
            SearchedToTime = DateTime.MinValue;
            SearchedPlateNumber = string.Empty;
            DetectedObjectsPresent = false;
        }

        public bool IsFullTableRequested
        {
            // All four values must match. A request with only a channel set, or with a null plate
            // number, counts as a search.
            get { return Channel == Constants.SYSTEM_ID_UNDEFINED && SearchedFromTime == DateTime.MinValue && SearchedToTime == DateTime.MinValue && SearchedPlateNumber == string.Empty; }
        }

        public HistorySearchEventArgs GetHistorySearchEventArgs
        {
            get
            {
                // A full-table request yields null. Otherwise only SearchedFromTime, the plate
                // number and the flag are passed on, with 0 and an undefined direction for the
                // remaining arguments.
                return IsFullTableRequested
                    ? null
                    : new HistorySearchEventArgs(SearchedFromTime, SearchedPlateNumber, DetectedObjectsPresent, 0, Inspection.VehicleDirection.Undefined);
            }
        }

    }
}
