/*
 * Holds the index of one camera's recording: a count and a list of records, each with an offset, a
 * size, a time in ticks, a compressed flag and optional typed data blocks. ReadFromStream and
 * SaveToStream share one binary layout, and CreateFromList builds a map from frame descriptions.
 * FindMatchedRecord maps a record of another map onto this one by relative position or by nearest
 * time. RecordsCount is kept apart from Records.Count; reading takes it from the header and lowers
 * it to the records actually read if the stream ends early.
 */
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Serialization;
using DorvaFen.Core.Classes.Video;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;

namespace DorvaFen.Core.Classes.Helpers
{
    public class RecordMap : IBinarySerializable
    {
        [SerializableValue(0)]
        public UInt32 RecordsCount { get; set; }
        [SerializableValue(1)]
        public List<RecordInfo> Records { get; set; }

        /// <summary>
        /// Whole records per second over the first-to-last time span, rounded down, e.g. 250
        /// records over 10.4 s give 24. Needs at least one record.
        /// </summary>
        public Int32 FPS
        {
            get 
            {
                TimeSpan timespan = new DateTime(Records[Records.Count - 1].RecordTime) - new DateTime(Records[0].RecordTime);
                Int32 fps = (Int32)Math.Floor(RecordsCount / timespan.TotalSeconds);
                return fps;
            }
        }

        /// <summary>
        /// An open that throws IOException is swallowed and returns rm, or a new empty map,
        /// untouched; read errors are handled inside ReadFromStream.
        /// </summary>
        public static RecordMap ReadFromFile(String path, RecordMap rm = null)
        {
            RecordMap result = rm ?? new RecordMap();
            try
            {
                using (var fs = File.OpenRead(path))
                {
                    result = ReadFromStream(fs, result);
                }                
            }
            catch (IOException)
            { }
            return result;
        }
        
        /// <summary>
        /// Reads from the start of a seekable stream and leaves the stream open. When rm is given,
        /// its records are cleared and refilled, and that same object is returned.
        /// </summary>
        public static RecordMap ReadFromStream(Stream inputStream, RecordMap rm = null)
        {
            RecordMap result = rm ?? new RecordMap();
            try
            {
                inputStream.Position = 0;
                using (BinaryReader reader = new BinaryReader(inputStream, System.Text.Encoding.ASCII, true))
                {
                    // Сначала идет количество записей.
                    result.Records.Clear();
                    result.RecordsCount = reader.ReadUInt32();
                    for (Int32 i = 0; i < result.RecordsCount; ++i)
                    {
                        RecordInfo info = new RecordInfo();
                        // RecordHeader.
                        info.RecordOffset = reader.ReadInt64();
                        info.RecordSize = reader.ReadInt64();
                        info.RecordTime = reader.ReadInt64();

                        // Each record header is three Int64 values, an Int32 flag and two Int16
                        // values, 32 bytes in all.
                        info.RecordCompressed = reader.ReadInt32();
                        info.AdditionalInfoPresent = reader.ReadInt16();
                        info.AdditionalInfoCount = reader.ReadInt16();

                        // If additional information is present.
                        if (info.AdditionalInfoPresent == 1)
                        {
                            // Alocate memory.
                            info.AdditionalInfo = new List<RecordInfoAddition>();

                            for (Int32 j = 0; j < info.AdditionalInfoCount; ++j)
                            {
                                RecordInfoAddition infoAdd = new RecordInfoAddition();
                                infoAdd.DataSize = reader.ReadInt64();
                                infoAdd.DataType = reader.ReadInt64();
                                // A block size that is negative or larger than what remains is
                                // treated as a truncated file before ReadBytes tries to read it.
                                Int64 remaining = reader.BaseStream.Length - reader.BaseStream.Position;
                                if (infoAdd.DataSize < 0 || infoAdd.DataSize > remaining)
                                {
                                    throw new EndOfStreamException();
                                }
                                infoAdd.Data = reader.ReadBytes((Int32)infoAdd.DataSize);
                                info.AdditionalInfo.Add(infoAdd);
                            }
                        }

                        // Add it in list, once it is read whole.
                        result.Records.Add(info);
                    }
                }                
            }
            catch (IOException)
            {
                // EndOfStreamException is an IOException, so a short stream ends up here; the
                // count becomes the number of whole records read, e.g. a header of 100 with data
                // for 60 gives 60.
                result.RecordsCount = (UInt32)result.Records.Count;
            }
            return result;
        }

