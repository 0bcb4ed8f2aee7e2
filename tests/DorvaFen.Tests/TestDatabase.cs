using System;
using System.IO;
using DorvaFen.Core.Classes.Database;

namespace DorvaFen.Tests
{
    /// <summary>
    /// Settings of a Firebird database file in a temporary folder, reached through the embedded
    /// engine.
    /// </summary>
    internal sealed class TestDatabase : IDisposable
    {
        public readonly DbConfigurationSettings Settings = new DbConfigurationSettings
        {
            Directory = Path.Combine(Path.GetTempPath(), "dorvafen-db-" + Guid.NewGuid().ToString("N")),
            LocalDbName = "site",
            FbClientDll = "libfbclient.so.2"
        };

        public TestDatabase()
        {
            Directory.CreateDirectory(Settings.Directory);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Settings.Directory, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
