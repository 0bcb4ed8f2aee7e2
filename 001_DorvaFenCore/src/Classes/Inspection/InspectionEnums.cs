using System;
using DorvaFen.Core.Attributes;

namespace DorvaFen.Core.Classes.Inspection
{
    /// <summary>
    /// Direction of a vehicle through the checkpoint. The named values run from 0 without gaps,
    /// because the direction combo boxes use them as item indexes.
    /// </summary>
    public enum VehicleDirection
    {
        [LocalName(Locales.Ru, "Не определено")]
        Undefined = 0,
        [LocalName(Locales.Ru, "Въезд")]
        Entry = 1,
        [LocalName(Locales.Ru, "Выезд")]
        Exit = 2,
        [LocalName(Locales.Ru, "Любое")]
        Any = 3
    }

    /// <summary>
    /// State of the inspection start/stop button.
    /// </summary>
    public enum InspectionState
    {
        NotSet,
        StartRequested,
        StopRequested,
        InProgress,
        Finished
    }

    /// <summary>
    /// What the video windows show: live video or the archive.
    /// </summary>
    public enum DisplayPriority
    {
        Live,
        Archieve
    }

    /// <summary>
    /// Current operation of a channel.
    /// </summary>
    public enum Activity
    {
        [LocalName(Locales.Ru, "Неизвестно")]
        Unknown
    }

    /// <summary>
    /// Faults of a channel, kept as a bit mask. Hardware faults take the low four bits.
    /// </summary>
    [Flags]
    public enum Malfunction
    {
        [LocalName(Locales.Ru, "Нет")]
        None = 0,
        [LocalName(Locales.Ru, "Механическая неисправность")]
        MechanicalMalfunction = 0x1,
        [LocalName(Locales.Ru, "Нет места для хранения")]
        NoStoragePlace = 0x10,
        [LocalName(Locales.Ru, "Нет связи удалённого сервера")]
        InspectorRemoteServerConnection = 0x20
    }

    /// <summary>
    /// Inspection modes available on a channel; a new channel starts disabled.
    /// </summary>
    public enum InspectionMode
    {
        [LocalName(Locales.Ru, "Недоступен")]
        Disabled = 0
    }

    /// <summary>
    /// Overall status of a channel.
    /// </summary>
    public enum ChannelStatus
    {
        [LocalName(Locales.Ru, "Неизвестно")]
        Unknown,
        [LocalName(Locales.Ru, "Оптимальное")]
        Optimal,
        [LocalName(Locales.Ru, "Ограниченное")]
        Restricted,
        [LocalName(Locales.Ru, "Критическое")]
        Critical
    }
}
