/*
 * Runs Firebird queries over one connection held in the inherited DbConnection, and creates new
 * database files. Each query method first checks IsConnected and returns false or nothing when it
 * is not set. Every query method runs inside a lock on DbLockObject, so one context serializes its
 * commands across threads. The static Generate methods create or overwrite the file that the
 * settings describe, then open a separate FirebirdDbHelper on it to build tables.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace DorvaFen.Core.Classes.Database
{
    public abstract class FirebirdDbContext : DbContext<FbConnection>
    {
        /// <summary>
        /// Shared by all query methods of one instance; being protected, derived classes can take
        /// the same lock around their own work.
        /// </summary>
        protected object DbLockObject = new object();

        /// <summary>
        /// Builds a new FbConnection from the settings on each call and replaces DbConnection with
        /// it. If opening fails it returns false with the exception text, and the unopened
        /// connection stays in place.
        /// </summary>
        public bool Init(DbConfigurationSettings settings, out string message)
        {
            message = string.Empty;
            string connectionString = settings.GetConnectionString();

            DbConnection = new FbConnection(connectionString);
            try
            {
                DbConnection.Open();
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the first column of the first row into result. When no row comes back, result
        /// keeps its incoming value and the method still returns true. It returns false only when
        /// not connected or when the value is not exactly a boxed T, such as DBNull.
        /// </summary>
        public bool ReadValueTypeData<T>(string query, ref T result) where T : struct
        {
            lock (DbLockObject)
            {
                if (!IsConnected)
                {
                    return false;
                }

                using (FbCommand dbCommand = new FbCommand(query, DbConnection))
                {
                    using (FbDataReader dataReader = dbCommand.ExecuteReader())
                    {
                        if (dataReader.Read())
                        {
                            try
                            {
                                result = (T)dataReader.GetValue(0);
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Unlike the value-type version, a mismatched type or DBNull gives null through as rather
        /// than false, so a true return can still carry a null result.
        /// </summary>
        public bool ReadRefTypeData<T>(string query, out T result) where T : class
        {
            lock (DbLockObject)
            {
                result = null;

                if (!IsConnected)
                {
                    return false;
                }

                using (FbCommand dbCommand = new FbCommand(query, DbConnection))
                {
                    using (FbDataReader dataReader = dbCommand.ExecuteReader())
                    {
                        if (dataReader.Read())
                        {
                            try
                            {
                                result = dataReader.GetValue(0) as T;
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// As an iterator it runs nothing until enumerated. The lock is taken on the first MoveNext
        /// and held, with the reader open, while the caller handles each row, until enumeration
        /// ends or the enumerator is disposed.
        /// </summary>
        public override IEnumerable<object[]> ExecuteQuery(string query)
        {
            lock (DbLockObject)
            {
                if (!IsConnected)
                {
                    yield break;
                }

                using (FbCommand dbCommand = new FbCommand(query, DbConnection))
                {
                    using (FbDataReader reader = dbCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] res = new object[reader.FieldCount];

                            reader.GetValues(res);
                            yield return res;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when at least one row is affected, so a statement that changes no rows
        /// reports false, just as an unconnected context does.
        /// </summary>
        public override bool ExecuteNonQuery(string query)
        {
            lock (DbLockObject)
            {
                bool result = false;

                if (IsConnected)
                {
                    using (FbCommand dbCommand = new FbCommand(query, DbConnection))
                    {
                        result = dbCommand.ExecuteNonQuery() > 0;
                    }
                }

                return result;
            }
        }

        public static bool GenerateLocalDb(DbConfigurationSettings settings, Action<FirebirdDbContext> onDbCreatedAction, out string errorMsg)
        {
            errorMsg = string.Empty;
            string connectionString = settings.GetConnectionString();

            try
            {
                // overwrite: true replaces any existing file at that path, discarding its data.
                FbConnection.CreateDatabase(connectionString, overwrite: true);
                using (FirebirdDbHelper dbHelper = new FirebirdDbHelper())
                {
                    if (!dbHelper.Init(settings, out errorMsg))
                    {
                        return false;
                    }

                    dbHelper.GenerateRequiredLocalDbTables();
                    // The callback gets the helper while it is still open; the helper is disposed
                    // right after, and exceptions from the callback are caught and reported in
                    // errorMsg.
                    if (onDbCreatedAction != null)
                    {
                        onDbCreatedAction(dbHelper);
                    }
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same sequence as GenerateLocalDb, but it builds the central table set and takes no
        /// callback.
        /// </summary>
        public static bool GenerateCentralDb(DbConfigurationSettings settings, out string errorMsg)
        {
            errorMsg = string.Empty;
            string connectionString = settings.GetConnectionString();

            try
            {
                FbConnection.CreateDatabase(connectionString, overwrite: true);
                using (FirebirdDbHelper dbHelper = new FirebirdDbHelper())
                {
                    if (!dbHelper.Init(settings, out errorMsg))
                    {
                        return false;
                    }

                    dbHelper.GenerateRequiredCentralDbTables();
                }
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only creates or overwrites the file; no tables are made and no connection is kept.
        /// </summary>
        public static bool GenerateEmptyDb(DbConfigurationSettings settings, out string errorMsg)
        {
            errorMsg = string.Empty;

            string connectionString = settings.GetConnectionString();

            try
            {
                FbConnection.CreateDatabase(connectionString, overwrite: true);
            }
            catch (Exception ex)
            {
                errorMsg = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads every row eagerly into a new list. If copying a row throws, it returns false with
        /// the rows gathered so far. When not connected, the list is empty.
        /// </summary>
        public bool ReadObjectArrayList(string query, out List<object[]> valuesList)
        {
            lock (DbLockObject)
            {
                valuesList = new List<object[]>();
                if (!IsConnected)
                {
                    return false;
                }

                using (FbCommand dbCommand = new FbCommand(query, DbConnection))
                {
                    using (FbDataReader dataReader = dbCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            try
                            {
                                var values = new object[dataReader.FieldCount];

                                dataReader.GetValues(values);
                                valuesList.Add(values);
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }
    }
}
