/*
 * End-to-end tests of the request and notification messages between a started server and its
 * clients, most built on RemoteLink with server handlers attached before start. Each test sends
 * from one side and records what the other side's event received in a task source or
 * BlockingQueue. It answers from that handler, then checks both the request as the receiver
 * decoded it and the reply. Helpers build history tables and camera descriptors around the fixed
 * T0, and TestRecording writes view and underside files to disk. Two tests call VideoSnapshots and
 * BinarySerializer directly, with no network.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using Xunit;

namespace DorvaFen.Tests.Remote
{
    public class RemoteMessagesTests
    {
        /// <summary>
        /// One fixed timestamp for every test, so times sent and received can be compared exactly.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 3, 5, 10, 20, 30);

        /// <summary>
        /// Builds a table on the channel with one Exit entry per plate, entry i at T0 plus i
        /// minutes; Table(1, "A111AA", "B222BB") gives entries at T0 and T0 + 1 minute.
        /// </summary>
        private static HistoryTableEntries Table(int channel, params string[] plates) =>
            new HistoryTableEntries(channel, plates.Select((p, i) => new HistoryTableEntry { DT = T0.AddMinutes(i), PlateNumber = p, Direction = VehicleDirection.Exit }).ToList());

        /// <summary>
        /// Camera descriptor with fixed guids; only channel and id vary between calls.
        /// </summary>
        private static HardwareDescriptor Camera(int channel, int id) =>
            new HardwareDescriptor { Channel = channel, Id = id, Type = ObjectType.Camera, Guid = "camera-guid", ParametersGuid = "params-guid" };

        [Fact]
        public void HistoryRequestsGetTheirTables()
        {
            // Captures the search as the server decoded it, so the request can be checked apart
            // from the reply.
            var search = new TaskCompletionSource<(int, HistorySearchEventArgs)>();
            using (var link = new RemoteLink(server =>
            {
                // Handlers answer to the id of the client that asked.
                server.GetFullHistoryTableMessageReceived += (s, id) =>
                    server.SendFullHistoryTablesToClient(id, new List<HistoryTableEntries> { Table(1, "A111AA", "B222BB"), Table(2, "C333CC", "E444EE") });
                server.SearchInHistoryTableMessageReceived += (s, id, channel, args) =>
                {
                    search.TrySetResult((channel, args));
                    server.SendFoundEntriesToClient(id, Table(channel, "K555KK", "M666MM"));
                };
            }))
            {
                var full = new TaskCompletionSource<List<HistoryTableEntries>>();
                var found = new TaskCompletionSource<HistoryTableEntries>();
                link.First.GetFullHistoryTableResponseReceived += (s, tables) => full.TrySetResult(tables);
                link.First.SearchInHistoryTableReceived += (s, entries) => found.TrySetResult(entries);

                // With no arguments this asks for the full tables; the handler answers with two
                // channels of two entries each.
                link.First.GetHistoryTableRequest();
                var tables = full.Await();
                Assert.Equal(new[] { 1, 2 }, tables.Select(t => t.Channel));
                Assert.Equal(new[] { "A111AA", "B222BB" }, tables[0].Entries.Select(e => e.PlateNumber));
                // The second table's times follow Table's spacing: T0, then T0 + 1 minute.
                Assert.Equal(new[] { T0, T0.AddMinutes(1) }, tables[1].Entries.Select(e => e.DT));
                Assert.Equal(VehicleDirection.Exit, tables[1].Entries[1].Direction);

                // A search: channel 2, pattern K555*, from T0 to T0 + 3 hours, and false as the
                // last argument.
                link.First.GetHistoryTableRequest(2, "K555*", T0, T0.AddHours(3), false);
                var (channel, args) = search.Await();
                Assert.Equal(2, channel);
                Assert.Equal("K555*", args.Number);
                // The server side is expected to see the start one hour earlier than the T0 the
                // client passed.
                Assert.Equal(T0.AddHours(-1), args.DateTimeFrom);
                var entries = found.Await();
                Assert.Equal(2, entries.Channel);
                // The reply is the handler's fixed table on the requested channel, whatever the
                // pattern was.
                Assert.Equal(new[] { "K555KK", "M666MM" }, entries.Entries.Select(e => e.PlateNumber));
            }
        }

        [Fact]
        public void InspectionEventIsSentFoundOrNotFound()
        {
            using (var recording = new TestRecording())
            {
                // Guid, Splitted and the vehicle fields are set so the found reply can be checked
                // field by field.
                var data = new InspectionData { Channel = 1, DT = T0, Guid = "record-guid", Splitted = true };
                data.VehicleInfo.PlateNumber = "A111AA";
                data.VehicleInfo.Vendor = "Kamaz";
                // Views hold the paths WriteView returns; view 1 has two frames and view 2 has
                // one.
                data.Views[1] = recording.WriteView("view1", new[] { new byte[] { 1, 2 }, new byte[] { 3 } }, T0, true);
                data.Views[2] = recording.WriteView("view2", new[] { new byte[] { 4 } }, T0, true);
                var requested = new TaskCompletionSource<(HistoryTableEntries, int, int)>();

                // The handler answers found only for plate A111AA and sends null data with
                // RecordNotFound for any other plate.
                using (var link = new RemoteLink(server => server.InspectionEventMessageReceived += (s, id, entries, frame, part) =>
                {
                    requested.TrySetResult((entries, frame, part));
                    var found = entries.Entries[0].PlateNumber == "A111AA";
                    server.SendInspectionEventToClient(id, found ? data : null, found ? RecordRequestResult.RecordFound : RecordRequestResult.RecordNotFound);
                }))
                {
                    // A queue rather than a task source, because the same event fires once per
                    // request and the test makes two.
                    var responses = new BlockingQueue<Core.Classes.Remote.Messages.MessageTypes.InspectionEventResponse>();
                    link.First.InspectionEventResponseReceived += (s, response) => responses.Add(response);

                    // Frame 3 and part 2 travel with the entry and must reach the handler
                    // unchanged.
                    link.First.SendInspectionEventRequest(HistoryTableEntries.CreateForSingleEntry(1, T0, "A111AA", VehicleDirection.Entry), 3, 2);
                    var (entries, frame, part) = requested.Await();
                    Assert.Equal((1, T0, 3, 2), (entries.Channel, entries.EntryDate, frame, part));
                    var response = responses.Take();
                    Assert.Equal(RecordRequestResult.RecordFound, response.RequestResult);
                    Assert.Equal(("A111AA", "Kamaz", "record-guid", true), (response.VehicleInfo.PlateNumber, response.VehicleInfo.Vendor, response.Guid, response.IsSplitted));
                    // Each view map is the bytes of the .map file written next to its view, one
                    // per view.
                    Assert.Equal(File.ReadAllBytes(data.Views[2] + ".map"), response.ViewMaps[2]);
                    Assert.Equal(2, response.ViewMaps.Count);

                    // No frame or part here; the handler's answer depends only on the plate.
                    link.First.SendInspectionEventRequest(HistoryTableEntries.CreateForSingleEntry(1, T0, "X000XX", VehicleDirection.Entry));
                    response = responses.Take();
                    Assert.Equal(RecordRequestResult.RecordNotFound, response.RequestResult);
                    // A not-found reply carries channel -1.
                    Assert.Equal(-1, response.Channel);
                }
            }
        }

        [Fact]
        public void VideoSnapshotsTravelWithTheirEntry()
        {
            using (var recording = new TestRecording())
            {
                // Both views have two frames, so frame index 1 selects the second frame of each.
                var data = new InspectionData { Channel = 1, DT = T0 };
                data.Views[1] = recording.WriteView("view1", new[] { new byte[] { 1, 2 }, new byte[] { 3, 4, 5 } }, T0, true);
                data.Views[2] = recording.WriteView("view2", new[] { new byte[] { 6 }, new byte[] { 7, 8 } }, T0, true);
                // An 8 by 4 underside whose pixel values depend only on x.
                data.BottomImage = recording.WriteBottomImage("bottom.data", 8, 4, (x, y) => (byte)(x * 10));
                var requested = new TaskCompletionSource<(int, int, int, int)>();

                // The handler builds snapshots from the in-memory InspectionData, using the frame
                // and current index the client sent.
                using (var link = new RemoteLink(server => server.SnapshotsRequestReceived += (s, id, entry, frame, current, view, options) =>
                {
                    requested.TrySetResult((frame, current, view, options));
                    server.SendSnapshotsToClient(id, entry, VideoSnapshots.CreateSnapshotFromInspectionEvent(data, frame, current));
                }))
                {
                    var received = new TaskCompletionSource<(HistoryTableEntries, VideoSnapshots)>();
                    link.First.FrameReceived += (s, entry, snapshots) => received.TrySetResult((entry, snapshots));

                    // These arguments arrive as frame 1, current -1, view -1 and options 0, as the
                    // next assertion shows.
                    link.First.SendFrameRequestEx(1, -1, HistoryTableEntries.CreateForSingleEntry(1, T0, "A111AA", VehicleDirection.Entry), -1, 0);
                    Assert.Equal((1, -1, -1, 0), requested.Await());
                    var (sentEntry, snapshots) = received.Await();
                    Assert.Equal(("A111AA", T0), (sentEntry.EntryNumber, sentEntry.EntryDate));
                    Assert.Equal(1, snapshots.FramesIndx);
                    // Frame 1 of view 1 is { 3, 4, 5 } and frame 1 of view 2 is { 7, 8 }.
                    Assert.Equal(new byte[] { 3, 4, 5 }, snapshots.CameraSnapshots[1]);
                    Assert.Equal(new byte[] { 7, 8 }, snapshots.CameraSnapshots[2]);
                    // A 54-byte header plus 8 × 4 pixels at 3 bytes each: 54 + 96 = 150 bytes.
                    Assert.Equal(54 + 8 * 4 * 3, snapshots.BottomImage.Length);
                }

                // A frame past the last split point gets the last band of the underside.
                var scan = data.BottomImage;
                // Pixels are set to y * 10, so every byte in a row has the same value; the extra
                // argument 2 goes to WriteBottomImage.
                data.BottomImage = recording.WriteBottomImage("split.data", 8, 4, (x, y) => (byte)(y * 10), 2);
                // Byte 54 is the first byte after the header, and 20 is the value written for row
                // y = 2.
                Assert.Equal(20, VideoSnapshots.CreateSnapshotFromInspectionEvent(data, 3).BottomImage[54]);

                // From a data source, a centre image turned into JPEG still comes with both side strips.
                data.BottomImage = recording.PathOf("bottom.bmp");
                using (var image = new System.Drawing.Bitmap(8, 4))
                    image.Save(data.BottomImage, System.Drawing.Imaging.ImageFormat.Bmp);
                File.Copy(scan + ".map", data.BottomImage + ".map");
                var source = new Video.TestInspection();
                // TestInspection must accept the data before snapshots can be taken from it.
                Assert.True(source.Initialize(data));
                var fromSource = VideoSnapshots.CreateSnapshotFromSource(source, 0, -1, -1, 2);
                // 0xFF 0xD8 is the JPEG start-of-image marker.
                Assert.Equal((0xFF, 0xD8), (fromSource.BottomImage[0], fromSource.BottomImage[1]));
                // Each side strip equals the bitmap file's bytes as written to disk.
                Assert.Equal(File.ReadAllBytes(data.BottomImage), fromSource.BottomLeftImage);
                Assert.Equal(File.ReadAllBytes(data.BottomImage), fromSource.BottomRightImage);
            }
        }

        /// <summary>
        /// Minimal serializable type with one list of strings at index 0, for the null-entry test.
        /// </summary>
        public class Names : Core.Classes.Serialization.IBinarySerializable
        {
            [Core.Classes.Serialization.SerializableValue(0)]
            public List<string> Items { get; set; } = new List<string>();
        }

        [Fact]
        public void AStringListWithAnEmptyEntryIsSerialized()
        {
            var serializer = new Core.Classes.Serialization.BinarySerializer<Names>();
            var stream = new MemoryStream();
            // The stream is passed by ref, so ToArray reads whatever stream the serializer leaves
            // in the variable.
            serializer.SerializeData(new Names { Items = { "a", null } }, ref stream);
            // The null entry comes back as an empty string, not as null.
            Assert.Equal(new[] { "a", "" }, serializer.DeserializeData(stream.ToArray()).Items);
        }

        [Fact]
        public void EditPermissionAndEditAreAnswered()
        {
            var edited = new TaskCompletionSource<(int, VehicleInfoEditEventArgs, RecordMap, CropResults)>();
            using (var link = new RemoteLink(server =>
            {
                // Permission is always granted, and the entry goes back with the status.
                server.VehicleEditPermissionRequestReceived += (s, id, entry) => server.SendVehicleEditPermissionResponse(id, entry, VehicleEditPermissionStatus.Granted);
                server.VehicleEditRequestReceived += (s, id, channel, args, map, crop) =>
                {
                    edited.TrySetResult((channel, args, map, crop));
                    // The reply echoes the channel and the new vehicle info from the request, with
                    // a fixed message.
                    server.SendVehicleEditResponse(id, channel, "saved", VehicleEditStatus.Success, args.newVehicleInfo);
                };
            }))
            {
                var permission = new TaskCompletionSource<(HistoryTableEntries, VehicleEditPermissionStatus)>();
                var editResult = new TaskCompletionSource<(int, string, VehicleEditStatus, InspectionVehicleInfo)>();
                link.First.VehicleEditPermissionResponseReceived += (s, entry, status) => permission.TrySetResult((entry, status));
                link.First.VehicleEditResponseReceived += (s, channel, message, status, info) => editResult.TrySetResult((channel, message, status, info));

                link.First.SendVehicleEditPermissionRequest(HistoryTableEntries.CreateForSingleEntry(2, T0, "A111AA", VehicleDirection.Exit));
                var (entry, granted) = permission.Await();
                Assert.Equal((2, "A111AA", VehicleEditPermissionStatus.Granted), (entry.Channel, entry.EntryNumber, granted));

                var args = new VehicleInfoEditEventArgs { DT = T0, idx = 4 };
                args.oldVehicleInfo.PlateNumber = "A111AA";
                args.newVehicleInfo.PlateNumber = "B222BB";
                args.newVehicleInfo.TrailerNumber = "AB1234";
                // RecordsCount matches the two records added below; offsets 0 and 10 with sizes 10
                // and 20 make them adjacent.
                var map = new RecordMap { RecordsCount = 2 };
                map.Records.Add(new RecordInfo { RecordOffset = 0, RecordSize = 10, RecordTime = T0.Ticks });
                map.Records.Add(new RecordInfo { RecordOffset = 10, RecordSize = 20, RecordTime = T0.AddSeconds(1).Ticks });
                // Crop values 5 and 40 are checked as the server received them.
                link.First.SendVehicleEditRequest(2, args, map, new CropResults { CropBegin = 5, CropEnd = 40 });

                var (channel, sentArgs, sentMap, crop) = edited.Await();
                Assert.Equal((2, T0, 4, "A111AA", "B222BB"), (channel, sentArgs.DT, sentArgs.idx, sentArgs.oldVehicleInfo.PlateNumber, sentArgs.newVehicleInfo.PlateNumber));
                // Record sizes arrive in the order they were added.
                Assert.Equal(new long[] { 10, 20 }, sentMap.Records.Select(r => r.RecordSize));
                Assert.Equal((5, 40), (crop.CropBegin, crop.CropEnd));
                var (editedChannel, message, status, info) = editResult.Await();
                Assert.Equal((2, "saved", VehicleEditStatus.Success, "B222BB", "AB1234"), (editedChannel, message, status, info.PlateNumber, info.TrailerNumber));
            }
        }

        [Fact]
        public void NotificationsReachAllClientsOrAllButOne()
        {
            // No server handlers are needed, since the server sends these notifications from its
            // own calls.
            using (var link = new RemoteLink())
            {
                var toFirst = new BlockingQueue<(int, NotifyType, Dictionary<DateTime, InspectionVehicleInfo>)>();
                var toSecond = new BlockingQueue<(int, NotifyType, Dictionary<DateTime, InspectionVehicleInfo>)>();
                var hardware = new BlockingQueue<(HardwareDescriptor, DeviceConnectionState)>();
                // Each client feeds its own queue so deliveries can be told apart; hardware
                // notices from both clients share one queue.
                link.First.RecordsChangedNotificationReceived += (s, channel, type, entries) => toFirst.Add((channel, type, entries));
                link.Second.RecordsChangedNotificationReceived += (s, channel, type, entries) => toSecond.Add((channel, type, entries));
                link.First.HardwareStateChangedNotificationReceived += (s, device, state) => hardware.Add((device, state));
                link.Second.HardwareStateChangedNotificationReceived += (s, device, state) => hardware.Add((device, state));
                var entries = new Dictionary<DateTime, InspectionVehicleInfo>
                {
                    [T0] = new InspectionVehicleInfo { PlateNumber = "A111AA" },
                    [T0.AddMinutes(1)] = new InspectionVehicleInfo { PlateNumber = "B222BB" }
                };

                link.Server.NotifyAllClientsRecordsChanged(2, NotifyType.None, entries);
                // Both clients must receive the same channel and entries.
                foreach (var (channel, type, received) in new[] { toFirst.Take(), toSecond.Take() })
                {
                    Assert.Equal(2, channel);
                    // Entries are sorted by time before comparing, so the dictionary's order after
                    // transfer does not matter.
                    Assert.Equal(new[] { "A111AA", "B222BB" }, received.OrderBy(e => e.Key).Select(e => e.Value.PlateNumber));
                }

                // Leaves out the first client by its id.
                link.Server.NotifyAllClientsExceptOneRecordsChanged(link.First.Id, 1, NotifyType.None, entries);
                Assert.Equal(1, toSecond.Take().Item1);
                // The first client must receive nothing within one second; a delivery later than
                // that would go unseen.
                Assert.False(toFirst.TryTake(TimeSpan.FromSeconds(1), out _));

                link.Server.NotifyAllClientsHardwareStateChanged(Camera(1, 3), DeviceConnectionState.DISCONNECTED);
                // Two takes, one notice per client; which client's notice comes first is not
                // checked.
                foreach (var (device, state) in new[] { hardware.Take(), hardware.Take() })
                    Assert.Equal((1, 3, ObjectType.Camera, DeviceConnectionState.DISCONNECTED), (device.Channel, device.Id, device.Type, state));
            }
        }

        [Fact]
        public void HardwareStateCamerasAndConfigurationAreAnswered()
        {
            var cameraRequest = new TaskCompletionSource<(int, int)>();
            using (var link = new RemoteLink(server =>
            {
                // A subscribing client gets the configurations, and the true flag raises
                // ServerConfiguredForWagonReceived on it.
                server.SubscribeMessageReceived += (s, id) => server.SendSystemConfigurationsToClient(id, new List<SystemConfiguration>
                {
                    new SystemConfiguration { Channel = 1, Description = "Въезд", Hardware = { Camera(1, 1), Camera(1, 2) } },
                    new SystemConfiguration { Channel = 2, Description = "Выезд", Hardware = { Camera(2, 1) } }
                }, true);
                server.HardwareStateRequested += (s, id) => server.SendHardwareStateResponse(id, new List<HardwareConnectionStateEvent>
                {
                    new HardwareConnectionStateEvent { Device = Camera(1, 1), State = DeviceConnectionState.CONNECTED },
                    new HardwareConnectionStateEvent { Device = Camera(1, 2), State = DeviceConnectionState.DISCONNECTED }
                });
                // This event's handler takes no sender, only id, channel and camera.
                server.CameraCapabilitiesRequestReceived += (id, channel, camera) =>
                {
                    cameraRequest.TrySetResult((channel, camera));
                    server.SendCameraCapabilitiesResponse(id, new List<CameraCapabilities>
                    {
                        new CameraCapabilities { Channel = 1, Id = 1, SupportsRTSP = true, RTSPUrl = "rtsp://camera1" },
                        new CameraCapabilities { Channel = 1, Id = 2, SupportsRTSP = false, RTSPUrl = "" }
                    });
                };
            }))
            {
                // A new client, so its handlers are attached before Connect; the configuration
                // arrives without any request from the test, and handlers attached after
                // connecting could miss it.
                var client = new ObservedClient(link.Server.LocalEndPoint.Port);
                var wagon = new TaskCompletionSource<bool>();
                var configs = new TaskCompletionSource<List<SystemConfiguration>>();
                var states = new TaskCompletionSource<List<HardwareConnectionStateEvent>>();
                var cameras = new TaskCompletionSource<List<CameraCapabilities>>();
                client.ServerConfiguredForWagonReceived += (s, isWagon) => wagon.TrySetResult(isWagon);
                client.SystemConfigurationReceived += (s, list) => configs.TrySetResult(list);
                client.HardwareStateReceived += (s, list) => states.TrySetResult(list);
                client.CameraCapabilitiesResponseReceived += (s, list) => cameras.TrySetResult(list);
                // Connecting alone leads to the subscribe that the server answers with
                // configurations.
                client.Connect().Wait(TestSupport.Timeout);

                Assert.True(wagon.Await());
                var received = configs.Await();
                Assert.Equal(new[] { "Въезд", "Выезд" }, received.Select(c => c.Description));
                Assert.Equal(new[] { 1, 2 }, received[0].Hardware.Select(h => h.Id));

                client.SendHardwareStateRequest();
                // States come back in the order the server listed them.
                Assert.Equal(new[] { DeviceConnectionState.CONNECTED, DeviceConnectionState.DISCONNECTED }, states.Await().Select(e => e.State).ToArray());

                client.SendCameraCapabilitiesRequest(1, 2);
                // The server saw channel 1, camera 2; its reply still lists both cameras.
                Assert.Equal((1, 2), cameraRequest.Await());
                Assert.Equal(new[] { "rtsp://camera1", "" }, cameras.Await().Select(c => c.RTSPUrl));
                // Disposing the link disconnects only its own two clients, so this one is closed
                // here.
                client.Disconnect();
            }
        }

        [Fact]
        public void CentralizedDbDeltasAndReferenceImagesTravelBothWays()
        {
            // Two deltas of different kinds; the condition string keeps its leading space, as
            // checked below.
            var data = new CentralizedDbData
            {
                ServerName = "КПП 1",
                Deltas =
                {
                    new CentralizedDbDelta { Operation = DbOperation.WriteNewRecord, Table = "vehicles", Channel = 1, DtStr = "20240305102030", PlateNumber = "A111AA" },
                    new CentralizedDbDelta { Operation = DbOperation.ClearArchive, Table = "vehicles", Condition = " where dt >= 20240101000000" }
                }
            };
            var deltaRequest = new TaskCompletionSource<bool>();
            var pushed = new TaskCompletionSource<CentralizedDbData>();
            var reference = new TaskCompletionSource<(bool, string, byte[])>();
            using (var link = new RemoteLink(server =>
            {
                server.CentralizedDbDeltaRequestReceived += (s, id, full) =>
                {
                    deltaRequest.TrySetResult(full);
                    server.SendCentralizedDbHostData(id, data);
                };
                server.ServerDbDeltaMessageReceived += received => pushed.TrySetResult(received);
                server.ReferenceImageResponseReceived += (exists, hash, image) => reference.TrySetResult((exists, hash, image));
            }))
            {
                // The first client acts as the host: it asks for deltas and answers reference
                // image requests.
                var host = link.First;
                var response = new TaskCompletionSource<CentralizedDbData>();
                var imageRequest = new TaskCompletionSource<string>();
                var imageSet = new TaskCompletionSource<(string, byte[])>();
                host.CentralDbDeltaResponseReceived += (s, received) => response.TrySetResult(received);
                host.ReferenceImageRequestReceived += (s, number) =>
                {
                    imageRequest.TrySetResult(number);
                    // Answers from inside the request handler with a found flag, a hash and the
                    // image bytes.
                    host.SendReferenceImageResponse((true, "hash-1", new byte[] { 9, 8, 7 }));
                };
                host.SetReferenceImageMessageReceived += (s, number, image) => imageSet.TrySetResult((number, image));

                // true is the flag the server's handler receives as full.
                host.SendCentralizedDbDeltaRequest(true);
                Assert.True(deltaRequest.Await());
                var delivered = response.Await();
                Assert.Equal("КПП 1", delivered.ServerName);
                Assert.Equal(new[] { DbOperation.WriteNewRecord, DbOperation.ClearArchive }, delivered.Deltas.Select(d => d.Operation).ToArray());
                Assert.Equal(" where dt >= 20240101000000", delivered.Deltas[1].Condition);

                // The second client pushes the same data to the server, which raises
                // ServerDbDeltaMessageReceived.
                link.Second.SendServerDbDeltasMessage(data);
                Assert.Equal("A111AA", pushed.Await().Deltas[0].PlateNumber);

                // The server asks for a reference image; the host answers from its handler, and
                // the server's event receives the tuple.
                link.Server.SendReferenceImageRequest("A111AA");
                Assert.Equal("A111AA", imageRequest.Await());
                // Awaiting the same completed source again returns the same tuple.
                Assert.Equal((true, "hash-1"), (reference.Await().Item1, reference.Await().Item2));
                Assert.Equal(new byte[] { 9, 8, 7 }, reference.Await().Item3);

                // The server pushes an image for a plate, and the host's event receives the plate
                // and the bytes.
                link.Server.SetReferenceImage("B222BB", new byte[] { 1, 2, 3 });
                Assert.Equal("B222BB", imageSet.Await().Item1);
                Assert.Equal(new byte[] { 1, 2, 3 }, imageSet.Await().Item2);
            }
        }
    }
}
