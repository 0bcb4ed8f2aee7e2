using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Remote;

namespace DorvaFen.Core.Classes.Serialization
{
	public static class TypesBinarySerialization
	{
		public static Type[] SupportedTypes = new Type[]
		{
			typeof(bool),
			typeof(byte),
			typeof(short),
			typeof(ushort),
			typeof(int),
			typeof(uint),
			typeof(long),
			typeof(string),
			typeof(DateTime),
			typeof(byte[])
		};

		private static List<object> _serializerCache = new List<object>();

		#region 'IO.Stream' methods

		/// <summary>
		/// Integers are always written little-endian whatever the machine order, so the byte layout
		/// is the same on every host. For example, 1 becomes 01 00 00 00.
		/// </summary>
		public static byte[] ConvertToByteArray(int number)
		{
			byte[] data = BitConverter.GetBytes(number);
			return BitConverter.IsLittleEndian ? data : data.Reverse().ToArray();
		}

		public static byte[] ConvertToByteArray(uint number)
		{
			byte[] data = BitConverter.GetBytes(number);
			return BitConverter.IsLittleEndian ? data : data.Reverse().ToArray();
		}

		public static byte[] ConvertToByteArray(long number)
		{
			byte[] data = BitConverter.GetBytes(number);
			return BitConverter.IsLittleEndian ? data : data.Reverse().ToArray();
		}

		/// <summary>
		/// Reads the first 4 bytes as little-endian. A buffer shorter than 4 bytes throws.
		/// </summary>
		public static int ConvertToInt(byte[] buffer)
		{
			return BitConverter.ToInt32(BitConverter.IsLittleEndian ? buffer : buffer.Reverse().ToArray(), 0);
		}

		public static uint ConvertToUInt(byte[] buffer)
		{
			return BitConverter.ToUInt32(BitConverter.IsLittleEndian ? buffer : buffer.Reverse().ToArray(), 0);
		}

		public static long ConvertToLong(byte[] buffer)
		{
			return BitConverter.ToInt64(BitConverter.IsLittleEndian ? buffer : buffer.Reverse().ToArray(), 0);
		}

		/// <summary>
		/// This method is used to parse the byte array (as parameter) and return the subarray (of the array) and its length
		/// </summary>
		/// <param name="data">byte array to be parsed</param>
		/// <param name="fieldDataStartIndx">The start position of the current field</param>
		/// <param name="propLength">length of the byte subarray to be returned</param>
		public static byte[] GetFieldData(this byte[] data, int fieldDataStartIndx, out int propLength)
		{
			byte[] buff = new byte[Constants.SER_FIELD_LENGTH];
			// Each field is a 4-byte little-endian length followed by that many bytes. Fewer than
			// 4 bytes left at the start index makes Array.Copy throw.
			Array.Copy(data, fieldDataStartIndx, buff, 0, Constants.SER_FIELD_LENGTH);
			propLength = ConvertToInt(buff);
			// Rejects negative lengths and lengths running past the buffer, so a corrupt prefix
			// fails here and not inside Array.Copy. At start 10 in a 30-byte buffer, at most 30 -
			// 10 - 4 = 16 bytes may follow.
			if (propLength < 0 || propLength > data.Length - fieldDataStartIndx - Constants.SER_FIELD_LENGTH)
				throw new SerializationException("Field length exceeds the available data!");
			byte[] value = new byte[propLength];
			Array.Copy(data, fieldDataStartIndx + Constants.SER_FIELD_LENGTH, value, 0, propLength);

			return value;
		}

		/// <summary>
		/// Reserves a 4-byte slot for a length that is not yet known. It returns the slot's
		/// position, which must later be passed to WriteDataLengthToStream. The slot's bytes are
		/// only valid after that call.
		/// </summary>
		public static int ChangeStartPosition(this MemoryStream stream)
		{
			int dataStartPosition = (int)stream.Position;
			stream.Position += Constants.SER_FIELD_LENGTH; //for length
			return dataStartPosition;
		}

		public static void WriteDataLengthToStream(this MemoryStream stream, int dataStartPosition)
		{
			long curPosition = stream.Position;
			// The reserved 4 bytes are excluded, so the length covers only the payload. A slot
			// reserved at 10 with the stream now at 30 gives 30 - 4 - 10 = 16.
			int length = (int)curPosition - Constants.SER_FIELD_LENGTH - dataStartPosition;
			byte[] data = TypesBinarySerialization.ConvertToByteArray(length);
			// The position is moved back to patch the reserved slot and then restored, so later
			// writes continue after the payload.
			stream.Position = dataStartPosition;
			stream.Write(data, 0, data.Length);
			stream.Position = curPosition;
		}

