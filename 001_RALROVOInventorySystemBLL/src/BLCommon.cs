/*
 * Exposes the DACommon data-layer calls one at a time: settings reads and saves, per-user
 * last-sync dates, a long run of per-table sync calls, lookup lists, single-name inserts, a
 * barcode price lookup, a database backup and feedback. Each method passes its arguments unchanged
 * to the DACommon method of the same name and returns the DataSet that method gives back. The
 * methods from InsertCompanyBrands down wrap the call in a try block whose catch rethrows, so
 * their errors reach the caller just as the plain wrappers' errors do.
 */
using System;
using RALROVO.InventorySystem.DAL;
using System.Data;

namespace RALROVO.InventorySystem.BLL
{
    public class BLCommon
    {

        /// <summary>
        /// The settings methods come in pairs: getIntelligenceSettings with
        /// saveIntelligenceSettings, and getWeightScalePattern with saveWeightScalePattern.
        /// </summary>
        public static DataSet getIntelligenceSettings() {
            return DACommon.getIntelligenceSettings();
        }

        public static DataSet getWeightScalePattern()
        {
            return DACommon.getWeightScalePattern();
        }

        /// <summary>
        /// weightScalePattern reaches DACommon unchanged; a null or empty pattern is not rejected
        /// here.
        /// </summary>
        public static DataSet saveWeightScalePattern(string weightScalePattern)
        {
            return DACommon.saveWeightScalePattern(weightScalePattern);
        }

        /// <summary>
        /// intelligenceXML is forwarded as raw text and is not parsed here, so malformed XML gets
        /// no check at this layer.
        /// </summary>
        public static DataSet saveIntelligenceSettings(string intelligenceXML)
        {
            return DACommon.saveIntelligenceSettings(intelligenceXML);
        }

        /// <summary>
        /// Reads the stored last sync date for the one user given by userGUID.
        /// </summary>
        public static DataSet getLastSyncDate(Guid userGUID) {
            return DACommon.getLastSyncDate(userGUID);
        }

        /// <summary>
        /// Takes no date argument, so the value written is chosen by DACommon, not by the caller.
        /// </summary>
        public static DataSet UpdateLastSyncDate(Guid userGUID)
        {
            return DACommon.UpdateLastSyncDate(userGUID);
        }

        /// <summary>
        /// Each Sync method from here down to SyncUserMenu has the same shape. isLocalToLive and
        /// strXML go unchanged to the DACommon method of the same name, and its DataSet comes back
        /// untouched. The XML is not checked here, so a null or malformed string reaches the data
        /// layer as it is.
        /// </summary>
        public static DataSet SyncBranch(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncBranch(isLocalToLive, strXML);
        }

        public static DataSet SyncCarrier(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCarrier(isLocalToLive, strXML);
        }

        public static DataSet SyncCity(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCity(isLocalToLive, strXML);
        }

        public static DataSet SyncCompanyBrand(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCompanyBrand(isLocalToLive, strXML);
        }

        public static DataSet SyncCountry(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCountry(isLocalToLive, strXML);
        }

        /// <summary>
        /// Credit customer bills are synced separately by SyncCreditCustomer_Bills, so syncing a
        /// customer does not carry its bills with it.
        /// </summary>
        public static DataSet SyncCreditCustomer(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCreditCustomer(isLocalToLive, strXML);
        }

        public static DataSet SyncCurrency(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCurrency(isLocalToLive, strXML);
        }

        public static DataSet SyncCustomer(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCustomer(isLocalToLive, strXML);
        }

        public static DataSet SyncDay(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncDay(isLocalToLive, strXML);
        }

        public static DataSet SyncDiscountType(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncDiscountType(isLocalToLive, strXML);
        }

        public static DataSet SyncFeedback(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncFeedback(isLocalToLive, strXML);
        }

        public static DataSet SyncFeedbackType(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncFeedbackType(isLocalToLive, strXML);
        }

        /// <summary>
        /// Matches the lookup served by GetAllGreenRainCode and InsertGreenRainCode further down.
        /// </summary>
        public static DataSet SyncGreenRainCode(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncGreenRainCode(isLocalToLive, strXML);
        }

        public static DataSet SyncOrderStatus(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncOrderStatus(isLocalToLive, strXML);
        }

        public static DataSet SyncPaymentDetail(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPaymentDetail(isLocalToLive, strXML);
        }

        /// <summary>
        /// This is the history counterpart of SyncPaymentDetail. The two are separate calls, so a
        /// caller that wants both tables synced must make both calls.
        /// </summary>
        public static DataSet SyncPaymentDetailHistory(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPaymentDetailHistory(isLocalToLive, strXML);
        }

        public static DataSet SyncPaymentMaster(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPaymentMaster(isLocalToLive, strXML);
        }

