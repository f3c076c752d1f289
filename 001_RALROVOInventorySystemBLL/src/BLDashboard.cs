/*
 * Hands each dashboard report request straight to DADashboard and returns its DataSet unchanged.
 * No filtering, validation or shaping happens here, so the date range and filters reach the data
 * layer exactly as given.
 */
using System;
using RALROVO.InventorySystem.DAL;
using System.Data;

namespace RALROVO.InventorySystem.BLL
{
    public class BLDashboard
    {
        public static DataSet Top5Products(DateTime fromDate, DateTime toDate, string productGUID, string paymentMode)
        {
            // productGUID and paymentMode pass through as strings without being parsed.
            return DADashboard.Top5Products(fromDate, toDate, productGUID, paymentMode);
        }

        public static DataSet Last7DaysSales(DateTime fromDate, DateTime toDate)
        {
            return DADashboard.Last7DaysSales(fromDate, toDate);
        }
        public static DataSet StockTransaction(DateTime fromDate, DateTime toDate)
        {

            return DADashboard.StockTransaction(fromDate, toDate);
        }
        public static DataSet Last5Purchase_Sales(DateTime fromDate, DateTime toDate)
        {

            return DADashboard.Last5Purchase_Sales(fromDate, toDate);
        }
    }
}
