/*
 * Exposes point-of-sale work (product lookups, end-of-day cash opening and closing, bill lookup,
 * registration and deletion, and reports) as static methods that each forward their arguments
 * unchanged to the matching DAPOS method and return its result. The class has no fields and keeps
 * no state, so any order between calls, such as an opening entry before a closing, is left to
 * callers and the data layer. Most methods wrap the call in a try/catch that rethrows the caught
 * exception, so failures reach the caller as the same exception object DAPOS raised. IsEODClosed
 * and the report methods call through without a wrapper, which gives callers the same propagation.
 */
using System;
using System.Data;
using RALROVO.InventorySystem.DAL;

namespace RALROVO.InventorySystem.BLL
{
    public class BLPOS
    {
        /// <summary>
        /// Any ordering of the expiry rows comes from DAPOS; this method neither sorts nor filters
        /// the DataSet it returns.
        /// </summary>
        public static DataSet getProductExpiryDateFIFO(Guid productSKUGUID)
        {
            // The empty DataSet is only a placeholder: on success it is replaced by the DAPOS
            // result, and on failure the catch rethrows, so it is never returned.
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getProductExpiryDateFIFO(productSKUGUID);
            }
            catch (Exception eX)
            {
                // Rethrowing the caught object means callers see the exception type DAPOS raised,
                // not a wrapper around it.
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// The product type GUID goes to DAPOS as given, with no test for Guid.Empty, so whatever
        /// DAPOS returns for that value is returned here.
        /// </summary>
        public static DataSet getProductButtons(Guid productType)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getProductButtons(productType);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet getProductCategories()
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getProductCategories();
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        #region EOD - END OF DAY

        /// <summary>
        /// Returns every EOD record DAPOS finds for the user; no date or status filter is added at
        /// this layer.
        /// </summary>
        public static DataSet getAllEODOfUser(Guid userGUID)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getAllEODOfUser(userGUID);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// Returns the count from inside the try, so no placeholder is needed; a DAPOS failure is
        /// rethrown, never turned into zero.
        /// </summary>
        public static int countSKUs()
        {
            try
            {
                return DAPOS.countSKUs();
            }
            catch (Exception eX)
            {
                throw eX;
            }
        }

        public static DataSet getEndOfDateShortReport(Guid openingRecGUID)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getEndOfDateShortReport(openingRecGUID);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// With no try/catch here, an exception from DAPOS propagates unchanged, just as it does
        /// through the wrapped methods.
        /// </summary>
        public static bool IsEODClosed(Guid userGuid)
        {
            return DAPOS.IsEODClosed(userGuid);
        }

        /// <summary>
        /// All five values go to DAPOS unvalidated; the amount is a double passed as given, so any
        /// rounding of the cash figure happens in the caller or the data layer.
        /// </summary>
        public static DataSet updateEndOfDayForUser(Guid userGUID, string remarks, double amt, string terminalNo, Guid openingRecGUID)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.updateEndOfDayForUser(userGUID, remarks, amt, terminalNo, openingRecGUID);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// This pair of closing lookups, like the opening pair below, each take one GUID and differ
        /// only in which DAPOS method they call, so what the GUID identifies is set by DAPOS.
        /// </summary>
        public static DataSet getClosingAmt(Guid _guid)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getClosingAmt(_guid);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet getClosingAmtByGUID(Guid _guid)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getClosingAmtByGUID(_guid);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet getCashOpeningAmtByGUID(Guid _guid)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getCashOpeningAmtByGUID(_guid);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet getCashOpeningAmt(Guid _guid)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getCashOpeningAmt(_guid);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// The opening entry arrives as one XML string and is forwarded untouched, so its shape is
        /// whatever DAPOS.InsertPOSOpeningEntry parses; a change to that XML must be matched in
        /// both the caller and the data layer.
        /// </summary>
        public static DataSet InsertPOSOpeningEntry(string xmlPOSOpeningEntry)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.InsertPOSOpeningEntry(xmlPOSOpeningEntry);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        #endregion

        #region Sale Screen

        /// <summary>
        /// Bill number, user and branch are forwarded together; nothing here checks that the bill
        /// belongs to that user or branch.
        /// </summary>
        public static DataSet deleteBill(string billNo, Guid userID, Guid branchID)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.deleteBill(billNo, userID, branchID);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// The voucher and customer autofill lists take no arguments, so their contents and size
        /// are set wholly by DAPOS.
        /// </summary>
        public static DataSet SearchVoucherAutoFill()
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.SearchVoucherAutoFill();
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet SearchCustomerAutoFill()
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.SearchCustomerAutoFill();
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet findVouchersAgainstBill(string billNo)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.findVouchersAgainstBill(billNo);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet LoadBillByBillNo(string billNo)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.LoadBillByBillNo(billNo);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet getAllPreviousBills(string billNo)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getAllPreviousBills(billNo);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet getPointSystemRules()
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getPointSystemRules();
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// The whole sale arrives as one XML string and is not parsed here, so DAPOS.RegisterSale
        /// receives exactly what the caller built.
        /// </summary>
        public static DataSet RegisterSale(string strXML)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.RegisterSale(strXML);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet LoadCustomerInformation(string CustomerIDFort)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.LoadCustomerInformation(CustomerIDFort);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// The user GUID is the only input; the DataSet returned is whatever DAPOS produces for it.
        /// </summary>
        public static DataSet getMaxBillAndCustomerIDs(Guid userID)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp = DAPOS.getMaxBillAndCustomerIDs(userID);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }



