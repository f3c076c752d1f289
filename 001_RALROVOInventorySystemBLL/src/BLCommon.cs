using System;
using RALROVO.InventorySystem.DAL;
using System.Data;

namespace RALROVO.InventorySystem.BLL
{
    /// <summary>
    /// Business-layer front for settings, lookups, sync, inserts and backup; each method forwards
    /// to the DACommon member of the same name and returns its DataSet.
    /// </summary>
    public class BLCommon
    {

        public static DataSet getIntelligenceSettings() {
            // The new DataSet is replaced at once by the data-layer result, so whatever DACommon
            // returns, including null, is what the caller gets.
            DataSet dsIntelligence = new DataSet();
            dsIntelligence = DACommon.getIntelligenceSettings();
            return dsIntelligence;
        }

        public static DataSet getWeightScalePattern()
        {
            DataSet dsWeightScale = new DataSet();
            dsWeightScale = DACommon.getWeightScalePattern();
            return dsWeightScale;
        }

        public static DataSet saveWeightScalePattern(string weightScalePattern)
        {
            DataSet dsWeightScale = new DataSet();
            dsWeightScale = DACommon.saveWeightScalePattern(weightScalePattern);
            return dsWeightScale;
        }

        public static DataSet saveIntelligenceSettings(string intelligenceXML)
        {
            DataSet dsIntelligence = new DataSet();
            dsIntelligence = DACommon.saveIntelligenceSettings(intelligenceXML);
            return dsIntelligence;
        }

        /// <summary>
        /// Reads the last sync date stored for this user; pair it with UpdateLastSyncDate after a
        /// sync so the next run picks up only newer records.
        /// </summary>
        public static DataSet getLastSyncDate(Guid userGUID) {
            DataSet dsSyncDate = new DataSet();
            dsSyncDate = DACommon.getLastSyncDate(userGUID);
            return dsSyncDate;
        }

        public static DataSet UpdateLastSyncDate(Guid userGUID)
        {
            DataSet dsSyncDate = new DataSet();
            dsSyncDate = DACommon.UpdateLastSyncDate(userGUID);
            return dsSyncDate;
        }

