/*
 * Returns the history-table entries found by a search, flattened into a channel id and a list so
 * they can be serialized. GetSearchedEntries rebuilds the wrapper on the receiving side.
 */
using DorvaFen.Core.Classes.Serialization;
using System;
using System.Collections.Generic;

namespace DorvaFen.Core.Classes.Remote.Messages.MessageTypes
{
    public class SearchInHistoryTableResponse : AbstractMessage
    {
        [SerializableValue(3)]
        public int SystemId { get; set; }

        [SerializableValue(4)]
        public List<HistoryTableEntry> SearchedEntries { get; set; }

        public SearchInHistoryTableResponse(string id, DateTime dateTime, HistoryTableEntries entries) : base(MessageType.SearchInHistoryTableResponse, id, dateTime)
        {
            SystemId = entries.Channel;
            // The list is stored by reference, so later changes to entries.Entries show up here.
            SearchedEntries = entries.Entries;
        }

        public SearchInHistoryTableResponse() : base(MessageType.SearchInHistoryTableResponse, "0", DateTime.Now)
        {
            SystemId = Constants.SYSTEM_ID_UNDEFINED;
            SearchedEntries = new List<HistoryTableEntry>();
        }

        /// <summary>
        /// Builds a new wrapper on every read, around the same list.
        /// </summary>
        public HistoryTableEntries GetSearchedEntries => new HistoryTableEntries(SystemId, SearchedEntries);
    }
}
