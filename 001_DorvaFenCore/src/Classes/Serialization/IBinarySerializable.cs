namespace DorvaFen.Core.Classes.Serialization
{
    /// <summary>
    /// Marks a type that <see cref="BinarySerializer{T}"/> may write and read; it is looked up by
    /// name.
    /// </summary>
    public interface IBinarySerializable
    {
    }
}
