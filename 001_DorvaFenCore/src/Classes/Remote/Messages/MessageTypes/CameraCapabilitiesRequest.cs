/*
 * Asks for the capabilities of one camera, addressed by channel and camera id in slots 3 and 4
 * after the base header.
 */
using System;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class CameraCapabilitiesRequest : AbstractMessage
    {
        [SerializableValue(3)]
        public int Channel { get; set; }

        [SerializableValue(4)]
        public int CameraId { get; set; }

        public CameraCapabilitiesRequest(string id, DateTime dateTime, int channel, int cameraId) : base(MessageType.CameraCapabilitiesRequest, id, dateTime)
        {
            Channel = channel;
            CameraId = cameraId;
        }

        /// <summary>
        /// Defaults are id "0", the current local time, an undefined channel and camera id -1; the
        /// tagged setters can overwrite them.
        /// </summary>
        public CameraCapabilitiesRequest() : base(MessageType.CameraCapabilitiesRequest, "0", DateTime.Now)
        {
            Channel = Constants.SYSTEM_ID_UNDEFINED;
            CameraId = -1;
        }
    }
}