		#endregion

		#region Type Checking
		public static object NullOrStringChecking(object value, Type type)
		{
			if (type == typeof(string) && value == null)
				value = string.Empty;
			else
				if (type == typeof(byte[]) && value == null)
					value = new byte[] { };
				else
					if (value == null)
						throw new ArgumentNullException(type.Name);

			return value;
		}

		#endregion

		#region Deserializer
		public static List<T> DeserializeGeneric<T>(List<T> list, byte[] buffer)
		{
			byte[] lenth = new byte[Constants.SER_FIELD_LENGTH];

			Array.Copy(buffer, 0, lenth, 0, Constants.SER_FIELD_LENGTH);

			int listLength = ConvertToInt(lenth);
			if (listLength == 0) return new List<T>();

			// Capacity is capped by the bytes actually present, since every item needs at least
			// its 4-byte length prefix. A header claiming a million items in a 44-byte buffer
			// reserves only (44 - 4) / 4 = 10 slots.
			List<T> deserializedList = new List<T>() { Capacity = Math.Max(0, Math.Min(listLength, (buffer.Length - Constants.SER_FIELD_LENGTH) / Constants.SER_FIELD_LENGTH)) };

			Type itemType = typeof(T);
			bool isSupportedType = SupportedTypes.Contains(itemType);

			int i = Constants.SER_FIELD_LENGTH;
			// The loop runs until the buffer is used up, not for the count in the header. The
			// count only decides the empty case and the initial capacity.
			while (i < buffer.Length)
			{
				//instance of T
				ConstructorInfo constructor = itemType.GetConstructor(Type.EmptyTypes);
				// A type with no parameterless constructor gets default(T). For string and byte[]
				// that is null, which the next call replaces with an empty value. For any other
				// reference type, a null here throws.
				dynamic itemData = constructor == null ? default(T) : constructor.Invoke(null);
				itemData = TypesBinarySerialization.NullOrStringChecking(itemData, itemType);

				int fieldDataLength;
				byte[] fieldData = GetFieldData(buffer, i, out fieldDataLength);

				object item;

				if (!isSupportedType)
					item = DeserializeFromType(fieldData, itemType);
				else
					item = TypesBinarySerialization.Deserialize(itemData, fieldData);

				itemData = item;

				//increase record size
				i += (fieldDataLength + Constants.SER_FIELD_LENGTH);

				deserializedList.Add(itemData);
			}

			if (i < buffer.Length)
				throw new SerializationException("List don't serialize fully! List type: T");

			return deserializedList;
		}

		public static Dictionary<K, V> DeserializeGeneric<K, V>(Dictionary<K, V> dictionary, byte[] buffer)
		{
			byte[] lenth = new byte[Constants.SER_FIELD_LENGTH];

			Array.Copy(buffer, 0, lenth, 0, Constants.SER_FIELD_LENGTH);

			int dictionaryLength = ConvertToInt(lenth);
			if (dictionaryLength == 0) return new Dictionary<K, V>();

			Dictionary<K, V> deserializedList = new Dictionary<K, V>();

			Type keyType = typeof(K);
			Type valueType = typeof(V);

			bool keyTypeIsSupported = SupportedTypes.Contains(keyType);
			bool valueTypeIsSupported = SupportedTypes.Contains(valueType);

			int i = Constants.SER_FIELD_LENGTH;
			while (i < buffer.Length)
			{
				//instance of K
				ConstructorInfo keyTypeConstructor = keyType.GetConstructor(Type.EmptyTypes);
				dynamic newKey = keyTypeConstructor == null ? default(K) : keyTypeConstructor.Invoke(null);
				newKey = TypesBinarySerialization.NullOrStringChecking(newKey, keyType);

				int keyFieldDataLength;
				byte[] keyFieldData = GetFieldData(buffer, i, out keyFieldDataLength);

				object key;

				if (!keyTypeIsSupported)
					key = DeserializeFromType(keyFieldData, keyType);
				else
					key = TypesBinarySerialization.Deserialize(newKey, keyFieldData);

				newKey = key;

				//increase record size
				i += (keyFieldDataLength + Constants.SER_FIELD_LENGTH);

				//instance of V
				ConstructorInfo valueTypeConstructor = valueType.GetConstructor(Type.EmptyTypes);
				dynamic newValue = valueTypeConstructor == null ? default(V) : valueTypeConstructor.Invoke(null);
				newValue = TypesBinarySerialization.NullOrStringChecking(newValue, valueType);

				int valueFieldDataLength;
				byte[] valueFieldData = GetFieldData(buffer, i, out valueFieldDataLength);

				object value;

				if (!valueTypeIsSupported)
					value = DeserializeFromType(valueFieldData, valueType);
				else
					value = TypesBinarySerialization.Deserialize(newValue, valueFieldData);

				newValue = value;

				//increase record size
				i += (valueFieldDataLength + Constants.SER_FIELD_LENGTH);

				// A repeated key in the data makes Dictionary.Add throw. The buffer must therefore
				// come from a dictionary with unique keys.
				deserializedList.Add(newKey, newValue);
			}

			if (i < buffer.Length)
				throw new SerializationException("Dictinary don't serialize fully! Dictinary type: <K,V>");

			return deserializedList;
		}

