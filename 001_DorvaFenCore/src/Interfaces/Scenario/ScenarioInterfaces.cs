using System.Collections.Generic;
using DorvaFen.Core.Classes.Scenario;

namespace DorvaFen.Core.Interfaces.Scenario
{
    /// <summary>
    /// Gives the text shown to the operator.
    /// </summary>
    public interface IUiString
    {
        string ToUiString();
    }

    /// <summary>
    /// A node of a condition tree: a condition, or an operator over two nodes.
    /// </summary>
    public interface IConditionTreeNode : IUiString
    {
        IConditionTreeNode Left { get; }

        IConditionTreeNode Right { get; }

        bool IsMet(IScenarioObject relatedObj);
    }

    /// <summary>
    /// An AND or OR node.
    /// </summary>
    public interface IBinaryOperator : IConditionTreeNode
    {
    }

    /// <summary>
    /// A state value kept within limits given by its device.
    /// </summary>
    public interface IMinMaxRestricted
    {
        decimal Min { get; set; }

        decimal Max { get; set; }

        void SetRestrictedValue();
    }

    /// <summary>
    /// A device that gives the limits of its condition parameters.
    /// </summary>
    public interface IMinMaxRestrictor
    {
        decimal GetMinValue(CondParam param);

        decimal GetMaxValue(CondParam param);
    }

    /// <summary>
    /// A condition parameter a device supports, with the values it may take.
    /// </summary>
    public interface IConditionParameter
    {
        string Guid { get; }

        CondParam Type { get; }

        CondParamType PropertyType { get; }

        IEnumerable<CondParamValue> ParameterProperty { get; }
    }
}
