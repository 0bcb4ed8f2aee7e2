using System;

namespace DorvaFen.Core.Attributes
{
    /// <summary>
    /// Localized name of a type, property or enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class LocalNameAttribute : Attribute
    {
        public Locales Locale { get; }

        public string Name { get; }

        public LocalNameAttribute(Locales locale, string name)
        {
            Locale = locale;
            Name = name;
        }
    }

    /// <summary>
    /// Marks a parameter property that a parameters panel shows, and how.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DisplayValueAttribute : Attribute
    {
        public ParameterVisibility Visibility { get; set; } = ParameterVisibility.Runtime;

        public ParameterValueType ValueType { get; set; }

        public DisplayStrategy Strategy { get; set; }

        public ParameterCategory Category { get; set; }
    }

    /// <summary>
    /// Range of a numeric parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValueRangeAttribute : Attribute
    {
        public double Minimum { get; }

        public double Maximum { get; }

        public ValueRangeAttribute(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }
    }

    /// <summary>
    /// Extra description of a parameter value, such as the file filter of a file name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AdditionalValueDescriptionAttribute : Attribute
    {
        public string Description { get; }

        public AdditionalValueDescriptionAttribute(string description)
        {
            Description = description;
        }
    }
}
