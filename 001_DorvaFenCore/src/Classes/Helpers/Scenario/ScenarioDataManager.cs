using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Interfaces.Scenario;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DorvaFen.Core.Classes.Helpers.Scenario
{
    /// <summary>
    /// Maps the devices, services and condition parameters of one system to small integer ids used
    /// by the scenario UI.
    /// </summary>
    public class ScenarioDataManager
    {
        // данная структура необходима для связывания устройства с GUID
        // id должен быть уникален
        private Dictionary<int, string> IdToGuid { get; }

        /// <summary>
        /// Словарь для хранения поддерживаемых устройств.
        /// Устройство в словаре связываем с соответствующим ему id в словаре для более быстрого
        /// доступа.
        /// </summary>
        private Dictionary<int, BasicDevice> SupportedDevices { get; }

        /// <summary>
        /// Словарь для хранения поддерживаемых сервисов.
        /// Принцип доступа такой же как со словарем SupportedDevices.
        /// </summary>
        private Dictionary<int, Dictionary<string, ServiceInfo>> SupportedServices { get; }

        /// <summary>
        /// Контейнер для всех локализаций условий и их параметров
        /// </summary>
        private Dictionary<string, Dictionary<string, ConditionParamProperty>> SupportedParams { get; }

        /// <summary>
        /// Builds every lookup once from the services reported for the given system; the
        /// dictionaries are not rebuilt or changed afterwards.
        /// </summary>
        public ScenarioDataManager(int systemId)
        {
            // выгружаем поддерживаемые сервиса
            var svrInfo = ConfigurationManager.GetSupportedServices(systemId);

            // Ids are handed out in enumeration order of the service map, starting at 0, so with
            // three devices the ids are 0, 1 and 2; each Zip below relies on the same order to
            // pair an id with its device.
            int guidId = 0;

            // создаем мапу id-устройства
            IdToGuid = svrInfo.ToDictionary(_ => guidId++, p => p.Key.Guid);

            // создаем словарь для связывания конкретного id - конкретному устройству
            SupportedDevices = IdToGuid.Zip(svrInfo, (idPair, devPair) =>
                new KeyValuePair<int, BasicDevice>(idPair.Key, devPair.Key)).ToDictionary();

            // создаем словарь для сервисов устройств, связываем операцию из словаря с Id
            // полученного устройства
            SupportedServices = IdToGuid.Zip(svrInfo, (idPair, devPair) =>
                new KeyValuePair<int, Dictionary<string, ServiceInfo>>(idPair.Key, devPair.Value)).ToDictionary();

            // выгружаем параметры 
            var paramInfo = ConfigurationManager.GetConditionParamsForDevices(svrInfo.Keys.Select(d => d.Guid).Distinct());

            // проходим по полученным параметрам
            // пара условие - параметры для этого условия добавляется в словарь связывая
            // Guid со словарем параметров, который по каждому параметру получает список
            // задокументированных в нём значений
            SupportedParams = paramInfo.ToDictionary(p => p.Key, p => GetConditionLocales(p.Value));
        }

        /// <summary>
        /// ToDictionary throws if two parameters share a Guid, so the parameters of one condition
        /// must have unique Guids.
        /// </summary>
        private static Dictionary<string, ConditionParamProperty> GetConditionLocales(IEnumerable<IConditionParameter> parameters)
        {
            return parameters.ToDictionary(p => p.Guid, p =>
            {
                var paramType = ConfigurationManager.GetLocaleInformation(p.Type);
                var val = ConfigurationManager.GetLocaleInformation(p.ParameterProperty).ToDictionary();
                var propType = ConfigurationManager.GetLocaleInformation(p.PropertyType);

                return new ConditionParamProperty(paramType, propType, val);
            });
        }

        public bool IsDeviceListEmpty => SupportedDevices.Count == 0;

        public void BindDevicesDictToComboBox(ComboBox box)
        {
            var dict = SupportedDevices.ToDictionary(x => x.Key, y => y.Value.ToUiString());

            box.DataSource = new BindingSource(dict, null);
            box.ValueMember = "Key";
            box.DisplayMember = "Value";
        }

        public void BindConditionDictToComboBox(ComboBox box)
        {
            // The value member is the operator type itself, so the selected value is a Type rather
            // than an instance.
            var dict = new Dictionary<Type, string>
            {
                [typeof(AndConditionalOperator)] = "AND",
                [typeof(OrConditionalOperator)] = "OR"
            };

            box.DataSource = new BindingSource(dict, null);
            box.ValueMember = "Key";
            box.DisplayMember = "Value";
        }

        /// <summary>
        /// Определяет по переданному объекту его id в словаре
        /// </summary>
        public bool TryFindObject(IScenarioObject obj, out int id)
        {
            id = 0;
            // Returns false with id 0 for anything that is not a supported device, so a caller
            // must check the result before using the id.
            if (!(obj is BasicDevice dev) || !SupportedDevices.ContainsValue(dev))
                return false;

            // The cast to object forces a reference comparison, while ContainsValue above uses the
            // default equality, so the two can disagree for devices that override Equals.
            id = SupportedDevices.FirstOrDefault(d => (object)d.Value == dev).Key;
            return true;
        }

        /// <summary>
        /// Возвращает Guid всех устройств из словаря
        /// </summary>
        public ICollection<string> GetAllDevicesGuids()
        {
            // Distinct collapses devices that share a Guid.
            return IdToGuid.Select(x => x.Value).Distinct().ToList();
        }

        /// <summary>
        /// Возвращаем пару ID - Устройство, необходимую для
        /// создания сценария
        /// </summary>
        public IDictionary<int, string> GetAllDevicesWithUi()
        {
            return SupportedDevices.ToDictionary(x => x.Key, y => y.Value.ToUiString());
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public IScenarioObject GetScenarioObject(int id)
        {
            return SupportedDevices.FirstOrDefault(d => d.Key == id).Value;
        }

        public string GetDeviceDescription(int id)
        {
            // Throws KeyNotFoundException for an unknown id.
            return SupportedDevices[id].ToString();
        }

        public IDictionary<string, ConditionParamProperty> GetSupportedParams(int id)
        {
            if (!SupportedDevices.ContainsKey(id))
                throw new Exception("Невозможно найти устройство с этим ID");

            var guid = IdToGuid[id];

            // Null means the device is known but no condition parameters were loaded for its Guid.
            return SupportedParams.ContainsKey(guid) ? SupportedParams[guid] : null;
        }

        public IDictionary<string, ServiceInfo> GetServiceInfo(int id)
        {
            if (!SupportedDevices.ContainsKey(id))
                throw new Exception("Невозможно найти устройство с этим ID");

            return SupportedServices[id];
        }
    }
}
