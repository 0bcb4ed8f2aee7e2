/*
 * Adds an extension method to IAssemblyProvider. The method turns an ExternalAssemblyType into a
 * file-name filter built from two lookup tables, and hands that filter to TryLoadAssemblies.
 */
using System.Collections.Generic;
using DorvaFen.Core.Interfaces.Providers;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Loads plug-in assemblies whose file names match a type's prefix and suffix, for example
    /// "DorvaFen.Hardware.X.dll".
    /// </summary>
    public static class ExternalAssemblyAggregationHelper
    {
        /// <summary>
        /// Each prefix ends with a dot, so "DorvaFen.HardwareX.dll" does not match the Hardware
        /// type.
        /// </summary>
        private static readonly Dictionary<ExternalAssemblyType, string> prefixFilenameAssembly = new Dictionary<ExternalAssemblyType, string>
        {
            { ExternalAssemblyType.Service, "DorvaFen.Services." },
            { ExternalAssemblyType.Hardware, "DorvaFen.Hardware." },
            { ExternalAssemblyType.ImageAnalyzer, "DorvaFen.ImageAnalyzers." },
            { ExternalAssemblyType.DbReportFormatter, "DorvaFen.DbReportFormatters." }
        };

        /// <summary>
        /// At present every type maps to ".dll"; a type must be in both tables to be loadable.
        /// </summary>
        private static readonly Dictionary<ExternalAssemblyType, string> postfixFilenameAssembly = new Dictionary<ExternalAssemblyType, string>
        {
            { ExternalAssemblyType.Service, ".dll" },
            { ExternalAssemblyType.Hardware, ".dll" },
            { ExternalAssemblyType.ImageAnalyzer, ".dll" },
            { ExternalAssemblyType.DbReportFormatter, ".dll" }
        };

        /// <summary>
        /// If the type is missing from either table, this returns false without reading the folder,
        /// because &amp;&amp; stops there; otherwise it returns the provider's own result.
        /// </summary>
        public static bool TryLoadByType(this IAssemblyProvider provider, ExternalAssemblyType type)
        {
            var hasPrefix = prefixFilenameAssembly.TryGetValue(type, out var prefix);
            var hasPostfix = postfixFilenameAssembly.TryGetValue(type, out var postfix);

            // The match is case-sensitive, so "dorvafen.hardware.x.dll" is not loaded.
            return hasPrefix && hasPostfix && provider.TryLoadAssemblies(filename => filename.StartsWith(prefix) && filename.EndsWith(postfix));
        }
    }
}
