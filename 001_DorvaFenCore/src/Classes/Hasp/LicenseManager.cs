using System;
using DorvaFen.Core.Classes.Hasp;

namespace DorvaFen.Core
{
    /// <summary>
    /// Holds the licence read from the HASP dongle through <see cref="Library"/>.
    /// A capability is granted only while the dongle infrastructure is ready.
    /// </summary>
    public sealed class LicenseManager
    {
        public static LicenseManager Instance { get; } = new LicenseManager();

        public LicenseInfo LicenseInfo { get; }

        private LicenseManager()
        {
            bool ready;
            try
            {
                ready = Library.IsInfrastructureReady();
            }
            catch (Exception)
            {
                // No dongle wrapper on this machine: nothing is licensed.
                ready = false;
            }

            LicenseInfo = new LicenseInfo(new LicenseCapabilities(ready));
        }
    }

    public class LicenseInfo
    {
        public LicenseCapabilities Capabilities { get; }

        public LicenseInfo(LicenseCapabilities capabilities)
        {
            Capabilities = capabilities;
        }
    }

    public class LicenseCapabilities
    {
        /// <summary>
        /// Comparison with reference images.
        /// </summary>
        public bool AllowNN { get; }

        public LicenseCapabilities(bool allowNN)
        {
            AllowNN = allowNN;
        }
    }
}