        /// <summary>
        /// Offsets are running sums of frame lengths, e.g. lengths 100, 250 and 80 give offsets 0,
        /// 100 and 350. No additional data is attached.
        /// </summary>
        public static RecordMap CreateFromList(List<FrameDescription>  captureMap)
        {
            RecordMap map = new RecordMap();
            UInt64 recordSizeOffset = 0;
            foreach( FrameDescription frameDesc in captureMap)
            {
                map.RecordsCount++;
                RecordInfo info = new RecordInfo()
                {
                    RecordSize =  (Int64)frameDesc.FrameLength,
                    RecordOffset = (Int64)recordSizeOffset,
                    RecordTime = frameDesc.DT.Ticks,
                    AdditionalInfoPresent = 0,
                    AdditionalInfoCount = 0,
                    RecordCompressed = frameDesc.Compressed ? 1 : 0,
                };
                map.Records.Add(info);
                recordSizeOffset += frameDesc.FrameLength;
            }
            return map;
        }

        public RecordMap()
        {
            RecordsCount = 0;
            Records = new List<RecordInfo>();
        }

        /// <summary>
        /// Copies the list but not the RecordInfo objects, which both maps then share.
        /// </summary>
        public RecordMap(RecordMap map)
        {
            RecordsCount = map.RecordsCount;
            Records = new List<RecordInfo>(map.Records);
        }

        /// <summary>
        /// Returns the record of this map at the same relative position that record has in source,
        /// or, when splitted is set, the record nearest in time.
        /// </summary>
        public RecordInfo FindMatchedRecord(RecordInfo record, RecordMap source, double ratio, RecordCropBounds cropBounds = null, bool splitted = false)
        {
            // Запись, которую мы подставим.
            RecordInfo result;
            if (splitted)
            {
                result = FindClosestForTime(record.RecordTime);
            }
            else
            {
                // Размероность записей входной и нашей.
                int recordsCountSource = (int)source.RecordsCount;
                // Позиция избранной записи. 
                int position = source.GetRecordNumber(record);
                // Если надо рассмотреть кроп записей.
                if (cropBounds != null)
                {
                    recordsCountSource = (int)(cropBounds.End - cropBounds.Begin);
                    position -= (int)cropBounds.Begin;
                }
                // Индекс.
                int index = position * (Records.Count - 1) / recordsCountSource;
                // A record missing from source has position -1, which lands here and selects the
                // first record.
                if (index < 0)
                {
                    index = 0;
                }
                if (index > Records.Count - 1)
                {
                    index = Records.Count - 1;
                }
                result = Records[index];
            }


            return result;
        }

        /// <summary>
        /// Compares offset, size, time and compressed flag by value instead of by reference, so an
        /// equal copy is found too; gives the first match, or -1 when none matches.
        /// </summary>
        public Int32 GetRecordNumber(RecordInfo record)
        {
            return Records.FindIndex(x =>
                                     x.RecordCompressed == record.RecordCompressed
                                     && x.RecordOffset == record.RecordOffset
                                     && x.RecordSize == record.RecordSize
                                     && x.RecordTime == record.RecordTime);
        }

