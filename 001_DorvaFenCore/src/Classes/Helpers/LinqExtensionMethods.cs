using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Small LINQ helpers for dictionaries, lists and SQL WHERE text.
    /// </summary>
    public static class LinqExtensionMethods
    {
        /// <summary>
        /// Метод расширения, создающий новый словарь из текущего, фильтруя пары
        /// </summary>
        /// <typeparam name="TKey">Тип ключа словаря</typeparam>
        /// <typeparam name="TValue">Тип значения словаря</typeparam>
        /// <param name="source">Текущий словарь</param>
        /// <param name="predicate">Условие фильтрации</param>
        /// <returns></returns>
        public static IDictionary<TKey, TValue> ToDictionaryWhere<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> source, Func<KeyValuePair<TKey, TValue>, bool> predicate)
        {
            // A null source throws here; ToListWhere returns an empty list instead.
            if (source == null)
                throw new Exception("Невозможно применить ToDictinaryWhere к null-коллекции!");

            // Keys are unique already in the source dictionary, so ToDictionary cannot throw for
            // duplicates here.
            return source.Where(predicate).ToDictionary(p =>
                p.Key, p => p.Value);
        }

        /// <summary>
        /// Метод расширения, создающий словарь из коллекции пар
        /// </summary>
        /// <typeparam name="TKey">Тип ключа словаря</typeparam>
        /// <typeparam name="TValue">Тип значения словаря</typeparam>
        /// <param name="source">Исходная коллекция</param>
        /// <returns></returns>
        public static Dictionary<TKey, TValue> ToDictionary<TKey,TValue>(this IEnumerable<KeyValuePair<TKey,TValue>> source)
        {
            // If the pairs repeat a key, ToDictionary throws ArgumentException.
            return source.ToDictionary(p => p.Key, p => p.Value);
        }

        /// <summary>
        /// Преобразует список в SQL выражение WHERE
        /// Генерируется запрос типа 
        /// WHERE dbParamName = @w0 OR dbParamName = @w1 ....
        /// </summary>
        /// <typeparam name="T">Тип элементов</typeparam>
        /// <param name="e">Коллекция значений</param>
        /// <param name="dbParamName">Имя поля БД, с которым сравнивается значение</param>
        /// <param name="command">Команда, которой передаются значения как параметры</param>
        /// <returns></returns>
        public static string ToWhereSqlQuery<T>(this ICollection<T> e, string dbParamName, IDbCommand command)
        {
            var i = 0;
            // Each value goes to the command as a parameter named by its place among the command's
            // parameters. For example, {1, 2} with "Id" gives "\nWHERE Id = @w0 OR Id = @w1;".
            var sb = new StringBuilder("\nWHERE ");
            foreach (var t in e)
            {
                var o = command.CreateParameter();
                o.ParameterName = "@w" + command.Parameters.Count;
                o.Value = t;
                command.Parameters.Add(o);
                sb.Append(dbParamName);
                sb.Append(" = ");
                sb.Append(o.ParameterName);
                // The separator depends on the position compared with Count, so the Count must
                // match the number of enumerated items. An empty collection gives "\nWHERE " with
                // no condition and no semicolon.
                sb.Append(i < e.Count - 1 ? " OR " : ";");
                i++;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Преобразует коллекцию в список с учетом условия фильтрации
        /// </summary>
        /// <typeparam name="T">Тип элементов</typeparam>
        /// <param name="current">Текущая коллекция</param>
        /// <param name="predicate">Условие фильтрации</param>
        /// <returns></returns>
        public static IList<T> ToListWhere<T>(this IEnumerable<T> current, Func<T, bool> predicate)
        {
            // A null source yields an empty list, and the result is always a new list.
            return current?.Where(predicate).ToList() ?? new List<T>();
        }
    }
}
