// Stand-in for Enterprise Library Data's SqlDatabase (Microsoft.Practices.EnterpriseLibrary.Data.Sql):
// here it opens a MySqlConnector connection to MariaDB with the given connection string.
namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString) : base(connectionString)
        {
        }
    }
}
