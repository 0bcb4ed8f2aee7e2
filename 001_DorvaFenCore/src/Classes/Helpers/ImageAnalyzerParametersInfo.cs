using System;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Класс, хранящий информацию о параметрах графического анализатора
    /// </summary>
    public class ImageAnalyzerParametersInfo
    {
        /// <summary>
        /// Тип класса параметров
        /// </summary>
        public readonly Type ImageAnalyzeraParametersClass;

        /// <summary>
        /// Коллекция совместимых графических анализаторов
        /// </summary>
        public readonly Type[] SupportedImageAnalyzerTypes;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="type">Тип класса параметров</param>
        /// <param name="types">Коллекция совместимых графических анализаторов</param>
        public ImageAnalyzerParametersInfo(Type type, Type[] types)
        {
            // Links a parameters class to the analyzer types it suits; the array is kept by
            // reference.
            ImageAnalyzeraParametersClass = type;
            SupportedImageAnalyzerTypes = types;
        }
    }
}
