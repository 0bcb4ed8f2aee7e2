/*
 * An unsubscribe request with no payload beyond the type, id and time that the base class holds.
 */
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class UnsubscribeMessage : AbstractMessage
    {
        public UnsubscribeMessage(string id, DateTime dateTime) : base(MessageType.Unsubscribe, id, dateTime)
        {

        }

        public UnsubscribeMessage() : base(MessageType.Unsubscribe, "0", DateTime.Now)
        {

        }
    }
}
