using System;
using System.Collections.Generic;

namespace DorvaFen.Core.Interfaces.Database
{
    /// <summary>
    /// Runs raw SQL.
    /// </summary>
    public interface IQueryExecutioner
    {
        bool ExecuteNonQuery(string query);

        IEnumerable<object[]> ExecuteQuery(string query);
    }

    /// <summary>
    /// Source of the data a report is made from.
    /// </summary>
    public interface IDbReportDataProvider
    {
        (DateTime From, DateTime To) GetHistoryBounds(string server, string channel);

        IEnumerable<string> GetServerList();

        IEnumerable<string> GetChannelList(string server);
    }

    /// <summary>
    /// Writes a report in one format.
    /// </summary>
    public interface IDbReportFormatter
    {
    }
}
