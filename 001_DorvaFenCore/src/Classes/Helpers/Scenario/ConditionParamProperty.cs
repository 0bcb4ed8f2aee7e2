/*
 * Holds the localized names of a condition parameter, its type and its possible values, turning
 * the integer keys it is built from into CondParam, CondParamType and CondParamValue enum keys.
 */
using DorvaFen.Core.Classes.Scenario;
using System.Collections.Generic;
using System.Linq;

namespace DorvaFen.Core.Classes.Helpers.Scenario
{
    public class ConditionParamProperty
    {
        public KeyValuePair<CondParam, string> LocalizedParam { get; }

        public KeyValuePair<CondParamType, string> LocalizedParamType { get; }

        public Dictionary<CondParamValue, string> LocalizedPropertyValues { get; }

        /// <summary>
        /// Display text joining both names, e.g. "Level" and "Sensor" give "Level (Sensor)".
        /// </summary>
        public string GetString => LocalizedParam.Value + " (" + LocalizedParamType.Value + ")";

        public ConditionParamProperty(KeyValuePair<int, string> param, KeyValuePair<int, string> paramType, Dictionary<int, string> propertyValues)
        {
            LocalizedParam = new KeyValuePair<CondParam, string>((CondParam) param.Key, param.Value);
            LocalizedParamType = new KeyValuePair<CondParamType, string>((CondParamType) paramType.Key, paramType.Value);
            // Copies into a new enum-keyed dictionary; the casts do not check that an integer
            // names a defined member, and a null propertyValues makes ToDictionary throw.
            LocalizedPropertyValues = propertyValues.ToDictionary(p => (CondParamValue) p.Key, p => p.Value);
        }
    }
}
