/*
 * Carries a list of database deltas for a named server, tagged as serializable values 0 to 2
 * together with a full-data flag.
 */
using DorvaFen.Core.Classes.Serialization;
using System.Collections.Generic;

namespace DorvaFen.Core.Classes.Database
{
    public class CentralizedDbData : IBinarySerializable
    {
        [SerializableValue(0)]
        public bool FullData { get; set; }
        [SerializableValue(1)]
        public string ServerName { get; set; }

        [SerializableValue(2)]
        public List<CentralizedDbDelta> Deltas { get; set; }

        /// <summary>
        /// Defaults avoid nulls: empty name, empty list, not full.
        /// </summary>
        public CentralizedDbData()
        {
            FullData = false;
            ServerName = "";
            Deltas = new List<CentralizedDbDelta>();
        }
    }
}
