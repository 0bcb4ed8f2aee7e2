namespace DorvaFen.Core.Classes.Settings
{
    /// <summary>
    /// Local server switch and listening port; the default port equals
    /// Constants.DEFAULT_SERVER_PORT.
    /// </summary>
    public class ServerSettings
    {
        public bool AllowServer { get; set; }

        public int ServerPort { get; set; }

        public ServerSettings()
        {
            AllowServer = false;
            ServerPort = 46802;
        }
    }
}
