using System;
using System.Collections.Generic;
using System.Reflection;
using DorvaFen.Core.Classes.Inspection;

namespace DorvaFen.Core.Interfaces.Providers
{
    /// <summary>
    /// Kind of plug-in assembly.
    /// </summary>
    public enum ExternalAssemblyType
    {
        Hardware,
        Service,
        ImageAnalyzer,
        DbReportFormatter
    }

    /// <summary>
    /// Loads plug-in assemblies from a folder.
    /// </summary>
    public interface IAssemblyProvider
    {
        IList<Assembly> LoadedAssemblies { get; }

        bool TryLoadAssemblies(Predicate<string> filenamePredicate);
    }

    /// <summary>
    /// Source of inspection records.
    /// </summary>
    public interface IDataProvider
    {
        InspectionData GetInspectionData(int channel, DateTime time, string number);
    }
}
