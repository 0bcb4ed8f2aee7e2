/*
 * Header-only message with the same layout as EchoRequest and no payload of its own.
 */
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class EchoResponse : AbstractMessage
    {
        public EchoResponse(string id, DateTime dateTime) : base(MessageType.EchoResponse, id, dateTime) { }
        public EchoResponse() : base(MessageType.EchoResponse, "0", DateTime.Now) { }
    }
}
