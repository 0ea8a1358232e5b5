using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Npgsql;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// The shared helpers of the data layer: parameter binding, reading into tables and writing
    /// a DataTable's changed rows back to its database table.
    /// </summary>
    internal static class SqlHelper
    {
        private static readonly Regex ParameterName = new Regex(@"(?<![@:\w])@(\w+)");

        /// <summary>
        /// Binds each @Name of the SQL: from a DBParameters item of that name (a ProgressTask is
        /// skipped), from any other non-null filter when the name is FilterBy, else NULL.
        /// </summary>
        internal static void Bind(NpgsqlCommand command, object filterBy)
        {
            DBParameters parameters = filterBy as DBParameters;
            IDictionary<string, object> values = filterBy as IDictionary<string, object>;
            foreach (Match match in ParameterName.Matches(command.CommandText))
            {
                string name = match.Groups[1].Value;
                if (command.Parameters.Contains(name))
                {
                    continue;
                }
                object value = null;
                if (parameters != null)
                {
                    DBParameter item = parameters.Item(name);
                    if (item != null && !(item.Value is ProgressTask))
                    {
                        value = item.Value;
                    }
                }
                else if (values != null)
                {
                    foreach (KeyValuePair<string, object> pair in values)
                    {
                        if (string.Equals(pair.Key, name, StringComparison.OrdinalIgnoreCase))
                        {
                            value = pair.Value;
                        }
                    }
                }
                else if (filterBy != null && name == "FilterBy")
                {
                    value = filterBy;
                }
                command.Parameters.Add(new NpgsqlParameter(name, value ?? DBNull.Value));
            }
        }

        internal static DataTable Fill(NpgsqlConnection connection, string sql, object filterBy, string tableName)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                Bind(command, filterBy);
                DataTable table = new DataTable(tableName);
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
                {
                    adapter.Fill(table);
                }
                return table;
            }
        }

        internal static DataTable Fill(DataLib dataLib, string sql, object filterBy, string tableName)
        {
            using (NpgsqlConnection connection = dataLib.OpenConnection())
            {
                return Fill(connection, sql, filterBy, tableName);
            }
        }

        internal static int Execute(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, object filterBy)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                Bind(command, filterBy);
                return command.ExecuteNonQuery();
            }
        }

        internal static object Scalar(NpgsqlConnection connection, NpgsqlTransaction transaction, string sql, object filterBy)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                Bind(command, filterBy);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The columns of a database table and which of them form its primary key.
        /// </summary>
        private static List<KeyValuePair<string, bool>> Columns(NpgsqlConnection connection, NpgsqlTransaction transaction, string dbTable)
        {
            const string sql = @"SELECT a.attname, COALESCE(a.attnum = ANY(i.indkey), false)
                FROM pg_attribute a
                LEFT JOIN pg_index i ON i.indrelid = a.attrelid AND i.indisprimary
                WHERE a.attrelid = @Table::regclass AND a.attnum > 0 AND NOT a.attisdropped
                ORDER BY a.attnum";
            List<KeyValuePair<string, bool>> columns = new List<KeyValuePair<string, bool>>();
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                command.Parameters.AddWithValue("Table", dbTable);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Add(new KeyValuePair<string, bool>(reader.GetString(0), reader.GetBoolean(1)));
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// Writes the table's rows to the database table: Added rows (or every row, when
        /// insertAll) are inserted, Modified rows updated and Deleted rows deleted by primary key.
        /// Only the columns the database table has are written. Returns the rows written.
        /// </summary>
        internal static int Save(NpgsqlConnection connection, NpgsqlTransaction transaction, DataTable table, string dbTable, bool insertAll)
        {
            List<KeyValuePair<string, bool>> dbColumns = Columns(connection, transaction, dbTable);
            List<string> shared = new List<string>();
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, bool> column in dbColumns)
            {
                if (table.Columns.Contains(column.Key))
                {
                    shared.Add(column.Key);
                    if (column.Value)
                    {
                        keys.Add(column.Key);
                    }
                }
            }
            int written = 0;
            foreach (DataRow row in table.Rows)
            {
                DataRowState state = insertAll && row.RowState != DataRowState.Deleted ? DataRowState.Added : row.RowState;
                if (state == DataRowState.Added)
                {
                    written += Insert(connection, transaction, row, dbTable, shared);
                }
                else if (state == DataRowState.Modified && keys.Count > 0)
                {
                    written += Update(connection, transaction, row, dbTable, shared, keys);
                }
                else if (state == DataRowState.Deleted && keys.Count > 0)
                {
                    written += Delete(connection, transaction, row, dbTable, keys);
                }
            }
            return written;
        }

        private static int Insert(NpgsqlConnection connection, NpgsqlTransaction transaction, DataRow row, string dbTable, List<string> columns)
        {
            List<string> names = new List<string>();
            using (NpgsqlCommand command = new NpgsqlCommand("", connection, transaction))
            {
                foreach (string column in columns)
                {
                    if (row[column] == DBNull.Value)
                    {
                        continue;
                    }
                    names.Add(column);
                    command.Parameters.Add(new NpgsqlParameter("p" + names.Count, row[column]));
                }
                List<string> placeholders = names.ConvertAll(n => "@p" + (names.IndexOf(n) + 1));
                command.CommandText = names.Count == 0
                    ? "INSERT INTO " + dbTable + " DEFAULT VALUES"
                    : "INSERT INTO " + dbTable + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", placeholders) + ")";
                return command.ExecuteNonQuery();
            }
        }

        private static int Update(NpgsqlConnection connection, NpgsqlTransaction transaction, DataRow row, string dbTable, List<string> columns, List<string> keys)
        {
            List<string> sets = new List<string>();
            List<string> where = new List<string>();
            using (NpgsqlCommand command = new NpgsqlCommand("", connection, transaction))
            {
                int n = 0;
                foreach (string column in columns)
                {
                    n++;
                    command.Parameters.Add(new NpgsqlParameter("p" + n, row[column]));
                    sets.Add(column + " = @p" + n);
                }
                foreach (string key in keys)
                {
                    n++;
                    command.Parameters.Add(new NpgsqlParameter("p" + n, row[key, DataRowVersion.Original]));
                    where.Add(key + " = @p" + n);
                }
                command.CommandText = "UPDATE " + dbTable + " SET " + string.Join(", ", sets) + " WHERE " + string.Join(" AND ", where);
                return command.ExecuteNonQuery();
            }
        }

        private static int Delete(NpgsqlConnection connection, NpgsqlTransaction transaction, DataRow row, string dbTable, List<string> keys)
        {
            List<string> where = new List<string>();
            using (NpgsqlCommand command = new NpgsqlCommand("", connection, transaction))
            {
                foreach (string key in keys)
                {
                    command.Parameters.Add(new NpgsqlParameter("p" + (where.Count + 1), row[key, DataRowVersion.Original]));
                    where.Add(key + " = @p" + (where.Count + 1));
                }
                command.CommandText = "DELETE FROM " + dbTable + " WHERE " + string.Join(" AND ", where);
                return command.ExecuteNonQuery();
            }
        }
    }
}
