using System;
using System.Xml.Serialization;

using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Classes.Helpers;
using System.ComponentModel;

namespace DorvaFen.Core.Classes.Scenario
{
    /// <summary>
    /// Состояние, при котором одно параметрическое значение устройства сравнивается с определённым
    /// значением, и в состояние входит диапазон от этого значения до maxValue (допустиомго для устройства)
    /// </summary>
    [Serializable()]
    [XmlType("Value")]
    public class ValueSimpleState : ISimpleState, IUiString, IMinMaxRestricted
    {
        /// <summary>
        /// Guid устройства
        /// </summary>
        [XmlAttribute(AttributeName = "Guid")]
        public String Guid { get; set; }

        /// <summary>
        /// Параметри устройства, используемый в состоянии
        /// </summary>
        [XmlAttribute(AttributeName = "Type")]
        public CondParam Param { get; set; }

        /// <summary>
        /// Дополнительные свойства параметра прибора
        /// </summary>        
        [XmlIgnore]
        public CondParamValue? ParamValue { get; set; }

        /// <summary>
        /// Значение параметра прибора, с которым идёт сравнение, чтобы понять, находится ли объект в данном состоянии
        /// </summary>
        [XmlAttribute(AttributeName = "Value")]
        public decimal Value { get; set; }
        /// <summary>
        /// The type is fixed by the class, so it is derived rather than stored in XML.
        /// </summary>
        [XmlIgnore()]
        public CondParamType ParamType { get { return CondParamType.Value; } }

        /// <summary>
        /// Минимальное значение, которое можно присвоить переменной Value
        /// </summary>
        [XmlIgnore]
        public decimal Min { get; set; }
        /// <summary>
        /// Максимальное значение, которое можно присвоить переменной Value
        /// </summary>
        [XmlIgnore]
        public decimal Max { get; set; }

        /// <summary>
        /// XmlSerializer writes the nullable ParamValue through this proxy. The getter is read only
        /// when XmlParamPropSpecified is true, so ParamValue always has a value there.
        /// </summary>
        [XmlAttribute(AttributeName = "Prop")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CondParamValue XmlParamProp
        {
            get
            {
                return this.ParamValue.Value;
            }
            set
            {
                this.ParamValue = value;
            }
        }

        /// <summary>
        /// This follows XmlSerializer's "Specified" convention. When it is false, the Prop
        /// attribute is left out. When the attribute is absent on load, the setter is not called
        /// and ParamValue stays null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool XmlParamPropSpecified
        {
            get
            {
                return this.ParamValue != null;
            }
        }

        /// <summary>
        /// Создает состояние из параметра устройства
        /// </summary>
        /// <param name="guid">Guid устройства</param>
        /// <param name="param">Используемый параметр</param>
        public ValueSimpleState(string guid, CondParam param)
        {
            this.Guid = guid;
            this.Param = param;
        }

        /// <summary>
        /// Создает пустое состояние, нужно для десериализации
        /// </summary>
        public ValueSimpleState()
        {
        }

        /// <summary>
        /// Устанавливает необходимое значение параметра, сравнение с которым идет в IsMet для метода,
        /// так, чтобы состояние генерировалось автоматически, и не зависело от допустимого значения для
        /// параметра
        /// </summary>
        public void SetRestrictedValue()
        {
            // With Value set to Min, the whole allowed range from Min up to Max counts as this
            // state. Set Min first, or Value becomes decimal's default of 0.
            this.Value = this.Min;
        }

        /// <summary>
        /// Guid, Min and Max are not compared. Two states with the same Param, ParamValue and Value
        /// are equal even when they belong to different devices.
        /// </summary>
        public bool Equal(ISimpleState otherState)
        {
            if (otherState == null) { return false; }
            if (ReferenceEquals(this, otherState)) { return true; }
            if (otherState.GetType() != this.GetType()) { return false; }

            ValueSimpleState valueSimpleState = (ValueSimpleState)otherState;

            return (this.Value.Equals(valueSimpleState.Value) &&
                   this.ParamValue == valueSimpleState.ParamValue &&
                   this.Param == valueSimpleState.Param);
        }

        /// <summary>
        /// Отдает текстовую текстовое представление состояния объекта (без цифр состояния и машинных наименований
        /// свойств, только прочитанные хэлпы)
        /// </summary>
        /// <returns>Текстовое выражение состояния объекта</returns>
        public string ToUiString()
        {
            // формирует строку в формате "Величина - (Состояние прибора) - значение величины"
            return $"{ConfigurationManager.GetLocaleInformation(this.Param).Value} - ({ConfigurationManager.GetLocaleInformation(this.ParamValue).Value}) {this.Value}";
        }
    }
}
