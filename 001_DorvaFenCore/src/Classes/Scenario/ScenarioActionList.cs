/*
 * Builds a one-line display text for a list of scenario actions, and writes each action into its
 * own Action element when serialized as XML. The display text takes its header from the first
 * action's target. It then appends each action's service description and parameter, and shows any
 * missing piece as NULL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Interfaces.Scenario;

namespace DorvaFen.Core.Classes.Scenario
{
    [Serializable]
    [XmlRoot("Action")]
    public class ScenarioActionList : IUiString, IXmlSerializable
    {
        public List<ScenarioAction> Actions
        {
            get;
            set;
        } = new List<ScenarioAction>();

        public ScenarioActionList()
        {
        }

        public string ToUiString()
        {
            // Only the first action supplies the header target, so a later action with a different
            // target does not show it; an empty list gives just "NULL:".
            var firstTargetObject = Actions.FirstOrDefault()?.TargetObject;
            var sb = new StringBuilder((firstTargetObject == null ? "NULL" : firstTargetObject.ToUiString()) + ":");
            var first = false;

            foreach (var action in Actions)
            {
                // The flag skips the separator before the first entry, so two actions give "T: A -
                // p; B - q".
                if (!first)
                {
                    first = true;
                }
                else
                {
                    sb.Append(";");
                }

                // A null guid is looked up as an empty string, and any failed lookup shows NULL.
                var serviceDescription = ConfigurationManager.ServiceInfo.TryGetValue(action.ServiceGuid ?? String.Empty, out var si)
                                             ? si.ServiceDescription
                                             : "NULL";

                var parameter = action.Parameter == null ? "NULL" : action.Parameter.ToUiString();
                sb.Append(" " + serviceDescription + " - " + parameter);
            }

            return sb.ToString();
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Each action writes attributes, so each gets its own element.
            foreach (var action in Actions)
            {
                writer.WriteStartElement("Action");
                action.WriteXml(writer);
                writer.WriteEndElement();
            }
        }
    }
}
