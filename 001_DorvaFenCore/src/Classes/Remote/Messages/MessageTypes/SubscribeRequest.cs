/*
 * A subscribe request with no payload beyond the type, id and time that the base class holds.
 */
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class SubscribeRequest : AbstractMessage
    {
        public SubscribeRequest(string id, DateTime dateTime) : base(MessageType.Subscribe, id, dateTime)
        {

        }

        public SubscribeRequest() : base(MessageType.Subscribe, "0", DateTime.Now)
        {

        }
    }
}
