/*
 * Scenario action that calls one service, identified by ServiceGuid, on a target scenario object,
 * with an optional execution parameter. Execute does nothing when there is no target. In XML the
 * service Guid and the parameter's assembly-qualified type name are attributes. The parameter
 * follows as a child element serialized for its runtime type, then comes the target object.
 * ReadXml resolves the type name back to a type before deserializing the parameter.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

using DorvaFen.Core.Classes.Helpers.Scenario;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Interfaces.Services;
using DorvaFen.Core.Classes.Helpers;

namespace DorvaFen.Core.Classes.Scenario
{
    /// <summary>
    /// Действие в виде исполнения связанного c сенсором сервиса от лица целевого устройства
    /// </summary>
    [Serializable()]
    [XmlRoot("Action")]
    public class ScenarioAction : IUiString, IXmlSerializable
    {
        public IScenarioObject TargetObject { get; private set; }
        public string ServiceGuid { get; private set; }
        public IExecutionParameter Parameter { get; private set; }

        public ScenarioAction()
        {
        }

        public ScenarioAction(IScenarioObject targetObject, string serviceGuid, IExecutionParameter parameter)
        {
            TargetObject = targetObject;
            ServiceGuid = serviceGuid;
            Parameter = parameter;
        }

        public void Execute()
        {
            // A null target makes Execute a no-op rather than an error.
            TargetObject?.ExecuteService(ServiceGuid,Parameter);
        }

        public string ToUiString()
        {
            string targetObj = TargetObject == null ? "NULL" : TargetObject.ToUiString();
            // A null Guid is looked up as an empty string, and an unknown service shows "NULL"
            // instead of throwing.
            string service   = !ConfigurationManager.ServiceInfo.TryGetValue(ServiceGuid ?? string.Empty, out var serviceInfo)
                                ? "NULL" : serviceInfo.ServiceDescription;

            string param     = Parameter == null ? "NULL" : Parameter.ToUiString();

            // Result has the shape "target:service - parameter", with "NULL" for any missing part.
            return targetObj + ":" + service + " - " + param;
        }

        #region IXmlDeserializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.MoveToContent();
            ServiceGuid   = reader.GetAttribute("ServiceGuid");
            string paramType = reader.GetAttribute("Parameter");

            reader.Read();

            // Если параметр есть в данном действии, то выполняем его десериализацию
            if (paramType != null)
            {
                // Type.GetType returns null when the stored name cannot be resolved, which leads
                // to the exception below.
                var paramClrType = Type.GetType(paramType);

                // Тип параметра должен реализовывать IExecutionParameter
                if (paramClrType == null || !typeof(IExecutionParameter).IsAssignableFrom(paramClrType))
                    throw new InvalidOperationException();

                // The serializer is built for the concrete type named in the attribute, the same
                // type WriteXml serialized.
                var xmlParamSerializer = new XmlSerializer(paramClrType);
                Parameter = xmlParamSerializer.Deserialize(reader) as IExecutionParameter;
            }
            
            // The target is read after the parameter, in the order WriteXml writes them.
            TargetObject = SerializationHelper.ReadScenarioObject(reader);

            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("ServiceGuid", ServiceGuid);

            if (Parameter != null)
            {
                var paramType = Parameter.GetType();

                // Must be written before the parameter element, because attributes have to precede
                // child content. The full assembly-qualified name lets ReadXml load the exact
                // type.
                writer.WriteAttributeString("Parameter", paramType.AssemblyQualifiedName ?? string.Empty);

                var xmlParamSerializer = new XmlSerializer(paramType);
                xmlParamSerializer.Serialize(writer, Parameter);
            }

            SerializationHelper.WriteScenarioObject(writer, TargetObject);
        }

        #endregion
    }
}
