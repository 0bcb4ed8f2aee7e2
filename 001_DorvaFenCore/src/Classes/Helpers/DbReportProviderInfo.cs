using System;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Класс, хранящий информацию о провайдере отчётности в БД
    /// </summary>
    public class DbReportProviderInfo
    {
        /// <summary>
        /// Тип класса провайдера
        /// </summary>
        public readonly Type DbReportProviderClass;

        /// <summary>
        /// Описание формата провайдера
        /// </summary>
        public readonly string DbReportProviderFormat;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="type">Тип класса провайдера</param>
        /// <param name="format">Формат записи отчетности</param>
        public DbReportProviderInfo(Type type, string format)
        {
            // Pairs a report provider class with its format description; neither value is checked
            // for null.
            DbReportProviderClass = type;
            DbReportProviderFormat = format;
        }
    }
}
