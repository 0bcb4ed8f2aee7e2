/*
 * Base class for devices that scenarios refer to. A device is identified by system id, device Guid
 * and location. Its display name and type text are looked up lazily through ConfigurationManager
 * and cached. Equality and hashing use the same three values, and only instances of the same
 * runtime type can be equal. The three values are also read and written as attributes of a Device
 * XML element. State, service execution and state matching are left to derived classes, and
 * GetRealDeviceReference maps the identity back to the configured device.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;

using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Interfaces.Scenario;
using DorvaFen.Core.Interfaces.Services;

namespace DorvaFen.Core.Classes.Scenario
{
    public abstract class BasicDevice : IDeviceScenarioObject
    {
        /// <summary>
        /// Caches for Name and Type. Each is filled on first read and never reset, so changing Guid
        /// afterwards does not change text that has already been returned.
        /// </summary>
        private string _name;
        private string _type;

        public int SystemId { get; set; }

        public string Guid { get; set; }

        public int Location { get; set; }

        #region IDeviceScenarioObject

        public string Name
        {
            get
            {
                if (_name != null) return _name;

                // A null or empty Guid gives the fixed placeholder text without touching the
                // configuration. Otherwise the name comes from the device info entry indexed by
                // Guid.
                _name = string.IsNullOrEmpty(Guid)
                      ? "Неизвестный тип"
                      : ConfigurationManager.AllDevicesInfo[Guid].DeviceName;

                return _name;
            }
        }

        public string Type
        {
            get
            {
                if (_type != null) return _type;

                // With no Guid the type falls back to ObjectType.None, and the localized text of
                // that value is cached like any other.
                var devType = string.IsNullOrEmpty(Guid)
                            ? ObjectType.None
                            : ConfigurationManager.AllDevicesInfo[Guid].DeviceType;

                _type = ConfigurationManager.GetLocaleInformation(devType).Value;

                return _type;
            }
        }
        #endregion

        #region Events

        public event EventHandler StateChanged;
        protected void RaiseStateChanged()
        {
            // Null is passed instead of EventArgs, so handlers must not read the args.
            StateChanged?.Invoke(this, null);
        }

        #endregion

        public virtual IScenarioObjectState State
        {
            get
            {
                // Derived devices that have a state override this; reading it on the base always
                // throws.
                throw new Exception("BasicDevice don't have state!");
            }
        }
        

        public virtual void ExecuteService(string serviceGuid, IExecutionParameter parameter)
        {            
            throw new Exception("BasicDevice can't execute services!");
        }

        /// <summary>
        /// Проверяет, совпадет ли состояние прибора
        /// </summary>
        /// <param name="state">требуемое состояние</param>
        /// <returns>да/нет</returns>
        public virtual bool StateMatchedWith(IScenarioObjectState state)
        {
            return false;
        }

        /// <summary>
        /// Сравнивает прибор с объектом 
        /// </summary>
        /// <param name="obj">Прибор для сравнения</param>
        /// <returns>равно или нет</returns>
        public virtual bool Equals(IScenarioObject obj)
        {
            // Identity is SystemId, Guid and Location, but the runtime types must match first. For
            // example, a MissingDevice never equals a device of another derived type with the same
            // three values.
            if (ReferenceEquals(this, obj))
                return true;

            if (obj == null)
                return false;

            if (this.GetType() != obj.GetType())
                return false;

            var dev = obj as BasicDevice;

            if (dev == null)
                return false;

            return (this.SystemId == dev.SystemId) 
                && (this.Guid == dev.Guid) 
                && (this.Location == dev.Location);
        }

        public override bool Equals(object obj)
        {
            bool eq = false;
            // Anything that is not an IScenarioObject, including null, is unequal.
            if (obj is IScenarioObject objSo)
                eq = this.Equals(objSo);

            return eq;
        }

        public override int GetHashCode()
        {
            // Hashes exactly the three fields that Equals compares, so equal devices give equal
            // hashes.
            return (SystemId, Guid, Location).GetHashCode();
        }

        #region IUiString

        public virtual string ToUiString()
        {
            // Produces text such as "type (name) (ID - 5)" for Location 5.
            return $"{Type} ({Name}) (ID - {Location})";
        }

        #endregion

        public override string ToString()
        {
            var stB = new StringBuilder();

            stB.AppendLine($"ID системы: {this.SystemId}");
            stB.AppendLine($"Тип устройства: {this.Type}");
            stB.AppendLine($"Имя устройства: {this.Name}");
            stB.AppendLine($"Позиция в системе: {this.Location}");
            // The derived class's own details come last.
            stB.AppendLine(GetDeviceInfo());

            return stB.ToString();
        }

        public abstract string GetDeviceInfo();

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Steps to the next node, which is expected to carry the attributes. If it has none,
            // SystemId, Guid and Location keep their current values.
            reader.Read();

            if (reader.HasAttributes)
            {                
                string strSyst = reader.GetAttribute("SystemId");
                // Convert.ToInt32 gives 0 for a missing (null) attribute and throws
                // FormatException for non-numeric text.
                SystemId = Convert.ToInt32(strSyst);
                Guid = reader.GetAttribute("Guid");
                string strLoc = reader.GetAttribute("Location");
                Location = Convert.ToInt32(strLoc);
            }

            // Moves past the attribute-bearing node so the caller continues after it.
            reader.Read();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Writes a nested Device element rather than attributes on the current element, which
            // is why ReadXml reads one node forward first.
            writer.WriteStartElement("Device");

            writer.WriteAttributeString("SystemId",this.SystemId.ToString());
            writer.WriteAttributeString("Guid",    this.Guid);
            writer.WriteAttributeString("Location",this.Location.ToString());

            writer.WriteEndElement();
        }
        #endregion

        public IScenarioObject GetRealDeviceReference()
        {
            // Looks up the configured device with the same identity; a null result becomes an
            // exception that lists all three values.
            var realDevice = ConfigurationManager.GetBasicDeviceReference(this.SystemId, this.Guid, this.Location);

            return realDevice ?? throw new Exception($"Can't find device with that parameters in current configuration! SI:{this.SystemId}; Guid:{this.Guid}; L:{this.Location}");
        }
    }
}
