namespace DorvaFen.Core.Classes.Images
{
    /// <summary>
    /// Unsigned, so neither bound can be negative.
    /// </summary>
    public class RecordCropBounds
    {
        /// <summary>
        /// Начало
        /// </summary>
        public uint Begin { get; set; }
        /// <summary>
        /// Конец
        /// </summary>
        public uint End { get; set; }
    }
}