		public static object DeserializeEnum(Type enumType, byte[] buffer)
		{
			// Enums travel as Int32, matching SerializeEnum. An unknown number still yields an
			// enum value rather than failing.
			int number = ConvertToInt(buffer);
			return Enum.ToObject(enumType, number);
		}

		/// <summary>
		/// This method is used to deserialize Int16
		/// </summary>
		public static Int16 Deserialize(Int16 emptyValue, byte[] buffer)
		{
			return BitConverter.ToInt16(buffer, 0);
		}

		/// <summary>
		/// This method is used to deserialize UInt16
		/// </summary>
		public static UInt16 Deserialize(UInt16 emptyValue, byte[] buffer)
		{
			return BitConverter.ToUInt16(buffer, 0);
		}

		/// <summary>
		/// This method is used to deserialize Int32
		/// </summary>
		public static Int32 Deserialize(Int32 emptyValue, byte[] buffer)
		{
			return ConvertToInt(buffer);
		}

		/// <summary>
		/// This method is used to deserialize Uint32
		/// </summary>
		public static UInt32 Deserialize(UInt32 emptyValue, byte[] buffer)
		{
			return ConvertToUInt(buffer);
		}

		/// <summary>
		/// This method is used to deserialize Int64
		/// </summary>
		public static Int64 Deserialize(Int64 emptyValue, byte[] buffer)
		{
			return ConvertToLong(buffer);
		}

		/// <summary>
		/// This method is used to deserialize String
		/// </summary>
		public static string Deserialize(string emptyValue, byte[] buffer)
		{
			return Encoding.UTF8.GetString(buffer);
		}

		/// <summary>
		/// This method is used to deserialize DateTime (yyyyMMddHHmmss)
		/// </summary>
		public static DateTime Deserialize(DateTime emptyValue, byte[] buffer)
		{
			// The format keeps whole seconds only, with no kind or offset. Sub-second parts are
			// lost and the result's Kind is Unspecified.
			return DateTime.ParseExact(Encoding.UTF8.GetString(buffer), "yyyyMMddHHmmss", null);
		}

		public static byte[] Deserialize(byte[] emptyValue, byte[] buffer)
		{
			// The input array is returned as-is, without copying.
			return buffer;
		}

		public static byte Deserialize(byte emptyValue, byte[] buffer)
		{
			// Only the first byte is read. An empty buffer throws.
			return buffer[0];
		}

		public static bool Deserialize(bool emptyValue, byte[] buffer)
		{
			// Any non-zero byte reads as true. Serialize writes only 0 or 1.
			return Convert.ToBoolean(buffer[0]);
		}

		/// <summary>
		/// This methos is used to deserialize any objects that types aren`t supported
		/// </summary>
		public static object DeserializeFromType(byte[] buffer, Type type)
		{
			Type serializerGeneric = typeof(BinarySerializer<>).MakeGenericType(type);

			// One serializer instance is reused per closed generic type. The lookup is a linear
			// scan of the shared cache, locked around the check-then-add.
			dynamic serializerObj;
			lock (_serializerCache)
			{
				serializerObj = _serializerCache.FirstOrDefault(o => o.GetType() == serializerGeneric);

				if (serializerObj == null)
				{
					serializerObj = Activator.CreateInstance(serializerGeneric);
					_serializerCache.Add(serializerObj);
				}
			}

