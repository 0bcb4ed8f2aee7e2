/*
 * Groups the history rows of one channel into a serializable unit. The factory methods build it
 * from a timestamp-keyed vehicle dictionary or from a single row, and the Entry* properties read
 * that single row back. Channel and Entries are tagged for binary serialization in slots 0 and 1.
 * The parameterless constructor leaves the state that IsEmpty recognises.
 */
using System;
using System.Collections.Generic;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote
{
    public class HistoryTableEntries : IBinarySerializable
    {
        [SerializableValue(0)]
        public int Channel { get; set; }

        [SerializableValue(1)]
        public List<HistoryTableEntry> Entries { get; set; }

        /// <summary>
        /// The parameterless form yields exactly the state IsEmpty tests for: an undefined channel
        /// and an empty, non-null list.
        /// </summary>
        public HistoryTableEntries()
        {
            Channel = Constants.SYSTEM_ID_UNDEFINED;
            Entries = new List<HistoryTableEntry>();
        }

        /// <summary>
        /// Keeps the caller's list reference rather than a copy, so later changes to that list show
        /// through Entries.
        /// </summary>
        public HistoryTableEntries(int systemId, List<HistoryTableEntry> entries)
        {
            Channel = systemId;
            Entries = entries;
        }

        public bool IsEmpty
        {
            // Both conditions are needed, so an empty list under a real channel, or rows under an
            // undefined channel, do not count as empty.
            get { return Entries.Count == 0 && Channel == Constants.SYSTEM_ID_UNDEFINED; }
        }

        public static HistoryTableEntries CreateFromVehicleInfoDict(int systemId, Dictionary<DateTime, InspectionVehicleInfo> infoDict)
        {
            List<HistoryTableEntry> table = new List<HistoryTableEntry>();
            // Adds one row per dictionary pair, with the key becoming DT; rows follow the
            // dictionary's enumeration order.
            foreach (var vehicleInfo in infoDict)
                table.Add(new HistoryTableEntry() { DT = vehicleInfo.Key, PlateNumber = vehicleInfo.Value.PlateNumber, Direction = vehicleInfo.Value.Direction });
            return new HistoryTableEntries(systemId, table);
        }

        /// <summary>
        /// Builds the single-row form that EntryDate, EntryNumber and EntryDirection expect.
        /// </summary>
        public static HistoryTableEntries CreateForSingleEntry(int systemId, DateTime date, string number, DorvaFen.Core.Classes.Inspection.VehicleDirection direction)
        {
            return new HistoryTableEntries()
            {
                Channel = systemId,
                Entries = new List<HistoryTableEntry>()
                {
                    new HistoryTableEntry()
                    {
                        DT = date,
                        PlateNumber = number ,
                        Direction = direction
                    }
                }
            };
        }

        public DateTime EntryDate
        {
            get
            {
                // The Entry* properties only work on single-row objects; zero or several rows
                // throw.
                if (Entries.Count != 1)
                    throw new Exception();
                return Entries[0].DT;
            }
        }

        public string EntryNumber
        {
            get
            {
                if (Entries.Count != 1)
                    throw new Exception();
                return Entries[0].PlateNumber;
            }
        }

        public DorvaFen.Core.Classes.Inspection.VehicleDirection EntryDirection
        {
            get
            {
                if (Entries.Count != 1)
                    throw new Exception();
                return Entries[0].Direction;
            }
        }

        /// <summary>
        /// Entries are compared with object.Equals, which for List&lt;T&gt; compares references, so
        /// two objects holding equal rows in distinct lists are not equal.
        /// </summary>
        protected bool Equals(HistoryTableEntries other)
        {
            return Channel == other.Channel && Equals(Entries, other.Entries);
        }

        /// <summary>
        /// Multiplies Channel by the prime 397 and xors in the list's hash; a null list contributes
        /// 0.
        /// </summary>
        public override int GetHashCode() { return (Channel * 397) ^ (Entries != null ? Entries.GetHashCode() : 0); }
    }
}
