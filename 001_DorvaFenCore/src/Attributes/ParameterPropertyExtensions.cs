using System.Reflection;
using DorvaFen.Core.Classes.Serialization;

namespace DorvaFen.Core.Attributes
{
    /// <summary>
    /// Reads the display metadata of parameter properties.
    /// </summary>
    public static class ParameterPropertyExtensions
    {
        /// <summary>
        /// Position given by <see cref="SerializableValue"/>; properties without one come last.
        /// </summary>
        public static int SerializableOrder(this PropertyInfo property)
        {
            return property.GetCustomAttribute<SerializableValue>(true)?.Position ?? int.MaxValue;
        }

        /// <summary>
        /// Category given by <see cref="DisplayValueAttribute"/>; null for a property without one.
        /// </summary>
        public static ParameterCategory? GetParameterCategory(this PropertyInfo property)
        {
            return property.GetCustomAttribute<DisplayValueAttribute>()?.Category;
        }
    }
}
