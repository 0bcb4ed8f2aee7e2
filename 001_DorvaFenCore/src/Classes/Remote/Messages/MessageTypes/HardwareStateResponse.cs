/*
 * Returns a list of hardware connection state events in slot 3.
 */
using System;
using System.Collections.Generic;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class HardwareStateResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public List<HardwareConnectionStateEvent> States { get; set; }

        /// <summary>
        /// The given list is kept by reference, not copied.
        /// </summary>
        public HardwareStateResponse(string id, DateTime dateTime, List<HardwareConnectionStateEvent> states) 
            : base(MessageType.HardwareStateResponse, id, dateTime)
        {
            States = states;
        }

        /// <summary>
        /// Defaults to an empty, non-null list, so States is never null on a default-built
        /// response.
        /// </summary>
        public HardwareStateResponse() : base(MessageType.HardwareStateResponse, "0", DateTime.Now)
        {
            States = new List<HardwareConnectionStateEvent>();
        }
        
    }
}