        /// <summary>
        /// All Sync methods share one shape: isLocalToLive picks the direction, true for local to
        /// live and false for live to local, and strXML carries the records to apply in that
        /// direction.
        /// </summary>
        public static DataSet SyncBranch(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncBranch(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncCarrier(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCarrier(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncCity(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCity(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncCompanyBrand(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCompanyBrand(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncCountry(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCountry(isLocalToLive, strXML);
            return ds;
        }

        /// <summary>
        /// Credit customer records sync separately from plain customers through SyncCustomer, and
        /// their bills through SyncCreditCustomer_Bills.
        /// </summary>
        public static DataSet SyncCreditCustomer(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCreditCustomer(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncCurrency(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCurrency(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncCustomer(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCustomer(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncDay(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncDay(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncDiscountType(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncDiscountType(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncFeedback(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncFeedback(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncFeedbackType(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncFeedbackType(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncGreenRainCode(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncGreenRainCode(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncOrderStatus(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncOrderStatus(isLocalToLive, strXML);
            return ds;
        }

        /// <summary>
        /// Payment, purchase order, receive order and return order types each have a matching
        /// History sync; when syncing one, sync its History counterpart as well so the two stay
        /// aligned.
        /// </summary>
        public static DataSet SyncPaymentDetail(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPaymentDetail(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPaymentDetailHistory(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPaymentDetailHistory(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPaymentMaster(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPaymentMaster(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPaymentMasterHistory(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPaymentMasterHistory(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPaymentMethod(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPaymentMethod(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPaymentTerm(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPaymentTerm(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPointSystem(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPointSystem(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncProduct(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncProduct(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncProductBarcode(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncProductBarcode(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncProductGeneric(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncProductGeneric(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncProductSKU(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncProductSKU(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncProductType(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncProductType(isLocalToLive, strXML);
            return ds;
        }

        /// <summary>
        /// Detail rows name their header, so syncing headers before details keeps the target from
        /// receiving details whose header is not there yet.
        /// </summary>
        public static DataSet SyncPurchaseOrderDetail(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPurchaseOrderDetail(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPurchaseOrderDetailHistory(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPurchaseOrderDetailHistory(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPurchaseOrderHeader(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPurchaseOrderHeader(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncPurchaseOrderHeaderHistory(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncPurchaseOrderHeaderHistory(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncReceiveOrderDetail(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncReceiveOrderDetail(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncReceiveOrderDetailHistory(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncReceiveOrderDetailHistory(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncReceiveOrderHeader(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncReceiveOrderHeader(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncReceiveOrderHeaderHistory(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncReceiveOrderHeaderHistory(isLocalToLive, strXML);
            return ds;
        }

        /// <summary>
        /// Sale master, detail, payment and refund rows sync through separate calls; the caller
        /// sets their order.
        /// </summary>
        public static DataSet SyncSaleDetail(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncSaleDetail(isLocalToLive, strXML);
            return ds;
        }

        /// <summary>
        /// Despite its place among the sale methods, this forwards to the stock transaction detail
        /// sync in DACommon.
        /// </summary>
        public static DataSet SyncDetailStockTrans(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncDetailStockTrans(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncSaleMaster(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncSaleMaster(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncSalePaymentDetails(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncSalePaymentDetails(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncSaleRefund(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncSaleRefund(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncSaleRefundDetail(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncSaleRefundDetail(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncSKU(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncSKU(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncState(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncState(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncStockTransactions(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncStockTransactions(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncTaxScheme(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncTaxScheme(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncTransactionType(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncTransactionType(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncUser(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncUser(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncVendor(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncVendor(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncVendor_VisitingDay(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncVendor_VisitingDay(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncVendorProduct(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncVendorProduct(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncVoucher(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncVoucher(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncVoucherDetail(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncVoucherDetail(isLocalToLive, strXML);
            return ds;
        }
        public static DataSet SyncVoucherType(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncVoucherType(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncCashRegisterOpenClose(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCashRegisterOpenClose(isLocalToLive, strXML);
            return ds;

        }

        public static DataSet SyncCreditCustomer_Bills(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncCreditCustomer_Bills(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncReturnOrderDetail(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncReturnOrderDetail(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncReturnOrderDetailHistory(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncReturnOrderDetailHistory(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncReturnOrderHeader(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncReturnOrderHeader(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncReturnOrderHeaderHistory(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncReturnOrderHeaderHistory(isLocalToLive, strXML);
            return ds;
        }

        public static DataSet SyncUserMenu(bool isLocalToLive, string strXML)
        {
            DataSet ds = new DataSet();
            ds = DACommon.SyncUserMenu(isLocalToLive, strXML);
            return ds;
        }

        /// <summary>
        /// Returns the records waiting to sync for one branch in the given direction; its tables
        /// are what the caller turns into strXML for the Sync methods above.
        /// </summary>
        public static DataSet getAllSyncCandidateRecords(bool isLocalToLive, Guid BranchID)
        {
            DataSet ds = new DataSet();
            ds = DACommon.getAllSyncCandidateRecords(isLocalToLive, BranchID);
            return ds;
        }

        public static DataSet GetAllCompanyBrands()
        {
            DataSet ds = new DataSet();
            ds = DACommon.GetAllCompanyBrands();
            return ds;
        }

        public static DataSet GetAllGreenRainCode()
        {
            DataSet ds = new DataSet();
            ds = DACommon.GetAllGreenRainCode();
            return ds;
        }

        public static DataSet GetAllProductTypes()
        {
            DataSet ds = new DataSet();
            ds = DACommon.GetAllProductTypes();
            return ds;
        }


        public static DataSet GetAllProductGenerics()
        {
            DataSet ds = new DataSet();
            ds = DACommon.GetAllProductGenerics();
            return ds;
        }

        public static DataSet GetAllOrderLevel()
        {
            DataSet ds = new DataSet();
            ds = DACommon.GetAllOrderLevel();
            return ds;
        }

        public static DataSet GetAllSKU()
        {
            DataSet ds = new DataSet();
            ds = DACommon.GetAllSKU();
            return ds;
        }


        /// <summary>
        /// The insert methods below wrap the call in try/catch but rethrow the same exception, so
        /// failures reach the caller just as they would without it.
        /// </summary>
        public static DataSet InsertCompanyBrands(string CompanyBrandName)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.InsertCompanyBrands(CompanyBrandName);
            }
            catch (Exception p_Exception)
            {
                // Rethrowing with "throw p_Exception" restarts the stack trace here, so the trace
                // no longer shows the DACommon frame where the error began.
                throw p_Exception;
            }
            return Dset;
        }

        public static DataSet InsertGreenRainCode(string RainCodeDescription)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.InsertGreenRainCode(RainCodeDescription);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

        public static DataSet InsertProductType(string ProductType)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.InsertProductType(ProductType);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

        public static DataSet InsertProductGeneric(string ProductGeneric)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.InsertProductGeneric(ProductGeneric);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

        public static DataSet InsertCity(string city)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.InsertCity(city);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

        public static DataSet InsertState(string strState)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.InsertState(strState);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

        public static DataSet InsertCountry(string country)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.InsertCountry(country);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

        public static DataSet InsertSKU(string SKUName)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.InsertSKU(SKUName);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

        /// <summary>
        /// Looks up a price for a product and SKU pair together with a barcode string; all three go
        /// to the data layer unchecked, so Guid.Empty or an empty barcode reach it as given.
        /// </summary>
        public static DataSet GetBarcodePrice(Guid ProductGUID, Guid SKUGUID, string Barcode)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.GetBarcodePrice(ProductGUID, SKUGUID, Barcode);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

        /// <summary>
        /// Asks the data layer to back up the named database to Location; the path is read on the
        /// machine where the backup runs, which may not be the caller's machine.
        /// </summary>
        public static DataSet BackupDatabase(string DBName, string Location)
        {
            DataSet Dset = new DataSet();
            try
            {
                Dset = DACommon.BackupDatabase(DBName, Location);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;

        }

        /// <summary>
        /// FeedbackType is the GUID of a feedback type row, as listed by GetFeedbacktype.
        /// </summary>
        public static DataSet InsertFeedback(string CompanyName, string CompanyEmail, string CompanyPhone, Guid FeedbackType, string Feedback)
        {
            DataSet Dset = new DataSet();

            try
            {
                Dset = DACommon.InsertFeedback(CompanyName, CompanyEmail, CompanyPhone, FeedbackType, Feedback);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }

            return Dset;
        }

        public static DataSet GetFeedbacktype()
        {
            DataSet Dset = new DataSet();

            try
            {
                Dset = DACommon.GetFeedbacktype();
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }

            return Dset;
        }





    }
}
