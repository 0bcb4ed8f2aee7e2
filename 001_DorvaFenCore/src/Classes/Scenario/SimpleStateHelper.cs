/*
 * Extension that loads a state's allowed minimum and maximum from a related scenario object, and
 * can reset the state's value to that full range.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using FirebirdSql.Data.FirebirdClient;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Interfaces.Scenario;
using NLog;

namespace DorvaFen.Core.Classes.Scenario
{
    public static class SimpleStateHelper
    {
        public static void SetMinMaxValue(this ISimpleState state, IScenarioObject relatedObj, bool setValueRequired)
        {
            if (relatedObj == null)
            {
                throw new NullReferenceException("Can't bind Min Max value to state:" + state.ToUiString() + " from null-able object");
            }

            // A state or object without the min/max interfaces is left untouched, with no error.
            if (!(state is IMinMaxRestricted minMaxState) || !(relatedObj is IMinMaxRestrictor restrictor))
            {
                return;
            }

            minMaxState.Min = restrictor.GetMinValue(state.Param);
            minMaxState.Max = restrictor.GetMaxValue(state.Param);

            if (!setValueRequired)
            {
                return;
            }

            // For a bounds state this copies Min and Max into its From and To values.
            minMaxState.SetRestrictedValue();
        }
    }
}
