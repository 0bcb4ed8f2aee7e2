using System;
using DorvaFen.Core.Classes.Scenario;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Класс, хранящий информацию об параметрах выполнения службы
    /// </summary>
    public class HardwareParametersInfo
    {
        /// <summary>
        /// Тип класса параметров
        /// </summary>
        public readonly Type ParametersClass;

        /// <summary>
        /// Тип устройства для которых подходят параметры
        /// </summary>
        public readonly ObjectType CompatibleType;

        /// <summary>
        /// Коллекция совместимых типов устройств
        /// </summary>
        public readonly Type[] SupportedHardwareTypes;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="class">Тип класса параметров</param>
        /// <param name="objectType">Тип устройства для которых подходят параметры</param>
        /// <param name="hardwareTypes">Коллекция поддерживаемых типов устройства</param>
        public HardwareParametersInfo(Type @class, ObjectType objectType, Type[] hardwareTypes)
        {
            // Links a parameters class to the object type and device types it suits.
            ParametersClass = @class;
            CompatibleType = objectType;
            // The caller's array is stored by reference, so later changes to it show here, and
            // null is allowed.
            SupportedHardwareTypes = hardwareTypes;
        }
    }
}
