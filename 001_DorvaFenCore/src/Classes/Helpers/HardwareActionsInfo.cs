using System;
using DorvaFen.Core.Classes.Scenario;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Класс, хранящий информацию об действии над устройством
    /// </summary>
    public class HardwareActionsInfo
    {
        /// <summary>
        /// Тип класса действия
        /// </summary>
        public readonly Type ActionClass;

        /// <summary>
        /// Тип устройства для которых подходят действие
        /// </summary>
        public readonly Type[] SupportedHardwareTypes;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="class">Тип класса действия</param>
        /// <param name="hardwareTypes">Коллекция поддерживаемых типов устройства</param>
        public HardwareActionsInfo(Type @class, Type[] hardwareTypes)
        {
            // Links an action class to the device types it can act on.
            ActionClass = @class;
            // The array is stored by reference without a null check.
            SupportedHardwareTypes = hardwareTypes;
        }
    }
}
