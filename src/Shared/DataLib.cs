using Npgsql;

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// Holds the connection string and opens PostgreSQL connections for the data layer.
    /// </summary>
    public class DataLib
    {
        public DataLib(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }

        public NpgsqlConnection OpenConnection()
        {
            NpgsqlConnection connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
