/*
 * Settings for comparing captured images with reference images: an auto-compare switch, the
 * reference folder, the analyzer and its parameters, and the actions, highlighting, sounds, saving
 * and queue length applied after a comparison. The top-level constructor creates both nested
 * settings objects, so a newly constructed instance has them in place.
 */
using System.IO;
using System.Windows.Forms;
using DorvaFen.Core.Interfaces.ImageAnalyzers;

namespace DorvaFen.Core.Classes.Settings
{
    public class ImageCompareSettings
    {
        public bool UseAutoCompareWithReference;

        public string ReferenceImgsDir;

        public ImageAnalyzerSettings AnalyzerSettings;

        public PostCompareSettings PostCompareSettings;

        public ImageCompareSettings()
        {
            UseAutoCompareWithReference = false;
            // Lies under the executable's startup directory and ends with a backslash.
            ReferenceImgsDir = Application.StartupPath + @"\ReferenceImages\";

            AnalyzerSettings = new ImageAnalyzerSettings();
            PostCompareSettings = new PostCompareSettings();
        }

        /// <summary>
        /// Creates ReferenceImgsDir only when it is missing; Directory.CreateDirectory also creates
        /// any missing parent folders.
        /// </summary>
        public void CheckIfReferenceDirectoryExist()
        {
            if (Directory.Exists(ReferenceImgsDir))
                return;

            Directory.CreateDirectory(ReferenceImgsDir);
        }
    }

    public class ImageAnalyzerSettings
    {
        public string AnalyzerGuid;

        public string AnalyzerParametersGuid;

        public IImageAnalyzerParameters AnalyzerParameters;

        public string AnalyzerParametersString;

        public bool LearnMode;

        /// <summary>
        /// AnalyzerParametersGuid and AnalyzerParametersString are not assigned, so they start as
        /// null like AnalyzerGuid.
        /// </summary>
        public ImageAnalyzerSettings()
        {
            AnalyzerGuid = null;
            AnalyzerParameters = null;
            LearnMode = false;
        }
    }

    public class PostCompareSettings
    {
        public PostCompareAction ActionOnFirstEncounter;

        public PostCompareAction ActionOnDiff;

        public PostCompareAction ActionOnNoDiff;

        public bool HighlightOnFirstEncounter;

        public bool SoundOnFirstEncounterNotification;

        public string SoundOnFirstEncounterNotificationFilename;

        public bool SoundOnDiffNotification;

        public string SoundOnDiffNotificationFilename;

        public bool SaveComparisonResult;

        public int MaxComparisonQueueLength;

        /// <summary>
        /// By default a first encounter and a detected difference both wait for the user while a
        /// match continues; both sounds are off but have file names ready, result saving is off and
        /// the queue length is 0.
        /// </summary>
        public PostCompareSettings()
        {
            ActionOnFirstEncounter = PostCompareAction.WAIT_FOR_USER;
            ActionOnDiff = PostCompareAction.WAIT_FOR_USER;
            ActionOnNoDiff = PostCompareAction.CONTINUE;

            HighlightOnFirstEncounter = true;

            SoundOnFirstEncounterNotification = false;
            SoundOnFirstEncounterNotificationFilename = @"Windows Notify.wav";

            SoundOnDiffNotification = false;
            SoundOnDiffNotificationFilename = @"tada.wav";

            SaveComparisonResult = false;
            MaxComparisonQueueLength = 0;
        }
    }
}
