/*
 * Reports the result of a vehicle edit: the system, a text message, a status and the vehicle info
 * that was set.
 */
using System;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class VehicleEditResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public int SystemId { get; set; }

        [SerializableValue(4)]
        public string Message { get; set; }

        [SerializableValue(5)]
        public VehicleEditStatus Status { get; set; }

        [SerializableValue(6)]
        public InspectionVehicleInfo VehicleInfoSet { get; set; }

        public VehicleEditResponse(string id, DateTime dateTime, int systemId, string message, VehicleEditStatus status, InspectionVehicleInfo vehicleInfoSet) : base(MessageType.VehicleEditResponse, id, dateTime)
        {
            SystemId = systemId;
            Message = message;
            Status = status;
            // A null vehicle info becomes an empty one, so VehicleInfoSet is never null after
            // construction.
            VehicleInfoSet = vehicleInfoSet ?? new InspectionVehicleInfo();
        }

        public VehicleEditResponse() : base(MessageType.VehicleEditResponse, "0", DateTime.Now)
        {
            SystemId = Constants.SYSTEM_ID_UNDEFINED;
            Message = String.Empty;
            Status = VehicleEditStatus.None;
            VehicleInfoSet = new InspectionVehicleInfo();
        }
    }
}
