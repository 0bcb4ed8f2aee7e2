/*
 * Requests centralized database deltas and carries a single FullDataRequest flag in slot 3; the
 * parameterless form sets it false, along with id "0" and the current time.
 */
using System;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class CentralizedDbDeltaRequest : AbstractMessage
    {
        [SerializableValue(3)]
        public bool FullDataRequest { get; set; }

        public CentralizedDbDeltaRequest(string id, DateTime dateTime, bool fullDataRequest) : base(MessageType.CentralizedDbDeltaRequest, id, dateTime) { FullDataRequest = fullDataRequest; }

        public CentralizedDbDeltaRequest() : base(MessageType.CentralizedDbDeltaRequest, "0", DateTime.Now)
        {
            FullDataRequest = false;
        }
    }
}
