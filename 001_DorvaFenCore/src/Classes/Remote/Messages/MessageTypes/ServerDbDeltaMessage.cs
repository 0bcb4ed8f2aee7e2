/*
 * Carries centralized database data in slot 3, using the same payload type as
 * CentralizedDbDeltaResponse but its own message type.
 */
using System;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Remote.Messages;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class ServerDbDeltaMessage : AbstractMessage
    {
        [SerializableValue(3)]
        public CentralizedDbData ServerDbData { get; set; }

        public ServerDbDeltaMessage(string id, DateTime dateTime, CentralizedDbData data) : base(MessageType.ServerDbDeltaMessage, id, dateTime) { ServerDbData = data; }

        public ServerDbDeltaMessage() : base(MessageType.ServerDbDeltaMessage, "0", DateTime.Now)
        {
            // Same default as CentralizedDbDeltaResponse: a fixed server name and an empty,
            // non-null delta list.
            ServerDbData = new CentralizedDbData() { ServerName = @"КПП", Deltas = new System.Collections.Generic.List<CentralizedDbDelta>()};
        }
    }
}