			//RuntimeBinder is using to call a "dynamic" method "DeserializeData" (because the type of the object isn`t denoted). 
			return serializerObj.DeserializeData(buffer);
		}
		#endregion

		#region Serializer
		public static void SerializeGeneric<T>(List<T> list, ref MemoryStream targetStream)
		{
			Type itemType = typeof(T);
			bool isSupportedType = SupportedTypes.Contains(itemType);

			//Save the length of the data
			byte[] data = TypesBinarySerialization.ConvertToByteArray(list.Count);
			targetStream.Write(data, 0, data.Length);

			foreach (dynamic item in list)
			{
				dynamic value = item;

				if (isSupportedType)
				{
					// A supported type's bytes are produced in full first, so the length prefix
					// can be written before them. A null item has no bytes.
					byte[] itemSer = value == null ? new byte[0] : TypesBinarySerialization.Serialize(value);

					byte[] sizeData = TypesBinarySerialization.ConvertToByteArray(itemSer.Length);

					targetStream.Write(sizeData, 0, sizeData.Length);
					targetStream.Write(itemSer, 0, itemSer.Length);
				}
				else
				{
					//Set start position for override length
					int fieldLengthStartPos = targetStream.ChangeStartPosition();

					TypesBinarySerialization.SerializeFromType(value, itemType, ref targetStream);
					targetStream.WriteDataLengthToStream(fieldLengthStartPos);
				}
			}
		}

		public static void SerializeGeneric<K, V>(Dictionary<K, V> dictionary, ref MemoryStream targetStream)
		{
			Type keyType = typeof(K);
			Type valueType = typeof(V);

			bool keyTypeIsSupported = SupportedTypes.Contains(keyType);
			bool valueTypeIsSupported = SupportedTypes.Contains(valueType);

			//Save the length of the data
			byte[] data = TypesBinarySerialization.ConvertToByteArray(dictionary.Count);
			targetStream.Write(data, 0, data.Length);

			foreach (KeyValuePair<K, V> item in dictionary)
			{
				dynamic key = item.Key;

				if (keyTypeIsSupported)
				{
					byte[] keySer = TypesBinarySerialization.Serialize(key);

					byte[] length = TypesBinarySerialization.ConvertToByteArray(keySer.Length);

					targetStream.Write(length, 0, length.Length);
					targetStream.Write(keySer, 0, keySer.Length);
				}
				else
				{
					//Set start position for override length
					int keyLengthStartPos = targetStream.ChangeStartPosition();

					TypesBinarySerialization.SerializeFromType(key, keyType, ref targetStream);
					targetStream.WriteDataLengthToStream(keyLengthStartPos);
				}

				dynamic value = item.Value;

				if (valueTypeIsSupported)
				{
					byte[] valueSer = value == null ? new byte[0] : TypesBinarySerialization.Serialize(value);

					byte[] length = TypesBinarySerialization.ConvertToByteArray(valueSer.Length);

					targetStream.Write(length, 0, length.Length);
					targetStream.Write(valueSer, 0, valueSer.Length);
				}
				else
				{
					//Set start position for override length
					int fieldLengthStartPos = targetStream.ChangeStartPosition();

					TypesBinarySerialization.SerializeFromType(value, valueType, ref targetStream);
					targetStream.WriteDataLengthToStream(fieldLengthStartPos);
				}
			}
		}

		public static byte[] SerializeEnum(object value)
		{
			// Convert.ToInt32 throws for enum values outside the Int32 range. Such values cannot
			// be written.
			return TypesBinarySerialization.ConvertToByteArray(Convert.ToInt32(value));
		}

		/// <summary>
		/// This methos is used to serialize Int16 
		/// </summary>
		public static byte[] Serialize(Int16 number)
		{
			return BitConverter.GetBytes(number);
		}

		/// <summary>
		/// This methos is used to serialize UInt16 
		/// </summary>
		public static byte[] Serialize(UInt16 number)
		{
			return BitConverter.GetBytes(number);
		}

		/// <summary>
		/// This methos is used to serialize Int32 
		/// </summary>
		public static byte[] Serialize(Int32 number)
		{
			return ConvertToByteArray(number);
		}

		/// <summary>
		/// This methos is used to serialize UInt32 
		/// </summary>
		public static byte[] Serialize(UInt32 number)
		{
			return ConvertToByteArray(number);
		}

