/*
 * Groups the software-level settings: recording, one window arrangement per layout type, server,
 * image comparison, protocol and vehicle number control, plus two switching flags. The constructor
 * creates all six nested members, including an empty layout dictionary, and
 * SoftwareSettingsManager reads and replaces them under its lock.
 */
using DorvaFen.Core.Classes.Consts;
using System.Collections.Generic;

namespace DorvaFen.Core.Classes.Settings
{
    public class SoftwareSettings
    {
        public RecordSettings Record { get; set; }

        /// <summary>
        /// Keyed by layout type, so each layout keeps its own window arrangement.
        /// </summary>
        public Dictionary< AppLayoutType, WindowLayoutSettings > Layouts { get; set; }

        public ServerSettings Server { get; set; }

        public ImageCompareSettings ImgCompare { get; set; }

        public bool SwitchToActivePost { get; set; }

        public bool AutoSwitchToNewInspectionEvent { get; set; }

        public ProtocolSettings Protocol { get; set; }

        public VehicleNumberControlSettings VehicleNumberControl { get; set; }

        public SoftwareSettings()
        {
            Record = new RecordSettings();
            Layouts = new Dictionary< AppLayoutType, WindowLayoutSettings >();
            Server = new ServerSettings();
            ImgCompare = new ImageCompareSettings();
            Protocol = new ProtocolSettings();
            VehicleNumberControl = new VehicleNumberControlSettings();
        }
    }
}
