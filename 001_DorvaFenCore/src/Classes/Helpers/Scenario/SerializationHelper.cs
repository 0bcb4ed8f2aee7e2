/*
 * Writes scenario objects, states and collections to XML and reads them back by reflection. Each
 * write records the concrete type's assembly-qualified name in a "type" attribute. Each read takes
 * that name from the element the reader is on and replaces "ScenarioClasses" with
 * "Classes.Scenario". It checks the type through ResolveType and creates the instance with a
 * parameterless constructor, which then reads its own content. Matching Write and Read calls must
 * use the same element name and isElementTypesEqual flag.
 */
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Scenario;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace DorvaFen.Core.Classes.Helpers.Scenario
{
    public static class SerializationHelper
    {
        /// <summary>
        /// Writes a Target element whose type attribute is "null" for a null object; otherwise it
        /// holds the type name, followed by the object's own WriteXml output.
        /// </summary>
        public static void WriteScenarioObject(this XmlWriter writer, IScenarioObject obj)
        {
            writer.WriteStartElement("Target");
            if (obj == null)
            {
                writer.WriteAttributeString("type", "null");
            }
            else
            {
                writer.WriteAttributeString("type", obj.GetType().AssemblyQualifiedName ?? throw new InvalidOperationException());
                obj.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// The reader must be on the Target element, because the type attribute is read from the
        /// current node.
        /// </summary>
        public static IScenarioObject ReadScenarioObject(this XmlReader reader)
        {
            IScenarioObject res = null;

            var typeString = reader.GetAttribute("type")?.Replace("ScenarioClasses", "Classes.Scenario");
            if (typeString != "null")
            {
                // A missing type attribute throws here; a name that does not resolve leaves type
                // null and ends in the constructor exception below.
                var type = ResolveType(typeString ?? throw new InvalidOperationException(), typeof(IScenarioObject));
                var ctor = type?.GetConstructor(Type.EmptyTypes);
                if (ctor == null)
                {
                    throw new Exception($"Can't find a parameterless constructor for deserializable type! {type}");
                }
                var obj = ctor.Invoke(new object[0]) as IScenarioObject;
                obj?.ReadXml(reader);
                // Only IDeviceScenarioObject instances give a result, replaced by what
                // GetRealDeviceReference returns; any other type is read and then null is
                // returned.
                if (obj?.GetType().GetInterface(nameof(IDeviceScenarioObject)) != null)
                {
                    res = (obj as IDeviceScenarioObject)?.GetRealDeviceReference();
                }
            }
            // Steps past the "Target" element, closing tag or empty, for both the null and
            // non-null cases, leaving the reader on the next sibling.
            reader.Read();
            return res;
        }

        public static void WriteScenarioState(this XmlWriter writer, IScenarioObjectState state)
        {
            writer.WriteStartElement("RequiredState");
            if (state == null)
            {
                writer.WriteAttributeString("type", "null");
            }
            else
            {
                writer.WriteAttributeString("type", state.GetType().AssemblyQualifiedName ?? throw new InvalidOperationException());
                state.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Mirrors ReadScenarioObject but returns the created state itself; the reader must be on
        /// the RequiredState element, and the final Read moves past it.
        /// </summary>
        public static IScenarioObjectState ReadScenarioState(this XmlReader reader)
        {
            IScenarioObjectState res = null;

            var typeString = reader.GetAttribute("type")?.Replace("ScenarioClasses", "Classes.Scenario");
            if (typeString != "null")
            {
                var type = ResolveType(typeString ?? throw new InvalidOperationException(), typeof(IScenarioObjectState));
                var ctor = type?.GetConstructor(Type.EmptyTypes);
                if (ctor == null)
                {
                    throw new Exception($"Can't find a parameterless constructor for deserializable type! {type}");
                }
                res = ctor.Invoke(new object[0]) as IScenarioObjectState;
                res?.ReadXml(reader);
            }
            reader.Read();
            return res;
        }

        /// <summary>
        /// The abbility to serialize collection of any type as XML.
        /// </summary>
        /// <typeparam name="T">Concrete type of element of collection.</typeparam>
        /// <param name="writer">XML-writer.</param>
        /// <param name="collection">Collection to serialize.</param>
        /// <param name="elementName">Name of collection's element's XML-tag.</param>
        /// <param name="isElementTypesEqual">Are type of elements of collection all the same?</param>
        public static void WriteCollection<T>(this XmlWriter writer, ICollection<T> collection, string elementName, bool isElementTypesEqual = false)
             where T : class
        {
            // Written on the element the caller has already opened, so it must precede any
            // content; elements must not be null, since GetType is called on each.
            writer.WriteAttributeString("Count", collection.Count.ToString());
            // In equal-type mode ReadCollection deserializes every element with the first
            // element's type, so the flag suits only collections whose elements all share it.
            if (isElementTypesEqual && collection.Count != 0)
            {
                var assemblyName = collection.First().GetType().AssemblyQualifiedName;
                writer.WriteAttributeString("type", assemblyName ?? throw new InvalidOperationException());
            }

            foreach (var element in collection)
            {
                var type = element.GetType();
                XmlSerializer serializer = new XmlSerializer(type);
                // Without the flag each element is wrapped in an elementName element carrying its
                // own type; with it elementName is unused and elements go out unwrapped.
                if (!isElementTypesEqual)
                {
                    writer.WriteStartElement(elementName);
                    writer.WriteAttributeString("type", type.AssemblyQualifiedName ?? "null");
                    serializer.Serialize(writer, element);
                    writer.WriteEndElement();
                }
                else
                {
                    serializer.Serialize(writer, element);
                }
            }
        }

        /// <summary>
        /// The abbility to read collection of any type from XML.
        /// </summary>
        /// <typeparam name="T">Concrete type of element of collection.</typeparam>
        /// <param name="reader">XML-reader.</param>
        /// <param name="elementName">Name of collection's element's XML-tag.</param>
        /// <param name="isElementTypesEqual">Are type of elements of collection all the same?</param>
        /// <returns>Collection from XML.</returns>
        public static ICollection<T> ReadCollection<T>(this XmlReader reader, string elementName, bool isElementTypesEqual = false)
            where T : class
        {
            // A missing Count attribute converts to 0, giving an empty list.
            var collectionCount = Convert.ToInt32(reader.GetAttribute("Count"));
            var buffer = new List<T>(collectionCount);
            XmlSerializer serializer = null;

            if (isElementTypesEqual && collectionCount != 0)
            {
                var typeString = reader.GetAttribute("type")?.Replace("ScenarioClasses", "Classes.Scenario");
                if (typeString == null) throw new InvalidOperationException();
                serializer = new XmlSerializer(ResolveType(typeString, typeof(T)) ?? throw new InvalidOperationException());
            }

            // Steps from the container into its first child; with a count of 0 the reader stays on
            // the container.
            if (collectionCount != 0)
            {
                reader.Read();
            }

            for (int i = 0; i < collectionCount; i++)
            {
                if (isElementTypesEqual)
                {
                    var element = serializer?.Deserialize(reader) as T;
                    buffer.Add(element);
                }
                else
                {
                    // The type comes from the wrapper, Read moves inside it, the element is
                    // deserialized, and ReadEndElement consumes the wrapper's closing tag.
                    var typeString = reader.GetAttribute("type")?.Replace("ScenarioClasses", "Classes.Scenario");
                    reader.Read();

                    // Entries with a missing or "null" type are not added, so the result can hold
                    // fewer items than Count.
                    if (typeString == null || typeString == "null")
                    {
                        reader.Read();
                        continue;
                    }

                    serializer = new XmlSerializer(ResolveType(typeString, typeof(T)) ?? throw new InvalidOperationException());
                    var nextElementInCollection = serializer.Deserialize(reader) as T;
                    buffer.Add(nextElementInCollection);
                    reader.ReadEndElement();
                }
            }

            return buffer;
        }

        /// <summary>
        /// Type.GetType returns null for a name it cannot find, and that null is passed on; a found
        /// type not assignable to expectedType is rejected before any instance is created.
        /// </summary>
        private static Type ResolveType(string typeString, Type expectedType)
        {
            var type = Type.GetType(typeString);
            if (type != null && !expectedType.IsAssignableFrom(type))
            {
                throw new InvalidOperationException($"Type {type} is not assignable to {expectedType}.");
            }
            return type;
        }
    }
}
