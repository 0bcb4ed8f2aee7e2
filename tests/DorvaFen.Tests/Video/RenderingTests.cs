/*
 * Exercises the inspection rendering stack, both on screen and in memory. It checks a rendering
 * panel drawing raw and H.264 frames under an overlay, and the factory placing windows where their
 * settings say. It also checks a controller that builds a history window plus one video window per
 * camera and saves moved positions back, and a model that renders first frames, filters history
 * entries, maps detections and steps playback. TestModel and TestController expose protected base
 * members so the tests can call them. Screen colours are sampled only after pumping the message
 * loop, and the static SoftwareSettingsManager.Settings is reset to null once a test has used it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Inspection.Rendering;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Interfaces.Inspection;
using DorvaFen.Data.Providers.Server;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Video
{
    /// <summary>
    /// The program's own model: shows the first frames once the records are processed and steps
    /// through them on the playback timer.
    /// </summary>
    public class TestModel : BasicInspectionRenderingModel<DbDataProvider>
    {
        /// <summary>
        /// Counts playback timer ticks; the tick handler stops playback on the third, and the model
        /// test expects both this count and the timer index to end at 3.
        /// </summary>
        public int Ticks;

        public TestModel(int systemId, DbDataProvider provider) : base(systemId, provider)
        {
        }

        /// <summary>
        /// These members only forward to protected members of the base model. WithDetections always
        /// passes true, and the model test shows it keeps only entries whose bottom image has a
        /// ".det" file beside it.
        /// </summary>
        public VideoPlaybackTimer Timer => PlaybackTimer;
        public void Render(int id, FrameDescription frame) => InvokeRenderRequested(id, frame);
        public Dictionary<DateTime, InspectionVehicleInfo> ByNumber(string number, Dictionary<DateTime, InspectionVehicleInfo> entries) => FilterByNumber(number, entries);
        public Dictionary<DateTime, InspectionVehicleInfo> WithDetections(Dictionary<DateTime, InspectionVehicleInfo> entries) => FilterByDetectionsPresent(true, entries);
        public List<Rectangle> Rectangles(DetectionResults detection, Size area, Size image) => CalculateDetectionRectangles(detection, area, image);

        /// <summary>
        /// Renders frame 0 of every view as soon as the data source reports its records; the model
        /// test relies on this happening inside TestInspection.Initialize.
        /// </summary>
        protected override void OnRecordsProcessed() => UpdateViewImages(0, null);
        public override void OnAppInitializeArgsUpdated(AppInitializeArgs args) { }
        /// <summary>
        /// The index is always reported as in bounds, so the reported state differs only by whether
        /// the timer is playing.
        /// </summary>
        protected override PlayerControlsStateChangedEventArgs GetCurrentPlayerState() => new PlayerControlsStateChangedEventArgs { IsIndxInRecordBounds = true, PlaybackStarted = PlaybackTimer.PlaybackStarted };
        protected override IInspectionDataSource CreateTemporalDataSourceObject() => new TestInspection();

        /// <summary>
        /// Each tick advances one frame, and playback stops on its own so the waiting loop in the
        /// model test ends long before its timeout.
        /// </summary>
        protected override void OnPlaybackTimerTick(object sender, EventArgs e)
        {
            PlaybackTimer.SelectNextFrame();
            // The pre-increment counts this tick before comparing, so playback stops after the
            // third frame step rather than the fourth.
            if (++Ticks == 3)
                PlaybackTimer.StopPlayback();
        }
    }

    /// <summary>
    /// The program's own controller: a history window beside the video windows.
    /// </summary>
    public class TestController : BasicInspectionRenderingController<TestModel>
    {
        /// <summary>
        /// Exposes the protected model and window list so the tests can render through the model
        /// and inspect or dispose every window.
        /// </summary>
        public TestModel CurrentModel => Model;
        public IEnumerable<AnchoredForm> Windows => _windows;

        protected override void OnModelInitialized(TestModel model) { }

        /// <summary>
        /// Only the history window is made here; the window list asserted in the controller test
        /// shows the video windows for cameras 1 and 2 following it.
        /// </summary>
        public override void CreateMainWindows(int systemId, RenderGuiInitializeArgs args, WindowLayoutSettings windowsSettings) =>
            GenerateForm(systemId, "HistoryPanel", windowsSettings, args);

        /// <summary>
        /// Every panel id gets a HistoryPanel; "HistoryPanel" is the only id requested in these
        /// tests.
        /// </summary>
        protected override UserControl InitializePanel(string panelId, RenderGuiInitializeArgs args) => new HistoryPanel(args);
    }

    public class RenderingTests
    {
        /// <summary>
        /// Fixed base time; record times and history keys are offsets from it, so the asserted keys
        /// are deterministic.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 3, 5, 10, 20, 30);

        /// <summary>
        /// The colour shown on the screen at a point of the control.
        /// </summary>
        private static Color OnScreen(Control control, int x, int y)
        {
            // Pending paint messages are run first so the sample shows the latest frame; the
            // control must be visible and uncovered, because the pixel is read from the desktop.
            for (var i = 0; i < 5; i++)
                Application.DoEvents();
            // The pixel is copied from the screen point matching the control point into a 1×1
            // bitmap and read back.
            using (var pixel = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(pixel))
                    g.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, pixel.Size);
                return pixel.GetPixel(0, 0);
            }
        }

        [Fact]
        public void ThePanelShowsRawAndCompressedFramesUnderItsOverlay()
        {
            // The overlay is enabled before the panel is hosted, and rendering resources are set
            // up inside the script, once the host form is running.
            var panel = new TORBETORRenderingPanel { OverlayPanelEnabled = true };
            new UiScript().On<HostForm>(host =>
            {
                panel.InitRenderingResources();
                // The sampled point near the panel's top-right corner falls inside this rectangle,
                // and the expected grey there matches yellow (255,255,0) mixed half and half with
                // blue (0,0,255): about 127, 127, 128.
                panel.Overlay.AddFilledRect(Color.Yellow, new Rectangle(40, 0, 24, 24));
                // The rows are stored bottom row first with an explicit 64×48 size; with NeedFlip
                // false the panel shows the left colour, red, at the bottom-left and blue at the
                // bottom-right.
                var raw = TestVideo.Frame(TestVideo.Rows(TestVideo.Picture(64, 48, Color.Red, Color.Blue), true), false, 64, 48);
                panel.SetRenderingFrame(raw, false);
                Assert.True(TestVideo.Near(Color.Red, OnScreen(panel, 10, panel.Height - 10)));
                Assert.True(TestVideo.Near(Color.Blue, OnScreen(panel, panel.Width - 10, panel.Height - 10)));
                Assert.True(TestVideo.Near(Color.FromArgb(127, 127, 128), OnScreen(panel, panel.Width - 10, 10)));

                // The compressed frame is a single H.264 frame with width and height left at 0;
                // only the left half, which is green, is sampled.
                var compressed = TestVideo.Frame(TestVideo.Encode(new[] { TestVideo.Picture(64, 48, Color.Green, Color.Gray) })[0], true);
                compressed.NeedFlip = true;
                panel.SetRenderingFrame(compressed, false);
                Assert.True(TestVideo.Near(Color.Green, OnScreen(panel, 10, panel.Height - 10)));

                // The double-click handler is raised directly; Single() fails unless exactly one
                // external video form opens, and that form must show the same green frame.
                UiScript.Raise(panel, "OnDoubleClick", EventArgs.Empty);
                var external = Application.OpenForms.OfType<DorvaFenVideoForm>().Single();
                Assert.True(TestVideo.Near(Color.Green, OnScreen(external, 10, external.ClientSize.Height - 10)));
                external.Close();

                // After clearing, the bottom-left point must no longer show the last frame's
                // green.
                panel.ClearRenderingFrame();
                Assert.False(TestVideo.Near(Color.Green, OnScreen(panel, 10, panel.Height - 10)));
                // Unmanaged frame memory is freed only after the last draw and sample that use it.
                TestVideo.Free(raw);
                TestVideo.Free(compressed);
                host.Close();
            }).Run(UiScript.Host(panel, 320, 240));
        }

        [Fact]
        public void TheFactoryMakesWindowsAtTheirSavedPlaces()
        {
            // ShouldShown false is given on purpose; the form must keep it, along with its place,
            // size and Id as Tag, even after Show().
            var place = new FormSettings { Id = "Video_3", X = 100, Y = 50, Width = 320, Height = 240, SnapEdge = SnapLocation.Left, ShouldShown = false };
            using (var video = InspectionControlFactory.CreateVideoForm(new HardwareDescriptor { Id = 3, Type = ObjectType.Camera }, place))
            using (var window = InspectionControlFactory.CreateForm(new FormSettings { Id = "HistoryPanel", X = 500, Y = 60, Width = 300, Height = 400, SnapEdge = SnapLocation.Right }, new Panel()))
            {
                video.Show();
                window.Show();
                Assert.Equal((new Point(100, 50), new Size(320, 240), "Video_3", false), (video.Location, video.Size, video.Tag, video.ShouldShown));
                // The generic form takes the snap edge as ScreenAnchor, and the panel becomes its
                // only child, filled to its size.
                Assert.Equal((new Point(500, 60), new Size(300, 400), "HistoryPanel", SnapLocation.Right, DockStyle.Fill), (window.Location, window.Size, window.Tag, window.ScreenAnchor, window.Controls[0].Dock));
            }
        }

        [Fact]
        public void TheControllerMakesAWindowPerCameraShowsThemAndKeepsTheirPlaces()
        {
            // Two cameras and one sensor share channel 1; the expected window list shows only
            // cameras get video windows, so sensor 9 gets none.
            var cameras = new[] { 1, 2 }.Select(id => new HardwareDescriptor { Channel = 1, Id = id, Type = ObjectType.Camera }).ToList();
            var hardware = cameras.Append(new HardwareDescriptor { Channel = 1, Id = 9, Type = ObjectType.Sensor }).ToList();
            var settings = new SoftwareSettings();
            // The settings manager is static shared state, so it is set here and cleared in the
            // finally block to keep other tests from seeing these layouts.
            SoftwareSettingsManager.Settings = settings;
            var controller = new TestController();
            using (var db = new TestDatabase())
            using (var provider = Database.DbDataProviderTests.CreateSite(db))
            {
                try
                {
                    // Layouts are built for channel 1's hardware first, so Video_2's default place
                    // exists and can be read before the window is moved.
                    SoftwareSettingsManager.ProcessLayoutSettings(settings.Layouts, new[] { new SystemConfiguration { Channel = 1, Hardware = hardware } }, new AppInitializeArgs());
                    var saved = SoftwareSettingsManager.GetFormSettings(1, "Video_2");
                    var savedBounds = new Rectangle(saved.X, saved.Y, saved.Width, saved.Height);
                    // The model must be initialised before SetConfiguration, which builds the
                    // windows.
                    controller.InitializeModel(typeof(TestModel), 1, provider);
                    controller.SetConfiguration(1, new RenderGuiInitializeArgs { AppInitializeArgs = new AppInitializeArgs(), ExistingHardware = hardware });
                    // The history window comes first, then the video windows in camera id order.
                    Assert.Equal(new[] { "HistoryPanel", "Video_1", "Video_2" }, controller.Windows.Select(w => (string)w.Tag).ToArray());

                    new UiScript().On<HostForm>(host =>
                    {
                        controller.ShowWindows = true;
                        var videos = controller.Windows.OfType<DorvaFenVideoForm>().ToList();
                        Assert.All(controller.Windows, w => Assert.True(w.Visible));
                        // "InspectionView" leaves only the history window visible; "AllWindows"
                        // shows all three again.
                        controller.ChangeWindowsVisibility("InspectionView");
                        Assert.Equal(new[] { true, false, false }, controller.Windows.Select(w => w.Visible).ToArray());
                        controller.ChangeWindowsVisibility("AllWindows");
                        Assert.All(controller.Windows, w => Assert.True(w.Visible));

                        var frame = TestVideo.Frame(TestVideo.Rows(TestVideo.Picture(64, 48, Color.Red, Color.Red), true), false, 64, 48);
                        // A frame for id 2 must reach only the second video window: it shows red,
                        // while the first video window does not.
                        controller.CurrentModel.Render(2, frame);
                        TestVideo.Free(frame);
                        Assert.True(TestVideo.Near(Color.Red, OnScreen(videos[1], 10, videos[1].ClientSize.Height - 10)));
                        Assert.False(TestVideo.Near(Color.Red, OnScreen(videos[0], 10, videos[0].ClientSize.Height - 10)));

                        // The move of (30,40) is saved through the controller and must come back
                        // from the settings manager with the size unchanged.
                        videos[1].Location = savedBounds.Location + new Size(30, 40);
                        controller.SaveCurrentFormsSettings();
                        // Windows are hidden before the host closes; disposal happens in the
                        // finally block whether or not an assert failed.
                        controller.ShowWindows = false;
                        host.Close();
                    }).Run(new HostForm());

                    var place = SoftwareSettingsManager.GetFormSettings(1, "Video_2");
                    Assert.Equal(new Rectangle(savedBounds.Location + new Size(30, 40), savedBounds.Size), new Rectangle(place.X, place.Y, place.Width, place.Height));
                }
                finally
                {
                    foreach (var window in controller.Windows)
                        window.Dispose();
                    // The null-conditional call covers a failure before InitializeModel has set a
                    // model.
                    controller.CurrentModel?.Dispose();
                    SoftwareSettingsManager.Settings = null;
                }
            }
        }

        [Fact]
        public void TheModelRendersViewsFiltersEntriesAndMapsDetections()
        {
            using (var db = new TestDatabase())
            using (var provider = Database.DbDataProviderTests.CreateSite(db))
            using (var recording = new TestRecording())
            using (var model = new TestModel(1, provider))
            {
                // Six bottom frames and three side frames, with the white square shifted by one
                // step per frame, so each frame's encoded bytes differ.
                var bottomFrames = TestVideo.Encode(Enumerable.Range(0, 6).Select(i => TestVideo.Picture(64, 48, Color.Gray, Color.Black, i)));
                var sideFrames = TestVideo.Encode(Enumerable.Range(0, 3).Select(i => TestVideo.Picture(64, 48, Color.Red, Color.Blue, i)));
                var data = new InspectionData { Channel = 1, DT = T0, BottomImage = recording.PathOf("bottom.bmp") };
                // A blank 120×60 bottom image: TestInspection divides its height of 60 by the 6
                // bottom records, giving an ImageToRecordRatio of 10.
                new Bitmap(120, 60).Save(data.BottomImage, System.Drawing.Imaging.ImageFormat.Bmp);
                // The 0.25 matches the quarter-second record times used for the detections below.
                data.Views[1] = recording.WriteView("view1.rec", bottomFrames, T0, true, 0.25);
                data.Views[2] = recording.WriteView("view2.rec", sideFrames, T0, true);
                var rendered = new List<(int, ulong, bool)>();
                var events = new List<string>();
                model.RenderRequested += (id, frame) => rendered.Add((id, frame.FrameLength, frame.NeedFlip));
                model.RefreshBottomImage += (s, e) => events.Add("refresh");
                model.PlayerControlsStateChanged += (s, e) => events.Add("controls");

                var source = new TestInspection();
                model.SetInspectionDataSource(source);
                Assert.True(source.Initialize(data));
                // Frame 0 of each view is rendered in view id order with its full encoded length;
                // only view 2's frame is flagged to flip.
                Assert.Equal(new[] { (1, (ulong)bottomFrames[0].Length, false), (2, (ulong)sideFrames[0].Length, true) }, rendered.ToArray());
                // The bottom image is refreshed before the player controls state is reported.
                Assert.Equal(new[] { "refresh", "controls" }, events.ToArray());

                var numbers = new RecordMap();
                // Each record is one second apart and carries one extra item of type 1, holding
                // the number as ASCII bytes.
                foreach (var (number, i) in new[] { "K1234", "K1290", "M5678" }.Select((n, i) => (n, i)))
                    numbers.Records.Add(new RecordInfo { RecordTime = T0.AddSeconds(i).Ticks, AdditionalInfoPresent = 1, AdditionalInfoCount = 1, AdditionalInfo = new List<RecordInfoAddition> { new RecordInfoAddition { DataType = 1, DataSize = number.Length, Data = System.Text.Encoding.ASCII.GetBytes(number) } } });
                numbers.RecordsCount = 3;
                numbers.SaveToFile(recording.PathOf("numbers.map"));
                var entries = new Dictionary<DateTime, InspectionVehicleInfo>
                {
                    [T0] = new InspectionVehicleInfo { PlateNumber = "A123BC" },
                    [T0.AddHours(1)] = new InspectionVehicleInfo { PlateNumber = "B456CD" },
                    [T0.AddHours(2)] = new InspectionVehicleInfo { PlateNumber = recording.PathOf("numbers.map") }
                };
                // "*12*" matches A123BC directly, and it matches the third entry through the
                // numbers read from its map (K1234, K1290); B456CD has no "12" and is dropped.
                Assert.Equal(new[] { T0, T0.AddHours(2) }, model.ByNumber("*12*", entries).Keys.ToArray());
                // An empty pattern returns the same dictionary instance, not a filtered copy.
                Assert.Same(entries, model.ByNumber("", entries));

                // A numbers map cut inside its last number keeps its whole records only, and a
                // helper's copy keeps the numbers when the original clears its maps.
                var whole = File.ReadAllBytes(recording.PathOf("numbers.map"));
                var cut = RecordMap.ReadFromStream(new MemoryStream(whole, 0, whole.Length - 2));
                Assert.Equal(2u, cut.RecordsCount);
                Assert.Equal(new[] { "K1234", "K1290" }, RecordMapHelper.ConvertNumbersMap(cut).Values);
                var helper = new RecordMapHelper();
                RecordMap.ReadFromFile(recording.PathOf("numbers.map"), helper.GetRecordMap(1));
                var copy = new RecordMapHelper(helper);
                helper.ClearRecordMaps();
                Assert.Equal(new[] { "K1234", "K1290", "M5678" }, RecordMapHelper.ConvertNumbersMap(copy[1]).Values);

                // Two inspections go into the history store, each with its own bottom image and a
                // fresh Guid; DTStr uses the yyyyMMddHHmmss form.
                foreach (var (dt, plate, bottom) in new[] { (T0, "A123BC", "a.bmp"), (T0.AddHours(1), "B456CD", "b.bmp") })
                {
                    new Bitmap(120, 60).Save(recording.PathOf(bottom), System.Drawing.Imaging.ImageFormat.Bmp);
                    var inspection = new InspectionFinishedEventArgs { DTStr = dt.ToString("yyyyMMddHHmmss"), PlateNumber = plate, BottomImageFile = recording.PathOf(bottom), Guid = Guid.NewGuid().ToString() };
                    inspection.AddToRecords(1, data.Views[1]);
                    provider.WriteInspectionEvent(1, "Въезд", inspection);
                }
                // Only b.bmp gets a ".det" file beside it, so only the entry for T0 plus one hour
                // has detections.
                System.IO.File.WriteAllText(recording.PathOf("b.det"), "");
                Assert.Equal(new[] { T0.AddHours(1) }, model.WithDetections(provider.GetHistorySearchResults(1, new HistorySearchEventArgs())).Keys.ToArray());

                // The detections are placed on the bottom capture's record map by their times,
                // which are records 1, 3 and 5 at a quarter second each. A 120×60 image is drawn
                // into a 240×120 area, and the three objects come out as two rectangles.
                var detection = new DetectionResults { DetectionIntervalMap = source.BottomCaptureMap };
                foreach (var (record, bounds) in new[] { (1, new Rectangle(10, 0, 20, 20)), (3, new Rectangle(15, 5, 30, 20)), (5, new Rectangle(100, 0, 10, 10)) })
                    detection.DetectedObjects.Add(new SimpleDetectedObject { DT = T0.AddSeconds(record * 0.25), Bounds = bounds });
                Assert.Equal(new[] { new Rectangle(20, 20, 40, 60), new Rectangle(100, 200, 0, 20) }, model.Rectangles(detection, new Size(240, 120), new Size(120, 60)).ToArray());

                model.Timer.StartPlayback();
                var started = DateTime.Now;
                // Timer ticks arrive through the message loop, so it is pumped with short sleeps
                // until playback stops or TestSupport.Timeout passes.
                while (model.Timer.PlaybackStarted && DateTime.Now - started < TestSupport.Timeout)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                // Three ticks move the index from 0 to 3, and the third tick stops playback.
                Assert.Equal((3, 3, false), (model.Ticks, model.Timer.CurrentPlaybackIndx, model.Timer.PlaybackStarted));
            }
        }
    }
}
