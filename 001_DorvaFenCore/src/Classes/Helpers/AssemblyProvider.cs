/*
 * Loads plug-in assemblies from a folder through a proxy object that lives in a separate
 * application domain, and collects every assembly that loads into LoadedAssemblies. The
 * constructor creates the child domain and the proxy. TryLoadAssemblies then walks the folder's
 * files, asks the caller's predicate about each file name, and passes the full path of each match
 * to the proxy. Dispose clears the list and unloads the child domain, so it must come only after
 * loading is finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Interfaces.Providers;
using DorvaFen.Core.Utilities;

namespace DorvaFen.Core.Classes.Helpers
{
    public sealed class AssemblyProvider : IAssemblyProvider, IDisposable
    {
        private const string DEFAULT_DOMAIN_NAME = "AggregatedDomain";

        private readonly Proxy _proxy;
        private readonly AppDomain _currentDomain;
        private readonly string _assembliesFolderPath;
 
        private static readonly ILogger _logger = new NLogLogger(typeof(AssemblyProvider).ToString());
        public IList<Assembly> LoadedAssemblies { get; }

        public AssemblyProvider(string assembliesFolderPath)
        {
            // The child domain resolves its dependencies from the application folder, not from the
            // plug-in folder.
            var domainSetup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory
            };

            var evidence = AppDomain.CurrentDomain.Evidence;

            var currentDomain = AppDomain.CreateDomain(DEFAULT_DOMAIN_NAME, evidence, domainSetup);

            var type = typeof(Proxy);

            // CreateInstanceAndUnwrap returns a proxy whose calls run inside the child domain;
            // this works because Proxy derives from MarshalByRefObject.
            _proxy = (Proxy)currentDomain.CreateInstanceAndUnwrap(type.Assembly.FullName, type.FullName);

            _currentDomain = currentDomain;

            LoadedAssemblies = new List<Assembly>();

            _assembliesFolderPath = assembliesFolderPath;
        }

        /// <summary>
        /// Returns true if at least one matching file loaded, and false for an empty folder, no
        /// match, or a failed load on every match; assemblies from earlier calls stay in the list.
        /// </summary>
        public bool TryLoadAssemblies(Predicate<string> filenamePredicate)
        {
            var availableAssembliesLoaded = false;

            // Only files directly in the folder are listed, not those in subfolders.
            var filenamesAssemblies = Directory.EnumerateFiles(_assembliesFolderPath);

            foreach (string filenameAssembly in filenamesAssemblies)
            {
                var filename = Path.GetFileName(filenameAssembly);

                // The predicate sees only the file name, for example "DorvaFen.Hardware.X.dll",
                // not the full path.
                if (filenamePredicate.Invoke(filename))
                {
                    var assemblyAvailable = _proxy.GetAssembly(filenameAssembly);

                    if (assemblyAvailable != null)
                    {
                        LoadedAssemblies.Add(assemblyAvailable);
                        availableAssembliesLoaded = true;
                    }
                }
            }

            return availableAssembliesLoaded;
        }

        public void Dispose()
        {
            LoadedAssemblies.Clear();
            AppDomain.Unload(_currentDomain);
        }

        private class Proxy : MarshalByRefObject
        {
            public Assembly GetAssembly(string assemblyPath)
            {
                try
                {
                    return Assembly.LoadFile(assemblyPath);
                }
                catch (Exception ex)
                {
                    _logger.Error($"Can't load assembly from file: {assemblyPath}", ex);
                    return null;
                }
            }
        }
    }
}
