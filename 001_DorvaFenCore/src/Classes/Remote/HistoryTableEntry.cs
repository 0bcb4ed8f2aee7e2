/*
 * A binary-serializable history row holding a timestamp, a plate number and a vehicle direction,
 * tagged with SerializableValue indices 0 to 2.
 */
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Serialization;
using System;

namespace DorvaFen.Core.Classes.Remote
{
    public class HistoryTableEntry : IBinarySerializable
    {
        [SerializableValue(0)]
        public DateTime DT { get; set; }

        [SerializableValue(1)]
        public string PlateNumber { get; set; }

        [SerializableValue(2)]
        public VehicleDirection Direction {get;set;}
    }
}
