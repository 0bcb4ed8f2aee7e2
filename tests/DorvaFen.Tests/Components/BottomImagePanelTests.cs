/*
 * Exercises the bottom image panel: which of three side images it shows, how its player buttons,
 * speed list, progress bar and part scroll bar raise events, how the mouse navigates, zooms and
 * opens a magnifier, and how it handles a clear from another thread and records years old.
 * Handlers append short strings, so one assertion checks events and their order together. Filled
 * makes plain 800×300 bitmaps whose color reveals which side is on screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Components
{
    public class BottomImagePanelTests
    {
        /// <summary>
        /// Single-color image, so reading one pixel identifies the side shown.
        /// </summary>
        private static Bitmap Filled(Color color)
        {
            var bmp = new Bitmap(800, 300);
            using (var g = Graphics.FromImage(bmp))
                g.Clear(color);
            return bmp;
        }

        [Fact]
        public void ThePanelShowsEachSideRaisesItsEventsZoomsAndMagnifies()
        {
            var panel = new BottomImagePanel(new RenderGuiInitializeArgs { AppInitializeArgs = new AppInitializeArgs { VehicleType = TargetVehicleType.Auto } });
            var raised = new List<string>();
            panel.FirstFrameButtonPressed += (s, e) => raised.Add("first");
            panel.PrevFrameButtonPressed += (s, e) => raised.Add("prev");
            panel.ReversePlayButtonPressed += (s, e) => raised.Add("reverse");
            panel.StopPlayButtonPressed += (s, e) => raised.Add("stop");
            panel.PlayButtonPressed += (s, e) => raised.Add("play");
            panel.NextFrameButtonPressed += (s, e) => raised.Add("next");
            panel.LastFrameButtonPressed += (s, e) => raised.Add("last");
            panel.PlaybackSpeedChanged += (s, e) => raised.Add("speed " + e);
            panel.ProgressChanged += (s, e) => raised.Add("progress " + e);
            panel.SelectedPartChanged += (s, e) => raised.Add("part " + e);
            panel.SelectedBottomImageChanged += (s, e) => raised.Add("side " + e);
            // Setting IsNavigationAllowed lets the following mouse move be reported as navigation.
            panel.NavigationStartRequested += (s, e) => { raised.Add("navigation start"); e.IsNavigationAllowed = true; };
            panel.NavigationInProgress += (s, e) => raised.Add($"navigation at {e.CurrentLine}");
            panel.NavigationEndRequested += (s, e) => raised.Add("navigation end");
            panel.SetImageAsReferenceRequsted += (s, e) => raised.Add("set reference");
            panel.ReferenceImageCompareRequested += (s, e) => raised.Add("compare");
            panel.CropEditRequested += (s, e) => raised.Add("crop " + e);
            // The panel takes its progress values from this handler whenever the image area
            // redraws.
            panel.BottomImageRedrawing += (s, e) => e.Progress = new ProgressArgs { MaxProgressValue = 200, CurrentProgressValue = 50, CurrentProgressTime = DateTime.Now };

            new UiScript().On<HostForm>(host =>
            {
                // The panel's image box; its Image is what is currently displayed.
                var area = panel.bottomViewImageArea;
                panel.SetBottomImage(Filled(Color.Red), BottomImagePosition.Left);
                panel.SetBottomImage(Filled(Color.Blue), BottomImagePosition.Right);
                // Center is set last and is the one shown; the Left image is still kept, as the
                // track bar change below proves.
                panel.SetBottomImage(Filled(Color.Green), BottomImagePosition.Center);
                Assert.Equal(Color.Green.ToArgb(), ((Bitmap)area.Image).GetPixel(5, 5).ToArgb());
                // Value -1 selects the left image and raises "side Left".
                UiScript.Find<TrackBar>(panel, "angleTrackBar").Value = -1;
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)area.Image).GetPixel(5, 5).ToArgb());

                // With the index in bounds and no playback, stop is disabled while the other
                // player buttons respond.
                panel.OnPlayerControlsStateChanged(this, new PlayerControlsStateChangedEventArgs { IsIndxInRecordBounds = true });
                Assert.False(UiScript.Find<Button>(panel, "stopButton").Enabled);
                foreach (var button in new[] { "firstFrameButton", "prevFrameButton", "reversePlayButton", "playButton", "nextFrameButton", "lastFrameButton" })
                    UiScript.Click(panel, button);
                // Once playback is reported started, play disables and stop becomes clickable.
                panel.OnPlayerControlsStateChanged(this, new PlayerControlsStateChangedEventArgs { IsIndxInRecordBounds = true, PlaybackStarted = true });
                Assert.False(UiScript.Find<Button>(panel, "playButton").Enabled);
                UiScript.Click(panel, "stopButton");
                // Raises "speed 2", the selected index.
                UiScript.Find<ComboBox>(panel, "playbackSpeedSelectionComboBox").SelectedIndex = 2;

                // The redraw calls BottomImageRedrawing, which sets the bar to maximum 200 and
                // value 50.
                area.Refresh();
                var progress = UiScript.Find<SimpleProgressBar>(panel, "recordProgressBar");
                Assert.Equal((200, 50), (progress.Maximum, progress.Value));
                // A click at half the bar's width requests progress 100, half of the 200 maximum.
                UiScript.Raise(progress, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, progress.Width / 2, 5, 0));

                panel.ChangeMaxPartCount(this, 3);
                panel.ChangePartScrollBarVisibility(this, true);
                // Ending a scroll at position 2 of three parts raises "part 2".
                UiScript.Raise(UiScript.Find<HScrollBar>(panel, "partsScrollBar"), "OnScroll", new ScrollEventArgs(ScrollEventType.EndScroll, 2));

                UiScript.Raise(area, "OnMouseEnter", EventArgs.Empty);
                Assert.Equal(Cursors.Cross, area.Cursor);
                UiScript.Raise(area, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 120, 40, 0));
                UiScript.Raise(area, "OnMouseLeave", EventArgs.Empty);

                UiScript.Field<ToolStripMenuItem>(panel, "setAsReferenceImageMenuItem").PerformClick();
                UiScript.Field<ToolStripMenuItem>(panel, "compareWithReferenceImageMenuItem").PerformClick();
                // Crop edit reports the side on screen, Left after the track bar change.
                UiScript.Field<ToolStripMenuItem>(panel, "editCropMenuItem").PerformClick();

                // Thirty forward wheel steps at the area's center zoom in until the displayed
                // image is 40 pixels wide.
                for (var i = 0; i < 30; i++)
                    UiScript.Raise(area, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, area.Width / 2, 10, 120));
                Assert.Equal(40, area.Image.Width);
                // The same number of backward steps returns to the full 800-pixel width.
                for (var i = 0; i < 30; i++)
                    UiScript.Raise(area, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, area.Width / 2, 10, -120));
                Assert.Equal(800, area.Image.Width);

                // Holding the left button opens one visible magnifier; releasing it closes that
                // form entirely.
                UiScript.Raise(area, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
                Assert.Single(Application.OpenForms.OfType<MagnifierForm>().Where(f => f.Visible));
                UiScript.Raise(area, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
                Assert.Empty(Application.OpenForms.OfType<MagnifierForm>());
                host.Close();
            }).Run(UiScript.Host(panel, 900, 600));

            // Center-side entries are filtered out, so the expectation holds whether or not the
            // panel reports them.
            Assert.Equal(new[]
            {
                "side Left", "first", "prev", "reverse", "play", "next", "last", "stop", "speed 2", "progress 100", "part 2",
                "navigation start", "navigation at 120", "navigation end", "set reference", "compare", "crop Left"
            }, raised.Where(r => r != "side Center").ToArray());
        }

        [Fact]
        public void AWorkersClearComesBeforeTheNextImageAndOldRecordsAreSearched()
        {
            // The handler places the records two and three years back, far outside the picker's
            // default range.
            var panel = new BottomImagePanel(new RenderGuiInitializeArgs { AppInitializeArgs = new AppInitializeArgs { VehicleType = TargetVehicleType.Train } });
            panel.EnableRecordSearchButtonPressed += (s, e) => { e.FirstRecordDT = DateTime.Now.AddYears(-3); e.LastRecordDT = e.CurrentRecordDT = DateTime.Now.AddYears(-2); };
            new UiScript().On<HostForm>(host =>
            {
                var area = panel.bottomViewImageArea;
                panel.SetBottomImage(Filled(Color.Green), BottomImagePosition.Center);
                // The clear and the new image come from a worker thread in that order, and the
                // check below waits until yellow is the displayed image.
                System.Threading.Tasks.Task.Run(() => { panel.ClearData(this, EventArgs.Empty); panel.SetBottomImage(Filled(Color.Yellow), BottomImagePosition.Center); }).Wait();
                // Polls, since updates sent from the worker can reach the control after this
                // point.
                UiScript.Until(() => area.Image != null && ((Bitmap)area.Image).GetPixel(5, 5).ToArgb() == Color.Yellow.ToArgb());

                // Records years old: the date picker takes their bounds.
                UiScript.Raise(UiScript.Field<ToggleButton>(panel, "enableRecordSearchButton"), "OnClick", EventArgs.Empty);
                // The picker takes the current record's date, two years back.
                Assert.Equal(DateTime.Now.AddYears(-2).Date, UiScript.Field<DateTimePicker>(panel, "recordDTPicker").Value.Date);
                host.Close();
            }).Run(UiScript.Host(panel, 900, 600));
        }
    }
}
