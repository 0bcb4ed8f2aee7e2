/*
 * Header-only message: type, id and time are all it carries, so it has no payload fields.
 */
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class EchoRequest : AbstractMessage
    {
        public EchoRequest(string id, DateTime dateTime) : base(MessageType.EchoRequest, id, dateTime) { }
        public EchoRequest() : base(MessageType.EchoRequest, "0", DateTime.Now) { }
    }
}
