using System;
using System.Data;
using System.IO;
using Bralerio.Shared.DataAccess;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bralerio.AppServices.Tests
{
    /// <summary>
    /// Rebuilds the schema from db/schema.sql once per run.
    /// </summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            Db.Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")));
        }
    }

    [CollectionDefinition("db")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }

    /// <summary>
    /// Seeds and reads rows for the tests, always with parameters.
    /// </summary>
    public static class Db
    {
        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("VMGOLD_DB")
            ?? "Host=127.0.0.1;Username=vmgold;Password=vmgold;Database=vmgold";

        public static DataLib Lib => new DataLib(ConnectionString);

        /// <summary>
        /// Runs the SQL with @p0, @p1 … bound to the values; returns the first column of the
        /// first row, if any.
        /// </summary>
        public static object Execute(string sql, params object[] values)
        {
            DataTable result = Query(sql, values);
            return result.Rows.Count > 0 ? result.Rows[0][0] : null;
        }

        public static DataTable Query(string sql, params object[] values)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    }
                    DataTable table = new DataTable();
                    using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
                    {
                        adapter.Fill(table);
                    }
                    return table;
                }
            }
        }

        /// <summary>
        /// Inserts one row given as column, value pairs; returns its first column (the key).
        /// </summary>
        public static int Insert(string table, params object[] columnValues)
        {
            string[] columns = new string[columnValues.Length / 2];
            object[] values = new object[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = (string)columnValues[2 * i];
                values[i] = columnValues[2 * i + 1];
            }
            string placeholders = string.Join(", ", Array.ConvertAll(columns, c => "@p" + Array.IndexOf(columns, c)));
            return Convert.ToInt32(Execute("INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES ("
                + placeholders + ") RETURNING *", values));
        }

        /// <summary>
        /// A new fund of a new AMC; returns the fund's id.
        /// </summary>
        public static int Fund(string name)
        {
            int amcId = Convert.ToInt32(Execute("INSERT INTO amc (amcname) VALUES (@p0) RETURNING amcid", name + " AMC"));
            return Convert.ToInt32(Execute("INSERT INTO fund (amcid, fundname) VALUES (@p0, @p1) RETURNING fundid", amcId, name));
        }

        public static Bralerio.Shared.DBParameters Parameters(params object[] nameValues)
        {
            Bralerio.Shared.DBParameters parameters = new Bralerio.Shared.DBParameters();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                parameters.Add(new Bralerio.Shared.DBParameter((string)nameValues[i], nameValues[i + 1]));
            }
            return parameters;
        }
    }
}
