/*
 * Drives the image comparison form and its settings dialog through UiScript on a running message
 * loop. Configure installs fresh global settings with one channel and the plugin analyzer, and
 * each test resets them to null in finally. Scene draws 160x96 striped images, optionally marked
 * with a black square, saved as the reference or passed in as the current image. The tests then
 * wait on the frame colour and labels and check saved result files and the edited settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Settings;
using DorvaFen.Core.Forms;
using DorvaFen.Tests.Ui;
using Xunit;

namespace DorvaFen.Tests.Forms
{
    public class ImageCompareTests
    {
        /// <summary>
        /// Result images are looked for under the application's startup folder. The first test
        /// removes only what it added there.
        /// </summary>
        private static readonly string ResultsFolder = Path.Combine(Application.StartupPath, "ComparisonResults");

        /// <summary>
        /// An underside picture in grey stripes; a changed one has a black square on it.
        /// </summary>
        private static Bitmap Scene(bool changed, int shade = 128)
        {
            // Stripes are 10 pixels wide every 20 pixels and 40 levels brighter than the
            // background, so shade must stay at 215 or below. The square covers x 64–95 and y
            // 32–63.
            var bmp = new Bitmap(160, 96);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(shade, shade, shade));
                for (var x = 0; x < 160; x += 20)
                    g.FillRectangle(new SolidBrush(Color.FromArgb(shade + 40, shade + 40, shade + 40)), x, 0, 10, 96);
                if (changed)
                    g.FillRectangle(Brushes.Black, 64, 32, 32, 32);
            }
            return bmp;
        }

        private static SoftwareSettings Configure()
        {
            var settings = new SoftwareSettings();
            // Settings are made global before ProcessLayoutSettings runs, with a single channel
            // that has no hardware.
            SoftwareSettingsManager.Settings = settings;
            SoftwareSettingsManager.ProcessLayoutSettings(settings.Layouts, new[] { new SystemConfiguration { Channel = 1, Hardware = new List<HardwareDescriptor>() } }, new AppInitializeArgs());
            settings.ImgCompare.AnalyzerSettings.AnalyzerGuid = "plugin-analyzer";
            return settings;
        }

        private static void Compare(Action<ImageCompareForm, HostForm> steps)
        {
            new UiScript().On<HostForm>(host =>
            {
                steps(Application.OpenForms.OfType<ImageCompareForm>().SingleOrDefault(), host);
                Application.OpenForms.OfType<ImageCompareForm>().Single().Close();
                host.Close();
            }).Run(new HostForm());
        }

        [Fact]
        public void AComparisonShowsTheZonesSavesTheResultAndWaitsForTheButton()
        {
            var settings = Configure();
            // Remembers whether the results folder existed and what it held. The finally block
            // then deletes the whole folder only if the test created it, otherwise only the files
            // added.
            var existed = Directory.Exists(ResultsFolder);
            var before = existed ? Directory.GetFiles(ResultsFolder) : new string[0];
            try
            {
                using (var recording = new TestRecording())
                {
                    var reference = recording.PathOf("A123BC.jpg");
                    Scene(false).Save(reference, ImageFormat.Jpeg);
                    settings.ImgCompare.PostCompareSettings.SaveComparisonResult = true;
                    settings.ImgCompare.PostCompareSettings.SoundOnDiffNotification = true;
                    settings.ImgCompare.PostCompareSettings.SoundOnDiffNotificationFilename = recording.PathOf("alarm.wav");
                    // The sound file is a 44-byte zero-filled file, so the notification has a file
                    // to play.
                    File.WriteAllBytes(recording.PathOf("alarm.wav"), new byte[44]);

                    new UiScript().On<HostForm>(host =>
                    {
                        // Detected zones are given in the frame turned by 90 degrees: (8, 120) there is (120, 87) here.
                        ImageCompareForm.AddNewComparisonTask(host, reference, Scene(true), false, new List<Rectangle> { new Rectangle(8, 120, 24, 24), new Rectangle(60, 10, 20, 20) });
                        var form = Application.OpenForms.OfType<ImageCompareForm>().Single();
                        var result = UiScript.Field<Label>(form, "analyzisResultLabel");
                        var frame = UiScript.Field<GroupBox>(form, "currentImageGroupBox");
                        // Waits for the red frame before reading the labels, since the comparison
                        // finishes asynchronously.
                        UiScript.Until(() => frame.BackColor == Color.Red);
                        Assert.Equal(("A123BC", "Анализ завершен успешно"), (UiScript.Field<TextBox>(form, "numberField").Text, result.Text));
                        Assert.NotNull(UiScript.Field<PictureBox>(form, "referenceImageArea").Image);
                        // Waits until a new file named after the plate with an underscore suffix
                        // appears. Files present before the test are excluded.
                        UiScript.Until(() => Directory.Exists(ResultsFolder) && Directory.GetFiles(ResultsFolder, "A123BC_*.jpg").Except(before).Any());
                        using (var saved = new Bitmap(Directory.GetFiles(ResultsFolder, "A123BC_*.jpg").Except(before).Single()))
                        {
                            // Pixel at x 64 lies on the left edge of the black square and must
                            // come out clearly red.
                            var zoneEdge = saved.GetPixel(64, 56);
                            Assert.True(zoneEdge.R > 120 && zoneEdge.R > 3 * zoneEdge.G, zoneEdge.ToString());
                            // Pixel at (132, 87) lies on the outline drawn for the first detected
                            // zone after mapping it into this frame.
                            var detectedEdge = saved.GetPixel(132, 87);
                            Assert.True(detectedEdge.R > 120 && detectedEdge.R > 3 * detectedEdge.G, detectedEdge.ToString());
                        }

                        // Queues an unchanged image while the first result is still on screen.
                        ImageCompareForm.AddNewComparisonTask(host, reference, Scene(false), false, null);
                        var next = UiScript.Field<Button>(form, "nextComparisonButton");
                        UiScript.Until(() => next.Enabled);
                        // The pause and the event pump give the form time to advance on its own.
                        // Only the frame still being red then shows that it waits for the button.
                        System.Threading.Thread.Sleep(300);
                        Application.DoEvents();
                        Assert.Equal(Color.Red, frame.BackColor);
                        next.PerformClick();
                        // The click lets the queued comparison run. The identical image then
                        // returns the frame to the control colour, with a success text different
                        // from the first one.
                        UiScript.Until(() => frame.BackColor == SystemColors.Control);
                        Assert.Equal("Анализ успешно завершен", result.Text);
                        form.Close();
                        host.Close();
                    }).Run(new HostForm());
                }
            }
            finally
            {
                if (!existed && Directory.Exists(ResultsFolder))
                    Directory.Delete(ResultsFolder, true);
                foreach (var file in existed ? Directory.GetFiles(ResultsFolder).Except(before) : new string[0])
                    File.Delete(file);
                SoftwareSettingsManager.Settings = null;
            }
        }

        [Fact]
        public void AnOfferToReplaceTheReferenceHoldsTheNextComparison()
        {
            var settings = Configure();
            // Learn mode is on, and the first current image (shade 10) differs in exposure from
            // its reference. The second task must not be shown: the form stays on A123BC with a
            // red frame.
            settings.ImgCompare.AnalyzerSettings.LearnMode = true;
            try
            {
                using (var recording = new TestRecording())
                {
                    var first = recording.PathOf("A123BC.jpg");
                    var second = recording.PathOf("E456KX.jpg");
                    Scene(false).Save(first, ImageFormat.Jpeg);
                    Scene(false).Save(second, ImageFormat.Jpeg);
                    new UiScript().On<HostForm>(host =>
                    {
                        ImageCompareForm.AddNewComparisonTask(host, first, Scene(false, 10), false, null);
                        ImageCompareForm.AddNewComparisonTask(host, second, Scene(false), false, null);
                        var form = Application.OpenForms.OfType<ImageCompareForm>().Single();
                        var next = UiScript.Field<Button>(form, "nextComparisonButton");
                        UiScript.Until(() => next.Enabled);
                        System.Threading.Thread.Sleep(300);
                        Application.DoEvents();
                        Assert.Equal("A123BC", UiScript.Field<TextBox>(form, "numberField").Text);
                        Assert.Equal(Color.Red, UiScript.Field<GroupBox>(form, "currentImageGroupBox").BackColor);
                        form.Close();
                        host.Close();
                    }).Run(new HostForm());
                }
            }
            finally
            {
                SoftwareSettingsManager.Settings = null;
            }
        }

        [Fact]
        public void AFirstEncounterChecksTheReferenceAndDropsABadlyExposedOne()
        {
            Configure();
            try
            {
                using (var recording = new TestRecording())
                {
                    var dark = recording.PathOf("E456KX.jpg");
                    Scene(false, 10).Save(dark, ImageFormat.Jpeg);
                    new UiScript().On<HostForm>(host =>
                    {
                        // The true argument marks a first encounter. With the dark reference the
                        // frame turns gold, the label shows the first-pass text, and the reference
                        // file is deleted.
                        ImageCompareForm.AddNewComparisonTask(host, dark, Scene(false), true, null);
                        var form = Application.OpenForms.OfType<ImageCompareForm>().Single();
                        var frame = UiScript.Field<GroupBox>(form, "currentImageGroupBox");
                        UiScript.Until(() => frame.BackColor == Color.Gold);
                        Assert.Equal("Первый проезд", UiScript.Field<Label>(form, "analyzisResultLabel").Text);
                        Assert.False(File.Exists(dark));
                        form.Close();
                        host.Close();
                    }).Run(new HostForm());
                }
            }
            finally
            {
                SoftwareSettingsManager.Settings = null;
            }
        }

        [Fact]
        public void TheSettingsDialogListsAnalyzersShowsTheirParametersAndReturnsTheEdits()
        {
            var settings = new ImageCompareSettings { ReferenceImgsDir = "/srv/references" };
            settings.AnalyzerSettings.AnalyzerGuid = "plugin-analyzer";
            var dialog = new ImageCompareSettingsForm(settings);
            new UiScript().On<ImageCompareSettingsForm>(form =>
            {
                var parameters = UiScript.Field<GroupBox>(form, "imageAnalyzerParametersGroupBox");
                // Waits until the analyzer's parameter controls have been built into the group
                // box.
                UiScript.Until(() => UiScript.All<NumericUpDown>(parameters).Any());
                Assert.Equal("Анализатор модуля", UiScript.Find<ComboBox>(form, "imageAnalyzerComboBox").Text);
                Assert.Equal("/srv/references", UiScript.Find<TextBox>(form, "referenceImagePathTextBox").Text);
                // The single spinner is the plugin analyzer's Threshold. Its 0.35 comes back in
                // parameters whose guid is "plugin-analyzer-parameters".
                UiScript.All<NumericUpDown>(parameters).Single().Value = 0.35m;
                UiScript.Find<TextBox>(form, "referenceImagePathTextBox").Text = "/srv/etalon";
                UiScript.Find<CheckBox>(form, "useLearnModeCheckBox").Checked = true;
                // Selecting this radio button maps to ActionOnDiff CONTINUE, while
                // ActionOnFirstEncounter stays WAIT_FOR_USER.
                UiScript.Find<RadioButton>(form, "nextOnDiffRB").Checked = true;
                UiScript.Find<NumericUpDown>(form, "maxComparisonQueueLengthSpinner").Value = 3;
                UiScript.Click(form, "okButton");
            }).Run(dialog);

            // Read after Run returns, that is after the OK click has closed the dialog.
            var edited = dialog.GetSettings;
            Assert.Equal(("/srv/etalon", true, PostCompareAction.CONTINUE, PostCompareAction.WAIT_FOR_USER, 3), (edited.ReferenceImgsDir, edited.AnalyzerSettings.LearnMode, edited.PostCompareSettings.ActionOnDiff, edited.PostCompareSettings.ActionOnFirstEncounter, edited.PostCompareSettings.MaxComparisonQueueLength));
            Assert.Equal(("plugin-analyzer-parameters", 0.35), (edited.AnalyzerSettings.AnalyzerParametersGuid, (double)edited.AnalyzerSettings.AnalyzerParameters.GetType().GetProperty("Threshold").GetValue(edited.AnalyzerSettings.AnalyzerParameters)));
        }
    }
}
