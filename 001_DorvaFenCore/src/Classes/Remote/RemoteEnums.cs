namespace DorvaFen.Core.Classes.Remote
{
    /// <summary>
    /// Kind of change a server notification reports.
    /// </summary>
    public enum NotifyType
    {
        None,
        HardwareState,
        DeviceStateChanged
    }

    /// <summary>
    /// Whether the inspection record a client asked for was found.
    /// </summary>
    public enum RecordRequestResult
    {
        RecordFound,
        RecordNotFound
    }

    /// <summary>
    /// Result of editing the vehicle data or the crop of a record.
    /// </summary>
    public enum VehicleEditStatus
    {
        None,
        Success,
        RecordNotFound,
        Error
    }

    /// <summary>
    /// Answer to a request for the right to edit a record.
    /// </summary>
    public enum VehicleEditPermissionStatus
    {
        None,
        Granted,
        Denied,
        NotFound
    }
}
