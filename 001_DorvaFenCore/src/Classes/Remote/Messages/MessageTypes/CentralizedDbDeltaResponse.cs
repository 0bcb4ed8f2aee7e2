/*
 * Returns centralized database data in slot 3, wrapped in one CentralizedDbData object that holds
 * a server name and a list of deltas.
 */
using System;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class CentralizedDbDeltaResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public CentralizedDbData CentralizedDbData { get; set; }

        public CentralizedDbDeltaResponse(string id, DateTime dateTime, CentralizedDbData centralizedDbHostData) 
            : base(MessageType.CentralizedDbDeltaResponse, id, dateTime)
        {
            CentralizedDbData = centralizedDbHostData;
        }

        public CentralizedDbDeltaResponse() : base(MessageType.CentralizedDbDeltaResponse, "0", DateTime.Now)
        {
            // The default data has a fixed server name and an empty, non-null delta list, the same
            // default as ServerDbDeltaMessage.
            CentralizedDbData = new CentralizedDbData() { ServerName = @"КПП", Deltas = new System.Collections.Generic.List<CentralizedDbDelta>() };
        }
        
    }
}
