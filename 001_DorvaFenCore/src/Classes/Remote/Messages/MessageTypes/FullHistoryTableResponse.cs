/*
 * Carries history tables for channels 1 and 2 as two plain row lists in slots 3 and 4. The
 * constructor picks each channel's table out of a list of HistoryTableEntries. GetTables rebuilds
 * that list shape from the two row lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class FullHistoryTableResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public List<HistoryTableEntry> FirstSystemTable { get; set; }

        [SerializableValue(4)]
        public List<HistoryTableEntry> SecondSystemTable { get; set; }

        public FullHistoryTableResponse(string id, DateTime dateTime, List<HistoryTableEntries> tables) : base(MessageType.FullHistoryTableResponse, id, dateTime)
        {
            // FirstOrDefault keeps only the first table for each channel, and tables for any other
            // channel are dropped. A missing table, or one with a null row list, becomes an empty
            // list.
            HistoryTableEntries first = tables.FirstOrDefault(e => e.Channel == 1);
            HistoryTableEntries second = tables.FirstOrDefault(e => e.Channel == 2);
            FirstSystemTable = first != null && first.Entries != null ? first.Entries : new List<HistoryTableEntry>();
            SecondSystemTable = second != null && second.Entries != null ? second.Entries : new List<HistoryTableEntry>();
        }

        public FullHistoryTableResponse() : base(MessageType.FullHistoryTableResponse, "0", DateTime.Now)
        {
            FirstSystemTable = new List<HistoryTableEntry>();
            SecondSystemTable = new List<HistoryTableEntry>();
        }

        public List<HistoryTableEntries> GetTables
        {
            get
            {
                // Channel is restored only for non-empty lists. An empty list gets -1 instead of 1
                // or 2, so the channel of an empty table is not kept.
                return new List<HistoryTableEntries>()
                {
                    new HistoryTableEntries(FirstSystemTable.Count > 0 ? 1 : -1, FirstSystemTable),
                    new HistoryTableEntries(SecondSystemTable.Count > 0 ? 2 : -1, SecondSystemTable)
                };
            }
        }

    }
}
