/*
 * Stores window settings per system id, each system holding a list of FormSettings matched by
 * their Id string. TryGetSettingsList creates an empty list for an unknown system, so Add and Get
 * register the system as a side effect, and Get also creates a default entry for an unknown
 * window. SoftwareSettingsManager reads IsFixed to stop saving moved windows.
 */
using System.Collections.Generic;

namespace DorvaFen.Core.Classes.Settings
{
    public class WindowLayoutSettings
    {
        public bool IsFixed { get; set; }

        public Dictionary< int, List< FormSettings > > Windows { get; }

        public WindowLayoutSettings()
        {
            IsFixed = false;
            Windows = new Dictionary< int, List< FormSettings > >();
        }

        /// <summary>
        /// Yields nothing for an unknown system and, unlike Get, adds no entry. It iterates lazily
        /// over the live list, so changing that list while a caller is enumerating throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerable< FormSettings > GetFormSettings( int systemId )
        {
            if( Windows.TryGetValue( systemId, out var settings ) )
                foreach( var s in settings )
                    yield return s;
        }

        /// <summary>
        /// Removes the first entry whose Id equals windowId, then appends the new settings, so a
        /// replaced window moves to the end of the list. windowId is used only for matching; the
        /// stored entry keeps its own Id.
        /// </summary>
        public void Add( int id, string windowId, FormSettings settings )
        {
            var settingsList = TryGetSettingsList( id );
            var existingWindow = settingsList.Find( x => x.Id.Equals( windowId ) );

            if( existingWindow != null )
                settingsList.Remove( existingWindow );

            settingsList.Add( settings );
        }

        /// <summary>
        /// Removes every Video_ entry of the system; an unknown system is ignored and not created.
        /// </summary>
        public void RemoveVideo( int id )
        {
            if (Windows.TryGetValue(id, out List<FormSettings> settingsList))
                settingsList.RemoveAll(x => x.Id.StartsWith("Video_"));
        }

        /// <summary>
        /// Returns the live entry, so a caller's changes are stored in the layout directly.
        /// </summary>
        public FormSettings Get( int id, string windowId )
        {
            var settingsList = TryGetSettingsList( id );

            var settings = settingsList.Find( x => x.Id.Equals( windowId ) );

            if( settings == null )
            {
                settings = new FormSettings { Id = windowId };
                settingsList.Add( settings );
            }

            return settings;
        }
        private List<FormSettings> TryGetSettingsList( int id )
        {
            List< FormSettings > settingsList;

            if( Windows.ContainsKey( id ) )
                settingsList = Windows[ id ];
            else {
                settingsList = new List< FormSettings >(  );
                Windows.Add( id, settingsList );
            }

            return settingsList;
        }
    }
}
