using System.Drawing;
using System.Resources;

namespace DorvaFen.Core.Properties
{
    /// <summary>
    /// Images embedded from Properties/Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("DorvaFen.Core.Properties.Resources", typeof(Resources).Assembly));

        internal static Bitmap ok => (Bitmap)ResourceManager.GetObject(nameof(ok));

        internal static Bitmap warning => (Bitmap)ResourceManager.GetObject(nameof(warning));

        internal static Bitmap error => (Bitmap)ResourceManager.GetObject(nameof(error));
    }
}
