/*
 * Main runs both sides of the remote interface in one process. It creates a Firebird site database
 * and writes the inspections through a DbDataProvider, then attaches the request handlers in
 * Serve, starts the server and runs Ask against it. Serve answers every request from that same
 * provider, and the edit handlers take and release a record lock through RecordAccessController,
 * keyed by the client id. Ask sends one request at a time and blocks until the matching reply
 * event completes its TaskCompletionSource, so each step sees the state left by the one before. It
 * ends with a search for the edited plate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DorvaFen.Core.Classes;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Data.Providers.Server;
using DorvaFen.Remote.Interface.Client;
using DorvaFen.Remote.Interface.Server;

namespace DorvaFen.Example
{
    /// <summary>
    /// Usage: DorvaFen.Example.exe FOLDER PLATE [PLATE...]
    /// Creates a site database in FOLDER, records one inspection per plate on channel 1, serves it
    /// to a remote client on this machine and prints what the client gets back.
    /// </summary>
    public static class Program
    {
        private const string Server = "КПП";
        private const int Channel = 1;

        public static int Main(string[] args)
        {
            // At least a folder and one plate are required; otherwise the program prints the usage
            // line and exits with code 1.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: DorvaFen.Example.exe FOLDER PLATE [PLATE...]");
                return 1;
            }

            Directory.CreateDirectory(args[0]);
            // The folder is made absolute here because settings.Directory is reused below to build
            // the record paths.
            var settings = new DbConfigurationSettings { Directory = Path.GetFullPath(args[0]), LocalDbName = "example", FbClientDll = "libfbclient.so.2" };
            // When creation fails, the out error carries the reason and the program exits with
            // code 1 before any provider exists.
            if (!FirebirdDbContext.GenerateLocalDb(settings, null, out var error))
            {
                Console.Error.WriteLine("Can't create the database: " + error);
                return 1;
            }

            using (var provider = DbDataProvider.Create(Server, settings))
            {
                var now = DateTime.Now;
                for (var i = 1; i < args.Length; i++)
                {
                    // Each plate gets a timestamp (i - args.Length) minutes from now, so the last
                    // plate lands one minute before now. For example, with args FOLDER A B,
                    // args.Length is 3: A is dated two minutes ago and B one minute ago.
                    var inspection = new InspectionFinishedEventArgs { DTStr = now.AddMinutes(i - args.Length).ToString("yyyyMMddHHmmss"), PlateNumber = args[i], Guid = provider.CreateInspectionGuid() };
                    // Registers a record path under view 1, named after the plate's position in
                    // args.
                    inspection.AddToRecords(1, Path.Combine(settings.Directory, $"view1_{i}.rec"));
                    provider.WriteInspectionEvent(Channel, "Въезд", inspection);
                }

                // Handlers are attached in Serve before Start, so any request the server receives
                // after starting meets a subscribed handler.
                var server = new DorvaFenRemoteServer();
                Serve(server, provider);
                server.Start();
                try
                {
                    Ask(server.LocalEndPoint.Port);
                }
                finally
                {
                    // The server stops even when Ask throws, for example on a timeout or a failed
                    // connect; the using block then disposes the provider.
                    server.Stop();
                }
            }
            return 0;
        }

        /// <summary>
        /// Answers the client's requests from the provider.
        /// </summary>
        private static void Serve(DorvaFenRemoteServer server, DbDataProvider provider)
        {
            // This local function is shared by the full-history and search handlers, so both build
            // their HistoryTableEntries the same way from provider results.
            HistoryTableEntries Search(int channel, HistorySearchEventArgs search) =>
                HistoryTableEntries.CreateFromVehicleInfoDict(channel, provider.GetHistorySearchResults(channel, search));

            // A full-history request is answered with a list holding only channel 1, built from a
            // search with default arguments.
            server.GetFullHistoryTableMessageReceived += (s, id) =>
                server.SendFullHistoryTablesToClient(id, new List<HistoryTableEntries> { Search(Channel, new HistorySearchEventArgs()) });
            server.SearchInHistoryTableMessageReceived += (s, id, channel, search) => server.SendFoundEntriesToClient(id, Search(channel, search));
            server.InspectionEventMessageReceived += (s, id, entries, frame, part) =>
            {
                var data = provider.GetInspectionData(entries.Channel, entries.EntryDate, entries.EntryNumber);
                // When the provider returns null for the channel, date and plate, the reply
                // carries RecordNotFound.
                server.SendInspectionEventToClient(id, data, data != null ? RecordRequestResult.RecordFound : RecordRequestResult.RecordNotFound);
            };
            server.VehicleEditPermissionRequestReceived += (s, id, entry) =>
                server.SendVehicleEditPermissionResponse(id, entry, RecordAccessController.TryRecordLock(provider, entry.Channel, entry.EntryDate, id));
            server.VehicleEditRequestReceived += (s, id, channel, edit, numbers, crop) =>
            {
                var status = provider.UpdateVehicleInfo(channel, edit, out var message);
                // The lock is released after the update whatever status it returned, with the same
                // channel, date and id used when it was taken. This lets a later permission
                // request lock the record again.
                RecordAccessController.ReleaseRecordLock(channel, edit.DT, id);
                server.SendVehicleEditResponse(id, channel, message, status, edit.newVehicleInfo);
            };
        }

        /// <summary>
        /// Connects a client, asks for the history, the first record and an edit of it, and prints
        /// the answers.
        /// </summary>
        private static void Ask(int port)
        {
            // Each reply kind gets its own TaskCompletionSource, completed from the client's event
            // handlers. TrySetResult makes a second reply of the same kind a no-op rather than an
            // exception.
            var history = new TaskCompletionSource<List<HistoryTableEntries>>();
            var record = new TaskCompletionSource<DorvaFen.Core.Classes.Remote.Messages.MessageTypes.InspectionEventResponse>();
            var permission = new TaskCompletionSource<VehicleEditPermissionStatus>();
            var edited = new TaskCompletionSource<VehicleEditStatus>();
            var found = new TaskCompletionSource<HistoryTableEntries>();

            var client = new DorvaFenRemoteClient("127.0.0.1", port);
            client.GetFullHistoryTableResponseReceived += (s, tables) => history.TrySetResult(tables);
            client.InspectionEventResponseReceived += (s, answer) => record.TrySetResult(answer);
            client.VehicleEditPermissionResponseReceived += (s, entry, status) => permission.TrySetResult(status);
            client.VehicleEditResponseReceived += (s, channel, message, status, info) => edited.TrySetResult(status);
            client.SearchInHistoryTableReceived += (s, entries) => found.TrySetResult(entries);
            // Blocks until the connection attempt finishes; a false result stops Ask before any
            // request is sent.
            if (!client.Connect().Result)
                throw new InvalidOperationException("Can't connect to the server");

            client.GetHistoryTableRequest();
            // First throws if no table for channel 1 came back.
            var table = Wait(history).First(t => t.Channel == Channel);
            Console.WriteLine($"History of channel {table.Channel}:");
            foreach (var entry in table.Entries)
                Console.WriteLine($"  {entry.DT:yyyy-MM-dd HH:mm:ss}  {entry.PlateNumber}");

            // The first history row is turned into a single-entry key that the record, permission
            // and edit requests all reuse.
            var first = HistoryTableEntries.CreateForSingleEntry(Channel, table.Entries[0].DT, table.Entries[0].PlateNumber, table.Entries[0].Direction);
            client.SendInspectionEventRequest(first);
            var response = Wait(record);
            Console.WriteLine($"Record {response.DT:yyyy-MM-dd HH:mm:ss}: {response.RequestResult}, plate {response.VehicleInfo.PlateNumber}, guid {response.Guid}");

            client.SendVehicleEditPermissionRequest(first);
            Console.WriteLine($"Edit permission: {Wait(permission)}");
            // DT picks the record to edit; the old plate is kept and the new one is the old plate
            // with "-EDITED" appended.
            var edit = new VehicleInfoEditEventArgs { DT = first.EntryDate };
            edit.oldVehicleInfo.PlateNumber = first.EntryNumber;
            edit.newVehicleInfo.PlateNumber = first.EntryNumber + "-EDITED";
            client.SendVehicleEditRequest(Channel, edit, new DorvaFen.Core.Classes.Helpers.RecordMap(), new DorvaFen.Core.Classes.Images.CropResults());
            Console.WriteLine($"Edit: {Wait(edited)}");

            // The start and end bounds are both the entry date, so the search is narrowed to the
            // edited record's time.
            client.GetHistoryTableRequest(Channel, edit.newVehicleInfo.PlateNumber, first.EntryDate, first.EntryDate, false);
            foreach (var entry in Wait(found).Entries)
                Console.WriteLine($"Found near {first.EntryDate:HH:mm:ss}: {entry.DT:yyyy-MM-dd HH:mm:ss}  {entry.PlateNumber}");

            client.Disconnect();
        }

        private static T Wait<T>(TaskCompletionSource<T> source)
        {
            // Waits at most 30 seconds for a reply; after that the whole run fails with
            // TimeoutException instead of hanging.
            if (!source.Task.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The server did not answer");
            return source.Task.Result;
        }
    }
}
