/*
 * Two condition states for scenarios, both serializable as XML attributes: one holds a single
 * enumerated value for a parameter, the other a decimal From-To range for it. Both compare by type
 * and content rather than by identity, and both format themselves for display through locale
 * lookups. The range state also carries a Min and Max, which SetMinMaxValue fills in from a
 * related object and which are never written to XML.
 */
using System;
using System.Xml.Serialization;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Interfaces.Scenario;

namespace DorvaFen.Core.Classes.Scenario
{
    [Serializable]
    [XmlType("Enum")]
    public class EnumSimpleState : ISimpleState, IUiString
    {
        [XmlAttribute("Guid")]
        public String Guid
        {
            get; set;
        }

        [XmlIgnore]
        public CondParamType ParamType
        {
            get { return CondParamType.Enum; }
        }

        [XmlAttribute("Type")]
        public CondParam Param
        {
            get;
            set;
        }

        [XmlIgnore]
        public CondParamValue? ParamValue
        {
            get;
            set;
        }

        [XmlAttribute("Value")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public CondParamValue XmlParamProp
        {
            get { return this.ParamValue.Value; }
            set { this.ParamValue = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool XmlParamPropSpecified
        {
            get { return this.ParamValue != null; }
        }

        public EnumSimpleState(String guid, CondParam param)
        {
            this.Guid = guid;
            this.Param = param;
        }

        public EnumSimpleState()
        {

        }

        public bool Equal(ISimpleState otherState)
        {
            if (otherState == null)
            {
                return false;
            }

            if (ReferenceEquals(this, otherState))
            {
                return true;
            }

            // Runtime types must match exactly; being assignable is not enough.
            if (otherState.GetType() != this.GetType())
            {
                return false;
            }

            var other = (EnumSimpleState)otherState;
            // Guid is not compared, and two states with null ParamValue and the same Param are
            // equal.
            return ParamValue == other.ParamValue && Param == other.Param;
        }

        public String ToUiString()
        {
            return ConfigurationManager.GetLocaleInformation(Param).Value + ":" + ConfigurationManager.GetLocaleInformation(ParamValue).Value;
        }
    }

    [Serializable]
    [XmlType("Bounds")]
    public class BoundsSimpleState : ISimpleState, IUiString, IMinMaxRestricted
    {
        [XmlAttribute("Guid")]
        public String Guid
        {
            get; set;
        }

        [XmlIgnore]
        public CondParamType ParamType
        {
            get { return CondParamType.Bounds; }
        }

        [XmlAttribute("Type")]
        public CondParam Param
        {
            get;
            set;
        }

        [XmlIgnore]
        public CondParamValue? ParamValue
        {
            // Fixed to InRange and read-only, so it is neither set nor serialized.
            get { return CondParamValue.InRange; }
        }

        [XmlAttribute("From")]
        public decimal Left
        {
            get;
            set;
        }

        [XmlAttribute("To")]
        public decimal Right
        {
            get;
            set;
        }

        [XmlIgnore]
        public decimal Min
        {
            get; set;
        }

        [XmlIgnore]
        public decimal Max
        {
            get; set;
        }

        public BoundsSimpleState(String guid, CondParam param)
        {
            this.Guid = guid;
            this.Param = param;
        }

        public BoundsSimpleState()
        {

        }

        /// <summary>
        /// Widens the range to the full allowed span: Min 0 and Max 100 give From 0 and To 100.
        /// </summary>
        public void SetRestrictedValue()
        {
            this.Left = this.Min;
            this.Right = this.Max;
        }

        public bool Equal(ISimpleState otherState)
        {
            if (otherState == null)
            {
                return false;
            }

            if (ReferenceEquals(this, otherState))
            {
                return true;
            }

            if (otherState.GetType() != this.GetType())
            {
                return false;
            }

            var other = (BoundsSimpleState)otherState;
            // Decimal equality ignores scale, so 1.0 and 1.00 match; Guid, Min and Max are not
            // compared.
            return Left.Equals(other.Left) && Right.Equals(other.Right) && Param == other.Param;
        }

        public String ToUiString()
        {
            // The decimals are formatted with the current culture, giving for example "Name -
            // [10:20]".
            return String.Format("{0} - [{1}:{2}]", ConfigurationManager.GetLocaleInformation(Param).Value, this.Left, this.Right);
        }
    }
}
