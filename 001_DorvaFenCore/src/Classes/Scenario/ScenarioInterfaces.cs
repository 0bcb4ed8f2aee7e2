using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Interfaces.Services;

namespace DorvaFen.Core.Classes.Scenario
{
    /// <summary>
    /// A device a scenario watches and acts on.
    /// </summary>
    public interface IScenarioObject : IXmlSerializable, IUiString
    {
        int SystemId { get; }

        event EventHandler StateChanged;

        bool StateMatchedWith(IScenarioObjectState state);

        void ExecuteService(string serviceGuid, IExecutionParameter parameter);
    }

    /// <summary>
    /// A scenario object read from a file that stands for a configured device.
    /// </summary>
    public interface IDeviceScenarioObject : IScenarioObject
    {
        IScenarioObject GetRealDeviceReference();
    }

    /// <summary>
    /// A state a condition requires of its device.
    /// </summary>
    public interface IScenarioObjectState : IXmlSerializable, IUiString
    {
        ICollection<ISimpleState> SimpleStates { get; }
    }

    /// <summary>
    /// One parameter of a required state.
    /// </summary>
    public interface ISimpleState : IUiString
    {
        string Guid { get; }

        CondParam Param { get; }

        CondParamType ParamType { get; }

        CondParamValue? ParamValue { get; }
    }
}
