using DorvaFen.Core.Classes.Scenario;
using System;
using System.Collections.Generic;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Класс, хранящий информацию о службе
    /// </summary>
    public class ServiceInfo
    {
        /// <summary>
        /// Коллекция поддерживаемых устройств
        /// </summary>
        public IReadOnlyCollection<Type> SupportedTargets { get; }

        /// <summary>
        /// Коллекция поддерживаемых параметров выполения
        /// </summary>
        public IReadOnlyCollection<Type> SupportedExecutionParameters { get; }

        /// <summary>
        /// Тип класса службы
        /// </summary>
        public readonly Type ServiceType;

        /// <summary>
        /// Описание службы
        /// </summary>
        public readonly string ServiceDescription;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="serviceType">Тип класса службы</param>
        /// <param name="description">Имя службы</param>
        /// <param name="supportedHardware">Коллекция поддерживаемых устройств</param>
        /// <param name="supportedExecutionParameters">Коллекция поддерживаемых параметров выполнения</param>
        public ServiceInfo(Type serviceType, string description, Type[] supportedHardware, Type[] supportedExecutionParameters)
        {
            // Describes a service type together with the device types and execution parameter
            // types it accepts.
            ServiceType = serviceType;
            ServiceDescription = description;
            // The arrays are wrapped, not copied, so later changes to the caller's array show
            // through; a null array throws ArgumentNullException.
            SupportedTargets = Array.AsReadOnly(supportedHardware);
            SupportedExecutionParameters = Array.AsReadOnly(supportedExecutionParameters);
        }

        /// <summary>
        /// Возвращает строковое представление
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The description is used as the display text, for example in list controls.
            return ServiceDescription;
        }
    }
}
