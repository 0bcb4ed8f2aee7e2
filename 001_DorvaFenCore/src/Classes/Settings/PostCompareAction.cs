namespace DorvaFen.Core.Classes.Settings
{
    /// <summary>
    /// What the comparison window does after showing a result.
    /// </summary>
    public enum PostCompareAction
    {
        CONTINUE,
        WAIT_FOR_USER
    }
}
