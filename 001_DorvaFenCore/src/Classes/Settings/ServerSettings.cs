using DorvaFen.Core.Classes.Remote;

namespace DorvaFen.Core.Classes.Settings
{
    /// <summary>
    /// Local server switch and listening port.
    /// </summary>
    public class ServerSettings
    {
        public bool AllowServer { get; set; }

        public int ServerPort { get; set; }

        public ServerSettings()
        {
            AllowServer = false;
            ServerPort = Constants.DEFAULT_SERVER_PORT;
        }
    }
}
