/*
 * Holds an extra byte block with its size and type code, each tagged with a binary serialization
 * index.
 */
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Helpers
{
    public class RecordInfoAddition : IBinarySerializable
    {
        [SerializableValue(0)]
        public long DataSize { get; set; }

        [SerializableValue(1)]
        public long DataType { get; set; }

        [SerializableValue(2)]
        public byte[] Data { get; set; }

        public RecordInfoAddition()
        {
            // Data starts empty, not null; DataSize is set separately and stays 0 here.
            this.Data = new byte[0];
        }
    }
}
