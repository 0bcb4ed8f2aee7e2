/*
 * Declares one method that takes a ServerConnectionInfo and returns a ServerConnectionInfo for
 * remote system settings.
 */
#region

using DorvaFen.Core.Classes.Settings;
using DorvaFen.Remote.Interface.Client;

#endregion

namespace DorvaFen.Remote.Interface.Interfaces
{
    public interface IUserRemoteDataProvider
    {
        ServerConnectionInfo GetRemoteSystemSettings(ServerConnectionInfo info);
    }
}
