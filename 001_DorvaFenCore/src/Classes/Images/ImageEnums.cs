namespace DorvaFen.Core.Classes.Images
{
    /// <summary>
    /// Algorithm that finds the vehicle band in an underside image.
    /// </summary>
    public enum CropAlgo
    {
        MP,
        YP,
        YP2
    }

    /// <summary>
    /// How an image is fitted into a size.
    /// </summary>
    public enum DrawMode
    {
        DrawCentered,
        Stretch
    }
}
