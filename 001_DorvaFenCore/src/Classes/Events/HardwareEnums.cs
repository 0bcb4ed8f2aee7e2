namespace DorvaFen.Core.Classes.Events.Hardware
{
    /// <summary>
    /// Whether a device is connected.
    /// </summary>
    public enum DeviceConnectionState
    {
        UNDEFINED,
        CONNECTED,
        DISCONNECTED
    }

    /// <summary>
    /// Pixel format of a frame a device delivers.
    /// </summary>
    public enum FrameImageType
    {
        Raw,
        Compressed
    }
}
