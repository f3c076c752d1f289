/*
 * Serves the point-of-sale screens: product lookup, bills, vouchers, customers, reward rules,
 * end-of-day cash figures and sales reports. Each static method gets the Database for
 * "RALROVOLocal", runs one stored procedure with its arguments passed positionally, and returns
 * the procedure's DataSet or scalar as it is. Nothing here catches exceptions, so database errors
 * reach the caller. No state is kept between calls, and no order among them, such as an opening
 * entry before an end-of-day update, is checked in this class.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.DAL
{

    public class DAPOS: DAHelper
    {
        public DAPOS() : base("RALROVOLocal")
        {
        }

        #region Product Expiry Date

        /// <summary>
        /// Only the SKU GUID is passed, and this method applies no ordering of its own to the rows
        /// that come back.
        /// </summary>
        public static DataSet getProductExpiryDateFIFO(Guid productSKUGUID)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getProductExpiryDateFIFO", productSKUGUID);
        }

        #endregion

        #region getProductButtons
        public static DataSet getProductButtons(Guid productType)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getProductButtons", productType);
        }
        #endregion
        #region getProductCategories
        public static DataSet getProductCategories()
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getProductCategories");
        }
        #endregion

        #region EndOfDay

        public static DataSet getAllEODOfUser(Guid userGUID)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getAllEODOfUser", userGUID);
        }

        public static int countSKUs()
        {
            // ExecuteScalar reads the first column of the first row. A null result converts to 0,
            // while a DBNull value makes Convert.ToInt32 throw.
            return Convert.ToInt32(DAHelper.GetDbContext("RALROVOLocal").ExecuteScalar("countSKUs"));
        }

        public static DataSet getClosingAmtByGUID(Guid GUID)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getClosingAmtByGUID", GUID);
        }

        public static DataSet getEndOfDateShortReport(Guid openingRecGUID)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getEndOfDateShortReport", openingRecGUID);
        }

        public static bool IsEODClosed(Guid userGUID)
        {
            // The scalar is converted to bool: 0 gives false and any other number gives true. A
            // null result, meaning no row, also gives false, while DBNull throws.
            return Convert.ToBoolean(DAHelper.GetDbContext("RALROVOLocal").ExecuteScalar("IsEODClosed", userGUID));
        }

        public static DataSet updateEndOfDayForUser(Guid userGUID,string remarks,double amt, string terminalNo,Guid openingRecGUID)
        {
            // Five values are sent in this exact order: user, remarks, amount, terminal number and
            // opening record GUID. The two GUIDs can be swapped and the code still compiles, so
            // keep this order aligned with the procedure.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("updateEndOfDayForUser",userGUID,remarks, amt, terminalNo, openingRecGUID);
        }

        public static DataSet getClosingAmt(Guid _guid)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getClosingAmt", _guid);
        }

        /// <summary>
        /// getCashOpeningAmt and getCashOpeningAmtByGUID each take a single GUID and differ only in
        /// the procedure they run.
        /// </summary>
        public static DataSet getCashOpeningAmt(Guid _guid)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getCashOpeningAmt", _guid);
        }

        public static DataSet getCashOpeningAmtByGUID(Guid _guid)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("getCashOpeningAmtByGUID", _guid);
        }

        public static DataSet InsertPOSOpeningEntry(string xmlPOSOpeningEntry)
        {
            // The opening entry arrives as one XML string, and whatever rows the insert procedure
            // selects are returned.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_InsertPOSOpeningEntry", xmlPOSOpeningEntry);
        }
        #endregion

        #region DeleteReplaceBill

        public static DataSet deleteBill(string billNo, Guid userID, Guid branchID)
        {
            // Bill number, user and branch are sent positionally, and this method opens no
            // transaction of its own around the delete.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_deleteBill", billNo, userID, branchID);
        }

        public static DataSet findVouchersAgainstBill(string billNo)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_findVouchersAgainstBill", billNo);
        }

        public static DataSet SearchVoucherAutoFill()
        {
            // No filter is passed, so the full result of sp_getAllExchangeVouchers comes back.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_getAllExchangeVouchers");
        }
        #endregion

        #region SearchCustomerAutoFill
        public static DataSet SearchCustomerAutoFill()
        {
            // No filter is passed here either; any narrowing of the customer list happens outside
            // this method.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_SearchCustomerAutoFill");
        }
        #endregion

        #region LoadBillByBillNo
        public static DataSet LoadBillByBillNo(string billNo)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_loadBillByBillNo", billNo);
        }
        #endregion

        #region getAllPreviousBills
        public static DataSet getAllPreviousBills(string billNo)
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_getAllPreviousBills", billNo);
        }
        #endregion

        #region getPointSystemRules
        public static DataSet getPointSystemRules()
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_getPointSystemRules");
        }
        #endregion       

        #region RegisterSale
        public static DataSet RegisterSale(string strXML)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProc = "sp_RegisterSale";
            // Everything about the sale is inside the one XML string; this method only forwards it
            // and returns the procedure's rows.
            return database.ExecuteDataSet(storedProc, strXML);
        }
        #endregion

        #region LoadCustomerInformation
        public static DataSet LoadCustomerInformation(string customerIDFort)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProc = "sp_LoadCustomerInformation";
            // The customer identifier is passed as a string, not a Guid, so its format is whatever
            // the procedure expects.
            return database.ExecuteDataSet(storedProc, customerIDFort);
        }
        #endregion

        #region getMaxBillAndCustomerIDs
        public static DataSet getMaxBillAndCustomerIDs(Guid userID)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProc = "sp_getMaxBillAndCustomerIDs";
            return database.ExecuteDataSet(storedProc, userID);
        }
        #endregion

        #region SearchBarcode
        public static DataSet SearchProduct(string barcode)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProc = "sp_SearchProduct";
            return database.ExecuteDataSet(storedProc,barcode);
        }

        /// <summary>
        /// Adding the SKU description switches to a different procedure, sp_SearchProductSKU,
        /// instead of passing an extra value to sp_SearchProduct.
        /// </summary>
        public static DataSet SearchProduct(string barcode,string skuDescription)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProc = "sp_SearchProductSKU";
            return database.ExecuteDataSet(storedProc, barcode,skuDescription);
        }

        public static DataSet SearchProductAutoFill()
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_SearchProductAutoFill");
        }

        public static DataSet SearchProductAutoFillGrid()
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_SearchProductAutoFillGrid");
        }
        #endregion

        #region POS_Reports
        public static DataSet GetSaleReport(DateTime fromDate, DateTime toDate, string productGUID, string paymentMode, string userGUID,string branchGUID)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcedureName = "sp_GetSalesReport";
            // Six values are sent in this order: from date, to date, product, payment mode, user
            // and branch. The last four travel as strings, so an empty string is sent as an empty
            // string.
            return database.ExecuteDataSet(storedProcedureName, fromDate, toDate, productGUID, paymentMode, userGUID,branchGUID);
        }

        public static DataSet GetStockStatusReport(DateTime ToDate, string productGUID)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcedureName = "sp_GetStockStatus";
            // Only the end date and product are sent; there is no start date for the stock status.
            return database.ExecuteDataSet(storedProcedureName, ToDate, productGUID);
        }

        public static DataSet GetClosingReport(string searchXml)
        {
            
            string storedProcedureName = "getClosingReport";
            // The search criteria arrive packed in one XML string, as they do for the refund and
            // exchange reports that follow.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet(storedProcedureName, searchXml);
        }

        public static DataSet GetRefundReport(string searchXml)
        {

            string storedProcedureName = "getRefundReport";
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet(storedProcedureName, searchXml);
        }

        public static DataSet GetExchangeReport(string searchXml)
        {

            string storedProcedureName = "getExchangeReport";
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet(storedProcedureName, searchXml);
        }
        #endregion
    }

}
