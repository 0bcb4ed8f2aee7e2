/*
 * Holds the filters for a report query: server, channel, time range, plate number and direction,
 * starting as empty strings, default DateTime values and VehicleDirection.Any.
 */
using System;
using DorvaFen.Core.Classes.Inspection;

namespace DorvaFen.Core.Classes.Database
{
    public class DbReportParameters
    {
        public string Server { get; set; }
        public string Channel { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string PlateNumber { get; set; }
        public VehicleDirection Direction { get; set; }

        public DbReportParameters()
        {
            this.Server      = string.Empty;
            this.Channel      = string.Empty;
            // new DateTime() equals DateTime.MinValue, so From and To start out equal until a
            // caller sets them.
            this.From        = new DateTime();
            this.To          = new DateTime();
            this.PlateNumber = string.Empty;
            this.Direction   = VehicleDirection.Any;
        }
    }
}
