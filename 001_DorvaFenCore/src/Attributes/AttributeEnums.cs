using System;

namespace DorvaFen.Core.Attributes
{
    /// <summary>
    /// Language of a <see cref="LocalNameAttribute"/>.
    /// </summary>
    public enum Locales
    {
        Ru
    }

    /// <summary>
    /// Where a parameter is shown; a panel shows a parameter when the masks share a bit.
    /// </summary>
    [Flags]
    public enum ParameterVisibility
    {
        Runtime = 0x1
    }

    /// <summary>
    /// Kind of editor a parameter gets.
    /// </summary>
    public enum ParameterValueType
    {
        Integer,
        Float,
        String,
        Boolean,
        Filename,
        ServicesList
    }

    /// <summary>
    /// How a parameter value is shown.
    /// </summary>
    public enum DisplayStrategy
    {
        Standard,
        ToDropDown
    }

    /// <summary>
    /// Group a hardware parameter is shown in.
    /// </summary>
    public enum ParameterCategory
    {
        [LocalName(Locales.Ru, "Основные")]
        Main,
        [LocalName(Locales.Ru, "Сервисы")]
        Services
    }
}