		/// <summary>
		/// This methos is used to serialize Int64 
		/// </summary>
		public static byte[] Serialize(Int64 number)
		{
			return BitConverter.GetBytes(number);
		}

		/// <summary>
		/// This methos is used to serialize String 
		/// </summary>
		public static byte[] Serialize(String str)
		{
			return Encoding.UTF8.GetBytes(str);
		}

		/// <summary>
		/// This methos is used to serialize DateTime (yyyyMMddHHmmss) 
		/// </summary>
		public static byte[] Serialize(DateTime date)
		{
			// 14 ASCII digits, for example 2020-01-02 03:04:05 becomes "20200102030405". The
			// current culture's calendar applies because no provider is given.
			string dateAsString = date.ToString("yyyyMMddHHmmss");
			return Encoding.UTF8.GetBytes(dateAsString);
		}

		public static byte[] Serialize(byte[] array)
		{
			 return array;
		}

		public static byte[] Serialize(byte b)
		{
			return new byte[] { b };
		}

		public static byte[] Serialize(bool value)
		{
			return new byte[] { Convert.ToByte(value) };
		}

		/// <summary>
		/// Records are written back to back with no per-field length prefixes. Reading them depends
		/// on the exact order: offset, size, time, compressed flag, additional-info flag,
		/// additional-info count, then for each addition its size, type and raw data.
		/// </summary>
		public static byte[] Serialize(RecordMap map)
		{
			using (var stream = new MemoryStream())
			{
				byte[] recordsCount = TypesBinarySerialization.Serialize(map.RecordsCount);
				stream.Write(recordsCount, 0, recordsCount.Length);

				// RecordsCount bounds the loop, so Records must hold at least that many entries.
				// The same applies to AdditionalInfoCount and AdditionalInfo.
				for (int i = 0; i < map.RecordsCount; i++)
				{
					RecordInfo record = map.Records[i];
					byte[] recordOffset = TypesBinarySerialization.Serialize(record.RecordOffset);
					stream.Write(recordOffset, 0, recordOffset.Length);

					byte[] recordSize = TypesBinarySerialization.Serialize(record.RecordSize);
					stream.Write(recordSize, 0, recordSize.Length);

					byte[] recordTime = TypesBinarySerialization.Serialize(record.RecordTime);
					stream.Write(recordTime, 0, recordTime.Length);

					byte[] recordCompressed = TypesBinarySerialization.Serialize(record.RecordCompressed);
					stream.Write(recordCompressed, 0, recordCompressed.Length);

					byte[] additionalInfoPresent = TypesBinarySerialization.Serialize(record.AdditionalInfoPresent);
					stream.Write(additionalInfoPresent, 0, additionalInfoPresent.Length);

					byte[] additionalInfoCount = TypesBinarySerialization.Serialize(record.AdditionalInfoCount);
					stream.Write(additionalInfoCount, 0, additionalInfoCount.Length);

					for (int j = 0; j < record.AdditionalInfoCount; j++)
					{
						RecordInfoAddition additionalInfo = record.AdditionalInfo[j];
						byte[] dataSize = TypesBinarySerialization.Serialize(additionalInfo.DataSize);
						stream.Write(dataSize, 0, dataSize.Length);

						byte[] dataType = TypesBinarySerialization.Serialize(additionalInfo.DataType);
						stream.Write(dataType, 0, dataType.Length);

						// The data is written raw after its size field. A reader relies on
						// DataSize matching Data.Length.
						stream.Write(additionalInfo.Data, 0, additionalInfo.Data.Length);
					}
				}

				return stream.ToArray();
			}
		}

		/// <summary>
		/// This methos is used to serialize any objects that types aren`t supported
		/// </summary>
		public static void SerializeFromType(dynamic value, Type type, ref MemoryStream targetStream)
		{
			Type serializerGeneric = typeof(BinarySerializer<>).MakeGenericType(type);

			dynamic serializerObj;
			lock (_serializerCache)
			{
				serializerObj = _serializerCache.FirstOrDefault(o => o.GetType() == serializerGeneric);

				if (serializerObj == null)
				{
					serializerObj = Activator.CreateInstance(serializerGeneric);
					_serializerCache.Add(serializerObj);
				}
			}

			//RuntimeBinder is using to call a "dynamic" method "SerializeData" (because the type of the object isn`t denoted). 
			serializerObj.SerializeData(value, ref targetStream);
		}

		#endregion
	}
}
