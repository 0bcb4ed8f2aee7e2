namespace DorvaFen.Core.Classes.Auth
{
    /// <summary>
    /// Access role of the user; a higher value grants more.
    /// </summary>
    public enum Roles
    {
        Operator,
        Installer,
        Admin
    }
}
