namespace DorvaFen.Remote.Interface
{
    /// <summary>
    /// The local store a server answers its remote clients from.
    /// </summary>
    public interface ILocalDataHandler
    {
    }
}
