/*
 * Asks for the reference image stored for a number, carried as a string in slot 3. The default
 * number is an empty string rather than null.
 */
using System;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class ReferenceImageRequest : AbstractMessage
    {
        [SerializableValue(3)]
        public string Number { get; set; }

        public ReferenceImageRequest(string id, DateTime dateTime, string number) 
            : base(MessageType.ReferenceImageRequest, id, dateTime)
        {
            Number = number;
        }

        public ReferenceImageRequest() : base(MessageType.ReferenceImageRequest, "0", DateTime.Now)
        {
            Number = string.Empty;
        }

    }
}
