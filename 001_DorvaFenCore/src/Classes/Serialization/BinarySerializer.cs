/*
 * Writes and reads the public properties marked with SerializableValue as a sequence of binary
 * fields, in ascending Position order. Each property is handled by its type: enums, types listed
 * in SupportedTypes, generic types through a SerializeGeneric or DeserializeGeneric overload found
 * by reflection, and any other type through SerializeFromType or DeserializeFromType. Reading
 * walks the byte array one field after another, so the writer and the reader must see the same
 * properties in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DorvaFen.Core.Classes.Remote;

namespace DorvaFen.Core.Classes.Serialization
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class SerializableValue : Attribute
    {
        public int Position;

        public SerializableValue(int position)
        {
            Position = position;
        }
    }

    public class BinarySerializer<T> where T : class, new()
    {
        private const bool InheritAttribute = true;
        /// <summary>
        /// Holds a deferred LINQ query, so the reflection and the ordering run again each time a
        /// method enumerates it.
        /// </summary>
        private readonly IEnumerable<PropertyInfo> _serializableProperties;
        
        public BinarySerializer()
        {
            _serializableProperties = GetSerializableProperties(typeof(T));
        }
        
        private static IEnumerable<PropertyInfo> GetSerializableProperties(Type type)
        {
            Type attributeType = typeof(SerializableValue);
            // A property's Position comes from its first SerializableValue attribute, and
            // properties without the attribute are skipped.
            return type.GetProperties().Where(prop => prop.GetCustomAttributes(attributeType, InheritAttribute).Any()).OrderBy(prop => ((SerializableValue)prop.GetCustomAttributes(attributeType, InheritAttribute).First()).Position);
        }

        public void SerializeData(T data, ref MemoryStream targetStream)
        {
            CheckAreTypeSerializable(typeof(T));
            foreach (PropertyInfo property in _serializableProperties)
            {
                // The position returned here is passed to WriteDataLengthToStream once the field's
                // bytes have been written.
                int startPos = TypesBinarySerialization.ChangeStartPosition(targetStream);
                Type propertyType = property.PropertyType;
                // Because value is dynamic, the Serialize and SerializeEnum overloads are chosen
                // at run time from the value's actual type.
                dynamic value = property.GetValue(data);

                
                value = TypesBinarySerialization.NullOrStringChecking(value, propertyType);
                
                if (propertyType.IsEnum)
                {
                    byte[] bytesEnum = TypesBinarySerialization.SerializeEnum(value);
                    targetStream.Write(bytesEnum, 0, bytesEnum.Length);
                }
                else if (TypesBinarySerialization.SupportedTypes.Contains(propertyType))
                {
                    byte[] bytesDefault = TypesBinarySerialization.Serialize(value);
                    targetStream.Write(bytesDefault, 0, bytesDefault.Length);
                }
                else if (propertyType.IsGenericType)
                {
                    Type[] typeArguments = propertyType.GetGenericArguments();
                    // Candidates are matched by type name, which for a generic type carries its
                    // arity: a List<int> property has the name List`1 and matches a
                    // SerializeGeneric parameter of type List<T>. The return type must also be
                    // void.
                    MethodInfo serializeMethod = typeof(TypesBinarySerialization).
                        GetMethods(BindingFlags.Public | BindingFlags.Static).
                        FirstOrDefault(m =>
                        m.Name == "SerializeGeneric" &&
                        m.GetGenericArguments().Length == typeArguments.Length &&
                        m.GetParameters().Select(pi => pi.ParameterType.Name).Contains(propertyType.Name) &&
                        m.ReturnType == typeof(void));

                    if (serializeMethod != null)
                    {
                        serializeMethod.MakeGenericMethod(typeArguments).Invoke(null, new object[] { value, targetStream });
                    }
                    else
                    {
                        throw new SerializationException("Can't serialize generic type - type");
                    }
                }
                else
                {
                    // A nested type must implement IBinarySerializable and have a public
                    // parameterless constructor; this is checked for each property of that kind.
                    CheckAreTypeSerializable(propertyType);
                    TypesBinarySerialization.SerializeFromType(value, propertyType, ref targetStream);
                }

                TypesBinarySerialization.WriteDataLengthToStream(targetStream, startPos);
            }
        }

        public T DeserializeData(byte[] data)
        {
            CheckAreTypeSerializable(typeof(T));
            T result = new T();

            int lastIndex = 0;
            foreach (PropertyInfo property in _serializableProperties)
            {
                // Running out of bytes while properties remain throws, and any bytes left after
                // the last property are ignored.
                if (lastIndex >= data.Length)
                    throw new SerializationException("Byte message is too short! Probably old protocol! Message type: " + typeof(T));

                Type propertyType = property.PropertyType;
                // Takes the value from the newly built instance; after NullOrStringChecking it is
                // passed to Deserialize or DeserializeGeneric as the current value.
                dynamic propertyValue = property.GetValue(result);
                
                propertyValue = TypesBinarySerialization.NullOrStringChecking(propertyValue, propertyType);
                
                // bytesRead is the length of this field's data, and lastIndex advances by it plus
                // SER_FIELD_LENGTH.
                byte[] fieldData = TypesBinarySerialization.GetFieldData(data, lastIndex, out int bytesRead);

                if (propertyType.IsEnum)
                {
                    propertyValue = TypesBinarySerialization.DeserializeEnum(propertyType, fieldData);
                }
                else if (TypesBinarySerialization.SupportedTypes.Contains(propertyType))
                {
                    propertyValue = TypesBinarySerialization.Deserialize(propertyValue, fieldData);
                }
                else if (propertyType.IsGenericType)
                {
                    Type[] typeArguments = propertyType.GetGenericArguments();
                    // Uses the same name-based lookup as SerializeData, except the overload's
                    // return type name must equal the property type name.
                    MethodInfo serializeMethod = typeof(TypesBinarySerialization).
                        GetMethods(BindingFlags.Public | BindingFlags.Static).
                        FirstOrDefault(m =>
                        m.Name == "DeserializeGeneric" &&
                        m.GetGenericArguments().Length == typeArguments.Length &&
                        m.GetParameters().Select(pi => pi.ParameterType.Name).Contains(propertyType.Name) &&
                        m.ReturnType.Name == propertyType.Name);

                    if (serializeMethod != null)
                    {
                        propertyValue = serializeMethod.MakeGenericMethod(typeArguments).Invoke(null, new object[] { propertyValue, fieldData });
                    }
                    else
                    {
                        throw new SerializationException("Can't deserialize generic type - type");
                    }
                }
                else
                {
                    CheckAreTypeSerializable(propertyType);
                    propertyValue = TypesBinarySerialization.DeserializeFromType(fieldData, propertyType);
                }

                property.SetValue(result, propertyValue);
                // For example, a field whose data is 4 bytes moves lastIndex forward by 4 plus
                // SER_FIELD_LENGTH, which puts it at the start of the next field.
                lastIndex += bytesRead + Constants.SER_FIELD_LENGTH;
            }

            return result;
        }

        /// <summary>
        /// Throws unless the type implements an interface named IBinarySerializable, found by name,
        /// and has a public parameterless constructor. SerializeData and DeserializeData run this
        /// check for T on every call.
        /// </summary>
        public static void CheckAreTypeSerializable(Type type)
        {
            Type serializeInterface = type.GetInterface("IBinarySerializable");
            ConstructorInfo defaultConstructor = type.GetConstructor(Type.EmptyTypes);

            if (serializeInterface == null || defaultConstructor == null)
            {
                throw new SerializationException("Can't serialize type that not implementing serializable interface and without default constructor!");
            }
        }

    }
}
