using System;
using System.Globalization;
using System.IO;
using DorvaFen.Core.Classes.Settings;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Log of operator actions: one text file a day in the folder that
    /// <see cref="ProtocolSettings"/> names, kept for its period of days.
    /// </summary>
    public static class Protocol
    {
        public enum TypeOfInfo
        {
            OperatorActionInfo
        }

        private const string FILE_DATE_FORMAT = "yyyy-MM-dd";

        private static readonly object _lockObj = new object();

        /// <summary>
        /// Writes nothing unless the settings are loaded and ask to track actions.
        /// </summary>
        public static void AddToProtocol(string message, TypeOfInfo type)
        {
            var settings = SoftwareSettingsManager.Protocol;
            if (settings == null || !settings.TrackActions)
                return;

            lock (_lockObj)
            {
                var now = DateTime.Now;
                var folder = string.IsNullOrEmpty(settings.SavePath) ? "." : settings.SavePath;
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, now.ToString(FILE_DATE_FORMAT) + ".txt"),
                    $"{now:HH:mm:ss} [{type}] {message}{Environment.NewLine}");

                foreach (var file in Directory.GetFiles(folder, "*.txt"))
                {
                    if (DateTime.TryParseExact(Path.GetFileNameWithoutExtension(file), FILE_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)
                        && (now.Date - day).TotalDays > (double)settings.PeriodOfDays)
                    {
                        File.Delete(file);
                    }
                }
            }
        }
    }
}
