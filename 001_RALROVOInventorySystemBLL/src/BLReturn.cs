/*
 * Forwards refund, bill-cancellation, exchange, voucher, bill, refund and branch requests to
 * DAReturn and returns its DataSet as is. Most methods wrap the call in a try/catch that rethrows,
 * so a failure still reaches the caller. The empty DataSet created first is replaced whenever the
 * call succeeds. The Delete methods call the data layer directly. No method here maps, validates
 * or caches anything.
 */
using System;
using System.Data;

using RALROVO.InventorySystem.DAL;

namespace RALROVO.InventorySystem.BLL
{
    public class BLReturn
    {
        /// <summary>
        /// strRefund is passed as is, in whatever format DAReturn.CreateRefund reads.
        /// </summary>
        public static DataSet CreateRefund(string strRefund)
        {
            DataSet ds = new DataSet();
            try
            {
                ds = DAReturn.CreateRefund(strRefund);
            }
            catch (Exception ex)
            {
                // Rethrows the same exception object, so callers see the exception type DAReturn
                // raised.
                throw ex;
            }

            return ds;
        }

        public static DataSet CancelBill(string billNo)
        {
            DataSet ds = new DataSet();
            try
            {
                ds = DAReturn.CancelBill(billNo);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ds;
        }


        /// <summary>
        /// The bill number and the user GUID both go to the data layer; nothing here checks them.
        /// </summary>
        public static DataSet LoadBillForExchange(string billNo, Guid userGUID)
        {
            DataSet ds = new DataSet();
            try
            {
                ds = DAReturn.LoadBillForExchange(billNo, userGUID);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ds;
        }

        public static DataSet CreateExchangeVoucher(string strVoucher)
        {
            DataSet ds = new DataSet();
            try
            {
                ds = DAReturn.CreateExchangeVoucher(strVoucher);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ds;
        }
        /// <summary>
        /// The date range and the number are forwarded together, including any time part of the
        /// dates.
        /// </summary>
        public static DataSet GetAllRefunds(DateTime fromDate, DateTime toDate, string RefundNumber)
        {
            DataSet ds = new DataSet();
            try
            {
                ds = DAReturn.GetAllRefunds(fromDate, toDate, RefundNumber);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// Has no try/catch; exceptions from DAReturn.DeleteRefunds reach the caller, as they do
        /// from the wrapped methods.
        /// </summary>
        public static DataSet DeleteRefunds(Guid RefundGUID)
        {
            return DAReturn.DeleteRefunds(RefundGUID);
        }


        public static DataSet GetAllBills(DateTime fromDate, DateTime toDate, string BillNumber)
        {
            DataSet ds = new DataSet();
            try
            {
                ds = DAReturn.GetAllBills(fromDate, toDate, BillNumber);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        public static DataSet DeleteBills(Guid BillGUID)
        {
            return DAReturn.DeleteBills(BillGUID);
        }

        public static DataSet GetAllVouchers(DateTime fromDate, DateTime toDate, string voucherNumber)
        {
            DataSet ds = new DataSet();
            try
            {
                ds = DAReturn.GetAllVouchers(fromDate, toDate, voucherNumber);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        public static DataSet DeleteVouchers(Guid voucherGUID)
        {
            return DAReturn.DeleteVouchers(voucherGUID);
        }

        /// <summary>
        /// BranchName is forwarded as is.
        /// </summary>
        public static DataSet GetAllBranches(string BranchName)
        {
            DataSet ds = new DataSet();
            try
            {
                ds = DAReturn.GetAllBranches(BranchName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }


        public static DataSet DeleteBranch(Guid BranchGUID)
        {
            return DAReturn.DeleteBranch(BranchGUID);
        }
    }
}
