/*
 * Holds Firebird connection options and builds a connection string from them. The defaults are the
 * embedded engine and a database named db in the application folder. The database path is
 * Directory plus LocalDbName, with .fdb appended unless the name already ends with it in any
 * letter case. DbFileExists and GetConnectionString both compute the path this way. AddFullPath
 * points Directory and LocalDbName at an existing file.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.IO;
using System.Windows.Forms;

namespace DorvaFen.Core.Classes.Database
{
    public class DbConfigurationSettings
    {
        public bool IsCentralizedDb = false;
        public bool IsLocalDb = true;
        public string LocalDbName = "db";
        public string Directory = Application.StartupPath;
        public string Password = "masterkey";
        public string UserId = "SYSDBA";
        public string FbClientDll = Application.StartupPath + "\\fb\\fbembed.dll";
        public string Server = "127.0.0.1";
        public int Port = 3050;

        /// <summary>
        /// Example: LocalDbName "db" checks Directory\db.fdb, while "Main.FDB" is used as it
        /// stands.
        /// </summary>
        public bool DbFileExists => File.Exists(Path.Combine(Directory, LocalDbName + (LocalDbName.EndsWith(".fdb", StringComparison.InvariantCultureIgnoreCase) ? "" : ".fdb")));

        public string GetConnectionString()
        {
            // Only a centralized database that is not local is reached through the server; every
            // other combination uses the embedded engine at the default port.
            bool localCon = IsLocalDb || !IsCentralizedDb;

            // Database uses the same .fdb rule as DbFileExists, so the checked file is the one
            // opened; in embedded mode the port is fixed at 3050 and DataSource is empty.
            var settings = new FbConnectionStringBuilder
            {
                Charset = "WIN1251",
                // A pooled connection left at exit makes the client's shutdown wait forever under Mono.
                Pooling = false,
                Database = Path.Combine(Directory, LocalDbName + (LocalDbName.EndsWith(".fdb", StringComparison.InvariantCultureIgnoreCase) ? "" : ".fdb")),
                ServerType = localCon ? FbServerType.Embedded : FbServerType.Default,
                UserID = UserId,
                Password = Password,
                ClientLibrary = localCon ? FbClientDll : "fbembed",
                Port = localCon ? 3050 : Port,
                DataSource = localCon ? "" : Server
            };

            return settings.ToString();
        }
    }

    public static class DbConfigurationSettingsExtensions
    {
        /// <summary>
        /// Leaves settings untouched when they are null, the path is empty or the file is absent.
        /// For an existing C:\data\x.fdb it sets Directory to C:\data and LocalDbName to x, and
        /// .fdb is added back when the path is built.
        /// </summary>
        public static DbConfigurationSettings AddFullPath(this DbConfigurationSettings settings, string dbFullPath)
        {
            if (settings != null && !string.IsNullOrEmpty(dbFullPath) && File.Exists(dbFullPath))
            {
                settings.Directory = Path.GetDirectoryName(dbFullPath);
                settings.LocalDbName = Path.GetFileNameWithoutExtension(dbFullPath);
            }

            return settings;
        }
    }
}
