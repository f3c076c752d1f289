/*
 * Wraps refund, bill-cancel, exchange-voucher and branch stored procedures on the RALROVOLocal
 * database, one procedure per method. Each method hands its arguments straight to ExecuteDataSet,
 * which matches them to the procedure's parameters by position, so the argument order here must
 * follow the procedure's parameter order. No method catches errors, so every database failure
 * reaches the caller. Each method returns the procedure's DataSet as it is.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;
namespace RALROVO.InventorySystem.DAL
{
    public class DAReturn : DAHelper
    {
        public DAReturn() : base("RALROVOLocal")
        {
        }

        /// <summary>
        /// Refunds
        /// </summary>
        /// <param name="strRefund"></param>
        /// <returns></returns>
        public static DataSet CreateRefund(string strRefund)
        {
            Database database = GetDbContext("RALROVOLocal");
            // The whole refund travels as the single string strRefund, the one value passed to the
            // procedure.
            return database.ExecuteDataSet("sp_CreateRefund", strRefund);
        }

        public static DataSet CancelBill(string billNo)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_CancelBill", billNo);
        }

        /// <summary>
        /// The voucher, like the refund, is sent as one string value.
        /// </summary>
        public static DataSet CreateExchangeVoucher(string strVoucher)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_CreateExchangeVoucher", strVoucher);
        }

        public static DataSet LoadBillForExchange(string billNo, Guid userGUID)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_LoadBillForExchange", billNo, userGUID);
        }

        #region Import Export Functions

        /// <summary>
        /// The list methods in this region take a date range and a number filter and pass them as
        /// fromDate, toDate, then the number. The delete methods take a single GUID.
        /// </summary>
        public static DataSet GetAllRefunds(DateTime fromDate, DateTime toDate, string RefundNumber)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_GetAllRefunds", fromDate, toDate, RefundNumber);
        }
        public static DataSet DeleteRefunds(Guid RefundGUID)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_DeleteRefunds", RefundGUID);
        }

        public static DataSet GetAllBills(DateTime fromDate, DateTime toDate, string BillNumber)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_GetAllBills", fromDate, toDate, BillNumber);
        }
        public static DataSet DeleteBills(Guid BillGUID)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_DeleteBill", BillGUID);
        }

        public static DataSet GetAllVouchers(DateTime fromDate, DateTime toDate, string VoucherNumber)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_GetAllVouchers", fromDate, toDate, VoucherNumber);
        }
        public static DataSet DeleteVouchers(Guid voucherGUID)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_DeleteVouchers", voucherGUID);
        }


        /// <summary>
        /// Branch lookup passes only a name, with no date range, unlike the other list methods
        /// here.
        /// </summary>
        public static DataSet GetAllBranches(string BranchName)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_GetAllBranches",BranchName);
        }
        public static DataSet DeleteBranch(Guid BranchGUID)
        {
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("sp_Deletebranch", BranchGUID);
        }

        #endregion
    }
}