        /// <summary>
        /// This is the history counterpart of SyncPaymentMaster, and it is likewise called on its
        /// own.
        /// </summary>
        public static DataSet SyncPaymentMasterHistory(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPaymentMasterHistory(isLocalToLive, strXML);
        }

        public static DataSet SyncPaymentMethod(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPaymentMethod(isLocalToLive, strXML);
        }

        public static DataSet SyncPaymentTerm(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPaymentTerm(isLocalToLive, strXML);
        }

        public static DataSet SyncPointSystem(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPointSystem(isLocalToLive, strXML);
        }

        /// <summary>
        /// Product data is split over SyncProduct, SyncProductBarcode, SyncProductGeneric,
        /// SyncProductSKU, SyncProductType and SyncSKU. Each is a separate call with its own XML.
        /// </summary>
        public static DataSet SyncProduct(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncProduct(isLocalToLive, strXML);
        }

        public static DataSet SyncProductBarcode(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncProductBarcode(isLocalToLive, strXML);
        }

        public static DataSet SyncProductGeneric(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncProductGeneric(isLocalToLive, strXML);
        }

        public static DataSet SyncProductSKU(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncProductSKU(isLocalToLive, strXML);
        }

        public static DataSet SyncProductType(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncProductType(isLocalToLive, strXML);
        }

        public static DataSet SyncPurchaseOrderDetail(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPurchaseOrderDetail(isLocalToLive, strXML);
        }

        /// <summary>
        /// Purchase orders come as four calls: detail and header, each with a history version. No
        /// call here syncs a whole order at once.
        /// </summary>
        public static DataSet SyncPurchaseOrderDetailHistory(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPurchaseOrderDetailHistory(isLocalToLive, strXML);
        }

        public static DataSet SyncPurchaseOrderHeader(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPurchaseOrderHeader(isLocalToLive, strXML);
        }

        public static DataSet SyncPurchaseOrderHeaderHistory(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncPurchaseOrderHeaderHistory(isLocalToLive, strXML);
        }

        public static DataSet SyncReceiveOrderDetail(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncReceiveOrderDetail(isLocalToLive, strXML);
        }

        /// <summary>
        /// Receive orders follow the same four-call layout as purchase orders: detail, detail
        /// history, header and header history.
        /// </summary>
        public static DataSet SyncReceiveOrderDetailHistory(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncReceiveOrderDetailHistory(isLocalToLive, strXML);
        }

        public static DataSet SyncReceiveOrderHeader(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncReceiveOrderHeader(isLocalToLive, strXML);
        }

        public static DataSet SyncReceiveOrderHeaderHistory(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncReceiveOrderHeaderHistory(isLocalToLive, strXML);
        }

        /// <summary>
        /// Sale data is spread over SyncSaleMaster, SyncSaleDetail, SyncSalePaymentDetails,
        /// SyncSaleRefund and SyncSaleRefundDetail. Each takes its own XML.
        /// </summary>
        public static DataSet SyncSaleDetail(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncSaleDetail(isLocalToLive, strXML);
        }

        /// <summary>
        /// This is separate from SyncStockTransactions below; each passes its own XML to its own
        /// DACommon method.
        /// </summary>
        public static DataSet SyncDetailStockTrans(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncDetailStockTrans(isLocalToLive, strXML);
        }

        public static DataSet SyncSaleMaster(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncSaleMaster(isLocalToLive, strXML);
        }

        public static DataSet SyncSalePaymentDetails(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncSalePaymentDetails(isLocalToLive, strXML);
        }

        public static DataSet SyncSaleRefund(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncSaleRefund(isLocalToLive, strXML);
        }

        public static DataSet SyncSaleRefundDetail(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncSaleRefundDetail(isLocalToLive, strXML);
        }

        public static DataSet SyncSKU(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncSKU(isLocalToLive, strXML);
        }

        public static DataSet SyncState(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncState(isLocalToLive, strXML);
        }

        public static DataSet SyncStockTransactions(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncStockTransactions(isLocalToLive, strXML);
        }

        public static DataSet SyncTaxScheme(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncTaxScheme(isLocalToLive, strXML);
        }

        public static DataSet SyncTransactionType(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncTransactionType(isLocalToLive, strXML);
        }

        /// <summary>
        /// User menus are synced by SyncUserMenu, so syncing users does not include their menu
        /// rows.
        /// </summary>
        public static DataSet SyncUser(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncUser(isLocalToLive, strXML);
        }

        /// <summary>
        /// Vendor data has three calls: SyncVendor, SyncVendor_VisitingDay and SyncVendorProduct.
        /// </summary>
        public static DataSet SyncVendor(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncVendor(isLocalToLive, strXML);
        }

        public static DataSet SyncVendor_VisitingDay(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncVendor_VisitingDay(isLocalToLive, strXML);
        }

