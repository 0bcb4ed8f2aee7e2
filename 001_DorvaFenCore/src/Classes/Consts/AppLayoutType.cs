namespace DorvaFen.Core.Classes.Consts
{
    /// <summary>
    /// Arrangement of the application windows.
    /// </summary>
    public enum AppLayoutType
    {
        Classic,
        Fullscreen
    }
}
