using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Interfaces.Scenario;
using System;
using System.Xml.Serialization;

namespace DorvaFen.Core.Classes.Helpers.Scenario
{
    /// <summary>
    /// Left and Right are not serialized, so an XML round trip yields an operator with no children.
    /// </summary>
    [Serializable]
    [XmlType("OR")]
    public class OrConditionalOperator : IBinaryOperator, IConditionTreeNode, IUiString
    {
        [XmlIgnore]
        public IConditionTreeNode Left { get; }

        [XmlIgnore]
        public IConditionTreeNode Right { get; }

        public OrConditionalOperator() { }

        public OrConditionalOperator(IConditionTreeNode left, IConditionTreeNode right)
        {
            Left = left;
            Right = right;
        }

        /// <summary>
        /// A missing child makes the result false; the non-short-circuit | still evaluates both
        /// children.
        /// </summary>
        public bool IsMet(IScenarioObject relatedObj)
        {
            return ((Left != null) && (Right != null) && (Left.IsMet(relatedObj) | Right.IsMet(relatedObj)));
        }

        public string ToUiString()
        {
            return "OR";
        }
    }
}