        public static DataSet SyncVendorProduct(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncVendorProduct(isLocalToLive, strXML);
        }

        /// <summary>
        /// Vouchers use three calls: SyncVoucher, SyncVoucherDetail and SyncVoucherType.
        /// </summary>
        public static DataSet SyncVoucher(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncVoucher(isLocalToLive, strXML);
        }

        public static DataSet SyncVoucherDetail(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncVoucherDetail(isLocalToLive, strXML);
        }
        public static DataSet SyncVoucherType(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncVoucherType(isLocalToLive, strXML);
        }

        /// <summary>
        /// Forwards the cash register open and close rows in the same way as the other Sync
        /// methods.
        /// </summary>
        public static DataSet SyncCashRegisterOpenClose(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCashRegisterOpenClose(isLocalToLive, strXML);

        }

        public static DataSet SyncCreditCustomer_Bills(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncCreditCustomer_Bills(isLocalToLive, strXML);
        }

        /// <summary>
        /// Return orders use the same detail, header and history layout as purchase and receive
        /// orders.
        /// </summary>
        public static DataSet SyncReturnOrderDetail(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncReturnOrderDetail(isLocalToLive, strXML);
        }

        public static DataSet SyncReturnOrderDetailHistory(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncReturnOrderDetailHistory(isLocalToLive, strXML);
        }

        public static DataSet SyncReturnOrderHeader(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncReturnOrderHeader(isLocalToLive, strXML);
        }

        public static DataSet SyncReturnOrderHeaderHistory(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncReturnOrderHeaderHistory(isLocalToLive, strXML);
        }

        public static DataSet SyncUserMenu(bool isLocalToLive, string strXML)
        {
            return DACommon.SyncUserMenu(isLocalToLive, strXML);
        }

        /// <summary>
        /// Takes the same direction flag plus a branch GUID, and returns what DACommon finds for
        /// that branch. It is separate from the Sync calls, which send whatever XML the caller
        /// passes.
        /// </summary>
        public static DataSet getAllSyncCandidateRecords(bool isLocalToLive, Guid BranchID)
        {
            return DACommon.getAllSyncCandidateRecords(isLocalToLive, BranchID);
        }

        /// <summary>
        /// The GetAll lookups take no arguments, so nothing here filters their results by branch,
        /// user or active flag.
        /// </summary>
        public static DataSet GetAllCompanyBrands()
        {
            return DACommon.GetAllCompanyBrands();
        }

        public static DataSet GetAllGreenRainCode()
        {
            return DACommon.GetAllGreenRainCode();
        }

        public static DataSet GetAllProductTypes()
        {
            return DACommon.GetAllProductTypes();
        }


        public static DataSet GetAllProductGenerics()
        {
            return DACommon.GetAllProductGenerics();
        }

        /// <summary>
        /// Unlike the other lookups in this group, it has no matching Insert method in this class.
        /// </summary>
        public static DataSet GetAllOrderLevel()
        {
            return DACommon.GetAllOrderLevel();
        }

        public static DataSet GetAllSKU()
        {
            return DACommon.GetAllSKU();
        }


        /// <summary>
        /// Each insert takes one name string and sends it as given. A duplicate or empty name is
        /// not caught here, and whatever the insert reports comes back in the DataSet.
        /// </summary>
        public static DataSet InsertCompanyBrands(string CompanyBrandName)
        {
            DataSet Dset = new DataSet();
            // The try block only forwards the call. Nothing is logged or converted before the
            // exception is rethrown.
            try
            {
                Dset = DACommon.InsertCompanyBrands(CompanyBrandName);
            }
            catch (Exception p_Exception)
            {
                // Rethrowing means a data-layer failure reaches the caller instead of an empty
                // DataSet being returned.
                throw p_Exception;
            }
            // On success Dset holds the data layer's result; that result replaced the empty
            // DataSet created first.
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

        /// <summary>
        /// InsertCity, InsertState and InsertCountry each take only a name, so nothing here links a
        /// city to a state or a state to a country.
        /// </summary>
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

        /// <summary>
        /// Adds an SKU by name; SyncSKU and GetAllSKU work on the same kind of data.
        /// </summary>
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
        /// The product GUID, SKU GUID and barcode are passed together. None is checked here, so an
        /// empty barcode or Guid.Empty goes to DACommon as it is.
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
        /// DBName and Location go to DACommon unchanged. The path is not checked or created here,
        /// so any failure over it comes from the data layer.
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
        /// FeedbackType is passed as a GUID, and GetFeedbacktype below is this class's only source
        /// of feedback types. The company name, email and phone strings are not validated here.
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

        /// <summary>
        /// This is a read-only lookup, but it is wrapped like the inserts, so its failures reach
        /// the caller the same way.
        /// </summary>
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
