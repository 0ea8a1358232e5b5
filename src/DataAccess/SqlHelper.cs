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
        /// A column of a database table: its name, its type and whether it is part of the
        /// primary key.
        /// </summary>
        internal class Column
        {
            internal string Name;
            internal string Type;
            internal bool IsKey;
        }

        /// <summary>
        /// The columns of a database table, in order.
        /// </summary>
        internal static List<Column> Columns(NpgsqlConnection connection, NpgsqlTransaction transaction, string dbTable)
        {
            const string sql = @"SELECT a.attname, format_type(a.atttypid, a.atttypmod), COALESCE(a.attnum = ANY(i.indkey), false)
                FROM pg_attribute a
                LEFT JOIN pg_index i ON i.indrelid = a.attrelid AND i.indisprimary
                WHERE a.attrelid = @Table::regclass AND a.attnum > 0 AND NOT a.attisdropped
                ORDER BY a.attnum";
            List<Column> columns = new List<Column>();
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, transaction))
            {
                command.Parameters.AddWithValue("Table", dbTable);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Add(new Column { Name = reader.GetString(0), Type = reader.GetString(1), IsKey = reader.GetBoolean(2) });
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// Saves each table to its database table, all in one transaction; true when committed.
        /// Once committed, as a data adapter does, the new rows carry the keys the database gave
        /// them and the tables' changes are accepted.
        /// </summary>
        internal static bool Save(DataLib dataLib, IEnumerable<Tuple<DataTable, SaveSpec>> tables)
        {
            List<Action> newKeys = new List<Action>();
            using (NpgsqlConnection connection = dataLib.OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                foreach (Tuple<DataTable, SaveSpec> table in tables)
                {
                    Save(connection, transaction, table.Item1, table.Item2, newKeys);
                }
                transaction.Commit();
            }
            newKeys.ForEach(setKey => setKey());
            foreach (Tuple<DataTable, SaveSpec> table in tables)
            {
                table.Item1.AcceptChanges();
            }
            return true;
        }

        /// <summary>
        /// Writes the table's rows to the database table of the spec: Added rows (or every row,
        /// when it inserts all) are inserted, Modified rows updated and Deleted rows deleted by
        /// primary key. Only the columns the database table has are written, with the spec's set
        /// values in place of the row's. The setting of each inserted row's key, when the table has
        /// one key column, goes into newKeys. Returns the rows written.
        /// </summary>
        internal static int Save(NpgsqlConnection connection, NpgsqlTransaction transaction, DataTable table, SaveSpec spec,
            List<Action> newKeys)
        {
            string dbTable = spec.DbTable;
            List<Column> shared = Columns(connection, transaction, dbTable).FindAll(c => table.Columns.Contains(c.Name));
            List<Column> keys = shared.FindAll(c => c.IsKey);
            Func<DataRow, List<KeyValuePair<Column, object>>> values =
                row => shared.ConvertAll(c => Value(c, spec.Sets.ContainsKey(c.Name) ? spec.Sets[c.Name] : row[c.Name]));
            int written = 0;
            foreach (DataRow row in table.Rows)
            {
                DataRowState state = spec.InsertAll && row.RowState != DataRowState.Deleted ? DataRowState.Added : row.RowState;
                if (state == DataRowState.Added)
                {
                    object id = Insert(connection, transaction, dbTable, values(row), keys.Count == 1 ? keys[0].Name : null,
                        spec.Replace ? keys : null);
                    if (keys.Count == 1)
                    {
                        string key = keys[0].Name;
                        newKeys.Add(() => row[key] = id);
                    }
                    written++;
                }
                else if (state == DataRowState.Modified && keys.Count > 0)
                {
                    written += Update(connection, transaction, dbTable, values(row),
                        keys.ConvertAll(c => Value(c, row[c.Name, DataRowVersion.Original])));
                }
                else if (state == DataRowState.Deleted && keys.Count > 0)
                {
                    written += Delete(connection, transaction, dbTable, keys.ConvertAll(c => Value(c, row[c.Name, DataRowVersion.Original])));
                }
            }
            return written;
        }

        internal static KeyValuePair<Column, object> Value(Column column, object value)
        {
            return new KeyValuePair<Column, object>(column, value);
        }

        private static string Add(NpgsqlCommand command, KeyValuePair<Column, object> value)
        {
            string name = "p" + command.Parameters.Count;
            command.Parameters.Add(new NpgsqlParameter(name, value.Value ?? DBNull.Value));
            return "CAST(@" + name + " AS " + value.Key.Type + ")";
        }

        /// <summary>
        /// Inserts the non-empty values; returns the new row's key column when one is named. With
        /// key columns to replace on, a stored row with the same key takes the values instead.
        /// </summary>
        internal static object Insert(NpgsqlConnection connection, NpgsqlTransaction transaction, string dbTable,
            List<KeyValuePair<Column, object>> values, string returning, List<Column> replaceOn = null)
        {
            values = values.FindAll(v => v.Value != null && v.Value != DBNull.Value);
            using (NpgsqlCommand command = new NpgsqlCommand("", connection, transaction))
            {
                List<string> placeholders = values.ConvertAll(v => Add(command, v));
                command.CommandText = (values.Count == 0
                    ? "INSERT INTO " + dbTable + " DEFAULT VALUES"
                    : "INSERT INTO " + dbTable + " (" + string.Join(", ", values.ConvertAll(v => v.Key.Name)) + ") VALUES ("
                      + string.Join(", ", placeholders) + ")")
                    + (replaceOn != null && replaceOn.Count > 0 && values.Count > 0
                        ? " ON CONFLICT (" + string.Join(", ", replaceOn.ConvertAll(k => k.Name)) + ") DO UPDATE SET "
                          + string.Join(", ", values.ConvertAll(v => v.Key.Name + " = EXCLUDED." + v.Key.Name))
                        : "")
                    + (returning != null ? " RETURNING " + returning : "");
                return command.ExecuteScalar();
            }
        }

        internal static int Update(NpgsqlConnection connection, NpgsqlTransaction transaction, string dbTable,
            List<KeyValuePair<Column, object>> values, List<KeyValuePair<Column, object>> keys)
        {
            using (NpgsqlCommand command = new NpgsqlCommand("", connection, transaction))
            {
                List<string> sets = values.ConvertAll(v => v.Key.Name + " = " + Add(command, v));
                command.CommandText = "UPDATE " + dbTable + " SET " + string.Join(", ", sets) + " WHERE " + Where(command, keys);
                return command.ExecuteNonQuery();
            }
        }

        internal static int Delete(NpgsqlConnection connection, NpgsqlTransaction transaction, string dbTable,
            List<KeyValuePair<Column, object>> keys)
        {
            using (NpgsqlCommand command = new NpgsqlCommand("", connection, transaction))
            {
                command.CommandText = "DELETE FROM " + dbTable + " WHERE " + Where(command, keys);
                return command.ExecuteNonQuery();
            }
        }

        private static string Where(NpgsqlCommand command, List<KeyValuePair<Column, object>> keys)
        {
            return string.Join(" AND ", keys.ConvertAll(k => k.Key.Name + " = " + Add(command, k)));
        }
    }
}
