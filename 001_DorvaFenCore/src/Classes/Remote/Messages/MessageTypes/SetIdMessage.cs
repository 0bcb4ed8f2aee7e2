/*
 * Assigns a client id to the receiver; without arguments both the message id and ClientId are "0".
 */
using DorvaFen.Core.Classes.Serialization;
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class SetIdMessage : AbstractMessage
    {
        [SerializableValue(3)]
        public string ClientId { get; set; }

        public SetIdMessage(string id, DateTime dateTime, string clientId) : base(MessageType.SetId, id, dateTime)
        {
            ClientId = clientId;
        }

        public SetIdMessage() : base(MessageType.SetId, "0", DateTime.Now)
        {
            ClientId = "0";
        }
    }
}
