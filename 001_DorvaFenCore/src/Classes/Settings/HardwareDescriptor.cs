/*
 * Identifies one hardware device by channel, object type, device Guid and Id, carries its
 * parameters, and formats it for display. All four string methods call GetStrings, which looks up
 * the localized type name and the device name through ConfigurationManager. Equality and hashing
 * use only Channel, Type, Guid and Id, so two descriptors that differ only in ParametersGuid or
 * Parameters compare equal.
 */
using System.Collections.Generic;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Classes.Serialization;
using DorvaFen.Core.Interfaces.Settings;

namespace DorvaFen.Core.Classes.Settings
{
    public class HardwareDescriptor : IBinarySerializable
    {
        [SerializableValue(0)] public int Channel { get; set; }
        
        [SerializableValue(1)] public ObjectType Type { get; set; } = ObjectType.None;
        
        [SerializableValue(2)] public string Guid { get; set; } = string.Empty;

        /// <summary>
        /// -1 marks a descriptor whose Id has not been assigned.
        /// </summary>
        [SerializableValue(3)] public int Id { get; set; } = -1;

        [SerializableValue(4)] public string ParametersGuid { get; set; } = string.Empty;
        [SerializableValue(5)] public IHardwareParameters Parameters;
     
        public HardwareDescriptor() { }

        public string ToShortString()
        {
            GetStrings(out _, out string deviceName, out _);
            return $"{deviceName} (ID: {Id})";
        }

        /// <summary>
        /// Adds the parameters' text inside the parentheses when it is non-empty; otherwise the
        /// result is the same as ToShortString.
        /// </summary>
        public string ToExtendedString()
        {
            GetStrings(out string _, out string deviceName, out string paramStr);

            if(paramStr.Length > 0)
                return $"{deviceName} (ID: {Id}, {paramStr})";

            return ToShortString();
        }

        /// <summary>
        /// Same text as ToString with the parameters' text appended after the Id; when that text is
        /// empty it returns ToString's output.
        /// </summary>
        public string ToLongString()
        {
            GetStrings(out string typeName, out string deviceName, out string paramStr);

            if (paramStr.Length > 0)
                return $"КПП {Channel}, {typeName} {deviceName} (ID: {Id}, {paramStr})";

            return ToString();
        }

        /// <summary>
        /// paramStr is empty when Parameters is null, and deviceName stays empty when Guid is not a
        /// key of AllDevicesInfo, so an unknown device with Id 3 prints in ToShortString as " (ID:
        /// 3)".
        /// </summary>
        private void GetStrings(out string typeName, out string deviceName, out string paramStr)
        {
            paramStr = Parameters?.ToString() ?? "";
            typeName = ConfigurationManager.GetLocaleInformation(Type).Value;
            deviceName = string.Empty;

            if (ConfigurationManager.AllDevicesInfo.TryGetValue(Guid, out var devInfo))
                deviceName = devInfo.DeviceName;
        }

        public override string ToString()
        {
            GetStrings(out string typeName, out string deviceName, out string _);
            return $"КПП {Channel}, {typeName} {deviceName} (ID: {Id})";
        }

        /// <summary>
        /// Combines the same four fields that Equals compares, so equal descriptors produce equal
        /// hashes; the string comparer maps a null Guid to a fixed value.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -676928019;
            hashCode = hashCode * -1521134295 + Channel.GetHashCode();
            hashCode = hashCode * -1521134295 + Type.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Guid);
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(obj, this))
                return true;

            return obj is HardwareDescriptor hw &&
                   Id == hw.Id &&
                   Channel == hw.Channel &&
                   Type == hw.Type &&
                   Guid.Equals(hw.Guid);
        }
    }
}
