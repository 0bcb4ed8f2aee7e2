namespace DorvaFen.Core.Classes.Settings
{
    /// <summary>
    /// Kind of vehicle the checkpoint inspects.
    /// </summary>
    public enum TargetVehicleType
    {
        Auto,
        Train
    }
}
