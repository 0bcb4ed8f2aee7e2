/*
 * Carries a vehicle-info edit to the remote side: the channel, entry time, row index and old and
 * new vehicle info taken from VehicleInfoEditEventArgs, plus an optional numbers map and
 * bottom-image crop. The full constructor leaves NumbersMap and BottomImageCrop null, so a sender
 * that needs them sets them afterwards. GetVehicleInfoEditEventArgs and GetNumbersMap turn the
 * serialized fields back into the objects the receiver works with.
 */
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Serialization;
using System;
using System.IO;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class VehicleEditRequest : AbstractMessage
    {
        [SerializableValue(3)]
        public int Channel { get; set; }

        [SerializableValue(4)]
        public DateTime EntryDateTime { get; set; }

        [SerializableValue(5)]
        public int RowIndx { get; set; }

        [SerializableValue(6)]
        public InspectionVehicleInfo OldVehicleInfo { get; set; }

        [SerializableValue(7)]
        public InspectionVehicleInfo NewVehicleInfo { get; set; }

        /// <summary>
        /// No property uses serialization number 8.
        /// </summary>
        [SerializableValue(9)]
        public byte[] NumbersMap { get; set; }

        [SerializableValue(10)]
        public CropResults BottomImageCrop { get; set; }

        public VehicleEditRequest(string id, DateTime dateTime, int systemId, VehicleInfoEditEventArgs evnt) : base(MessageType.VehicleEditRequest, id, dateTime)
        {
            Channel = systemId;
            EntryDateTime = evnt.DT;
            RowIndx = evnt.idx;
            OldVehicleInfo = evnt.oldVehicleInfo;
            NewVehicleInfo = evnt.newVehicleInfo;
        }

        public VehicleEditRequest() : base(MessageType.VehicleEditRequest, "0", DateTime.Now)
        {
            Channel = Constants.SYSTEM_ID_UNDEFINED;
            EntryDateTime = DateTime.MinValue;
            RowIndx = 0;
            OldVehicleInfo = new InspectionVehicleInfo();
            NewVehicleInfo = new InspectionVehicleInfo();
            NumbersMap = new byte[0];
            BottomImageCrop = new CropResults();
        }

        /// <summary>
        /// Builds new event args on every read; they refer to the same vehicle-info objects as this
        /// message.
        /// </summary>
        public VehicleInfoEditEventArgs GetVehicleInfoEditEventArgs => new VehicleInfoEditEventArgs
        {
            DT = EntryDateTime,
            idx = RowIndx, newVehicleInfo = NewVehicleInfo,
            oldVehicleInfo = OldVehicleInfo
        };

        /// <summary>
        /// Returns null when NumbersMap is null or empty; otherwise it parses the bytes with
        /// RecordMap.ReadFromStream through a MemoryStream that wraps the array without copying it.
        /// </summary>
        public RecordMap GetNumbersMap
        {
            get
            {
                RecordMap map = null;

                if (NumbersMap != null && NumbersMap.Length > 0)
                {
                    using (var fs = new MemoryStream(NumbersMap))
                    {
                        map = RecordMap.ReadFromStream(fs, null);
                    }
                }

                return map;
            }
        }
    }
}
