/*
 * Declares the test hardware that the registry and device tests find through attributes: a sensor,
 * its parameters, a condition parameter, a service and a localized enum. TestSensor records what
 * the runtime does to it, namely how often it was opened, the parameters it received and the
 * services it executed. It raises HardwareEvent when a test calls Signal or Fail. Each type's Guid
 * constant is the key ConfigurationManager files it under. The attributes link the types: the
 * sensor names the condition parameter, while the parameters and the service name the sensor as
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorvaFen.Core.Attributes;
using DorvaFen.Core.Classes.Events.Hardware;
using DorvaFen.Core.Classes.Events.Inspection;
using DorvaFen.Core.Classes.Hardware;
using DorvaFen.Core.Classes.Inspection;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Serialization;
using DorvaFen.Core.Interfaces.Hardware;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Services.ExecutionParameters;
using DorvaFen.Core.Interfaces.Services;
using DorvaFen.Core.Interfaces.Settings;

namespace DorvaFen.Tests.Plugins
{
    /// <summary>
    /// Sensitive carries a Russian name so it can be looked up by localized name; Normal has none.
    /// </summary>
    public enum TestSensorMode
    {
        Normal,
        [LocalName(Locales.Ru, "Чувствительный")]
        Sensitive
    }

    /// <summary>
    /// Parameters of <see cref="TestSensor"/>, one of each kind a parameters panel edits.
    /// </summary>
    [HardwareParameters(Guid = TestSensorParameters.Guid, Type = ObjectType.Sensor, SupportedHardwareTypes = new[] { typeof(TestSensor) })]
    public class TestSensorParameters : IHardwareParameters
    {
        // Key under which ParametersInfo files this type; the attribute uses the same constant.
        public const string Guid = "test-sensor-parameters";

        // SerializableValue indexes run from 0 to 6 across the properties; Threshold defaults to
        // 10 within its 1 to 50 range, and the device test sets it to 5.
        [SerializableValue(0)]
        [DisplayValue(ValueType = ParameterValueType.Integer)]
        [ValueRange(1, 50)]
        [LocalName(Locales.Ru, "Порог")]
        public int Threshold { get; set; } = 10;

        [SerializableValue(1)]
        [DisplayValue(ValueType = ParameterValueType.Integer, Strategy = DisplayStrategy.ToDropDown)]
        [LocalName(Locales.Ru, "Режим")]
        public TestSensorMode Mode { get; set; }

        [SerializableValue(2)]
        [DisplayValue(ValueType = ParameterValueType.String)]
        [LocalName(Locales.Ru, "Адрес")]
        public string Address { get; set; } = "127.0.0.1";

        [SerializableValue(3)]
        [DisplayValue(ValueType = ParameterValueType.Float)]
        [LocalName(Locales.Ru, "Усиление")]
        public double Gain { get; set; } = 0.5;

        [SerializableValue(4)]
        [DisplayValue(ValueType = ParameterValueType.Filename)]
        [AdditionalValueDescription("Калибровка (*.cal)|*.cal")]
        [LocalName(Locales.Ru, "Калибровка")]
        public string Calibration { get; set; } = string.Empty;

        [SerializableValue(5)]
        [DisplayValue(ValueType = ParameterValueType.Boolean)]
        [LocalName(Locales.Ru, "Подогрев")]
        public bool Heating { get; set; }

        // Placed in the Services category rather than with the other values.
        [SerializableValue(6)]
        [DisplayValue(ValueType = ParameterValueType.ServicesList, Category = ParameterCategory.Services)]
        [LocalName(Locales.Ru, "Сервисы")]
        public List<string> Services { get; set; } = new List<string>();
    }

    /// <summary>
    /// A sensor whose state the test sets; it matches a required state when its signal agrees.
    /// </summary>
    [Hardware(Guid = TestSensor.Guid, Type = ObjectType.Sensor, Name = "Тестовый датчик", ConditionParamsGuids = new[] { TestStateParameter.Guid })]
    public class TestSensor : ISensor
    {
        // Key under which the sensor is registered; a descriptor's Guid must match it for
        // InspectionDevice to create this sensor.
        public const string Guid = "test-sensor";

        /// <summary>
        /// Every sensor made, in order, so a test can reach the one a device created.
        /// </summary>
        public static readonly List<TestSensor> Created = new List<TestSensor>();

        public TestSensor()
        {
            // The list is shared by all instances, so additions are made under a lock.
            lock (Created)
                Created.Add(this);
        }

        public event EventHandler<HardwareEventArgs> HardwareEvent;

        // Public fields let tests read and set state directly: Signaled is what StateMatchedWith
        // compares, Opened counts Open calls, Parameters holds the last SetParameters value, and
        // ExecutedServices logs each ExecuteService call in order.
        public bool Signaled;
        public int Opened;
        public IHardwareParameters Parameters;
        public readonly List<(string, IExecutionParameter)> ExecutedServices = new List<(string, IExecutionParameter)>();

        // Defaults to the launch service alone, which the registry then reports as the device's
        // supported service.
        public IEnumerable<string> Services { get; set; } = new List<string> { TestLaunchService.Guid };
        public bool IsMultiChannel => false;
        public VehicleDirection Direction => VehicleDirection.Entry;

        // The pre-increment raises the count on every call, and Open always reports success.
        public bool Open() => ++Opened > 0;
        public void Close() { }
        public bool IsConnected(IHardwareParameters parameters) => true;
        public Task<bool> SetParameters(IHardwareParameters parameters) { Parameters = parameters; return Task.FromResult(true); }
        public void Prepare(IServiceParameters parameters) { }
        public void SetMilestone(DateTime dt, bool ignore) { }
        public bool GetResults(InspectionFinishedEventArgs args) => true;
        public void Clear() { }
        public string GetAdditionalInfo() => "test";
        public void ExecuteService(string serviceGuid, IExecutionParameter parameter) => ExecutedServices.Add((serviceGuid, parameter));
        public bool StateMatchedWith(SensorState state) => state.Signaled == Signaled;

        /// <summary>
        /// Changes the signal and reports it as the device would.
        /// </summary>
        public void Signal(bool signaled)
        {
            Signaled = signaled;
            // The event carries a state-change argument with no fields set, so listeners have to
            // read Signaled for the value.
            HardwareEvent?.Invoke(this, new HardwareEventArgs { SensorEvent = new SensorStateChangedEventArgs() });
        }

        /// <summary>
        /// Reports a hardware error as the device would.
        /// </summary>
        public void Fail() => HardwareEvent?.Invoke(this, new HardwareEventArgs { ErrorEvent = new ErrorEventArgs { Description = "test" } });
    }

    /// <summary>
    /// The on/off state a sensor condition checks.
    /// </summary>
    [ConditionParameter(Guid = TestStateParameter.Guid)]
    public class TestStateParameter : IConditionParameter
    {
        /// <summary>
        /// Key listed in TestSensor's ConditionParamsGuids.
        /// </summary>
        public const string Guid = "test-state-parameter";

        /// <summary>
        /// An explicit implementation is needed because the class's constant already uses the name
        /// Guid, so the interface property cannot also be declared under that name.
        /// </summary>
        string IConditionParameter.Guid => Guid;
        public CondParam Type => CondParam.State;
        public CondParamType PropertyType => CondParamType.Enum;
        /// <summary>
        /// Two values, None and Active, are offered for the condition.
        /// </summary>
        public IEnumerable<CondParamValue> ParameterProperty => new[] { CondParamValue.None, CondParamValue.Active };
    }

    /// <summary>
    /// A service of <see cref="TestSensor"/> started and stopped with a launch parameter.
    /// </summary>
    [Service(Guid = TestLaunchService.Guid, Description = "Запись", SupportedTargets = new[] { typeof(TestSensor) }, SupportedExecutionParameters = new[] { typeof(LaunchParameter) })]
    public class TestLaunchService
    {
        // Registered only through its attribute; the class has no members besides this key.
        public const string Guid = "test-launch-service";
    }
}
