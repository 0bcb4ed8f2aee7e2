/*
 * Answers with an existence flag, a hash string and the image bytes in slots 3 to 5.
 */
using System;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class ReferenceImageResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public bool RefImageExists { get; set; }

        [SerializableValue(4)]
        public string RefImageHash { get; set; }

        [SerializableValue(5)]
        public byte[] RefImage { get; set; }

        public ReferenceImageResponse(string id, DateTime dateTime, bool exists, string hash, byte[] refImage) 
            : base(MessageType.ReferenceImageResponse, id, dateTime)
        {
            RefImageExists = exists;
            RefImageHash = hash;
            RefImage = refImage;
        }

        /// <summary>
        /// The default means no image: the flag is false and both the hash and the bytes are null,
        /// so readers need to check RefImageExists or test for null before use.
        /// </summary>
        public ReferenceImageResponse() : base(MessageType.ReferenceImageResponse, "0", DateTime.Now)
        {
            RefImageExists = false;
            RefImageHash = null;
            RefImage = null;
        }

    }
}
