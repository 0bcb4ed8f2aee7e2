/*
 * Base of the message types shown here. It fixes the first three serialized slots, 0 to 2, as
 * type, id and timestamp, so each subclass numbers its own values from 3.
 */
using System;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public abstract class AbstractMessage : IBinarySerializable
    {
        [SerializableValue(0)]
        public MessageType Type
        {
            get;
            set;
        }

        [SerializableValue(1)]
        public string Id
        {
            get;
            set;
        }

        [SerializableValue(2)]
        public DateTime DateTime
        {
            get;
            set;
        }

        protected AbstractMessage(MessageType type, string id, DateTime dateTime)
        {
            Type = type;
            Id = id;
            DateTime = dateTime;
        }
    }
}
