/*
 * Holds one RecordMap per camera id and offers ways to choose the bottom camera's map among them.
 * Lookups through the indexer or GetRecordMap add an empty map for an unknown id, so reading can
 * grow the set. Static helpers read a .map file and turn each record's type-1 data block into an
 * ASCII string keyed by the record time.
 */
using System.Collections.Generic;
using System.Linq;
using DorvaFen.Core.Classes.Inspection;
using System;
using System.Drawing;
using System.IO;

namespace DorvaFen.Core.Classes.Helpers
{
    public class RecordMapHelper
    {
        private readonly Dictionary<int, RecordMap> _maps;

        public static Dictionary<DateTime, string> LoadNumbersMap(InspectionData data)
        {
            // Takes the vehicle's PlateNumber field as the path of the .map file.
            return LoadNumbersMap(data.VehicleInfo.PlateNumber);
        }

        public static Dictionary<DateTime, string> LoadNumbersMap(string path)
        {
            RecordMap map;
            // Any other suffix returns null without opening anything; the parsed map itself is
            // discarded.
            if (path.EndsWith(".map"))
            {
                using (var stream = File.OpenRead(path))
                {
                    return LoadNumbersMap(stream, out map);
                }
            } else
            {
                return null;
            }
        }

        public static Dictionary<DateTime, string> LoadNumbersMap(Stream stream, out RecordMap map)
        {
            map = RecordMap.ReadFromStream(stream);

            return ConvertNumbersMap(map);
        }

        public static Dictionary<DateTime, string> ConvertNumbersMap(RecordMap map)
        {
            // Gives the ASCII text of the first block with DataType 1, or null when the record has
            // no such block or carries no additional data.
            string GetNumberStringInfo(RecordInfo rec)
            {
                string result = null;
                if (rec.AdditionalInfoPresent == 1)
                {
                    for (int i = 0; i < rec.AdditionalInfoCount; ++i)
                    {
                        RecordInfoAddition info = rec.AdditionalInfo[i];
                        if (info.DataType == 1)
                        {
                            result = System.Text.Encoding.ASCII.GetString(info.Data, 0, (int)info.DataSize);
                            break;
                        }
                    }
                }
                return result;
            }

            // Records with the same time make ToDictionary throw ArgumentException.
            return map.Records.ToDictionary(x => new DateTime(x.RecordTime), GetNumberStringInfo);
        }

        /// <summary>
        /// A live view of the dictionary keys, so it changes as maps are added or cleared.
        /// </summary>
        public ICollection<int> RecordIDs => _maps.Keys;

        public RecordMap this[int key] => GetRecordMap(key);

        public RecordMapHelper()
        {
            _maps = new Dictionary<int, RecordMap>();
        }

        /// <summary>
        /// Copies only maps that have records; each copy shares its RecordInfo objects with the map
        /// it came from.
        /// </summary>
        public RecordMapHelper(RecordMapHelper other)
        {
            _maps = new Dictionary<int, RecordMap>();

            foreach(var item in other._maps.Where(item => item.Value.RecordsCount != 0))
            {
                _maps.Add(item.Key,new RecordMap(item.Value));
            }
        }

        public bool ContainsRecordMap(int id)
        {
            return _maps.ContainsKey(id);
        }


        public void AddRecordMap(int id)
        {
            if (!_maps.ContainsKey(id))
                _maps.Add(id, new RecordMap());
        }

        /// <summary>
        /// Получает карту записей по идентификатору видеокамеры
        /// </summary>
        /// <param name="id">Идентификатор видеокамеры</param>
        /// <returns>Карта записей</returns>
        public RecordMap GetRecordMap(int id)
        {
            RecordMap map;
            if (_maps.ContainsKey(id))
            {
                map = _maps[id];
            }
            else
            {
                map = new RecordMap();
                _maps.Add(id, map);
            }

            return map;
        }

        /// <summary>
        /// Очищает данные карты записей
        /// </summary>
        public void ClearRecordMaps()
        {
            // Each map is emptied before the dictionary is dropped, so RecordMap objects handed
            // out earlier are left empty too.
            foreach (KeyValuePair<int, RecordMap> item in _maps)
            {
                item.Value.Clear();
            }
            _maps.Clear();
        }

        /// <summary>
        /// Рассчитывает идентификатор, который принадлежит элементам карты нижней камеры видеофиксации
        /// </summary>
        /// <param name="targetRecordsCount">Количество записей в карте записей нижней камеры</param>
        /// <returns>Возвращает идентификатор или значение по-умолчанию</returns>
        public Tuple<int, RecordMap> FindBottomCaptureMap(int targetRecordsCount)
        {
            // Every map is divided by the same target, so this picks the map with the most
            // records, and ties keep the first one seen. With no non-empty map the result is (0,
            // null).
            double proportion = 0d;
            KeyValuePair<int, RecordMap> result = default;

            foreach (var item in _maps)
            {
                double curProp = (item.Value?.RecordsCount ?? 0) / (double)targetRecordsCount;
                if (curProp > proportion)
                {
                    result = item;
                    proportion = curProp;
                }
            }

            return new Tuple<int, RecordMap>(result.Key, result.Value);
        }

        public Tuple<int, RecordMap> FindBottomCaptureMap(Image bottomImage, double bottomImageHeightToBottomCaptureRecordCountRatio)
        {
            Tuple<int, RecordMap> result = null;

            if (bottomImage != null)
            {
                // The expected record count is the image height over the rounded ratio, e.g.
                // height 4000 and ratio 3.8 give 4000 / 4 = 1000, and the first map with 990 to
                // 1010 records is chosen. A null image gives null.
                int targetRecordCount = (int)(bottomImage.Height / Math.Round(bottomImageHeightToBottomCaptureRecordCountRatio));

                foreach (var map in _maps)
                {
                    if (Math.Abs(map.Value.RecordsCount - targetRecordCount) <= 10)
                    {
                        result = new Tuple<int, RecordMap>(map.Key, map.Value);
                        break;
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Ищет максимальную карту записей
        /// </summary>
        /// <returns>Карта записей</returns>
        public Tuple<int, RecordMap> FindMostFramesRecordMap()
        {
            KeyValuePair<int, RecordMap> result = default;

            foreach (var item in _maps)
            {
                // The comparison is strictly greater, so among equal maps the first one enumerated
                // is kept; no maps, or only empty ones, give (0, null).
                if (item.Value.RecordsCount > (result.Value?.RecordsCount ?? 0))
                {
                    result = item;
                }
            }

            return new Tuple<int, RecordMap>(result.Key, result.Value);
        }
    }
}