        /// <summary>
        /// One-argument form that sends only the barcode; the overload further down also sends a
        /// SKU description, and C# picks between them by argument count.
        /// </summary>
        public static DataSet SearchProduct(string barcode)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp =  DAPOS.SearchProduct(barcode);
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        public static DataSet SearchProductAutoFillGrid()
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp =  DAPOS.SearchProductAutoFillGrid();
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }



        public static DataSet SearchProductAutoFill()
        {
            DataSet dsTemp = new DataSet();
            try
            {
                dsTemp =  DAPOS.SearchProductAutoFill();
            }
            catch (Exception eX)
            {
                throw eX;
            }
            return dsTemp;
        }

        /// <summary>
        /// Returns from inside the try, so no placeholder DataSet is made; a failure is rethrown as
        /// in the other methods.
        /// </summary>
        public static DataSet SearchProduct(string barcode, string skuDescription)
        {
            try
            {
                return DAPOS.SearchProduct(barcode, skuDescription);
            }
            catch (Exception eX)
            {
                throw eX;
            }
        }

        #endregion

        #region reports

        /// <summary>
        /// Report methods forward straight through; the product, payment mode, user and branch
        /// filters are strings, so how an empty or null filter is read is decided by DAPOS.
        /// </summary>
        public static DataSet GetSaleReport(DateTime fromDate, DateTime toDate, string productGUID, string paymentMode, string userGUID, string branchGUID) 
        {
            return DAPOS.GetSaleReport(fromDate, toDate, productGUID, paymentMode, userGUID, branchGUID);
        }

        /// <summary>
        /// Stock status takes only an end date and a product filter, both passed to DAPOS as given.
        /// </summary>
        public static DataSet GetStockStatusReport(DateTime ToDate, string productGUID)
        {
            return DAPOS.GetStockStatusReport(ToDate, productGUID);
        }

        /// <summary>
        /// Closing, refund and exchange reports take their criteria as one XML string passed
        /// through unchanged.
        /// </summary>
        public static DataSet GetClosingReport(string searchXml)
        {
            return DAPOS.GetClosingReport(searchXml);
        }

        public static DataSet GetRefundReport(string searchXml)
        {
            return DAPOS.GetRefundReport(searchXml);
        }

        public static DataSet GetExchangeReport(string searchXml)
        {
            return DAPOS.GetExchangeReport(searchXml);
        }

        #endregion
    }
}
