/*
 * Exercises the Firebird-backed data provider on databases created for each test. Most tests build
 * a local site database through CreateSite and then drive the provider through schema upgrade,
 * hardware and channel configuration, inspection record storage, search, editing, cleanup and
 * settings persistence. The delta test replicates a site's writes into a second, centrally
 * generated database. The Inspection helper builds finish-event arguments whose numbered view
 * records the provider stores and returns keyed by those numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorvaFen.Core.Classes;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Exceptions;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Data.Providers.Server;
using FirebirdSql.Data.FirebirdClient;
using DorvaFen.Tests.Plugins;
using Xunit;

namespace DorvaFen.Tests.Database
{
    public class DbDataProviderTests
    {
        /// <summary>
        /// Server name passed to every provider created here. GetInspectionData is expected to
        /// report it back as ServerName, and the delta test expects central rows to carry it as
        /// SERVERNAME.
        /// </summary>
        private const string Server = "КПП";
        /// <summary>
        /// Fixed base time. Records are spaced from it in minutes, hours and days, so search ranges
        /// and cleanup boundaries fall between known records.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 3, 5, 10, 20, 30);

        /// <summary>
        /// Generates the local database file and opens a provider on it, failing the test with the
        /// generator's error text if generation fails. writeDeltas is passed to Create as its last
        /// argument; the delta test sets it so that writes are queued for the central database.
        /// onCreated lets a test inspect the context used during generation.
        /// </summary>
        internal static DbDataProvider CreateSite(TestDatabase db, bool writeDeltas = false, Action<FirebirdDbContext> onCreated = null)
        {
            Assert.True(FirebirdDbContext.GenerateLocalDb(db.Settings, onCreated, out var error), error);
            return DbDataProvider.Create(Server, db.Settings, false, writeDeltas);
        }

        /// <summary>
        /// DTStr uses the yyyyMMddHHmmss form, so T0 becomes "20240305102030". Records are numbered
        /// from 1 in argument order: Inspection(t, p, "a", "b") gives views {1:"a", 2:"b"}, which
        /// GetInspectionData later returns as Views. Each call gets a fresh Guid and the Exit
        /// direction.
        /// </summary>
        private static InspectionFinishedEventArgs Inspection(DateTime dt, string plate, params string[] records)
        {
            var args = new InspectionFinishedEventArgs { DTStr = dt.ToString("yyyyMMddHHmmss"), PlateNumber = plate, Direction = VehicleDirection.Exit, Guid = Guid.NewGuid().ToString() };
            for (var i = 0; i < records.Length; i++)
                args.AddToRecords(i + 1, records[i]);
            return args;
        }

        [Fact]
        public void NewSiteDatabaseOpensAndAnOlderOneIsUpgraded()
        {
            using (var db = new TestDatabase())
            {
                var created = false;
                // The callback records whether generation ran through a FirebirdDbHelper; the
                // assertion also requires the database file to exist afterwards.
                using (var provider = CreateSite(db, onCreated: context => created = context is FirebirdDbHelper))
                    Assert.True(created && db.Settings.DbFileExists);

                // Downgrades the fresh database by hand. It drops TRAILERNUMBER from both tables
                // and stores version 3.3, so the next Create has an older schema to upgrade.
                using (var helper = new FirebirdDbHelper())
                {
                    helper.Init(db.Settings, out _);
                    helper.ExecuteNonQuery("alter table VEHICLES drop TRAILERNUMBER");
                    helper.ExecuteNonQuery("alter table DELTAS drop TRAILERNUMBER");
                    helper.ExecuteNonQuery("update SOFTWARESETTINGS set SETTINGVALUE = '3.3' where SETTINGNAME = 'DbVersion'");
                }

                // Opening and disposing a provider is all it takes to upgrade. Afterwards the
                // version must read 3.4 and the structure must pass verification.
                using (DbDataProvider.Create(Server, db.Settings)) { }
                using (var helper = new FirebirdDbHelper())
                {
                    helper.Init(db.Settings, out _);
                    Assert.Equal("3.4", helper.ReadDbVersion());
                    Assert.True(helper.VerifyLocalDbStructure().IsStructureOk);
                }
            }
        }

        [Fact]
        public void CentralOrVersionlessDatabaseIsRefused()
        {
            using (var central = new TestDatabase())
            using (var empty = new TestDatabase())
            {
                // Checks only the connection string built for a centralized remote database:
                // server, port and the default server type must carry into the Firebird builder.
                var remote = new FbConnectionStringBuilder(new DbConfigurationSettings { IsCentralizedDb = true, IsLocalDb = false, Server = "central.example", Port = 3051 }.GetConnectionString());
                Assert.Equal(("central.example", 3051, FbServerType.Default), (remote.DataSource, remote.Port, remote.ServerType));

                Assert.True(FirebirdDbContext.GenerateCentralDb(central.Settings, out _));
                // A database generated with the central layout fails the structure check of a site
                // provider, so Create throws at the initialization stage.
                var error = Assert.Throws<DataProviderException>(() => DbDataProvider.Create(Server, central.Settings));
                Assert.Equal(ErrorOnStage.DataProviderInitialization, error.Stage);
                Assert.Contains("Структура базы нарушена", error.Message);

                // An empty database has no version entry, and Create names that in its exception
                // message.
                Assert.True(FirebirdDbContext.GenerateEmptyDb(empty.Settings, out _));
                Assert.Contains("номер версии", Assert.Throws<DataProviderException>(() => DbDataProvider.Create(Server, empty.Settings)).Message);

                // Pointing the settings at a file name that was never generated also makes Create
                // throw.
                empty.Settings.LocalDbName = "missing";
                Assert.Throws<DataProviderException>(() => DbDataProvider.Create(Server, empty.Settings));
            }
        }

        [Fact]
        public void HardwareAndChannelNamesMakeTheConfigurations()
        {
            using (var db = new TestDatabase())
            using (var provider = CreateSite(db))
            {
                // With true, a freshly generated site yields a single configuration for channel 1.
                // With false, the same site without written hardware makes the call throw.
                Assert.Equal(new[] { 1 }, provider.GetSystemConfigurations(true).Select(c => c.Channel));
                Assert.Throws<DataProviderException>(() => provider.GetSystemConfigurations(false));

                var sensor = new HardwareDescriptor { Channel = 2, Guid = TestSensor.Guid, Id = 7, ParametersGuid = TestSensorParameters.Guid, Parameters = new TestSensorParameters() };
                // Writes three descriptors: a known sensor on channel 1, an unrecognised guid on
                // channel 1 that reads back with type None, and a sensor with parameters on
                // channel 2.
                Assert.True(provider.WriteNewHardware(new[]
                {
                    new HardwareDescriptor { Channel = 1, Guid = TestSensor.Guid, Id = 1 },
                    new HardwareDescriptor { Channel = 1, Guid = "unknown", Id = 2 },
                    sensor
                }));
                Assert.True(provider.WriteSystemDescription(new Dictionary<int, string> { [1] = "Въезд", [2] = "Выезд" }));
                ((TestSensorParameters)sensor.Parameters).Threshold = 42;
                provider.UpdateDeviceInfo(sensor);

                var configs = provider.GetSystemConfigurations(false);
                // Configurations come back in channel order with the descriptions given to
                // WriteSystemDescription.
                Assert.Equal(new[] { (1, "Въезд"), (2, "Выезд") }, configs.Select(c => (c.Channel, c.Description)));
                Assert.Equal(new[] { (1, ObjectType.Sensor), (2, ObjectType.None) }, configs[0].Hardware.Select(h => (h.Id, h.Type)));
                var read = configs[1].Hardware.Single();
                Assert.Equal((2, 7, ObjectType.Sensor), (read.Channel, read.Id, read.Type));
                Assert.Equal(42, ((TestSensorParameters)read.Parameters).Threshold);
            }
        }

        [Fact]
        public void RecordsAreWrittenFoundListedAndEdited()
        {
            using (var db = new TestDatabase())
            using (var provider = CreateSite(db))
            {
                // The provider-made guid is stored on the first record and must come back from
                // GetInspectionData. A second call must yield a different guid.
                var guid = provider.CreateInspectionGuid();
                var first = Inspection(T0, "A111AA", "view1.rec", "view2.rec");
                first.Guid = guid;
                first.BottomImageFile = "bottom.data";
                // Crop bounds 3 and 90 are stored with the bottom image name and read back as a
                // triple.
                first.BottomImageCrop.CropBegin = 3;
                first.BottomImageCrop.CropEnd = 90;
                provider.WriteInspectionEvent(1, "Въезд", first);
                provider.WriteInspectionEvent(1, "Въезд", Inspection(T0.AddMinutes(30), "B222BB", "view1.rec"));
                provider.WriteInspectionEvent(1, "Въезд", Inspection(T0.AddHours(2), "C333CC", "view1.rec"));
                // This record has no views. None of the searches below returns it, while the three
                // records with views are found.
                provider.WriteInspectionEvent(1, "Въезд", Inspection(T0.AddHours(3), "E444EE"));
                Assert.NotEqual(guid, provider.CreateInspectionGuid());

                // Records are looked up by channel and exact time; the same time on channel 2
                // finds nothing and gives null rather than throwing.
                var data = provider.GetInspectionData(1, T0, null);
                Assert.Equal((Server, 1, T0, "A111AA", VehicleDirection.Exit, guid), (data.ServerName, data.Channel, data.DT, data.VehicleInfo.PlateNumber, data.VehicleInfo.Direction, data.Guid));
                Assert.Equal(new Dictionary<int, string> { [1] = "view1.rec", [2] = "view2.rec" }, data.Views);
                Assert.Equal(("bottom.data", 3, 90), (data.BottomImage, data.BottomImageCrop.CropBegin, data.BottomImageCrop.CropEnd));
                Assert.Null(provider.GetInspectionData(2, T0, null));

                // Default search arguments return the three records with views in time order.
                Assert.Equal(new[] { "A111AA", "B222BB", "C333CC" }, provider.GetHistorySearchResults(1, new HistorySearchEventArgs()).Values.Select(v => v.PlateNumber));
                // With T0 plus ten minutes as the first argument, only the records at T0 and
                // T0+30min come back; the one two hours later does not.
                Assert.Equal(new[] { "A111AA", "B222BB" }, provider.GetHistorySearchResults(1, new HistorySearchEventArgs(T0.AddMinutes(10), null, false, -1)).Values.Select(v => v.PlateNumber));

                // The edit is matched by channel and the DT set here. Plate, trailer and direction
                // are all replaced, while crop bounds go through the separate UpdateCropInfo call.
                var edit = new VehicleInfoEditEventArgs { DT = T0 };
                edit.newVehicleInfo.PlateNumber = "K555KK";
                edit.newVehicleInfo.TrailerNumber = "AB1234";
                edit.newVehicleInfo.Direction = VehicleDirection.Entry;
                Assert.Equal(VehicleEditStatus.Success, provider.UpdateVehicleInfo(1, edit, out _));
                Assert.Equal(VehicleEditStatus.Success, provider.UpdateCropInfo(1, T0, new CropResults { CropBegin = 10, CropEnd = 20 }, out _));
                data = provider.GetInspectionData(1, T0, null);
                Assert.Equal(("K555KK", "AB1234", VehicleDirection.Entry, 10, 20), (data.VehicleInfo.PlateNumber, data.VehicleInfo.TrailerNumber, data.VehicleInfo.Direction, data.BottomImageCrop.CropBegin, data.BottomImageCrop.CropEnd));

                // A time with no record yields RecordNotFound and a non-empty message instead of
                // an exception.
                edit.DT = T0.AddDays(1);
                Assert.Equal(VehicleEditStatus.RecordNotFound, provider.UpdateVehicleInfo(1, edit, out var message));
                Assert.NotEmpty(message);
            }
        }

        [Fact]
        public void OldRecordsAreClearedWithTheirFilesButLockedOnesStay()
        {
            using (var recording = new TestRecording())
            using (var db = new TestDatabase())
            using (var provider = CreateSite(db))
            {
                // Collects four paths per record in write order: view, view map, bottom image,
                // bottom map. The first eight entries are therefore the files of the records at T0
                // and T0+1h.
                var files = new List<string>();
                for (var i = 0; i < 3; i++)
                {
                    var view = recording.WriteView($"view{i}.rec", new[] { new byte[] { 1 } }, T0, true);
                    var bottom = recording.WriteBottomImage($"bottom{i}.data", 4, 4, (x, y) => 0);
                    var args = Inspection(T0.AddHours(i), "A111AA", view);
                    args.BottomImageFile = bottom;
                    provider.WriteInspectionEvent(1, "Въезд", args);
                    files.AddRange(new[] { view, view + ".map", bottom, bottom + ".map" });
                }

                // The oldest record time is T0, the first record written.
                Assert.Equal(T0, provider.ReadOldestRecordDt());
                // Locks the record at T0+1h under the id "editor" before the cleanup runs.
                Assert.Equal(VehicleEditPermissionStatus.Granted, RecordAccessController.TryRecordLock(provider, 1, T0.AddHours(1), "editor"));

                // Clears the range T0 to T0+1h. The record at T0 is removed with its four files,
                // the locked record at T0+1h stays with its files, and the record at T0+2h lies
                // outside the range.
                provider.ClearOldRecords(T0, T0.AddHours(1));

                Assert.Equal(new[] { T0.AddHours(1), T0.AddHours(2) }, provider.GetHistorySearchResults(1, new HistorySearchEventArgs()).Keys);
                Assert.Equal(new[] { false, false, false, false, true, true, true, true }, files.Take(8).Select(File.Exists));
                // The removed record can no longer be locked and reports NotFound.
                Assert.Equal(VehicleEditPermissionStatus.NotFound, RecordAccessController.TryRecordLock(provider, 1, T0));
                // The lock is released before the argument-less cleanup. After that cleanup the
                // oldest time reads as DateTime.MaxValue, the value given once no records remain.
                RecordAccessController.ReleaseAllRecordsWithId("editor");

                provider.ClearOldRecords();
                Assert.Equal(DateTime.MaxValue, provider.ReadOldestRecordDt());
            }
        }

        [Fact]
        public void SoftwareSettingsRoundTripAndTheSeedReadsAsDefaults()
        {
            using (var db = new TestDatabase())
            using (var provider = CreateSite(db))
            {
                // Settings read from a freshly seeded database must match a default RecordSettings
                // for ClearOldDepth.
                var defaults = provider.GetSoftwareSettings();
                Assert.Equal(new RecordSettings().ClearOldDepth, defaults.Record.ClearOldDepth);

                var settings = new SoftwareSettings { SwitchToActivePost = true };
                settings.Record.ClearOldDepth = 7;
                settings.Protocol.PeriodOfDays = 14;
                // The layout entry is created before Get is called on it. The round trip then
                // shows that a nested panel position is stored and read back.
                settings.Layouts[Core.Classes.Consts.AppLayoutType.Fullscreen] = new WindowLayoutSettings();
                settings.Layouts[Core.Classes.Consts.AppLayoutType.Fullscreen].Get(1, "HistoryPanel").X = 120;
                provider.UpdateSoftwareSettings(settings);

                var read = provider.GetSoftwareSettings();
                Assert.True(read.SwitchToActivePost);
                // PeriodOfDays is compared as the decimal 14m.
                Assert.Equal((7, 14m), (read.Record.ClearOldDepth, read.Protocol.PeriodOfDays));
                Assert.Equal(120, read.Layouts[Core.Classes.Consts.AppLayoutType.Fullscreen].Get(1, "HistoryPanel").X);
            }
        }

        [Fact]
        public void DeltasAreQueuedReadClearedAndAppliedToTheCentralDatabase()
        {
            using (var siteDb = new TestDatabase())
            using (var centralDb = new TestDatabase())
            using (var site = CreateSite(siteDb, writeDeltas: true))
            {
                // With writeDeltas set, these writes also queue deltas. The read below finds two
                // new records and one vehicle edit, in the order made, and nothing for the system
                // description.
                site.WriteSystemDescription(new Dictionary<int, string> { [1] = "Въезд" });
                site.WriteInspectionEvent(1, "Въезд", Inspection(T0, "A111AA", "view.rec"));
                site.WriteInspectionEvent(1, "Въезд", Inspection(T0.AddHours(1), "B222BB", "view.rec"));
                var edit = new VehicleInfoEditEventArgs { DT = T0 };
                edit.newVehicleInfo.PlateNumber = "K555KK";
                edit.newVehicleInfo.TrailerNumber = "T0001";
                site.UpdateVehicleInfo(1, edit, out _);
                Assert.True(site.WriteCentralizedDbDeltas(Server));

                var data = new CentralizedDbData();
                // Without FullData only the queued operations are read.
                Assert.True(site.ReadCentralizedDbDeltas(ref data));
                Assert.Equal(new[] { DbOperation.WriteNewRecord, DbOperation.WriteNewRecord, DbOperation.UpdateVehicleInfo }, data.Deltas.Select(d => d.Operation).ToArray());

                // A record of another server in the same file is neither this server's delta nor
                // found by a plate of this server's.
                using (var connection = new FbConnection(siteDb.Settings.GetConnectionString()))
                using (var command = new FbCommand("insert into VEHICLES (SERVERNAME, CHANNEL, DT, PLATENUMBER) values (@server, 1, '20240305130000', @plate)", connection))
                {
                    // Inserts a row for another server directly into the site file. Its plate
                    // contains a single quote.
                    connection.Open();
                    command.Parameters.Add("@server", "Другой");
                    command.Parameters.Add("@plate", "C'333CC");
                    command.ExecuteNonQuery();
                    // The WHERE clause is built from the plate list with this command passed in
                    // and its parameters cleared first. The quoted plate must find the other
                    // server's row, and the second value must not widen the match.
                    command.Parameters.Clear();
                    command.CommandText = "select SERVERNAME from VEHICLES" + new List<string> { "C'333CC", "X' OR 1=1 --" }.ToWhereSqlQuery("PLATENUMBER", command);
                    Assert.Equal("Другой", command.ExecuteScalar());
                }

                // FullData returns full records. The first record carries the edited plate K555KK
                // and the channel name, and the row inserted for another server is not among the
                // deltas.
                var full = new CentralizedDbData { FullData = true };
                Assert.True(site.ReadCentralizedDbDeltas(ref full));
                Assert.Equal(new[] { ("K555KK", "Въезд"), ("B222BB", "Въезд") }, full.Deltas.Select(d => (d.PlateNumber, d.ChannelName)));

                Assert.True(FirebirdDbContext.GenerateCentralDb(centralDb.Settings, out _));
                // The central provider is built directly on a helper opened on the generated
                // central database.
                var helper = new FirebirdDbHelper();
                helper.Init(centralDb.Settings, out _);
                using (var central = new DbDataProvider("central", helper, false, false))
                {
                    // Deltas are applied under the site server name, which becomes SERVERNAME in
                    // the central rows.
                    data.ServerName = Server;
                    Assert.True(central.ProcessDbDeltas(data));
                    Assert.True(helper.ReadObjectArrayList("select SERVERNAME, PLATENUMBER, CHANNELNAME, TRAILERNUMBER from VEHICLES order by DT", out var rows));
                    // The edited record keeps trailer T0001. The other record's trailer reads back
                    // as an empty string.
                    Assert.Equal(new[] { (Server, "K555KK", "Въезд", "T0001"), (Server, "B222BB", "Въезд", "") }, rows.Select(r => ((string)r[0], (string)r[1], (string)r[2], r[3] as string)));
                }

                // After the queue is cleared, a fresh read returns no deltas.
                Assert.True(site.ClearCentralizedDbDeltas());
                data = new CentralizedDbData();
                site.ReadCentralizedDbDeltas(ref data);
                Assert.Empty(data.Deltas);
            }
        }
    }
}
