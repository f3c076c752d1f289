/*
 * Reads and writes customer records by running stored procedures through the Database object that
 * DAHelper.GetDbContext returns for "RALROVOLocal". Every method is static and fetches that object
 * on each call, so the methods share no state and can be called in any order. Values are handed to
 * Enterprise Library positionally, so their order must match the procedure's parameter order.
 * Failures are handled differently by each method: LoadCreditCustomerList and InsertCustomer pass
 * the exception on, GetMaxCustomerNumber catches nothing, GetCustomer returns null and
 * UpdateCustomer returns false.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace RALROVO.InventorySystem.DAL
{
    public class DACustomer : DAHelper
    {
        public DACustomer() : base("RALROVOLocal")
        {
        }

        public static DataSet LoadCreditCustomerList()
        {
            DataSet creditCustomer = new DataSet();
            try
            {
                creditCustomer = GetDbContext("RALROVOLocal").ExecuteDataSet("sp_LoadCreditCustomerList");

            }
            catch (Exception sqlEr)
            {
               throw sqlEr ;
            }
            return creditCustomer;
        }

        public static DataSet InsertCustomer(string finalXml)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcName = "sp_InsertCustomer";
                // The whole customer XML string is the procedure's single value, and the
                // procedure's result rows are returned as they are.
                return database.ExecuteDataSet(storedProcName, finalXml);
            }
            
            catch (Exception sqlEr)
            {
                throw sqlEr;
            }
        }

        public static DataSet GetCustomer(Guid customerGuid)
        {
            DataSet customer = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storeProcedureName = "sp_GetCustomer";
                customer = database.ExecuteDataSet(storeProcedureName, customerGuid);
            }
            catch (Exception sqlEr)
            {
                // Any exception gives null rather than an empty DataSet, so callers must check for
                // null before reading Tables.
                customer = null;
            }
            return customer;
        }

        public static DataSet GetMaxCustomerNumber(Guid userID)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string StoreProcedureName = "sp_getMaxCreditCustomer";
            // There is no try block here, so database errors reach the caller.
            return database.ExecuteDataSet(StoreProcedureName, userID);
        }

        public static bool UpdateCustomer(string finalXml)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcName = "sp_UpdateCustomer";
                // The affected-row count is discarded, so true means only that no exception was
                // raised, even if no row matched.
                database.ExecuteNonQuery(storedProcName, finalXml);
                return true;
            }
            catch(Exception sqlEr)
            {
                return false;
            }
            
        }
    }
}
