using System;
using System.Collections.Generic;
using DorvaFen.Core.Classes.Scenario;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Класс, хранящий информацию об устройстве
    /// </summary>
    public class HardwareInfo
    {
        /// <summary>
        /// Коллекция поддерживаемых условий
        /// </summary>
        public IReadOnlyCollection<string> SupportedConditionParams;

        /// <summary>
        /// Тип класса устройства
        /// </summary>
        public readonly Type DeviceClass;

        /// <summary>
        /// Имя устройства
        /// </summary>
        public readonly string DeviceName;

        /// <summary>
        /// Тип устройства
        /// </summary>
        public readonly ObjectType DeviceType;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="class">Тип класса устройства</param>
        /// <param name="objectType">Тип устройства</param>
        /// <param name="name">Имя устройства</param>
        /// <param name="conditionParams">Коллекция поддерживаемых условий</param>
        public HardwareInfo(Type @class, ObjectType objectType, string name, string[] conditionParams)
        {
            // Describes a device class, its object type, display name and supported condition
            // parameters.
            DeviceClass = @class;
            DeviceType = objectType;
            DeviceName = name;
            // The view wraps the caller's array without copying it, and a null array throws. The
            // field is not readonly, so it can be replaced after construction.
            SupportedConditionParams = Array.AsReadOnly(conditionParams);
        }

        /// <summary>
        /// Возвращает строковое представление
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The device name serves as the display text.
            return DeviceName;
        }
    }
}
