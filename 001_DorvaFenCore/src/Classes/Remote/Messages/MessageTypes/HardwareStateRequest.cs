/*
 * Header-only request: it carries no fields beyond the type, id and timestamp of the base message.
 */
using System;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class HardwareStateRequest : AbstractMessage
    {
        public HardwareStateRequest(string id, DateTime dateTime) : base(MessageType.HardwareStateRequest, id, dateTime)
        {
        }

        public HardwareStateRequest() : base(MessageType.HardwareStateRequest, "0", DateTime.Now)
        {
        }
    }
}
