// Stands in for Enterprise Library's data block, which NuGet doesn't serve: only the two members
// that the page calls, handing on to MySqlConnector.
using System.Data;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        //Returns the database that the connection string names; the page always passes true for isConnectionString
        public static Database CreateDatabase(string connectionString, bool isConnectionString)
        {
            return new Database(connectionString);
        }
    }

    public class Database
    {
        //Connection string of the database
        private readonly string connectionString;

        //Keeps the connection string for each command
        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        //Runs the stored procedure and returns all its result sets
        public DataSet ExecuteDataSet(string storedProcedureName)
        {
            DataSet ds = new DataSet();
            using (MySqlConnection conn = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(storedProcedureName, conn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                new MySqlDataAdapter(cmd).Fill(ds);
            }
            return ds;
        }
    }
}
