/*
 * Checks that SoftwareSettingsManager exposes the sections of the settings object it is given, and
 * that it builds and keeps per-channel form layouts. Channel builds a channel configuration with
 * the given number of cameras plus one sensor, and the camera count decides how many video forms a
 * layout gets. The manager's settings are static, so the test sets them and clears them in
 * finally. The layout object taken after the first ProcessLayoutSettings is read again after the
 * second, so the test relies on that object being updated rather than replaced.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DorvaFen.Core.Classes.Consts;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms;
using Xunit;

namespace DorvaFen.Tests.Forms
{
    public class SoftwareSettingsManagerTests
    {
        /// <summary>
        /// Cameras get ids 1 to the camera count and the sensor gets id 9, all on the given
        /// channel; Channel(1, 3) gives three cameras and one sensor.
        /// </summary>
        private static SystemConfiguration Channel(int channel, int cameras) => new SystemConfiguration
        {
            Channel = channel,
            Hardware = Enumerable.Range(1, cameras).Select(id => new HardwareDescriptor { Channel = channel, Id = id, Type = ObjectType.Camera })
                .Append(new HardwareDescriptor { Channel = channel, Id = 9, Type = ObjectType.Sensor }).ToList()
        };

        [Fact]
        public void TheSettingsTreeAndAFormsPlaceAreKept()
        {
            var settings = new SoftwareSettings();
            SoftwareSettingsManager.Settings = settings;
            try
            {
                Assert.Same(settings.Record, SoftwareSettingsManager.Record);
                Assert.Same(settings.Server, SoftwareSettingsManager.Server);
                Assert.Same(settings.Protocol, SoftwareSettingsManager.Protocol);
                Assert.Same(settings.ImgCompare, SoftwareSettingsManager.ImgCompare);
                Assert.Same(settings.VehicleNumberControl, SoftwareSettingsManager.VehicleNumberControl);
                // Layout stays null until ProcessLayoutSettings has run.
                Assert.Null(SoftwareSettingsManager.Layout);

                SoftwareSettingsManager.ProcessLayoutSettings(settings.Layouts, new[] { Channel(1, 3), Channel(2, 1) }, new AppInitializeArgs { LayoutType = AppLayoutType.Classic });
                var layout = SoftwareSettingsManager.Layout;
                // Channel 1 with three cameras yields three fixed forms followed by one Video_n
                // per camera, while channel 2 with one camera yields four forms in all.
                Assert.Equal(new[] { "HistoryPanel", "DeviceList", "BottomImage", "Video_1", "Video_2", "Video_3" }, layout.GetFormSettings(1).Select(f => f.Id));
                Assert.Equal(4, layout.GetFormSettings(2).Count());

                var form = new AnchoredForm { Location = new Point(40, 50), Size = new Size(300, 200), ScreenAnchor = SnapLocation.Left | SnapLocation.Top, ShouldShown = false };
                // Stores the form's location, size, anchor and visibility under channel 1 and the
                // id, and GetFormSettings returns them as X, Y, Width, Height, SnapEdge and
                // ShouldShown.
                SoftwareSettingsManager.UpdateFormLayoutSettings(1, "HistoryPanel", form);
                var place = SoftwareSettingsManager.GetFormSettings(1, "HistoryPanel");
                Assert.Equal((40, 50, 300, 200, SnapLocation.Left | SnapLocation.Top, false), (place.X, place.Y, place.Width, place.Height, place.SnapEdge, place.ShouldShown));

                // Reprocessing with two cameras drops Video_3 but keeps the stored HistoryPanel X
                // of 40, and the layout reference taken earlier sees both changes.
                SoftwareSettingsManager.ProcessLayoutSettings(settings.Layouts, new[] { Channel(1, 2) }, new AppInitializeArgs { LayoutType = AppLayoutType.Classic });
                Assert.Equal(new[] { "HistoryPanel", "DeviceList", "BottomImage", "Video_1", "Video_2" }, layout.GetFormSettings(1).Select(f => f.Id));
                Assert.Equal(40, layout.Get(1, "HistoryPanel").X);

                // The fullscreen default puts CentralDbView under channel 0 and DeviceList at Y 0;
                // the plain default for the same channel places DeviceList below the top.
                var fullscreen = SoftwareSettingsManager.CreateDefaultLayout(new[] { Channel(1, 1) }, false, false, true, AppLayoutType.Fullscreen);
                Assert.Equal(new[] { "CentralDbView" }, fullscreen.GetFormSettings(0).Select(f => f.Id));
                Assert.Equal(0, fullscreen.Get(1, "DeviceList").Y);
                Assert.NotEqual(0, SoftwareSettingsManager.CreateDefaultLayout(new[] { Channel(1, 1) }, false).Get(1, "DeviceList").Y);
            }
            finally
            {
                // Cleared so that the static settings of this test do not carry into others.
                SoftwareSettingsManager.Settings = null;
            }
        }
    }
}
