namespace DorvaFen.Core.Classes.Database
{
    /// <summary>
    /// Kind of a centralized database delta; stored as an integer, so the values stay fixed.
    /// </summary>
    public enum DbOperation
    {
        INSERT = 0,
        WriteNewRecord = 1,
        UpdateVehicleInfo = 2,
        ClearArchive = 3
    }
}
