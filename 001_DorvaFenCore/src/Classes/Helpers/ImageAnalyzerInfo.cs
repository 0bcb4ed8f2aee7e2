using System;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Класс, хранящий информацию о графическом анализаторе
    /// </summary>
    public class ImageAnalyzerInfo
    {
        /// <summary>
        /// Тип класса графического анализатора
        /// </summary>
        public readonly Type ImageAnalyzerClass;

        /// <summary>
        /// Имя графического анализатора
        /// </summary>
        public readonly string ImageAnalyzerName;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="type">Тип класса графического анализатора</param>
        /// <param name="name">Имя графического анализатора</param>
        public ImageAnalyzerInfo(Type type, string name)
        {
            // Pairs an image analyzer class with its display name; neither value is checked.
            ImageAnalyzerClass = type;
            ImageAnalyzerName = name;
        }
    }
}
