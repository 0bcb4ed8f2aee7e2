/*
 * Binary-serializable description of one system channel: its number, a text description, and the
 * hardware descriptors that the layout code scans for cameras.
 */
using System.Collections.Generic;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Settings
{
    public class SystemConfiguration : IBinarySerializable
    {
        [SerializableValue(0)] public int Channel { get; set; }
        
        /// <summary> Textual description. </summary>
        [SerializableValue(1)] public string Description { get; set; }
        
        /// <summary> List of hardware descriptors. </summary>
        [SerializableValue(2)] public List<HardwareDescriptor> Hardware { get; set; }

        /// <summary>
        /// Channel is still 0 when Description is built, so each new instance gets the text for
        /// channel 0, and setting Channel later does not update it.
        /// </summary>
        public SystemConfiguration()
        {
            Description = $"КПП {Channel}";
            Hardware = new List<HardwareDescriptor>();
        }
    }
}