        /// <summary>
        /// Takes the first record later than searchTime and the last record at or before it, in
        /// list order, and returns whichever exists when only one does. An empty map gives null.
        /// </summary>
        private RecordInfo FindClosestForTime(Int64 searchTime)
        {
            RecordInfo result = null;
            if (RecordsCount > 0 && Records != null && Records.Count > 0)
            {
                RecordInfo nextRecord = Records.Find((x) => { return x.RecordTime > searchTime; });
                RecordInfo prevRecord = Records.FindLast((x) => { return x.RecordTime <= searchTime; });

                if (nextRecord != null || prevRecord != null)
                {
                    if(nextRecord == null && prevRecord != null)
                    {
                        result = prevRecord;
                    }
                    else if(nextRecord != null && prevRecord == null)
                    {
                        result = nextRecord;
                    }
                    else
                    {
                        result = (searchTime - nextRecord.RecordTime > prevRecord.RecordTime - searchTime)
                            ? nextRecord
                            : prevRecord;
                    }
                }

            }
            return result;
        }
        
        /// <summary>
        /// True when the first-to-last time ranges overlap, ends included, e.g. 10..20 and 15..30
        /// overlap, while 10..20 and 21..30 do not.
        /// </summary>
        private Boolean IntersectsWith(RecordMap other)
        {
            var thisStart = Records[0].RecordTime;
            var thisEnd = Records[Records.Count - 1].RecordTime;
            var otherStart = other.Records[0].RecordTime;
            var otherEnd = other.Records[other.Records.Count - 1].RecordTime;

            return (thisStart >= otherStart && thisStart <= otherEnd || otherStart >= thisStart && otherStart <= thisEnd);
        }

        /// <summary>
        /// FileMode.Create truncates a file that already exists.
        /// </summary>
        public bool SaveToFile(String path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                return SaveToStream(fs);
            }
        }

        /// <summary>
        /// Writes the layout ReadFromStream reads: the count, then each record's header and its
        /// AdditionalInfoCount blocks, with each block's bytes written raw after its size and type.
        /// The writer is disposed without leaveOpen, so the stream is closed afterwards. Security
        /// and IO errors give false.
        /// </summary>
        public bool SaveToStream(Stream stream)
        {
            Boolean success = false;

            try
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // Сначала идет количество записей.
                    writer.Write(RecordsCount);
                    // Loops over RecordsCount, not Records.Count, so the two must agree.
                    for (Int32 i = 0; i < RecordsCount; ++i)
                    {
                        // RecordHeader.
                        writer.Write(Records[i].RecordOffset);
                        writer.Write(Records[i].RecordSize);
                        writer.Write(Records[i].RecordTime);
                        writer.Write(Records[i].RecordCompressed);
                        writer.Write(Records[i].AdditionalInfoPresent);
                        writer.Write(Records[i].AdditionalInfoCount);
                        for (Int32 j = 0; j < Records[i].AdditionalInfoCount; ++j)
                        {
                            writer.Write(Records[i].AdditionalInfo[j].DataSize);
                            writer.Write(Records[i].AdditionalInfo[j].DataType);
                            writer.Write(Records[i].AdditionalInfo[j].Data);
                        }
                    }
                    // Flush data to file.
                    writer.Flush();

                    success = true;
                }                
            }
            catch (System.Security.SecurityException)
            { }
            catch (IOException)
            { }

            return success;
        }

        /// <summary>
        /// Drops this map's records only; a copy of the map shares them, so they keep their data.
        /// </summary>
        public void Clear()
        {
            Records.Clear();
            RecordsCount = 0;
        }
    }

    /// <summary>
    /// One entry of a record map; the SerializableValue order matches the field order of the binary
    /// record header.
    /// </summary>
    public class RecordInfo : IBinarySerializable
    {
        [SerializableValue(0)]
        public Int64 RecordOffset { get; set; }
        [SerializableValue(1)]
        public Int64 RecordSize { get; set; }
        [SerializableValue(2)]
        public Int64 RecordTime { get; set; }
        [SerializableValue(3)]
        public Int32 RecordCompressed { get; set; }
        [SerializableValue(4)]
        public Int16 AdditionalInfoPresent { get; set; }
        [SerializableValue(5)]
        public Int16 AdditionalInfoCount { get; set; }
        [SerializableValue(6)]
        public List<RecordInfoAddition> AdditionalInfo { get; set; }

        public RecordInfo()
        {
            AdditionalInfo = new List<RecordInfoAddition>();
        }
    }
}
