namespace DorvaFen.Core.Forms.Components
{
    /// <summary>
    /// Which underside strip is shown; the panel's trackbar value is cast straight to it.
    /// </summary>
    public enum BottomImagePosition
    {
        Left = -1,
        Center = 0,
        Right = 1
    }

    /// <summary>
    /// Step of the two-click vehicle data edit in the history panel.
    /// </summary>
    public enum VehicleInfoEditStage
    {
        ReadyToEdit,
        InProgress
    }
}
