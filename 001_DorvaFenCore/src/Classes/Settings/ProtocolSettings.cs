namespace DorvaFen.Core.Classes.Settings
{
    /// <summary>
    /// Options of the operator-action protocol.
    /// </summary>
    public class ProtocolSettings
    {
        public bool TrackActions { get; set; }

        /// <summary>
        /// Days a protocol file is kept.
        /// </summary>
        public decimal PeriodOfDays { get; set; } = 30;

        public string SavePath { get; set; } = string.Empty;
    }

    /// <summary>
    /// Options of the vehicle number control.
    /// </summary>
    public class VehicleNumberControlSettings
    {
    }
}
