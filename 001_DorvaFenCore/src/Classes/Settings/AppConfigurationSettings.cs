/*
 * Application-level configuration: database settings, remote, multiscreen and centralized-database
 * flags, target vehicle type, layout type and an identifier string, with the settings file path
 * excluded from JSON output.
 */
using DorvaFen.Core.Classes.Consts;
using DorvaFen.Core.Classes.Database;
using DorvaFen.Core.Interfaces.Settings;
using Newtonsoft.Json;

namespace DorvaFen.Core.Classes.Settings
{
    public class AppConfigurationSettings : IApplicationSettings
    {
        public DbConfigurationSettings DbSettings;

        public bool IsSystemRemote;

        public TargetVehicleType VehicleType;

        public bool IsMultiscreenMode;

        public AppLayoutType LayoutType;

        public string Identifier;

        public bool UseCentralizedDB;

        public bool IsCentralizedDBHost;

        [JsonIgnore]
        public string SettingsFilePath { get; } = System.Windows.Forms.Application.StartupPath + @"\conf.ini";

        /// <summary>
        /// IsMultiscreenMode and LayoutType are not set here, so they keep their type defaults:
        /// false and the enum's zero value.
        /// </summary>
        public AppConfigurationSettings()
        {
            DbSettings = new DbConfigurationSettings();
            IsSystemRemote = false;
            VehicleType = TargetVehicleType.Auto;
            Identifier = "КПП";
            IsCentralizedDBHost = false;
            UseCentralizedDB = false;
        }
    }
}
