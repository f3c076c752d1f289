// Stand-in for Enterprise Library Data's Database (Microsoft.Practices.EnterpriseLibrary.Data),
// which no package registry here serves. It keeps only the members the DAL calls and hands them
// on to MySqlConnector against MariaDB, which stands in for SQL Server.
using System;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;

        protected Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DbConnection CreateConnection()
        {
            return new MySqlConnection(connectionString);
        }

        /// <summary>
        /// Discovers the procedure's parameters and binds the values by position; parameters
        /// left over are NULL, as a T-SQL parameter default of NULL would make them.
        /// </summary>
        public DbCommand GetStoredProcCommand(string storedProcedureName, params object[] parameterValues)
        {
            var command = new MySqlCommand(storedProcedureName, (MySqlConnection)CreateConnection());
            command.CommandType = CommandType.StoredProcedure;
            command.Connection.Open();
            try
            {
                MySqlCommandBuilder.DeriveParameters(command);
            }
            finally
            {
                command.Connection.Close();
            }
            if (parameterValues.Length > command.Parameters.Count)
                throw new ArgumentException(storedProcedureName + " takes " + command.Parameters.Count + " parameters, not " + parameterValues.Length + ".");
            for (int i = 0; i < command.Parameters.Count; i++)
                command.Parameters[i].Value = i < parameterValues.Length && parameterValues[i] != null ? parameterValues[i] : DBNull.Value;
            return command;
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            var dataSet = new DataSet();
            using (command.Connection)
            {
                new MySqlDataAdapter((MySqlCommand)command).Fill(dataSet);
            }
            return dataSet;
        }

        public DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues)
        {
            return ExecuteDataSet(GetStoredProcCommand(storedProcedureName, parameterValues));
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (command.Connection)
            {
                command.Connection.Open();
                return command.ExecuteScalar();
            }
        }

        public object ExecuteScalar(string storedProcedureName, params object[] parameterValues)
        {
            return ExecuteScalar(GetStoredProcCommand(storedProcedureName, parameterValues));
        }

        public int ExecuteNonQuery(string storedProcedureName, params object[] parameterValues)
        {
            using (DbCommand command = GetStoredProcCommand(storedProcedureName, parameterValues))
            using (command.Connection)
            {
                command.Connection.Open();
                return command.ExecuteNonQuery();
            }
        }
    }
}
