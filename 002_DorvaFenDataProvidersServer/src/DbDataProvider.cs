/*
 * Opens a Firebirdsql-backed data provider for one server identifier and serves inspection
 * records, vehicle edits, history searches, settings, hardware and system configuration, mostly by
 * passing calls to a FirebirdDbHelper. Create checks the database before returning a provider,
 * while the constructor does no checks. When delta writing is on, record writes, vehicle edits and
 * archive clears also queue CentralizedDbDelta entries in memory. WriteCentralizedDbDeltas flushes
 * that queue through the helper, and ProcessDbDeltas applies deltas that arrive from elsewhere.
 * ClearOldRecords deletes the files linked to each record and skips records that are locked for
 * editing.
 */
using DorvaFen.Core.Classes;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Exceptions;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Interfaces.Providers;
using DorvaFen.Core.Utilities;
using DorvaFen.Remote.Interface;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DorvaFen.Data.Providers.Server
{
    public class DbDataProvider : IDataProvider, IDisposable, ILocalDataHandler
    {
        /// <summary>
        /// Shared by every instance; only ClearOldRecords writes to it, to trace its SQL and report
        /// errors from the file cleanup pass.
        /// </summary>
        protected static readonly ILogger _logger = new NLogLogger(typeof(DbDataProvider).ToString());
        /// <summary>
        /// Owned by this provider: Dispose disposes it, so it must not be shared with another
        /// owner.
        /// </summary>
        private readonly FirebirdDbHelper _helper;
        /// <summary>
        /// Server name written into the servername filters of the queries here and passed to the
        /// helper's per-server reads and writes.
        /// </summary>
        private readonly string _identifier;

        public bool IsConfiguredForWagon { get; private set; }
        /// <summary>
        /// Fixed at construction; when false, no method adds to _deltas.
        /// </summary>
        private readonly bool _writeDeltas;
        /// <summary>
        /// Pending changes for the centralized database, kept until WriteCentralizedDbDeltas hands
        /// them over and clears the list.
        /// </summary>
        private readonly List<CentralizedDbDelta> _deltas;
        /// <summary>
        /// Held only by ReadOldestRecordDt and ClearOldRecords. ClearOldRecords calls
        /// ReadOldestRecordDt while holding it, which works because C# lock lets the same thread
        /// enter again.
        /// </summary>
        private readonly object _sqlExecutionLock = new object();

        /// <summary>
        /// Runs the startup checks in order: helper init, structure check, version read, upgrade if
        /// the stored version differs, and each failure throws DataProviderException. An upgrade is
        /// only tried for a non-empty version, and an empty version throws after that step.
        /// </summary>
        public static DbDataProvider Create(string identifier, DbConfigurationSettings settings, bool isConfiguredForWagon = false, bool writeDeltas = false)
        {
            FirebirdDbHelper dbHelper = new FirebirdDbHelper();
            if (!dbHelper.Init(settings, out string error))
            {
                throw new DataProviderException(ErrorOnStage.DataProviderInitialization, "Не удалось инициализировать базу данных, продолжение работы программы невозможно!\nError: " + error);
            }

            if (dbHelper.VerifyLocalDbStructure().IsStructureOk)
            {
                string version = dbHelper.ReadDbVersion();
                if (!string.IsNullOrEmpty(version) && !dbHelper.CompareDBVersion(version))
                {
                    if (!dbHelper.UpgradeLocalDBFromVersion(version))
                    {
                        throw new DataProviderException(ErrorOnStage.DataProviderInitialization, "Не удалось обновить структуру базы, продолжение работы программы невозможно!");
                    }
                }
                if (string.IsNullOrEmpty(version))
                {
                    throw new DataProviderException(ErrorOnStage.DataProviderInitialization, "Не удалось прочитать номер версии БД, продолжение работы программы невозможно!");
                }
            }
            else
            {
                throw new DataProviderException(ErrorOnStage.DataProviderInitialization, "Структура базы нарушена, продолжение работы программы невозможно!");
            }
            return new DbDataProvider(identifier, dbHelper, isConfiguredForWagon, writeDeltas);
        }

        /// <summary>
        /// Stores the helper as given, with no init or version checks, so callers must pass a
        /// helper that is already ready; Create is the path that checks it.
        /// </summary>
        public DbDataProvider(string identifier, FirebirdDbHelper helper, bool isConfiguredForWagon, bool writeDeltas)
        {
            _helper = helper;
            IsConfiguredForWagon = isConfiguredForWagon;
            _identifier = identifier;
            _writeDeltas = writeDeltas;
            _deltas = new List<CentralizedDbDelta>();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil; null comes back as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value) => value?.Replace("'", "''");

        /// <summary>
        /// Uses the highest channel number in the hardware table as the system count. The count
        /// starts at 1, so with ignoreEmptyConfig set a failed read yields 1 unless the helper
        /// wrote to it.
        /// </summary>
        private int GetSystemCount(bool ignoreEmptyConfig)
        {
            int systemCount = 1;
            if (!_helper.ReadValueTypeData("select max(channel) from hardware", ref systemCount) && !ignoreEmptyConfig)
                throw new DataProviderException(ErrorOnStage.DataProviderInitialization, "Отсутствуют настройки системы досмотра, запустите конфигуратор!");

            return systemCount;
        }
        /// <summary>
        /// Tries each channel from 1 to systemCount inclusive and keeps only those the helper could
        /// read. For example, a count of 3 tries channels 1, 2 and 3, and a missing channel 2 gives
        /// a list of two.
        /// </summary>
        private List<SystemConfiguration> GetSystemConfigurations(int systemCount, bool ignoreEmptyConfig)
        {
            List<SystemConfiguration> systemConfigurations = new List<SystemConfiguration>();
            for (int i = 1; i <= systemCount; i++)
            {
                SystemConfiguration configuration = new SystemConfiguration();
                if (_helper.ReadSystemConfiguration(_identifier, i, configuration))
                    systemConfigurations.Add(configuration);
            }
            if (!ignoreEmptyConfig && systemConfigurations.Count == 0)
                throw new DataProviderException(ErrorOnStage.DataProviderInitialization, "Отсутствуют конфигурации системы! Установите их через конфигуратор!");
            return systemConfigurations;
        }
        /// <summary>
        /// Looks the record up by channel and by time formatted as yyyyMMddHHmmss. Returns null
        /// when the helper finds no event.
        /// </summary>
        public InspectionData GetInspectionData(int channel, DateTime time, string number)
        {
            string timeStr = time.ToString("yyyyMMddHHmmss");
            InspectionData result = new InspectionData();
            if (!_helper.ReadInspectionEvent(_identifier, channel, timeStr, result, false))
            {
                return null;
            }
            return result;
        }
        /// <summary>
        /// When deltas are on, it queues a copy of the new vehicle fields, keyed by channel and the
        /// event time, before the database call. The helper's edit status and message are returned
        /// unchanged.
        /// </summary>
        public VehicleEditStatus UpdateVehicleInfo(int channel, VehicleInfoEditEventArgs e, out string message)
        {
            if (_writeDeltas)
            {
                CentralizedDbDelta delta = new CentralizedDbDelta();
                delta.Operation = DbOperation.UpdateVehicleInfo;
                delta.Table = "vehicles";
                delta.Channel = channel;
                delta.DtStr = string.Format("{0:yyyyMMddHHmmss}", e.DT);
                delta.PlateNumber = e.newVehicleInfo.PlateNumber;
                delta.Vendor = e.newVehicleInfo.Vendor;
                delta.Model = e.newVehicleInfo.Model;
                delta.Owner = e.newVehicleInfo.Owner;
                delta.Driver = e.newVehicleInfo.Driver;
                delta.Registration = e.newVehicleInfo.Registration;
                delta.Direction = e.newVehicleInfo.Direction;
                delta.TrailerNumber = e.newVehicleInfo.TrailerNumber;
                _deltas.Add(delta);
            }

            return _helper.UpdateVehicleInfo(channel, e, out message);
        }
        /// <summary>
        /// Crop edits go straight to the helper and never queue a delta.
        /// </summary>
        public VehicleEditStatus UpdateCropInfo(int channel, DateTime time, CropResults crop, out string message)
        {
            return _helper.UpdateCropInfo(channel, time, crop, out message);
        }
        /// <summary>
        /// Returns this server's records on one channel, keyed by record time. A set DateTime
        /// limits them to a window one hour either side with strict bounds, so 14:30 matches times
        /// after 13:30 and before 15:30. Times are compared as yyyyMMddHHmmss strings.
        /// </summary>
        public Dictionary<DateTime, InspectionVehicleInfo> GetHistorySearchResults(int channel, HistorySearchEventArgs e)
        {
            Dictionary<DateTime, InspectionVehicleInfo> result = new Dictionary<DateTime, InspectionVehicleInfo>();
            StringBuilder builder = new StringBuilder(string.Format("select * from vehicles where servername='{0}' and channel={1}", EscapeSqlLiteral(_identifier), channel));
            if (e.DateTime != default)
            {
                var preDateStr = e.DateTime.AddHours(-1).ToString("yyyyMMddHHmmss");
                var postDateStr = e.DateTime.AddHours(1).ToString("yyyyMMddHHmmss");
                builder.Append(" and dt<'" + postDateStr + "' and dt>'" + preDateStr + "'");
            }
            builder.Append(" order by dt");
            if (_helper.ReadObjectArrayList(builder.ToString(), out List<object[]> reader))
            {
                foreach (object[] data in reader)
                {
                    // Reads the select * columns by position: 2 is the time string, 3 the plate
                    // and 15 the direction, so these indexes follow the vehicles column order.
                    DateTime dateTime = DateTime.ParseExact(data[2] as string, "yyyyMMddHHmmss", null);
                    var plateNumber = data[3] as string;
                    var vehicleDirection = (VehicleDirection)data[15];
                    // Rows come in dt order, so when two rows share a time the first one is kept.
                    if (!result.ContainsKey(dateTime))
                    {
                        result.Add(dateTime, new InspectionVehicleInfo { PlateNumber = plateNumber, Direction = vehicleDirection });
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Reads the channel count first, then loads one configuration per channel. Either step
        /// throws when nothing is configured, unless ignoreEmptyConfig is set.
        /// </summary>
        public List<SystemConfiguration> GetSystemConfigurations(bool ignoreEmptyConfig)
        {
            int systemCount = GetSystemCount(ignoreEmptyConfig);
            return GetSystemConfigurations(systemCount, ignoreEmptyConfig);
        }
        /// <summary>
        /// Returns DateTime.MaxValue when the table is empty or the time cannot be read, so callers
        /// get a value later than any record.
        /// </summary>
        public DateTime ReadOldestRecordDt()
        {
            lock (_sqlExecutionLock)
            {
                if (_helper.ReadRefTypeData("select first(1) dt from vehicles order by dt", out string date) && !string.IsNullOrEmpty(date))
                    return DateTime.ParseExact(date, "yyyyMMddHHmmss", null);
                else
                    return DateTime.MaxValue;
            }
        }
        /// <summary>
        /// Without startDate it starts from the oldest record. Equal start and end select one exact
        /// time, and with no end the range is open-ended. For example, only a start gives where dt
        /// &gt;= start. Rows are first read with the same condition so their files can be removed
        /// before the delete.
        /// </summary>
        public bool ClearOldRecords(DateTime? startDate = null, DateTime? endDate = null)
        {
            lock (_sqlExecutionLock)
            {
                StringBuilder builderForChecking = new StringBuilder("select * from vehicles");
                if (startDate == null)
                    startDate = ReadOldestRecordDt();

                string startDateStr = $"{startDate.Value:yyyyMMddHHmmss}";
                // Formatting through the nullable keeps endDateStr empty when endDate is null,
                // which picks the open-ended condition below.
                string endDateStr = endDate == null ? String.Empty : $"{endDate:yyyyMMddHHmmss}";
                string condition = startDateStr == endDateStr ?
                    " where dt = " + startDateStr :
                    " where dt >= " + startDateStr + (string.IsNullOrEmpty(endDateStr) ? string.Empty : " and dt <= " + endDateStr);

                builderForChecking.Append(condition);
                _logger.Trace(builderForChecking.ToString());
                StringBuilder lockedVehiclesDates = new StringBuilder();
                try
                {
                    foreach (object[] result in _helper.ExecuteQuery(builderForChecking.ToString()))
                    {
                        // Column 1 is the channel and column 2 the time string, the same layout
                        // the delete condition relies on.
                        int channel = (int)result[1];
                        string dateStr = (string)result[2];
                        DateTime date = DateTime.ParseExact(dateStr, "yyyyMMddHHmmss", null);
                        // Records locked for editing keep their files and are excluded from
                        // the delete. The same exclusions go into the delta condition. A lock
                        // taken here only for the check is released at once.
                        var lockStatus = RecordAccessController.TryRecordLock(this, channel, date);
                        // Any status other than Granted or Denied is treated as unlocked, so that
                        // record's files are deleted too.
                        if (lockStatus == VehicleEditPermissionStatus.Granted)
                            RecordAccessController.ReleaseRecordLock(channel, date);
                        if (lockStatus == VehicleEditPermissionStatus.Denied)
                            lockedVehiclesDates.Append(" and dt <> '" + dateStr + "'");
                        else
                        {
                            int inspectionStatus = (int)result[13];
                            //Рентген карта (.map файл)
                            string xRayDataSaveFile = result[3] as string ?? string.Empty;
                            // Only paths ending in .map are removed from column 3; other values
                            // there are left on disk.
                            if (xRayDataSaveFile.EndsWith(".map"))
                            {
                                // Each delete has its own try so that one missing or busy file
                                // does not stop the rest of the cleanup.
                                try
                                {
                                    File.Delete(xRayDataSaveFile);
                                }
                                catch (Exception) { }
                            }
                            //Вырезанные изображения (верх, низ, бок) и их карты
                            for (int i = 0; i <= 2; i++)
                            {
                                var image = result[10 + i] as string;
                                if (!string.IsNullOrEmpty(image))
                                {
                                    //Изображение
                                    try
                                    {
                                        File.Delete(image);
                                    }
                                    catch (Exception) { }
                                    //и его карта
                                    try
                                    {
                                        File.Delete(image + ".map");
                                    }
                                    catch (Exception) { }
                                }
                            }
                            //Карты глазка
                            var PeephVRangeFileNames = JsonConvert.DeserializeObject<Dictionary<int, string>>(result[14] as string ?? string.Empty) ?? new Dictionary<int, string>();
                            foreach (var keyval in PeephVRangeFileNames)
                            {
                                try
                                {
                                    File.Delete(keyval.Value);
                                }
                                catch (Exception) { }

                                try
                                {
                                    File.Delete(keyval.Value + ".map");
                                }
                                catch (Exception) { }
                            }

                            // Column 16 is only read when the row has more than 16 columns, so
                            // rows with fewer columns skip the icon step.
                            if (result.Length > 16)
                            {
                                //Иконка распознавания
                                var iconpath = result[16] as string ?? string.Empty;
                                if (!string.IsNullOrEmpty(iconpath))
                                {
                                    //Изображение
                                    try
                                    {
                                        File.Delete(iconpath);
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error("", ex);
                }
                StringBuilder clearBuilder = new StringBuilder("delete from vehicles");
                clearBuilder.Append(condition);
                clearBuilder.Append(lockedVehiclesDates);
                _logger.Trace(clearBuilder.ToString());
                // The delta carries the same condition and exclusions as the local delete, so the
                // central copy drops the same rows.
                if (_writeDeltas)
                {
                    CentralizedDbDelta delta = new CentralizedDbDelta
                    {
                        Operation = DbOperation.ClearArchive,
                        Table = "vehicles",
                        Condition = $"{condition}{lockedVehiclesDates}"
                    };
                    _deltas.Add(delta);
                }

                // Returns the helper's result for the delete, not for the file cleanup.
                return _helper.ExecuteNonQuery(clearBuilder.ToString());
            }
        }
        /// <summary>
        /// A successful read that gives null falls back to default settings, while a failed read
        /// throws.
        /// </summary>
        public SoftwareSettings GetSoftwareSettings()
        {
            if (_helper.ReadSoftwareSettings(_identifier, out SoftwareSettings result))
                return result ?? new SoftwareSettings();
            else throw new DataProviderException(ErrorOnStage.SoftwareSettingsInitialization, "Can't read software settings!");
        }
        public void UpdateDeviceInfo(HardwareDescriptor deviceDescriptor)
        {
            _helper.WriteDeviceInfo(_identifier, deviceDescriptor);
        }
        /// <summary>
        /// Makes new GUIDs until the helper's check accepts one; the loop has no limit on attempts.
        /// </summary>
        public string CreateInspectionGuid()
        {
            string key;
            do
            {
                key = Guid.NewGuid().ToString();
            } while (!_helper.CheckGuid(key));
            return key;
        }
        /// <summary>
        /// Does nothing when the args hold no records. Otherwise it writes the record and, with
        /// deltas on, queues it with the crop range taken from the bottom image only.
        /// </summary>
        public void WriteInspectionEvent(int channel, string channelName, InspectionFinishedEventArgs args)
        {
            if (!args.IsRecordsEmpty)
            {
                _helper.WriteInspectionEvent(_identifier, channel, args);
                if (_writeDeltas)
                {
                    CentralizedDbDelta delta = new CentralizedDbDelta
                    {
                        Operation = DbOperation.WriteNewRecord,
                        Table = "vehicles",
                        Channel = channel,
                        ChannelName = channelName,
                        DtStr = args.DTStr,
                        PlateNumber = args.PlateNumber,
                        Direction = args.Direction,
                        CropBegin = args.BottomImageCrop.CropBegin,
                        CropEnd = args.BottomImageCrop.CropEnd,
                    };
                    _deltas.Add(delta);
                }
            }
        }
        public void UpdateSoftwareSettings(SoftwareSettings settings)
        {
            _helper.WriteSoftwareSettings(_identifier, settings);
        }
        public bool WriteNewHardware(IEnumerable<HardwareDescriptor> hardwareList)
        {
            return _helper.WriteNewHardware(_identifier, hardwareList);
        }
        public bool WriteSystemDescription(Dictionary<int, string> systemDescription)
        {
            return _helper.WriteSystemDescription(systemDescription);
        }

        /// <summary>
        /// Sends the pending list under the given server name, then clears it whatever the result,
        /// so a failed send is not retried from this queue.
        /// </summary>
        public bool WriteCentralizedDbDeltas(string serverName)
        {
            bool result = _helper.WriteCentralizedDbDeltas(new CentralizedDbData
            {
                ServerName = serverName,
                Deltas = _deltas
            });
            _deltas.Clear();
            return result;
        }
        /// <summary>
        /// Reuses data.Deltas, creating it if null and emptying it first, so earlier contents never
        /// stay. FullData rebuilds a WriteNewRecord delta from every vehicle row of this server in
        /// time order. Otherwise the helper fills data. It returns false when the full read fails.
        /// </summary>
        public bool ReadCentralizedDbDeltas(ref CentralizedDbData data)
        {
            bool result = false;
            if (data.Deltas == null)
                data.Deltas = new List<CentralizedDbDelta>();

            data.Deltas.Clear();

            if (data.FullData)
            {
                string select = "select v.CHANNEL, v.DT, v.PLATENUMBER, v.VENDOR, v.MODEL, v.OWNER, v.DRIVER, v.REGISTRATION, v.DIRECTION, sd.CHANNELNAME from vehicles as v " +
                                "left join SYSTEMDESCRIPTION as sd on sd.CHANNEL = v.CHANNEL where v.SERVERNAME='" + EscapeSqlLiteral(_identifier) + "' " +
                                "order by v.dt";
                if (_helper.ReadObjectArrayList(select, out List<object[]> reader))
                {
                    foreach (object[] row in reader)
                    {
                        // Row positions follow the select list above; column 9 comes from the left
                        // join and holds the channel name for that row's channel.
                        CentralizedDbDelta delta = new CentralizedDbDelta
                        {
                            Operation = DbOperation.WriteNewRecord,
                            Table = "vehicles",
                            Channel = (int)row[0],
                            DtStr = (string)row[1],
                            PlateNumber = (string)row[2],
                            Vendor = (string)row[3],
                            Model = (string)row[4],
                            Owner = (string)row[5],
                            Driver = (string)row[6],
                            Registration = (string)row[7],
                            Direction = (VehicleDirection)row[8],
                            ChannelName = (string)row[9],
                        };
                        data.Deltas.Add(delta);
                    }
                    result = true;
                }
            }
            else
            {
                result = _helper.ReadCentralizedDbDeltas(ref data);
            }

            return result;
        }
        public bool ClearCentralizedDbDeltas()
        {
            return _helper.ClearCentralizedDbDeltas();
        }

        /// <summary>
        /// Calls the helper only when there are deltas, and always returns true whatever the helper
        /// does.
        /// </summary>
        public bool ProcessDbDeltas(CentralizedDbData data)
        {
            if (data.Deltas.Count > 0)
            {
                _helper.UpdateDbWithDeltas(data);
            }
            return true;
        }
        #region Dispose

        /// <summary>
        /// Standard dispose pattern: disposes the helper and stops the finalizer from running for
        /// this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Managed cleanup only happens when disposeManaged is true; this class holds no unmanaged
        /// resources of its own.
        /// </summary>
        protected virtual void Dispose(bool disposeManaged)
        {
            if (disposeManaged)
            {
                _helper?.Dispose();
            }
        }
        #endregion
    }
}
