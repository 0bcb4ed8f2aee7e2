/*
 * Recording options: the output folder, which defaults to the executable's startup directory, plus
 * switches for auto clearing, removal of old records and disk space control, each with its numeric
 * limit.
 */
using System.Windows.Forms;

namespace DorvaFen.Core.Classes.Settings
{
    public class RecordSettings
    {
        public string RecordDir { get; set; }

        public bool UseAutoClear { get; set; }

        public bool UseClearOld { get; set; }

        public int ClearOldDepth { get; set; }

        public bool UseDiskSpaceControl { get; set; }

        public int DiskSpaceThreshold { get; set; }

        public RecordSettings()
        {
            RecordDir = Application.StartupPath;
            UseAutoClear= false;
            UseClearOld = false;
            UseDiskSpaceControl = false;
            // ClearOldDepth starts at 30 and DiskSpaceThreshold at 15 even though the switches
            // that use them start off.
            ClearOldDepth = 30;
            DiskSpaceThreshold = 15;
        }

        /// <summary>
        /// Resets only RecordDir and leaves the other options as they are.
        /// </summary>
        public void SetDefaultRecordDir()
        {
            RecordDir = Application.StartupPath;
        }
    }
}
