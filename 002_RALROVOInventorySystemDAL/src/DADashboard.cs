/*
 * Fetches dashboard figures: each static method runs one stored procedure over a caller-given date
 * range and returns its DataSet unchanged, with no error handling, so database errors reach the
 * caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;


namespace RALROVO.InventorySystem.DAL
{
    public class DADashboard : DAHelper
    {
        public DADashboard() : base("RALROVOLocal")
        {
        }

        public static DataSet Top5Products(DateTime fromDate, DateTime toDate, string productGUID, string paymentMode)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcedureName = "db_Top5Products";
            // The values are sent positionally in this order, and the product GUID and payment
            // mode travel as strings rather than as typed values.
            return database.ExecuteDataSet(storedProcedureName, fromDate, toDate, productGUID, paymentMode);
        }

        /// <summary>
        /// Despite the name, the range comes entirely from the caller; nothing here limits it to
        /// seven days.
        /// </summary>
        public static DataSet Last7DaysSales(DateTime fromDate, DateTime toDate)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcedureName = "db_TotalSales";
            return database.ExecuteDataSet(storedProcedureName, fromDate, toDate);
        }

        public static DataSet StockTransaction(DateTime fromDate, DateTime toDate)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcedureName = "db_StockTransaction";
            return database.ExecuteDataSet(storedProcedureName, fromDate, toDate);
        }

        public static DataSet Last5Purchase_Sales(DateTime fromDate, DateTime toDate)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcedureName = "db_Top5Purchase";
            // Only db_Top5Purchase is run, once, with the two dates.
            return database.ExecuteDataSet(storedProcedureName, fromDate, toDate);
        }
    }
}
