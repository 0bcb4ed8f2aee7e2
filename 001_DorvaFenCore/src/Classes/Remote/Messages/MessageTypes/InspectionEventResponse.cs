/*
 * Carries one inspection record to a remote client, with the map and plate files it refers to read
 * into byte arrays. The full constructor copies fields from InspectionData and reads each file
 * only if it exists, putting an empty array in its place otherwise. A null record gives the same
 * placeholders as the parameterless constructor, except that RequestResult comes from the
 * argument. Properties are numbered for serialization through SerializableValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class InspectionEventResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public int Channel { get; set; }

        [SerializableValue(4)]
        public DateTime DT { get; set; }

        [SerializableValue(5)]
        public InspectionVehicleInfo VehicleInfo { get; set; }

        [SerializableValue(6)]
        public Boolean IsSplitted { get; set; }

        [SerializableValue(7)]
        public byte[] NumbersMap { get; set; }

        [SerializableValue(8)]
        public Dictionary<int, byte[]> ViewMaps { get; set; }

        [SerializableValue(9)]
        public byte[] BottomImageMap { get; set; }

        [SerializableValue(10)]
        public String Guid { get; set; }

        [SerializableValue(11)]
        public RecordRequestResult RequestResult { get; set; }

        public InspectionEventResponse(string id, DateTime dateTime, InspectionData evnt, RecordRequestResult requestResult) : base(MessageType.InspectionEventResponse, id, dateTime)
        {
            if (evnt != null)
            {
                Channel = evnt.Channel;
                DT = evnt.DT;

                VehicleInfo = new InspectionVehicleInfo(evnt.VehicleInfo);

                Guid = evnt.Guid;

                // Keeps one entry per view key; the map path is the view's path plus ".map", so
                // "v1.jpg" reads "v1.jpg.map".
                ViewMaps = evnt.Views.ToDictionary(kvp => kvp.Key, kvp => File.Exists(kvp.Value + ".map") ? File.ReadAllBytes(kvp.Value + ".map") : new byte[0]);

                IsSplitted = evnt.Splitted;
                // PlateNumber is used here as a file path, read from the copied VehicleInfo; an
                // empty value or a missing file gives an empty array.
                NumbersMap = !string.IsNullOrEmpty(VehicleInfo.PlateNumber) && File.Exists(VehicleInfo.PlateNumber) ? File.ReadAllBytes(VehicleInfo.PlateNumber) : new byte[0];
                BottomImageMap = File.Exists(evnt.BottomImage + ".map") ? File.ReadAllBytes(evnt.BottomImage + ".map") : new byte[0];
            }
            else
            {
                // With no record, DT keeps its default of DateTime.MinValue and IsSplitted stays
                // false.
                Channel = Constants.SYSTEM_ID_UNDEFINED;
                VehicleInfo = new InspectionVehicleInfo();
                NumbersMap = new byte[0];
                ViewMaps = new Dictionary<int, byte[]>();
                BottomImageMap = new byte[0];
                Guid = string.Empty;
            }

            RequestResult = requestResult;
        }

        public InspectionEventResponse() : base(MessageType.InspectionEventResponse, "0", DateTime.Now)
        {
            Channel = Constants.SYSTEM_ID_UNDEFINED;
            VehicleInfo = new InspectionVehicleInfo();
            NumbersMap = new byte[0];
            ViewMaps = new Dictionary<int, byte[]>();
            BottomImageMap = new byte[0];
            // A message built this way reports RecordNotFound until the serializer or the caller
            // sets RequestResult.
            RequestResult = RecordRequestResult.RecordNotFound;
            Guid = string.Empty;
        }
    }
} 
