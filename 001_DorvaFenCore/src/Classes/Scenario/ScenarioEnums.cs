using DorvaFen.Core.Attributes;

namespace DorvaFen.Core.Classes.Scenario
{
    /// <summary>
    /// Kind of a device.
    /// </summary>
    public enum ObjectType
    {
        [LocalName(Locales.Ru, "Неизвестный тип")]
        None,
        [LocalName(Locales.Ru, "Камера")]
        Camera,
        [LocalName(Locales.Ru, "Датчик")]
        Sensor,
        [LocalName(Locales.Ru, "Контроллер")]
        Controller
    }

    /// <summary>
    /// Quantity a scenario condition checks.
    /// </summary>
    public enum CondParam
    {
        [LocalName(Locales.Ru, "Зона")]
        Zone,
        [LocalName(Locales.Ru, "Скорость")]
        Velocity,
        [LocalName(Locales.Ru, "Состояние")]
        State,
        [LocalName(Locales.Ru, "Движение")]
        Movement,
        [LocalName(Locales.Ru, "Направление")]
        Direction
    }

    /// <summary>
    /// Form of the value a condition compares with.
    /// </summary>
    public enum CondParamType
    {
        [LocalName(Locales.Ru, "Значение")]
        Value,
        [LocalName(Locales.Ru, "Границы")]
        Bounds,
        [LocalName(Locales.Ru, "Перечисление")]
        Enum
    }

    /// <summary>
    /// Value of a condition parameter. Zone values start at 8, which is zone 1.
    /// </summary>
    public enum CondParamValue
    {
        [LocalName(Locales.Ru, "Нет")]
        None = 0,
        [LocalName(Locales.Ru, "Больше")]
        MoreThan = 1,
        [LocalName(Locales.Ru, "В диапазоне")]
        InRange = 2,
        [LocalName(Locales.Ru, "Активно")]
        Active = 3,
        [LocalName(Locales.Ru, "Обнаружено")]
        Detected = 4,
        [LocalName(Locales.Ru, "Зона 1")]
        Zone1 = 8,
        [LocalName(Locales.Ru, "Зона 2")]
        Zone2 = 9
    }

    /// <summary>
    /// Progress of a running scenario; the order of the values is compared.
    /// </summary>
    public enum ScenarioState
    {
        Idle,
        Started,
        StageInProgress,
        StageComplete,
        Finished
    }
}
