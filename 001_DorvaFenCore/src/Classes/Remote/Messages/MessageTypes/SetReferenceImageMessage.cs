/*
 * Carries a number and raw image bytes in slots 3 and 4, both set directly from the constructor
 * arguments.
 */
using System;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class SetReferenceImageMessage : AbstractMessage
    {
        [SerializableValue(3)]
        public string Number { get; set; }

        [SerializableValue(4)]
        public byte[] Image { get; set; }

        public SetReferenceImageMessage(string id, DateTime dateTime, string number, byte[] image) 
            : base(MessageType.SetReferenceImageMessage, id, dateTime)
        {
            Number = number;
            Image = image;
        }

        /// <summary>
        /// The default has an empty number and null image bytes, so Image needs a null check on a
        /// default-built message.
        /// </summary>
        public SetReferenceImageMessage() : base(MessageType.SetReferenceImageMessage, "0", DateTime.Now)
        {
            Number = string.Empty;
            Image = null;
        }

    }
}
