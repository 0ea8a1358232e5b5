using System;
using System.Collections.Generic;
using System.Data;
using Bralerio.Shared.DataAccess;
using Npgsql;

namespace Bralerio.AppServices.DataAccess.DAL.VMGold.MF
{
    /// <summary>
    /// The helpers of the dictionary DALs. Dictionary keys are the table's column names. Save
    /// returns {"Result": true, key column: id}; Get returns {"Result": found, "Data": rows};
    /// Delete and status updates return {"Result": rows > 0, "Rows": n}. Keys match column names
    /// whatever their case. In a filter an empty value, or 0 on an id column, matches all.
    /// </summary>
    public abstract class DictionaryDAL
    {
        protected readonly DataLib dataLibrary;

        protected DictionaryDAL(DataLib dataLib)
        {
            dataLibrary = dataLib;
        }

        /// <summary>
        /// An empty value, or 0 for an id column (no row's id is 0).
        /// </summary>
        private static bool IsEmpty(object value, string column)
        {
            return value == null || value == DBNull.Value || Convert.ToString(value) == ""
                || (Convert.ToString(value) == "0" && column.EndsWith("id"));
        }

        /// <summary>
        /// Inserts the values, or updates the row whose key column they give.
        /// </summary>
        protected Dictionary<string, object> Save(string table, string key, IDictionary<string, object> values)
        {
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            {
                List<SqlHelper.Column> columns = SqlHelper.Columns(connection, null, table);
                var given = new List<KeyValuePair<SqlHelper.Column, object>>();
                object id = null;
                foreach (KeyValuePair<string, object> value in values)
                {
                    SqlHelper.Column column = columns.Find(c => string.Equals(c.Name, value.Key, StringComparison.OrdinalIgnoreCase));
                    if (column != null && column.Name == key)
                    {
                        id = IsEmpty(value.Value, key) ? null : value.Value;
                    }
                    else if (column != null)
                    {
                        given.Add(SqlHelper.Value(column, value.Value));
                    }
                }
                if (id == null)
                {
                    id = SqlHelper.Insert(connection, null, table, given, key);
                }
                else
                {
                    SqlHelper.Update(connection, null, table, given, new List<KeyValuePair<SqlHelper.Column, object>>
                        { SqlHelper.Value(columns.Find(c => c.Name == key), id) });
                }
                return new Dictionary<string, object> { ["Result"] = true, [key] = id };
            }
        }

        /// <summary>
        /// The rows matching every non-empty filter that names a column of the table.
        /// </summary>
        protected DataTable Find(string table, IDictionary<string, string> filters, string orderBy)
        {
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand("", connection))
            {
                command.CommandText = "SELECT * FROM " + table + " WHERE " + Where(connection, command, table, filters) + " ORDER BY " + orderBy;
                DataTable rows = new DataTable(table);
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
                {
                    adapter.Fill(rows);
                }
                return rows;
            }
        }

        protected Dictionary<string, object> Get(string table, IDictionary<string, string> filters, string orderBy)
        {
            DataTable rows = Find(table, filters, orderBy);
            return new Dictionary<string, object> { ["Result"] = rows.Rows.Count > 0, ["Data"] = rows };
        }

        /// <summary>
        /// Deletes the rows matching the filters; with no filter given, none.
        /// </summary>
        protected Dictionary<string, object> Delete(string table, IDictionary<string, string> filters)
        {
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand("", connection))
            {
                command.CommandText = "DELETE FROM " + table + " WHERE " + Where(connection, command, table, filters)
                    + (command.Parameters.Count == 0 ? " AND false" : "");
                return Rows(command.ExecuteNonQuery());
            }
        }

        /// <summary>
        /// Sets one column of the row with the given key.
        /// </summary>
        protected Dictionary<string, object> Update(string table, string key, object id, string column, object value)
        {
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            {
                return Rows(SqlHelper.Execute(connection, null,
                    "UPDATE " + table + " SET " + column + " = @Value WHERE " + key + "::text = @Key::text",
                    new Dictionary<string, object> { ["Value"] = value, ["Key"] = Convert.ToString(id) }));
            }
        }

        protected static Dictionary<string, object> Rows(int rows)
        {
            return new Dictionary<string, object> { ["Result"] = rows > 0, ["Rows"] = rows };
        }

        protected static string Value(IDictionary<string, string> values, string key)
        {
            foreach (KeyValuePair<string, string> value in values)
            {
                if (string.Equals(value.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    return value.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// The next code of a branch and type: BRANCH/TYPE/00001, one more than the highest so far.
        /// </summary>
        protected string NextCode(string table, string codeColumn, string typeColumn, string branch, string type)
        {
            using (NpgsqlConnection connection = dataLibrary.OpenConnection())
            {
                object last = SqlHelper.Scalar(connection, null,
                    "SELECT COALESCE(MAX(substring(" + codeColumn + " from '(\\d+)$')::int), 0) FROM " + table
                    + " WHERE branch = @Branch AND " + typeColumn + " = @Type",
                    new Dictionary<string, object> { ["Branch"] = branch, ["Type"] = type });
                return branch + "/" + type + "/" + (Convert.ToInt32(last) + 1).ToString("D5");
            }
        }

        /// <summary>
        /// Writes a table's added, changed and deleted rows to the database table.
        /// </summary>
        protected bool SaveTable(DataTable rows, string table)
        {
            return SqlHelper.Save(dataLibrary, new[] { new Tuple<DataTable, SaveSpec>(rows, new SaveSpec(table, table)) });
        }

        private static string Where(NpgsqlConnection connection, NpgsqlCommand command, string table, IDictionary<string, string> filters)
        {
            List<string> conditions = new List<string> { "true" };
            foreach (SqlHelper.Column column in SqlHelper.Columns(connection, null, table))
            {
                foreach (KeyValuePair<string, string> filter in filters)
                {
                    if (string.Equals(filter.Key, column.Name, StringComparison.OrdinalIgnoreCase) && !IsEmpty(filter.Value, column.Name))
                    {
                        string name = "p" + command.Parameters.Count;
                        command.Parameters.Add(new NpgsqlParameter(name, filter.Value));
                        conditions.Add(column.Name + "::text = @" + name);
                    }
                }
            }
            return string.Join(" AND ", conditions);
        }
    }
}
