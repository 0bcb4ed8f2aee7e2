/*
 * Carries a list of camera capability records in slot 3, after the base header.
 */
using System;
using System.Collections.Generic;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class CameraCapabilitiesResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public List<CameraCapabilities> Capabilities { get; set; }

        /// <summary>
        /// The given list is stored by reference, not copied.
        /// </summary>
        public CameraCapabilitiesResponse(string id, DateTime dateTime, List<CameraCapabilities> capabilities)
            : base(MessageType.CameraCapabilitiesResponse, id, dateTime)
        {
            Capabilities = capabilities;
        }

        /// <summary>
        /// Defaults to an empty, non-null list, so Capabilities can be enumerated without a null
        /// check.
        /// </summary>
        public CameraCapabilitiesResponse() : base(MessageType.CameraCapabilitiesResponse, "0", DateTime.Now)
        {
            Capabilities = new List<CameraCapabilities>();
        }

    }
}
