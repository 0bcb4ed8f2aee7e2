using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Interfaces.Services;

namespace DorvaFen.Core.Services.ExecutionParameters
{
    /// <summary>
    /// Starts or stops a service.
    /// </summary>
    [LocalName(Locales.Ru, "Запуск")]
    public class LaunchParameter : IExecutionParameter
    {
        [DisplayValue(ValueType = ParameterValueType.Boolean)]
        [LocalName(Locales.Ru, "Запущен")]
        public bool IsLaunched { get; set; }

        public string ToUiString() => $"Запуск: {(IsLaunched ? "Вкл." : "Выкл.")}";
    }

    /// <summary>
    /// Pauses or resumes a service.
    /// </summary>
    [LocalName(Locales.Ru, "Пауза")]
    public class PauseParameter : IExecutionParameter
    {
        [DisplayValue(ValueType = ParameterValueType.Boolean)]
        [LocalName(Locales.Ru, "Приостановлен")]
        public bool IsPaused { get; set; }

        public string ToUiString() => $"Пауза: {(IsPaused ? "Вкл." : "Выкл.")}";
    }

    /// <summary>
    /// Switches the service mode of a service.
    /// </summary>
    [LocalName(Locales.Ru, "Сервисный режим")]
    public class ServiceModeParameter : IExecutionParameter
    {
        [DisplayValue(ValueType = ParameterValueType.Boolean)]
        [LocalName(Locales.Ru, "Сервисный режим")]
        public bool IsInServiceMode { get; set; }

        public string ToUiString() => $"Сервисный режим: {(IsInServiceMode ? "Вкл." : "Выкл.")}";
    }

    /// <summary>
    /// Tells a service the connection state of its device.
    /// </summary>
    [LocalName(Locales.Ru, "Состояние устройства")]
    public class HardwareStateParameter : IExecutionParameter
    {
        public DeviceConnectionState DeviceState { get; set; }

        public string ToUiString() => $"Состояние устройства: {DeviceState}";
    }
}
