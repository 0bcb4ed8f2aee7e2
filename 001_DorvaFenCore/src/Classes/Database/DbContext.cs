/*
 * Creates, checks and upgrades the schema of two database layouts, a local one and a central one.
 * It works over a connection that a subclass stores in DbConnection and through the
 * ExecuteNonQuery and ExecuteQuery methods that subclass supplies. The constructor flattens the
 * column descriptor dictionaries into per-table lists of "NAME,type,size" strings, which the
 * Verify methods match against the provider's schema rows. The Generate methods create the tables
 * from fixed DDL and seed SOFTWARESETTINGS with SoftwareSettings, DbVersion and AppVersion rows.
 * The Upgrade methods parse a stored "major.minor" version, step it toward 3.4 one schema step per
 * call, then rewrite the DbVersion row.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;

namespace DorvaFen.Core.Classes.Database
{
    /// <summary>
    /// T fixes the provider's connection type; one connection is held at a time and is closed on
    /// Dispose.
    /// </summary>
    public abstract class DbContext<T> : IDisposable, Interfaces.Database.IQueryExecutioner where T : DbConnection
    {
        /// <summary>
        /// Target schema version: together with the minor constant it forms the "3.4" written to
        /// the DbVersion setting, compared in CompareDBVersion, and used as the stopping point of
        /// both upgrade loops.
        /// </summary>
        private const int DB_VERSION_MAJOR = 3;
        private const int DB_VERSION_MINOR = 4;
        /// <summary>
        /// Shared name of the settings table, used in the table lists, the constructor's switch and
        /// the Verify check; several SQL strings spell the same name out literally, so a rename has
        /// to touch both.
        /// </summary>
        private const string SETTINGS_TABLE_NAME = "SOFTWARESETTINGS";

        #region Protected Fields
        /// <summary>
        /// Assigned by subclasses; null means not connected, and Dispose puts it back to null.
        /// </summary>
        protected T DbConnection;
        #endregion

        #region Private Fields
        /// <summary>
        /// Table name to expected columns, each as "NAME,type,size", built once in the constructor
        /// from the descriptor dictionaries and only read afterwards.
        /// </summary>
        private readonly Dictionary<string, List<string>> _localDbTablesStructure;
        private readonly Dictionary<string, List<string>> _centralDbTablesStructure;
        #endregion

        /// <summary>
        /// The constructor walks this list in order, and each name needs a case in its switch to
        /// get an entry in _localDbTablesStructure.
        /// </summary>
        private readonly string[] _localDbTableNames =
        {
            "HARDWARE",
            SETTINGS_TABLE_NAME,
            "VEHICLES",
            "DELTAS",
            "SYSTEMDESCRIPTION"
        };

        private readonly string[] _centralDbTableNames =
        {
            SETTINGS_TABLE_NAME,
            "VEHICLES",
            "DELTAS"            
        };

        /// <summary>
        /// Column name to "type,size"; the constructor prefixes the name, so SERVERNAME becomes
        /// "SERVERNAME,varchar,128", the exact form the Verify methods build from schema rows.
        /// </summary>
        private readonly Dictionary<string, string> _localDbHardware = new Dictionary<string, string>
        {
            {"SERVERNAME", "varchar,128"},
            {"CHANNEL", "integer,4"},
            {"DEVICEGUID", "varchar,40"},
            {"LOCATION", "integer,4"},
            {"PARAMSGUID", "varchar,40"},
            {"PARAMSVALUE", "varchar,4096"}
        };

        private readonly Dictionary<string, string> _localDbSoftwareSettings = new Dictionary<string, string>
        {
            {"SERVERNAME", "varchar,128"},
            {"SETTINGNAME", "varchar,32"},
            {"SETTINGVALUE", "varchar,4096"}
        };

        private readonly Dictionary<string, string> _localDbVehicles = new Dictionary<string, string>
        {
            {"SERVERNAME", "varchar,128"},
            {"CHANNEL", "integer,4"},
            {"DT", "varchar,14"},
            {"PLATENUMBER", "varchar,255"},
            {"VENDOR", "varchar,32"},
            {"MODEL", "varchar,32"},
            {"OWNER", "varchar,255"},
            {"DRIVER", "varchar,255"},
            {"REGISTRATION", "varchar,32"},
            {"PLATENUMBERIMAGE", "varchar,255"},
            {"BOTTOMIMAGE", "varchar,255"},
            {"BOTTOMLEFTIMAGE", "varchar,255"},
            {"BOTTOMRIGHTIMAGE", "varchar,255"},
            {"SPLITTED", "integer,4"},
            {"VIEWS", "varchar,16384"},
            {"DIRECTION", "integer,4"},
            {"VEHICLEIMAGE", "varchar,255"},
            {"GUID", "varchar,40"},
            {"CROPBEGIN", "integer,4"},
            {"CROPEND", "integer,4"},
            {"TRAILERNUMBER", "varchar,255"}
        };

        private readonly Dictionary<string, string> _localDbDeltas = new Dictionary<string, string>
        {
            {"SERVERNAME", "varchar,128"},
            {"OP", "integer,4"},
            {"TABLENAME", "varchar,32"},
            {"CONDITION", "varchar,255"},
            {"CHANNEL", "integer,4"},
            {"CHANNELNAME", "varchar,255"},
            {"DT", "varchar,14"},
            {"PLATENUMBER", "varchar,255"},
            {"VENDOR", "varchar,32"},
            {"MODEL", "varchar,32"},
            {"OWNER", "varchar,255"},
            {"DRIVER", "varchar,255"},
            {"REGISTRATION", "varchar,32"},
            {"DIRECTION", "integer,4"},
            {"CROPBEGIN", "integer,4"},
            {"CROPEND", "integer,4"},
            {"TRAILERNUMBER", "varchar,255"}
        };

        private readonly Dictionary<string, string> _localDbSystemNames = new Dictionary<string, string>
        {
            {"CHANNEL", "integer,4"},
            {"CHANNELNAME", "varchar,255"}
        };

        /// <summary>
        /// Central settings rows carry no SERVERNAME, unlike the local descriptor, matching the
        /// central CREATE TABLE for SOFTWARESETTINGS.
        /// </summary>
        private readonly Dictionary<string, string> _centralDbSoftwareSettings = new Dictionary<string, string>
        {
            {"SETTINGNAME", "varchar,32"},
            {"SETTINGVALUE", "varchar,4096"}
        };

        private readonly Dictionary<string, string> _centralDbVehicles = new Dictionary<string, string>
        {
            {"SERVERNAME", "varchar,128"},
            {"CHANNEL", "integer,4"},
            {"CHANNELNAME", "varchar,255"},
            {"DT", "varchar,14"},
            {"PLATENUMBER", "varchar,255"},
            {"VENDOR", "varchar,32"},
            {"MODEL", "varchar,32"},
            {"OWNER", "varchar,255"},
            {"DRIVER", "varchar,255"},
            {"REGISTRATION", "varchar,32"},
            {"DIRECTION", "integer,4"},
            {"TRAILERNUMBER", "varchar,255"}
        };

        private readonly Dictionary<string, string> _centralDbDeltas = new Dictionary<string, string>
        {
            {"SERVERNAME", "varchar,128"},
            {"OP", "integer,4"},
            {"TABLENAME", "varchar,32"},
            {"CONDITION", "varchar,255"},
            {"CHANNEL", "integer,4"},
            {"DT", "varchar,14"},
            {"PLATENUMBER", "varchar,255"},
            {"VENDOR", "varchar,32"},
            {"MODEL", "varchar,32"},
            {"OWNER", "varchar,255"},
            {"DRIVER", "varchar,255"},
            {"REGISTRATION", "varchar,32"},
            {"DIRECTION", "integer,4"},
            {"TRAILERNUMBER", "varchar,255"}
        };

        /// <summary>
        /// For each name list, picks the table's descriptor through the switch and stores its
        /// flattened column strings under the table name.
        /// </summary>
        protected DbContext()
        {
            _localDbTablesStructure = new Dictionary<string, List<string>>();
            foreach (var localDbTable in _localDbTableNames)
            {
                Dictionary<string, string> localTableDescriptor = null;
                switch (localDbTable)
                {
                    case "HARDWARE":
                        localTableDescriptor = _localDbHardware;
                        break;
                    case SETTINGS_TABLE_NAME:
                        localTableDescriptor = _localDbSoftwareSettings;
                        break;
                    case "VEHICLES":
                        localTableDescriptor = _localDbVehicles;
                        break;
                    case "DELTAS":
                        localTableDescriptor = _localDbDeltas;
                        break;
                    case "SYSTEMDESCRIPTION":
                        localTableDescriptor = _localDbSystemNames;
                        break;
                }

                if (null == localTableDescriptor) break;
                // For _localDbHardware this yields six strings, from "SERVERNAME,varchar,128" to
                // "PARAMSVALUE,varchar,4096", in the dictionary's insertion order.
                List<string> columns = localTableDescriptor.Select(p => p.Key + "," + p.Value).ToList();

                _localDbTablesStructure.Add(localDbTable, columns);
            }

            _centralDbTablesStructure = new Dictionary<string, List<string>>();
            foreach (var centralDbTable in _centralDbTableNames)
            {
                Dictionary<string, string> centralTableDescriptor = null;
                switch (centralDbTable)
                {
                    case SETTINGS_TABLE_NAME:
                        centralTableDescriptor = _centralDbSoftwareSettings;
                        break;
                    case "VEHICLES":
                        centralTableDescriptor = _centralDbVehicles;
                        break;
                    case "DELTAS":
                        centralTableDescriptor = _centralDbDeltas;
                        break;
                }

                if (null == centralTableDescriptor) break;
                List<string> columns = centralTableDescriptor.Select(p => p.Key + "," + p.Value).ToList();

                _centralDbTablesStructure.Add(centralDbTable, columns);
            }
        }


        /// <summary>
        /// True whenever a connection object is set, whether or not it is open.
        /// </summary>
        public bool IsConnected => null != DbConnection;

        /// <summary>
        /// Creates the five local tables, then seeds three settings rows. Statement results are not
        /// checked, so a failing CREATE does not stop the remaining statements from being sent.
        /// </summary>
        public void GenerateRequiredLocalDbTables()
        {
            if (false == this.IsConnected) return;

            // AppVersion records the version of the assembly that contains this class, in the form
            // Version.ToString produces.
            var workAppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Yields the value '3.4' for the DbVersion row; UpgradeLocalDBFromVersion later
            // rewrites this same row by SETTINGNAME.
            var dbVersion = $"insert into {SETTINGS_TABLE_NAME} (SETTINGNAME, SETTINGVALUE) values('DbVersion', '{DB_VERSION_MAJOR}.{DB_VERSION_MINOR}')";
            var appVersion = "insert into SOFTWARESETTINGS (SETTINGNAME, SETTINGVALUE) values('AppVersion', '" + workAppVersion + "')";

            var vehiclesTable =
                @"CREATE TABLE VEHICLES (
  SERVERNAME        VARCHAR(128) DEFAULT 'КПП' NOT NULL,
  CHANNEL           INTEGER,
  DT                VARCHAR(14),
  PLATENUMBER       VARCHAR(255),
  VENDOR            VARCHAR(32),
  MODEL             VARCHAR(32),
  OWNER             VARCHAR(255),
  DRIVER            VARCHAR(255),
  REGISTRATION      VARCHAR(32),
  PLATENUMBERIMAGE  VARCHAR(255),
  BOTTOMIMAGE       VARCHAR(255),
  BOTTOMLEFTIMAGE   VARCHAR(255),
  BOTTOMRIGHTIMAGE  VARCHAR(255),
  SPLITTED          INTEGER DEFAULT 0,
  VIEWS             VARCHAR(16384),
  DIRECTION         INTEGER DEFAULT 0 NOT NULL,
  VEHICLEIMAGE      VARCHAR(255),
  GUID              VARCHAR(40),
  CROPBEGIN         INTEGER DEFAULT 0 NOT NULL,
  CROPEND           INTEGER DEFAULT 0 NOT NULL,
  TRAILERNUMBER     VARCHAR(255)
);";

            // The primary key on (SERVERNAME, SETTINGNAME), combined with the SERVERNAME default
            // the seed inserts rely on, allows each seed setting name only once, so a second run
            // of the inserts hits duplicate keys.
            var settingsTable =
                @"CREATE TABLE SOFTWARESETTINGS (
  SERVERNAME        VARCHAR(128) DEFAULT 'КПП' NOT NULL,
  SETTINGNAME       VARCHAR(32) NOT NULL,
  SETTINGVALUE      VARCHAR(4096),
  /* Keys */
  PRIMARY KEY (SERVERNAME, SETTINGNAME)
);";

            var hardwareTable =
            @"CREATE TABLE HARDWARE (
  SERVERNAME        VARCHAR(128) DEFAULT 'КПП' NOT NULL,
  CHANNEL           INTEGER NOT NULL,
  DEVICEGUID        VARCHAR(40) NOT NULL,
  LOCATION          INTEGER NOT NULL,
  PARAMSGUID        VARCHAR(40),
  PARAMSVALUE       VARCHAR(4096),
  /* Keys */
  PRIMARY KEY (SERVERNAME, CHANNEL, DEVICEGUID, LOCATION)
);";

            var deltasTable =
                @"CREATE TABLE DELTAS (
  SERVERNAME        VARCHAR(128) DEFAULT 'КПП' NOT NULL,
  OP                INTEGER,
  TABLENAME         VARCHAR(32),
  CONDITION         VARCHAR(255),
  CHANNEL           INTEGER,
  CHANNELNAME       VARCHAR(255),
  DT                VARCHAR(14),
  PLATENUMBER       VARCHAR(255),
  VENDOR            VARCHAR(32),
  MODEL             VARCHAR(32),
  OWNER             VARCHAR(255),
  DRIVER            VARCHAR(255),
  REGISTRATION      VARCHAR(32),
  DIRECTION         INTEGER DEFAULT 0 NOT NULL,
  CROPBEGIN         INTEGER DEFAULT 0 NOT NULL,
  CROPEND           INTEGER DEFAULT 0 NOT NULL,
  TRAILERNUMBER     VARCHAR(255)
);";

            // SYSTEMDESCRIPTION has no SERVERNAME column and no key; its descriptor likewise lists
            // only CHANNEL and CHANNELNAME.
            var systemNames =
                @"CREATE TABLE SYSTEMDESCRIPTION (
  CHANNEL           INTEGER NOT NULL,
  CHANNELNAME       VARCHAR(255) NOT NULL
);";

            // Tables are created before the inserts below, which write into SOFTWARESETTINGS.
            this.ExecuteNonQuery(vehiclesTable);
            this.ExecuteNonQuery(settingsTable);
            this.ExecuteNonQuery(hardwareTable);
            this.ExecuteNonQuery(deltasTable);
            this.ExecuteNonQuery(systemNames);
            this.ExecuteNonQuery("insert into " + SETTINGS_TABLE_NAME + " (SETTINGNAME, SETTINGVALUE) values('SoftwareSettings', '')");
            this.ExecuteNonQuery(dbVersion);
            this.ExecuteNonQuery(appVersion);
        }

        /// <summary>
        /// Lists the user tables through GetSchema("Tables") and returns three flags. IsTableSetOk
        /// is false if any table exists that has no entry in _localDbTablesStructure. IsStructureOk
        /// is false if any column of a known table is missing from its expected list.
        /// HasSettingsTable tells whether SOFTWARESETTINGS was seen, compared after upper-casing. A
        /// required table that is absent changes neither of the first two flags, since only tables
        /// present in the database are inspected.
        /// </summary>
        public (bool IsTableSetOk, bool IsStructureOk, bool HasSettingsTable) VerifyLocalDbStructure()
        {
            if (false == this.IsConnected) return (false, false, false);

            var tablesTruncated = true;
            var structureTruncated = true;
            var hasSettingsTable = false;
            // Restriction values are positional and provider-defined; this array restricts only
            // the fourth position, to "TABLE".
            using (var reader = this.DbConnection.GetSchema("Tables", new[] { null, null, null, "TABLE" }).CreateDataReader())
            {
                var values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    // Position 2 of each schema row is taken as the table name; the lookups below
                    // depend on that position.
                    var tableName = values[2].ToString();
                    if (false == hasSettingsTable)
                    {
                        // Once the flag is true it stays true, because later rows skip this check.
                        hasSettingsTable = tableName.ToUpper().Equals(SETTINGS_TABLE_NAME);
                    }

                    // ContainsKey uses the default case-sensitive comparer, so a table reported in
                    // a different case counts as unknown and clears tablesTruncated.
                    if (false == this._localDbTablesStructure.ContainsKey(tableName))
                    {
                        tablesTruncated = false;
                        continue;
                    }

                    var columns = this._localDbTablesStructure[tableName];
                    using (var columnsReader = this.DbConnection.GetSchema("Columns", new[] { null, null, tableName }).CreateDataReader())
                    {
                        var columnValues = new object[columnsReader.FieldCount];
                        while (columnsReader.Read())
                        {
                            columnsReader.GetValues(columnValues);
                            // Builds "name,type,size" from positions 3, 4 and 6 of the column row;
                            // a match needs the provider to report them exactly as the descriptors
                            // spell them, e.g. "DT,varchar,14".
                            var column = $"{columnValues[3]},{columnValues[4]},{columnValues[6]}";
                            if (false == columns.Contains(column))
                            {
                                structureTruncated = false;
                                // One mismatch is enough for this table, so its remaining columns
                                // are skipped, but the outer loop still checks the other tables.
                                break;
                            }
                        }
                    }
                }
                reader.Close();
            }

            return (tablesTruncated, structureTruncated, hasSettingsTable);
        }

        /// <summary>
        /// Same sequence as the local generator, for the three central tables. The central
        /// SOFTWARESETTINGS has neither a key nor a SERVERNAME column, so repeated seed inserts add
        /// duplicate rows instead of failing.
        /// </summary>
        public void GenerateRequiredCentralDbTables()
        {
            if (false == this.IsConnected) return;

            var workAppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            var dbVersion = $"insert into {SETTINGS_TABLE_NAME} (SETTINGNAME, SETTINGVALUE) values('DbVersion', '{DB_VERSION_MAJOR}.{DB_VERSION_MINOR}')";
            var appVersion = "insert into SOFTWARESETTINGS (SETTINGNAME, SETTINGVALUE) values('AppVersion', '" + workAppVersion + "')";

            var vehiclesTable =
                @"CREATE TABLE VEHICLES (
  SERVERNAME        VARCHAR(128) DEFAULT 'КПП' NOT NULL,
  CHANNEL           INTEGER,
  CHANNELNAME       VARCHAR(255),
  DT                VARCHAR(14),
  PLATENUMBER       VARCHAR(255),
  VENDOR            VARCHAR(32),
  MODEL             VARCHAR(32),
  OWNER             VARCHAR(255),
  DRIVER            VARCHAR(255),
  REGISTRATION      VARCHAR(32),
  DIRECTION         INTEGER DEFAULT 0 NOT NULL,
  TRAILERNUMBER     VARCHAR(255)
);";

            var settingsTable =
                @"CREATE TABLE SOFTWARESETTINGS (
  SETTINGNAME       VARCHAR(32) NOT NULL,
  SETTINGVALUE      VARCHAR(4096)
);";

            var deltasTable =
                @"CREATE TABLE DELTAS (
  SERVERNAME        VARCHAR(128) DEFAULT 'КПП' NOT NULL,
  OP                INTEGER,
  TABLENAME         VARCHAR(32),
  CONDITION         VARCHAR(255),
  CHANNEL           INTEGER,
  DT                VARCHAR(14),
  PLATENUMBER       VARCHAR(255),
  VENDOR            VARCHAR(32),
  MODEL             VARCHAR(32),
  OWNER             VARCHAR(255),
  DRIVER            VARCHAR(255),
  REGISTRATION      VARCHAR(32),
  DIRECTION         INTEGER DEFAULT 0 NOT NULL,
  TRAILERNUMBER     VARCHAR(255)
);";

            this.ExecuteNonQuery(vehiclesTable);
            this.ExecuteNonQuery(settingsTable);
            this.ExecuteNonQuery(deltasTable);
            this.ExecuteNonQuery("insert into " + SETTINGS_TABLE_NAME + " (SETTINGNAME, SETTINGVALUE) values('SoftwareSettings', '')");
            this.ExecuteNonQuery(dbVersion);
            this.ExecuteNonQuery(appVersion);
        }

        /// <summary>
        /// Same checks as VerifyLocalDbStructure, made against _centralDbTablesStructure; the tuple
        /// is unnamed, so callers read Item1 to Item3 in the order tables, structure, settings
        /// table.
        /// </summary>
        public (bool, bool, bool) VerifyCentralDbStructure()
        {
            if (false == this.IsConnected) return (false, false, false);

            var tablesTruncated = true;
            var structureTruncated = true;
            var hasSettingsTable = false;
            using (var reader = this.DbConnection.GetSchema("Tables", new[] { null, null, null, "TABLE" }).CreateDataReader())
            {
                var values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    var tableName = values[2].ToString();
                    if (false == hasSettingsTable)
                    {
                        hasSettingsTable = tableName.ToUpper().Equals(SETTINGS_TABLE_NAME);
                    }

                    if (false == this._centralDbTablesStructure.ContainsKey(tableName))
                    {
                        tablesTruncated = false;
                        continue;
                    }

                    var columns = this._centralDbTablesStructure[tableName];
                    using (var columnsReader = this.DbConnection.GetSchema("Columns", new[] { null, null, tableName }).CreateDataReader())
                    {
                        var columnValues = new object[columnsReader.FieldCount];
                        while (columnsReader.Read())
                        {
                            columnsReader.GetValues(columnValues);
                            var column = $"{columnValues[3]},{columnValues[4]},{columnValues[6]}";
                            if (false == columns.Contains(column))
                            {
                                structureTruncated = false;
                                break;
                            }
                        }
                    }
                }
                reader.Close();
            }

            return (tablesTruncated, structureTruncated, hasSettingsTable);
        }

        /// <summary>
        /// True only for the exact text "3.4"; "3.04" or "3.4.0" compare unequal, and a null
        /// argument throws.
        /// </summary>
        public bool CompareDBVersion(string version)
        {
            var workDbVersion = $"{DB_VERSION_MAJOR}.{DB_VERSION_MINOR}";

            return version.CompareTo(workDbVersion) == 0;
        }

        /// <summary>
        /// Parses "major.minor" and runs steps until both parts reach 3.4, then stamps DbVersion.
        /// For "2.7", major 2 runs UpgradeLocalDBFromMajor, which resets minor to 0 and applies the
        /// major-2 migration; major becomes 3, then steps 0→1, 1→2, 2→3 and 3→4 run. For "3.2",
        /// only 2→3 and 3→4 run. A string without exactly one dot skips both loops and goes
        /// straight to the stamp, and a non-numeric part makes int.Parse throw.
        /// </summary>
        public bool UpgradeLocalDBFromVersion(string version)
        {
            var ret = true;
            var versions = version.Split('.');
            if (versions.Length == 2)
            {
                int major = int.Parse(versions[0]);
                int minor = int.Parse(versions[1]);

                while (major < DB_VERSION_MAJOR)
                {
                    // major++ passes the old value, so each pass upgrades from the major it names
                    // before moving to the next.
                    ret &= UpgradeLocalDBFromMajor(major++, ref minor);
                    if (!ret) break;
                }

                // Each call advances minor by one, so the loop makes one pass per missing minor
                // version.
                while (minor < DB_VERSION_MINOR)
                {
                    ret &= PerformLocalDBMinorUpdatesOfMajor(major, ref minor);
                    if (!ret) break;
                }
            }

            // The stamp is written only if every step reported success; a failed step leaves
            // DbVersion at its old value.
            if (ret)
            {
                ret &= this.ExecuteNonQuery($"update SOFTWARESETTINGS set SETTINGVALUE='{DB_VERSION_MAJOR}.{DB_VERSION_MINOR}' where SETTINGNAME='DbVersion'");
            }

            return ret;
        }

        /// <summary>
        /// Runs the minor steps for this major first; these report false for any major other than
        /// 3, but major 2 replaces that result with the result of its own migration. For any other
        /// major below 3 the false result stops UpgradeLocalDBFromVersion, so "1.0" returns false
        /// with nothing stamped.
        /// </summary>
        private bool UpgradeLocalDBFromMajor(int major, ref int minor)
        {
            var ret = PerformLocalDBMinorUpdatesOfMajor(major, ref minor);
            // The next major starts from its first minor step.
            minor = 0;
            if (2 == major)
            {
                ret = UpgradeLocalDBFromMajor2();
            }

            return ret;
        }

        /// <summary>
        /// Migrates a major-2 local layout: adds SERVERNAME and DIRECTION to VEHICLES, renames ID
        /// to CHANNEL, then rebuilds the primary keys of SOFTWARESETTINGS and HARDWARE so they lead
        /// with SERVERNAME. Only the result of the DIRECTION update decides whether the second half
        /// runs and what is returned.
        /// </summary>
        private bool UpgradeLocalDBFromMajor2()
        {
            this.ExecuteNonQuery(@"alter table VEHICLES add SERVERNAME VARCHAR(128) DEFAULT 'КПП' NOT NULL;");
            this.ExecuteNonQuery(@"alter table VEHICLES add DIRECTION INTEGER DEFAULT 0 NOT NULL;");
            // Moves SERVERNAME to the first column position, matching the column order of the
            // CREATE TABLE statements.
            this.ExecuteNonQuery(@"alter table VEHICLES alter SERVERNAME position 1;");
            this.ExecuteNonQuery(@"alter table VEHICLES alter column ID to CHANNEL");
            var ret = this.ExecuteNonQuery(@"update VEHICLES set DIRECTION = 0;");
            if (ret)
            {
                this.ExecuteNonQuery(@"alter table SOFTWARESETTINGS add SERVERNAME VARCHAR(128) DEFAULT 'КПП' NOT NULL;");
                this.ExecuteNonQuery(@"alter table SOFTWARESETTINGS alter SERVERNAME position 1;");
                // Removes the existing primary key constraint row straight from the
                // rdb$relation_constraints system table so that a new key including SERVERNAME can
                // be added next.
                this.ExecuteNonQuery(@"delete from rdb$relation_constraints where rdb$relation_name = 'SOFTWARESETTINGS' and rdb$constraint_type = 'PRIMARY KEY';");
                this.ExecuteNonQuery(@"alter table SOFTWARESETTINGS add primary key(SERVERNAME, SETTINGNAME);");

                this.ExecuteNonQuery(@"alter table HARDWARE add SERVERNAME VARCHAR(128) DEFAULT 'КПП' NOT NULL;");
                this.ExecuteNonQuery(@"alter table HARDWARE alter SERVERNAME position 1;");
                this.ExecuteNonQuery(@"delete from rdb$relation_constraints where rdb$relation_name = 'HARDWARE' and rdb$constraint_type = 'PRIMARY KEY';");
                // The rename has to come before the new key, which names CHANNEL.
                this.ExecuteNonQuery(@"alter table HARDWARE alter column SYSTEMID to CHANNEL");
                this.ExecuteNonQuery(@"alter table HARDWARE add primary key (SERVERNAME, CHANNEL, DEVICEGUID, LOCATION);");
            }

            return ret;
        }

        /// <summary>
        /// Only major 3 has minor steps; any other major yields false and leaves minor unchanged.
        /// </summary>
        private bool PerformLocalDBMinorUpdatesOfMajor(int major, ref int minor)
        {
            var ret = false;
            if (DB_VERSION_MAJOR == major)
            {
                ret = PerformLocalDBMinorUpdatesOfMajor3(ref minor);
            }

            return ret;
        }

        /// <summary>
        /// Applies exactly one step chosen by the current minor and advances minor by one: 0→1
        /// creates DELTAS and SYSTEMDESCRIPTION, and later steps add columns. The DELTAS created
        /// here lacks CROPBEGIN, CROPEND and TRAILERNUMBER, which steps 2→3 and 3→4 add, ending at
        /// the 3.4 layout. Statement results are not checked, so the step returns true. A minor of
        /// 4 or more matches no branch and also returns true with minor unchanged.
        /// </summary>
        private bool PerformLocalDBMinorUpdatesOfMajor3(ref int minor)
        {
            var ret = true;
            if (0 == minor)
            {
                this.ExecuteNonQuery(@"CREATE TABLE DELTAS (
  SERVERNAME        VARCHAR(128) DEFAULT 'КПП' NOT NULL,
  OP                INTEGER,
  TABLENAME         VARCHAR(32),
  CONDITION         VARCHAR(255),
  CHANNEL           INTEGER,
  CHANNELNAME       VARCHAR(255),
  DT                VARCHAR(14),
  PLATENUMBER       VARCHAR(255),
  VENDOR            VARCHAR(32),
  MODEL             VARCHAR(32),
  OWNER             VARCHAR(255),
  DRIVER            VARCHAR(255),
  REGISTRATION      VARCHAR(32),
  DIRECTION         INTEGER DEFAULT 0 NOT NULL
);");
                this.ExecuteNonQuery(@"CREATE TABLE SYSTEMDESCRIPTION (
  CHANNEL           INTEGER NOT NULL,
  CHANNELNAME       VARCHAR(255) NOT NULL
);");
                minor = 1;
            }
            else if (1 == minor)
            {
                this.ExecuteNonQuery(@"ALTER TABLE VEHICLES ADD VEHICLEIMAGE VARCHAR(255);");
                this.ExecuteNonQuery(@"ALTER TABLE VEHICLES ADD GUID VARCHAR(40);");
                minor = 2;
            }
            else if (2 == minor)
            {
                this.ExecuteNonQuery(@"ALTER TABLE VEHICLES ADD CROPBEGIN INTEGER DEFAULT 0 NOT NULL;");
                this.ExecuteNonQuery(@"ALTER TABLE VEHICLES ADD CROPEND INTEGER DEFAULT 0 NOT NULL;");
                this.ExecuteNonQuery(@"ALTER TABLE DELTAS ADD CROPBEGIN INTEGER DEFAULT 0 NOT NULL;");
                this.ExecuteNonQuery(@"ALTER TABLE DELTAS ADD CROPEND INTEGER DEFAULT 0 NOT NULL;");
                minor = 3;
            }
            else if (3 == minor)
            {
                this.ExecuteNonQuery(@"ALTER TABLE VEHICLES ADD TRAILERNUMBER VARCHAR(255);");
                this.ExecuteNonQuery(@"ALTER TABLE DELTAS ADD TRAILERNUMBER VARCHAR(255);");
                minor = 4;
            }

            return ret;
        }

        /// <summary>
        /// Same parse-and-step scheme as UpgradeLocalDBFromVersion, but the central layout has no
        /// major-specific migration, so any stored major below 3 makes the first step return false
        /// and nothing is stamped.
        /// </summary>
        public bool UpgradeCentralDBFromVersion(string version)
        {
            var ret = true;
            var versions = version.Split('.');
            if (versions.Length == 2)
            {
                int major = int.Parse(versions[0]);
                int minor = int.Parse(versions[1]);

                while (major < DB_VERSION_MAJOR)
                {
                    ret &= UpgradeCentralDBFromMajor(major++, ref minor);
                    if (!ret) break;
                }

                while (minor < DB_VERSION_MINOR)
                {
                    ret &= PerformCentralDBMinorUpdatesOfMajor(major, ref minor);
                    if (!ret) break;
                }
            }

            if (ret)
            {
                ret &= this.ExecuteNonQuery($"update SOFTWARESETTINGS set SETTINGVALUE='{DB_VERSION_MAJOR}.{DB_VERSION_MINOR}' where SETTINGNAME='DbVersion'");
            }

            return ret;
        }

        private bool UpgradeCentralDBFromMajor(int major, ref int minor)
        {
            var ret = PerformCentralDBMinorUpdatesOfMajor(major, ref minor);
            minor = 0;

            return ret;
        }

        private bool PerformCentralDBMinorUpdatesOfMajor(int major, ref int minor)
        {
            var ret = false;
            if (DB_VERSION_MAJOR == major)
            {
                ret = PerformCentralDBMinorUpdatesOfMajor3(ref minor);
            }

            return ret;
        }

        /// <summary>
        /// Steps 0→1 through 2→3 only advance the counter; the central tables change only at 3→4,
        /// where TRAILERNUMBER is added to VEHICLES and DELTAS.
        /// </summary>
        private bool PerformCentralDBMinorUpdatesOfMajor3(ref int minor)
        {
            var ret = true;
            if (0 == minor)
            {
                minor = 1;
            }
            else if (1 == minor)
            {
                minor = 2;
            }
            else if (2 == minor)
            {
                minor = 3;
            }
            else if (3 == minor)
            {
                this.ExecuteNonQuery(@"ALTER TABLE VEHICLES ADD TRAILERNUMBER VARCHAR(255);");
                this.ExecuteNonQuery(@"ALTER TABLE DELTAS ADD TRAILERNUMBER VARCHAR(255);");
                minor = 4;
            }

            return ret;
        }

        #region Interface Implementations (IDisposable, IQueryExecutioner)
        /// <summary>
        /// Implemented by the provider subclass; the upgrade methods use its bool result to decide
        /// whether to continue and whether to stamp the version.
        /// </summary>
        public abstract bool ExecuteNonQuery(string query);
        public abstract IEnumerable<object[]> ExecuteQuery(string query);

        /// <summary>
        /// Closes and releases the connection, then clears the field so IsConnected turns false,
        /// the Generate methods return at once and the Verify methods return all false; a second
        /// call finds null and does nothing.
        /// </summary>
        public void Dispose()
        {
            DbConnection?.Close();
            DbConnection?.Dispose();
            DbConnection = null;
        }
        #endregion
    }

}
