/*
 * Wraps each table operation in a typed method over three private helpers: Query copies rows into
 * arrays, Execute runs one statement, and ExecuteInTransaction runs a batch all or nothing. All
 * three hold DbLockObject and give an empty, -1 or false result when not connected. Records and
 * deltas are keyed by the text timestamp in DT_FORMAT plus channel and, mostly, server name.
 * Parameters are bound by position as @p0, @p1 and so on, with null sent as an empty string.
 * Device parameters are matched to their class through the PARAMSGUID column and
 * ConfigurationManager.ParametersInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Interfaces.Settings;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;

namespace DorvaFen.Core.Classes.Database
{
    /// <summary>
    /// Reads and writes the records, hardware, channel names, settings and centralized database
    /// deltas of a site database (and applies deltas to a central one). Values always go in as
    /// parameters; settings and device parameters are stored as JSON.
    /// </summary>
    public class FirebirdDbHelper : FirebirdDbContext
    {
        /// <summary>
        /// Fourteen digits with no separators (four for the year, two each for the rest), so stored
        /// DT values compare as text in time order.
        /// </summary>
        private const string DT_FORMAT = "yyyyMMddHHmmss";
        private const string SOFTWARE_SETTINGS_NAME = "SoftwareSettings";

        /// <summary>
        /// Auto type names let a settings member whose runtime type differs from its declared type
        /// come back as that subtype; device parameters do not use this, their class comes from
        /// PARAMSGUID.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>
        /// Null when the database holds no version.
        /// </summary>
        public string ReadDbVersion()
        {
            // Only FbException is caught here; other exceptions reach the caller.
            try
            {
                // Takes the first non-empty value among matching rows; with no rows, or when Query
                // finds no connection, the result is null.
                return Query("select SETTINGVALUE from SOFTWARESETTINGS where SETTINGNAME = @p0", "DbVersion")
                    .Select(row => row[0] as string).FirstOrDefault(v => !string.IsNullOrEmpty(v));
            }
            catch (FbException)
            {
                return null;
            }
        }

        /// <summary>
        /// Fills <paramref name="configuration"/> with the channel's name and devices; false when
        /// the database cannot be read.
        /// </summary>
        public bool ReadSystemConfiguration(string serverName, int channel, SystemConfiguration configuration)
        {
            try
            {
                // Channel is set before any query, so a configuration that fails to read still
                // carries it.
                configuration.Channel = channel;
                var name = Query("select CHANNELNAME from SYSTEMDESCRIPTION where CHANNEL = @p0", channel).Select(row => row[0] as string).FirstOrDefault();
                // A missing row or a null name falls back to a generated name built from the
                // channel number.
                configuration.Description = name ?? $"КПП {channel}";
                // LOCATION becomes the device Id; a device GUID not in AllDevicesInfo gets
                // ObjectType.None rather than failing the whole read.
                configuration.Hardware = Query("select DEVICEGUID, LOCATION, PARAMSGUID, PARAMSVALUE from HARDWARE where SERVERNAME = @p0 and CHANNEL = @p1", serverName, channel)
                    .Select(row => new HardwareDescriptor
                    {
                        Channel = channel,
                        Guid = (string)row[0],
                        Id = (int)row[1],
                        ParametersGuid = row[2] as string ?? string.Empty,
                        Parameters = DeserializeParameters(row[2] as string, row[3] as string),
                        Type = ConfigurationManager.AllDevicesInfo.TryGetValue((string)row[0], out var info) ? info.DeviceType : Scenario.ObjectType.None
                    }).ToList();
                return true;
            }
            catch (Exception)
            {
                // Any failure, including a bad cast on a row, gives false and may leave the
                // configuration partly filled.
                return false;
            }
        }

        /// <summary>
        /// Fills <paramref name="result"/> with the record taken at <paramref name="dtStr"/>
        /// (yyyyMMddHHmmss); false when there is none.
        /// </summary>
        public bool ReadInspectionEvent(string serverName, int channel, string dtStr, InspectionData result, bool ignoreServerName)
        {
            // With ignoreServerName the first record on that channel and time from any server is
            // taken.
            var row = ignoreServerName
                ? Query("select * from VEHICLES where CHANNEL = @p0 and DT = @p1", channel, dtStr).FirstOrDefault()
                : Query("select * from VEHICLES where SERVERNAME = @p0 and CHANNEL = @p1 and DT = @p2", serverName, channel, dtStr).FirstOrDefault();
            if (row == null)
                return false;

            // Columns are read by position, so this mapping follows the column order that "select
            // *" returns for VEHICLES.
            result.ServerName = (string)row[0];
            result.Channel = (int)row[1];
            result.DT = DateTime.ParseExact((string)row[2], DT_FORMAT, null);
            result.VehicleInfo.PlateNumber = row[3] as string;
            result.VehicleInfo.Vendor = row[4] as string;
            result.VehicleInfo.Model = row[5] as string;
            result.VehicleInfo.Owner = row[6] as string;
            result.VehicleInfo.Driver = row[7] as string;
            result.VehicleInfo.Registration = row[8] as string;
            result.VehicleInfo.PlateNumberImage = row[9] as string;
            result.BottomImage = row[10] as string;
            result.BottomLeftImage = row[11] as string;
            result.BottomRightImage = row[12] as string;
            // Only an integer column that is non-zero means split; DBNull or 0 gives false.
            result.Splitted = row[13] is int splitted && splitted != 0;
            // A null column becomes an empty string, and if deserializing yields null the ??
            // supplies an empty dictionary.
            result.Views = JsonConvert.DeserializeObject<Dictionary<int, string>>(row[14] as string ?? string.Empty) ?? new Dictionary<int, string>();
            // Direction, crop begin and crop end are cast directly, so a DBNull there throws out
            // of this method.
            result.VehicleInfo.Direction = (VehicleDirection)(int)row[15];
            result.VehicleInfo.VehicleImage = row[16] as string;
            result.Guid = row[17] as string;
            result.BottomImageCrop.CropBegin = (int)row[18];
            result.BottomImageCrop.CropEnd = (int)row[19];
            result.VehicleInfo.TrailerNumber = row[20] as string;
            return true;
        }

        /// <summary>
        /// The record is matched by channel and timestamp only, not by server name; the result and
        /// message come from Update.
        /// </summary>
        public VehicleEditStatus UpdateVehicleInfo(int channel, VehicleInfoEditEventArgs e, out string message)
        {
            var info = e.newVehicleInfo;
            return Update(out message,
                "update VEHICLES set PLATENUMBER = @p0, VENDOR = @p1, MODEL = @p2, OWNER = @p3, DRIVER = @p4, REGISTRATION = @p5, DIRECTION = @p6, TRAILERNUMBER = @p7 where CHANNEL = @p8 and DT = @p9",
                info.PlateNumber, info.Vendor, info.Model, info.Owner, info.Driver, info.Registration, (int)info.Direction, info.TrailerNumber, channel, e.DT.ToString(DT_FORMAT));
        }

        public VehicleEditStatus UpdateCropInfo(int channel, DateTime time, CropResults crop, out string message)
        {
            return Update(out message, "update VEHICLES set CROPBEGIN = @p0, CROPEND = @p1 where CHANNEL = @p2 and DT = @p3",
                crop.CropBegin, crop.CropEnd, channel, time.ToString(DT_FORMAT));
        }

        /// <summary>
        /// A missing or empty value gives null, which callers take as the defaults.
        /// </summary>
        public bool ReadSoftwareSettings(string serverName, out SoftwareSettings settings)
        {
            // Stays null when the row is missing or empty, while the method still returns true.
            settings = null;
            try
            {
                var value = Query("select SETTINGVALUE from SOFTWARESETTINGS where SERVERNAME = @p0 and SETTINGNAME = @p1", serverName, SOFTWARE_SETTINGS_NAME)
                    .Select(row => row[0] as string).FirstOrDefault();
                if (!string.IsNullOrEmpty(value))
                    settings = JsonConvert.DeserializeObject<SoftwareSettings>(value, JsonSettings);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Upsert on the server and setting name pair; false when nothing was written or there is
        /// no connection (-1).
        /// </summary>
        public bool WriteSoftwareSettings(string serverName, SoftwareSettings settings)
        {
            return Execute("update or insert into SOFTWARESETTINGS (SERVERNAME, SETTINGNAME, SETTINGVALUE) values (@p0, @p1, @p2) matching (SERVERNAME, SETTINGNAME)",
                serverName, SOFTWARE_SETTINGS_NAME, JsonConvert.SerializeObject(settings, JsonSettings)) > 0;
        }

        /// <summary>
        /// Only updates an existing device row; a device not yet in HARDWARE gives false.
        /// </summary>
        public bool WriteDeviceInfo(string serverName, HardwareDescriptor device)
        {
            return Execute("update HARDWARE set PARAMSGUID = @p0, PARAMSVALUE = @p1 where SERVERNAME = @p2 and CHANNEL = @p3 and DEVICEGUID = @p4 and LOCATION = @p5",
                device.ParametersGuid, SerializeParameters(device.Parameters), serverName, device.Channel, device.Guid, device.Id) > 0;
        }

        /// <summary>
        /// Replaces the hardware of the server.
        /// </summary>
        public bool WriteNewHardware(string serverName, IEnumerable<HardwareDescriptor> hardwareList)
        {
            // The delete runs first in the same transaction, so a failing insert rolls back and
            // the old list remains; an empty list just clears the server's hardware.
            var statements = new List<(string, object[])> { ("delete from HARDWARE where SERVERNAME = @p0", new object[] { serverName }) };
            statements.AddRange(hardwareList.Select(d => ("insert into HARDWARE (SERVERNAME, CHANNEL, DEVICEGUID, LOCATION, PARAMSGUID, PARAMSVALUE) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                new object[] { serverName, d.Channel, d.Guid, d.Id, d.ParametersGuid, SerializeParameters(d.Parameters) })));
            return ExecuteInTransaction(statements);
        }

        /// <summary>
        /// Replaces the names of the channels given.
        /// </summary>
        public bool WriteSystemDescription(Dictionary<int, string> systemDescription)
        {
            // Channels not in the dictionary keep their names; delete then insert per channel acts
            // as a replace.
            var statements = new List<(string, object[])>();
            foreach (var channel in systemDescription)
            {
                statements.Add(("delete from SYSTEMDESCRIPTION where CHANNEL = @p0", new object[] { channel.Key }));
                statements.Add(("insert into SYSTEMDESCRIPTION (CHANNEL, CHANNELNAME) values (@p0, @p1)", new object[] { channel.Key, channel.Value }));
            }
            return ExecuteInTransaction(statements);
        }

        /// <summary>
        /// True when no record uses the identifier yet.
        /// </summary>
        public bool CheckGuid(string guid)
        {
            // count(*) returns one row; Convert.ToInt64 accepts whichever integer type the
            // provider returns for it.
            return Convert.ToInt64(Query("select count(*) from VEHICLES where GUID = @p0", guid).First()[0]) == 0;
        }

        public bool WriteInspectionEvent(string serverName, int channel, InspectionFinishedEventArgs args)
        {
            // A record counts as split when either half of the bottom image has a file name, e.g.
            // only a left file still gives 1.
            var splitted = !string.IsNullOrEmpty(args.BottomImageLeftFile) || !string.IsNullOrEmpty(args.BottomImageRightFile);
            // The vehicle data is not known yet; its text columns start empty.
            return Execute("insert into VEHICLES (SERVERNAME, CHANNEL, DT, PLATENUMBER, VENDOR, MODEL, OWNER, DRIVER, REGISTRATION, PLATENUMBERIMAGE, BOTTOMIMAGE, BOTTOMLEFTIMAGE, BOTTOMRIGHTIMAGE, " +
                           "SPLITTED, VIEWS, DIRECTION, VEHICLEIMAGE, GUID, CROPBEGIN, CROPEND, TRAILERNUMBER) " +
                           "values (@p0, @p1, @p2, @p3, @p4, @p4, @p4, @p4, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p4)",
                serverName, channel, args.DTStr, args.PlateNumber, string.Empty, args.PlateNumberImageFile, args.BottomImageFile, args.BottomImageLeftFile, args.BottomImageRightFile,
                splitted ? 1 : 0, JsonConvert.SerializeObject(args.Records), (int)args.Direction, args.VehicleImageFile, args.Guid,
                args.BottomImageCrop.CropBegin, args.BottomImageCrop.CropEnd) > 0;
        }

        /// <summary>
        /// One DELTAS row per delta, all tagged with data.ServerName, in a single transaction; an
        /// empty list commits nothing and returns true when connected.
        /// </summary>
        public bool WriteCentralizedDbDeltas(CentralizedDbData data)
        {
            return ExecuteInTransaction(data.Deltas.Select(d => (
                "insert into DELTAS (SERVERNAME, OP, TABLENAME, CONDITION, CHANNEL, CHANNELNAME, DT, PLATENUMBER, VENDOR, MODEL, OWNER, DRIVER, REGISTRATION, DIRECTION, CROPBEGIN, CROPEND, TRAILERNUMBER) " +
                "values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16)",
                new object[] { data.ServerName, (int)d.Operation, d.Table, d.Condition, d.Channel, d.ChannelName, d.DtStr, d.PlateNumber, d.Vendor, d.Model,
                               d.Owner, d.Driver, d.Registration, (int)d.Direction, d.CropBegin, d.CropEnd, d.TrailerNumber })).ToList());
        }

        /// <summary>
        /// Adds the stored deltas of <see cref="CentralizedDbData.ServerName"/> (of every server when
        /// it is empty) to the data.
        /// </summary>
        public bool ReadCentralizedDbDeltas(ref CentralizedDbData data)
        {
            // Rows are appended to data.Deltas, not replacing what is there.
            try
            {
                // Column 0 (SERVERNAME) is not copied into the delta, so when reading every server
                // the deltas no longer show which server each came from.
                var rows = string.IsNullOrEmpty(data.ServerName)
                    ? Query("select * from DELTAS")
                    : Query("select * from DELTAS where SERVERNAME = @p0", data.ServerName);
                data.Deltas.AddRange(rows.Select(row => new CentralizedDbDelta
                {
                    Operation = (DbOperation)(int)row[1],
                    Table = row[2] as string,
                    Condition = row[3] as string,
                    Channel = row[4] as int? ?? 0,
                    ChannelName = row[5] as string,
                    DtStr = row[6] as string,
                    PlateNumber = row[7] as string,
                    Vendor = row[8] as string,
                    Model = row[9] as string,
                    Owner = row[10] as string,
                    Driver = row[11] as string,
                    Registration = row[12] as string,
                    Direction = (VehicleDirection)(int)row[13],
                    CropBegin = (int)row[14],
                    CropEnd = (int)row[15],
                    TrailerNumber = row[16] as string
                }));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Greater or equal to zero, so an already empty table still counts as success; only no
        /// connection (-1) gives false.
        /// </summary>
        public bool ClearCentralizedDbDeltas()
        {
            return Execute("delete from DELTAS") >= 0;
        }

        /// <summary>
        /// Applies the deltas of one site server to the vehicles of a central database.
        /// </summary>
        public bool UpdateDbWithDeltas(CentralizedDbData data)
        {
            // Statements keep the order of the deltas, so an insert followed by an update of the
            // same record applies in that order.
            var statements = new List<(string, object[])>();
            foreach (var d in data.Deltas)
            {
                // Operations not listed in the switch add no statement.
                switch (d.Operation)
                {
                    // Both insert kinds write only the vehicle text columns and channel name;
                    // image and crop columns are not part of a delta.
                    case DbOperation.INSERT:
                    case DbOperation.WriteNewRecord:
                        statements.Add(("insert into VEHICLES (SERVERNAME, CHANNEL, CHANNELNAME, DT, PLATENUMBER, VENDOR, MODEL, OWNER, DRIVER, REGISTRATION, DIRECTION, TRAILERNUMBER) " +
                                        "values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                            new object[] { data.ServerName, d.Channel, d.ChannelName, d.DtStr, d.PlateNumber, d.Vendor, d.Model, d.Owner, d.Driver, d.Registration, (int)d.Direction, d.TrailerNumber }));
                        break;
                    // Matches by server, channel and timestamp, so it updates the copy of that
                    // site's record only.
                    case DbOperation.UpdateVehicleInfo:
                        statements.Add(("update VEHICLES set PLATENUMBER = @p0, VENDOR = @p1, MODEL = @p2, OWNER = @p3, DRIVER = @p4, REGISTRATION = @p5, DIRECTION = @p6, TRAILERNUMBER = @p7 " +
                                        "where SERVERNAME = @p8 and CHANNEL = @p9 and DT = @p10",
                            new object[] { d.PlateNumber, d.Vendor, d.Model, d.Owner, d.Driver, d.Registration, (int)d.Direction, d.TrailerNumber, data.ServerName, d.Channel, d.DtStr }));
                        break;
                    // The condition must already begin with a "where" clause, since the server
                    // filter is joined with "and"; @p0 is the only bound value.
                    case DbOperation.ClearArchive:
                        // The condition is the "where" clause the site server built for its own delete.
                        statements.Add(("delete from VEHICLES" + d.Condition + " and SERVERNAME = @p0", new object[] { data.ServerName }));
                        break;
                }
            }
            // All deltas of the batch commit together or none do.
            return ExecuteInTransaction(statements);
        }

        #region Helpers

        private static string SerializeParameters(IHardwareParameters parameters)
        {
            // Serialized without JsonSettings, so no type names are written; the class is
            // recovered from PARAMSGUID instead.
            return parameters == null ? null : JsonConvert.SerializeObject(parameters);
        }

        /// <summary>
        /// The parameters class is the one registered under <paramref name="parametersGuid"/>.
        /// </summary>
        private static IHardwareParameters DeserializeParameters(string parametersGuid, string value)
        {
            // Empty value, null GUID or a GUID not registered in ParametersInfo all give null
            // parameters rather than an error.
            if (string.IsNullOrEmpty(value) || parametersGuid == null || !ConfigurationManager.ParametersInfo.TryGetValue(parametersGuid, out var info))
                return null;
            // The "as" cast also gives null if the registered class does not implement
            // IHardwareParameters.
            return JsonConvert.DeserializeObject(value, info.ParametersClass) as IHardwareParameters;
        }

        /// <summary>
        /// Maps the changed row count to a status: more than zero is Success with an empty message,
        /// zero or no connection (-1) is RecordNotFound, an exception is Error with its message.
        /// </summary>
        private VehicleEditStatus Update(out string message, string sql, params object[] values)
        {
            try
            {
                var updated = Execute(sql, values);
                message = updated > 0 ? string.Empty : "Запись не найдена";
                return updated > 0 ? VehicleEditStatus.Success : VehicleEditStatus.RecordNotFound;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return VehicleEditStatus.Error;
            }
        }

        /// <summary>
        /// A missing text is stored as an empty string, as the readers of the tables expect.
        /// </summary>
        private static FbCommand CreateCommand(string sql, FbConnection connection, FbTransaction transaction, object[] values)
        {
            // Positional naming: values {a, b} become @p0 = a and @p1 = b, so a SQL text may use
            // the same @pN more than once.
            var command = new FbCommand(sql, connection, transaction);
            for (var i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i] ?? string.Empty);
            return command;
        }

        /// <summary>
        /// Not connected gives an empty list, which readers treat as no data.
        /// </summary>
        private List<object[]> Query(string sql, params object[] values)
        {
            // The same lock guards Execute and ExecuteInTransaction, so only one command uses the
            // shared connection at a time.
            lock (DbLockObject)
            {
                var rows = new List<object[]>();
                if (!IsConnected)
                    return rows;

                using (var command = CreateCommand(sql, DbConnection, null, values))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each row is copied so it stays usable after the reader closes; NULL
                        // columns come through as DBNull, which is why readers use "as" casts.
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
                return rows;
            }
        }

        /// <summary>
        /// Returns the number of rows changed, -1 when not connected.
        /// </summary>
        private int Execute(string sql, params object[] values)
        {
            // Holds the shared connection lock for the whole statement.
            lock (DbLockObject)
            {
                if (!IsConnected)
                    return -1;
                using (var command = CreateCommand(sql, DbConnection, null, values))
                    return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Takes the lock first, so statements given as a lazy sequence are also enumerated under
        /// it.
        /// </summary>
        private bool ExecuteInTransaction(IEnumerable<(string Sql, object[] Values)> statements)
        {
            lock (DbLockObject)
            {
                if (!IsConnected)
                    return false;
                using (var transaction = DbConnection.BeginTransaction())
                {
                    try
                    {
                        // Each statement runs on the same transaction; the first failure stops the
                        // loop.
                        foreach (var statement in statements)
                        {
                            using (var command = CreateCommand(statement.Sql, DbConnection, transaction, statement.Values))
                                command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Any exception, including one from Commit, undoes the whole batch and
                        // returns false.
                        transaction.Rollback();
                        return false;
                    }
                }
            }
        }

        #endregion
    }
}
