/*
 * Sends the configurations of two systems, picked out of a list by channel number, together with a
 * wagon flag. GetConfigurations returns them as a two-item list, with channel 1 first.
 */
using DorvaFen.Core.Classes.Serialization;
using DorvaFen.Core.Classes.Settings;
using System;
using System.Collections.Generic;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class SystemConfigurationMessage : AbstractMessage
    {
        [SerializableValue(3)]
        public SystemConfiguration FirstSystemConfiguration { get; set; }

        [SerializableValue(4)]
        public SystemConfiguration SecondSystemConfiguration { get; set; }

        [SerializableValue(5)]
        public bool IsConfiguredForWagon { get; set; }

        public SystemConfigurationMessage(string id, DateTime dateTime, List<SystemConfiguration> configs = null, bool isConfiguredForWagon = false) : base(MessageType.SystemConfiguration, id, dateTime)
        {
            // Find takes the first configuration with Channel 1 and returns null if there is none;
            // configurations for other channels are dropped.
            var first = configs == null ? new SystemConfiguration() : configs.Find(x => x.Channel == 1);
            var second = configs == null ? new SystemConfiguration() : configs.Find(x => x.Channel == 2);

            // A channel that is missing from the list becomes an empty SystemConfiguration, so
            // neither property is null.
            FirstSystemConfiguration = first ?? new SystemConfiguration();
            SecondSystemConfiguration = second ?? new SystemConfiguration();
            IsConfiguredForWagon = isConfiguredForWagon;
        }

        public SystemConfigurationMessage() : base(MessageType.SystemConfiguration, "0", DateTime.Now)
        {
            FirstSystemConfiguration = new SystemConfiguration();
            SecondSystemConfiguration = new SystemConfiguration();
        }

        /// <summary>
        /// Always two items, even when both are empty placeholders.
        /// </summary>
        public List<SystemConfiguration> GetConfigurations => new List<SystemConfiguration>{FirstSystemConfiguration, SecondSystemConfiguration};
    }
}
