/*
 * Runs named stored procedures in two configured databases and returns each procedure's result
 * sets as a DataSet. Every method asks DAHelper.GetDbContext for a Database by connection name. It
 * then hands the procedure name and any arguments to the Enterprise Library ExecuteDataSet
 * overload, which binds values to the procedure's parameters by position. The Sync methods and
 * getAllSyncCandidateRecords choose between "RALROVOLocal" and "RALROVOLive" from a bool flag;
 * every other method uses only "RALROVOLocal". No state is kept between calls and no call shares a
 * transaction with another, so ordering and atomicity across calls rest with the caller.
 */
using System;
using System.Data;
using RALROVO.InventorySystem.TableMapping;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace RALROVO.InventorySystem.DAL
{
    /// <summary>
    /// Declares no fields and makes every data-access member static, so callers use
    /// DACommon.Method(...) directly; the instance members inherited from DAHelper are never called
    /// from here.
    /// </summary>
    public class DACommon : DAHelper
    {
        /// <summary>
        /// Passes the local connection name to the DAHelper base, tying an instance to
        /// "RALROVOLocal"; the static methods ignore the instance and name their own connection on
        /// each call, including the live one.
        /// </summary>
        public DACommon() : base("RALROVOLocal")
        {
        }

        /// <summary>
        /// Reads settings from the local database through a procedure that takes no arguments; its
        /// counterpart saveIntelligenceSettings accepts the settings as a single XML string.
        /// </summary>
        public static DataSet getIntelligenceSettings()
        {
            // The Database is looked up by connection name on every call rather than kept in a
            // field, so no method here needs a setup call first.
            Database db = DAHelper.GetDbContext("RALROVOLocal");
            // With only a procedure name and no values, nothing is bound; each result set the
            // procedure selects becomes one DataTable in the returned DataSet, in the order
            // returned.
            return db.ExecuteDataSet("getIntelligenceSettings");
        }

        /// <summary>
        /// Local-only read that pairs with saveWeightScalePattern; the pattern is given to the save
        /// call as a plain string, which this class neither checks nor parses.
        /// </summary>
        public static DataSet getWeightScalePattern()
        {
            Database db = DAHelper.GetDbContext("RALROVOLocal");
            return db.ExecuteDataSet("getWeightScalePattern");
        }

        /// <summary>
        /// Returns a DataSet even though it writes: whatever the procedure selects after saving
        /// comes back to the caller, and a procedure that selects nothing yields a DataSet with no
        /// tables.
        /// </summary>
        public static DataSet saveWeightScalePattern(string weightscalePattern)
        {
            Database db = DAHelper.GetDbContext("RALROVOLocal");
            // The string fills the procedure's parameter by position, so the procedure's parameter
            // list must line up with this single value for the call to bind.
            return db.ExecuteDataSet("saveWeightScalePattern", weightscalePattern);
        }

        /// <summary>
        /// Takes the whole settings document as one XML string; malformed XML is caught only by the
        /// procedure, if at all, because nothing here inspects it.
        /// </summary>
        public static DataSet saveIntelligenceSettings(string intelligenceXML)
        {
            Database db = DAHelper.GetDbContext("RALROVOLocal");
            return db.ExecuteDataSet("saveIntelligenceSettings", intelligenceXML);
        }

        /// <summary>
        /// The last sync date is keyed by user GUID and is kept only in the local database; no
        /// method here reads or writes it on the live side.
        /// </summary>
        public static DataSet getLastSyncDate(Guid userGUID)
        {
            Database db = DAHelper.GetDbContext("RALROVOLocal");
            // Any exception from the connection or the procedure reaches the caller unchanged; no
            // method in this class catches, retries or translates errors.
            return db.ExecuteDataSet("sp_getLastSyncDate", userGUID);
        }

        /// <summary>
        /// Stands apart from the Sync methods: nothing here ties this update to a sync that
        /// succeeded, so the caller decides when to record it.
        /// </summary>
        public static DataSet UpdateLastSyncDate(Guid userGUID)
        {
            Database db = DAHelper.GetDbContext("RALROVOLocal");
            return db.ExecuteDataSet("sp_UpdateLastSyncDate", userGUID);
        }

        /// <summary>
        /// Template for every Sync method: the flag picks the connection, the XML goes through
        /// untouched, and the same procedure name runs on the chosen side, so sp_SyncCustomer must
        /// exist in both databases with a matching parameter. Example: SyncCustomer(false, xml)
        /// runs on "RALROVOLocal"; SyncCustomer(true, xml) runs on "RALROVOLive".
        /// </summary>
        public static DataSet SyncCustomer(Boolean isLocalToLive, string strXML)
        {
            Database db;
            // Read with the parameter name, the connection chosen is the destination of the
            // direction: false (not local to live) sends the XML to the local database, and true
            // sends it to live.
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCustomer", strXML);
            }
            else
            {
                // The two branches differ only in connection name; keeping the procedure name and
                // argument the same is what lets one XML payload apply to either side.
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCustomer", strXML);
            } 
        }

        /// <summary>
        /// This and every Sync method below follow the SyncCustomer pattern. A false flag targets
        /// "RALROVOLocal" and a true flag targets "RALROVOLive", under an identical procedure
        /// name. The XML string is the sole positional argument.
        /// </summary>
        public static DataSet SyncDay(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                // An empty XML string is still sent; neither branch stops early on empty input, so
                // the procedure runs on every call.
                return db.ExecuteDataSet("sp_SyncDay", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncDay", strXML);
            }
        }

        /// <summary>
        /// Runs on its own like every Sync method; no transaction is shared with other Sync calls,
        /// so a failure here does not undo syncs the caller has already run.
        /// </summary>
        public static DataSet SyncDiscountType(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncDiscountType", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncDiscountType", strXML);
            }
        }

        /// <summary>
        /// Feedback and feedback types travel in separate calls (see SyncFeedbackType); nothing
        /// here orders the two, so any dependency between them is the caller's to respect.
        /// </summary>
        public static DataSet SyncFeedback(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncFeedback", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncFeedback", strXML);
            }
        }

        /// <summary>
        /// A procedure error or a lost connection comes back as an exception; neither branch falls
        /// back to the other database.
        /// </summary>
        public static DataSet SyncFeedbackType(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncFeedbackType", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncFeedbackType", strXML);
            }
        }

        /// <summary>
        /// The connection names are literals repeated in each branch; renaming a configured
        /// connection means editing both branches of every Sync method as well as the local-only
        /// methods.
        /// </summary>
        public static DataSet SyncGreenRainCode(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncGreenRainCode", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncGreenRainCode", strXML);
            }
        }

        /// <summary>
        /// A bool cannot be null, so every call takes exactly one of the two branches; there is no
        /// third target.
        /// </summary>
        public static DataSet SyncOrderStatus(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncOrderStatus", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncOrderStatus", strXML);
            }
        }
        
        /// <summary>
        /// Detail rows sync separately from SyncPaymentMaster; each call stands alone, so running
        /// detail before master, or stopping between the two, shows in the target database.
        /// </summary>
        public static DataSet SyncPaymentDetail(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPaymentDetail", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPaymentDetail", strXML);
            }
        }

        /// <summary>
        /// History has its own procedure and its own method, separate from SyncPaymentDetail; this
        /// class never calls one from the other.
        /// </summary>
        public static DataSet SyncPaymentDetailHistory(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPaymentDetailHistory", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPaymentDetailHistory", strXML);
            }
        }

        /// <summary>
        /// Master and detail payment syncs share no state here; the only link between them is
        /// whatever the two XML payloads and procedures agree on.
        /// </summary>
        public static DataSet SyncPaymentMaster(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPaymentMaster", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPaymentMaster", strXML);
            }
        }

        /// <summary>
        /// Differs from SyncPaymentMaster only in procedure name; if the wrong payload were sent
        /// here, nothing on this side would notice, since the XML is not examined.
        /// </summary>
        public static DataSet SyncPaymentMasterHistory(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPaymentMasterHistory", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPaymentMasterHistory", strXML);
            }
        }

        /// <summary>
        /// The XML string is bound as the value of the procedure's parameter, and that parameter's
        /// type decides how the text is read; no conversion is done on this side.
        /// </summary>
        public static DataSet SyncPaymentMethod(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPaymentMethod", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPaymentMethod", strXML);
            }
        }

        /// <summary>
        /// Adding a parameter to sp_SyncPaymentTerm without changing this call leaves the
        /// positional binding a value short, and the call then fails in both directions.
        /// </summary>
        public static DataSet SyncPaymentTerm(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPaymentTerm", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPaymentTerm", strXML);
            }
        }

        /// <summary>
        /// The returned DataSet does not record which connection produced it; only the flag the
        /// caller passed tells which side ran.
        /// </summary>
        public static DataSet SyncPointSystem(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPointSystem", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPointSystem", strXML);
            }
        }

        /// <summary>
        /// Product data is spread over several methods (generic, type, SKU, barcode, product); none
        /// calls another, so the caller sets their order.
        /// </summary>
        public static DataSet SyncProduct(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncProduct", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncProduct", strXML);
            }
        }

        /// <summary>
        /// Whitespace or empty XML is passed on as is; any rejection happens inside
        /// sp_SyncProductBarcode, not here.
        /// </summary>
        public static DataSet SyncProductBarcode(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncProductBarcode", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncProductBarcode", strXML);
            }
        }

        /// <summary>
        /// The only thing that sets this method apart from its neighbours is the procedure name,
        /// which must exist under that exact name in both databases.
        /// </summary>
        public static DataSet SyncProductGeneric(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncProductGeneric", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncProductGeneric", strXML);
            }
        }

        /// <summary>
        /// Distinct from SyncSKU further down: each targets its own procedure, so the two are not
        /// interchangeable.
        /// </summary>
        public static DataSet SyncProductSKU(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncProductSKU", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncProductSKU", strXML);
            }
        }

        /// <summary>
        /// Among the product-type methods, this is the only one that can reach the live database;
        /// InsertProductType and GetAllProductTypes in the region below use only the local
        /// connection.
        /// </summary>
        public static DataSet SyncProductType(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncProductType", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncProductType", strXML);
            }
        }

        /// <summary>
        /// Purchase orders sync through four calls: header, detail and a history procedure for
        /// each. Nothing is batched here, so a caller that stops after one call leaves the others
        /// unsent.
        /// </summary>
        public static DataSet SyncPurchaseOrderDetail(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPurchaseOrderDetail", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPurchaseOrderDetail", strXML);
            }
        }

        /// <summary>
        /// Sends to the history procedure only; current detail rows still need
        /// SyncPurchaseOrderDetail.
        /// </summary>
        public static DataSet SyncPurchaseOrderDetailHistory(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPurchaseOrderDetailHistory", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPurchaseOrderDetailHistory", strXML);
            }
        }

        /// <summary>
        /// Independent of the detail call above; with no shared transaction, a failure in one does
        /// not undo the other.
        /// </summary>
        public static DataSet SyncPurchaseOrderHeader(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPurchaseOrderHeader", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPurchaseOrderHeader", strXML);
            }
        }

        public static DataSet SyncPurchaseOrderHeaderHistory(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncPurchaseOrderHeaderHistory", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncPurchaseOrderHeaderHistory", strXML);
            }
        }

        /// <summary>
        /// Receive orders follow the same four-call split as purchase orders, with detail, header
        /// and their history procedures each reachable only through its own method.
        /// </summary>
        public static DataSet SyncReceiveOrderDetail(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncReceiveOrderDetail", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncReceiveOrderDetail", strXML);
            }
        }

        public static DataSet SyncReceiveOrderDetailHistory(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncReceiveOrderDetailHistory", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncReceiveOrderDetailHistory", strXML);
            }
        }

        /// <summary>
        /// The flag means the same here as in the other Sync methods, with true targeting live; in
        /// getAllSyncCandidateRecords, by contrast, true reads from local.
        /// </summary>
        public static DataSet SyncReceiveOrderHeader(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncReceiveOrderHeader", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncReceiveOrderHeader", strXML);
            }
        }

        public static DataSet SyncReceiveOrderHeaderHistory(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncReceiveOrderHeaderHistory", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncReceiveOrderHeaderHistory", strXML);
            }
        }

        /// <summary>
        /// Sale data spans SyncSaleMaster, SyncSaleDetail, SyncSalePaymentDetails, SyncSaleRefund
        /// and SyncSaleRefundDetail, and each one is a separate round trip to the chosen database.
        /// </summary>
        public static DataSet SyncSaleDetail(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncSaleDetail", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncSaleDetail", strXML);
            }
        }

        /// <summary>
        /// Sits among the sale syncs but has its own procedure; this method and
        /// SyncStockTransactions are separate calls with separate procedures.
        /// </summary>
        public static DataSet SyncDetailStockTrans(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncDetailStockTrans", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncDetailStockTrans", strXML);
            }
        }

        public static DataSet SyncSaleMaster(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncSaleMaster", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncSaleMaster", strXML);
            }
        }

        /// <summary>
        /// Not the same as SyncPaymentDetail despite the similar name; each wraps its own
        /// procedure.
        /// </summary>
        public static DataSet SyncSalePaymentDetails(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncSalePaymentDetails", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncSalePaymentDetails", strXML);
            }
        }

        /// <summary>
        /// Refund header and refund detail go through two methods, and this class enforces no order
        /// between them.
        /// </summary>
        public static DataSet SyncSaleRefund(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncSaleRefund", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncSaleRefund", strXML);
            }
        }

        public static DataSet SyncSaleRefundDetail(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncSaleRefundDetail", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncSaleRefundDetail", strXML);
            }
        }

        public static DataSet SyncSKU(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncSKU", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncSKU", strXML);
            }
        }
        
        /// <summary>
        /// Location data (country, state, city) has three separate Sync methods, and there are
        /// three matching local-only Insert methods in the region below.
        /// </summary>
        public static DataSet SyncState(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncState", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncState", strXML);
            }
        }

        public static DataSet SyncStockTransactions(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncStockTransactions", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncStockTransactions", strXML);
            }
        }

        /// <summary>
        /// Each call issues its own command against the named connection; running many Sync methods
        /// in a row costs one round trip each, with no batching here.
        /// </summary>
        public static DataSet SyncTaxScheme(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncTaxScheme", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncTaxScheme", strXML);
            }
        }

        public static DataSet SyncTransactionType(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncTransactionType", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncTransactionType", strXML);
            }
        }
        
        /// <summary>
        /// User rows go through as XML like any other entity; this class does not look at their
        /// content.
        /// </summary>
        public static DataSet SyncUser(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncUser", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncUser", strXML);
            }
        }

        /// <summary>
        /// Vendor data spans SyncVendor, SyncVendor_VisitingDay and SyncVendorProduct, which are
        /// three independent calls.
        /// </summary>
        public static DataSet SyncVendor(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncVendor", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncVendor", strXML);
            }
        }

        public static DataSet SyncVendor_VisitingDay(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncVendor_VisitingDay", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncVendor_VisitingDay", strXML);
            }
        }

        public static DataSet SyncVendorProduct(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncVendorProduct", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncVendorProduct", strXML);
            }
        }

        /// <summary>
        /// Vouchers follow the same split as vendors: SyncVoucher, SyncVoucherDetail and
        /// SyncVoucherType each wrap their own procedure and run independently.
        /// </summary>
        public static DataSet SyncVoucher(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncVoucher", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncVoucher", strXML);
            }
        }

        public static DataSet SyncVoucherDetail(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncVoucherDetail", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncVoucherDetail", strXML);
            }
        }

        public static DataSet SyncVoucherType(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncVoucherType", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncVoucherType", strXML);
            }
        }

        public static DataSet SyncCurrency(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCurrency", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCurrency", strXML);
            }
        }

        /// <summary>
        /// Separate from SyncCustomer at the top and from SyncCreditCustomer_Bills further down;
        /// each has its own procedure.
        /// </summary>
        public static DataSet SyncCreditCustomer(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCreditCustomer", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCreditCustomer", strXML);
            }
        }

        public static DataSet SyncCountry(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCountry", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCountry", strXML);
            }
        }

        public static DataSet SyncCompanyBrand(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCompanyBrand", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCompanyBrand", strXML);
            }
        }

        public static DataSet SyncCity(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCity", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCity", strXML);
            }
        }

        public static DataSet SyncCarrier(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCarrier", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCarrier", strXML);
            }
        }

        /// <summary>
        /// Branch rows sync like any other entity; the branch GUID that getAllSyncCandidateRecords
        /// filters on is passed to that method, not to this one.
        /// </summary>
        public static DataSet SyncBranch(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncBranch", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncBranch", strXML);
            }
        }

        public static DataSet SyncCashRegisterOpenClose(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCashRegisterOpenClose", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCashRegisterOpenClose", strXML);
            }
        }

        public static DataSet SyncCreditCustomer_Bills(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncCreditCustomer_Bills", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncCreditCustomer_Bills", strXML);
            }
        }

        /// <summary>
        /// Return orders repeat the header, detail and history split, with four methods and no
        /// ordering or transaction between them here.
        /// </summary>
        public static DataSet SyncReturnOrderDetail(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncReturnOrderDetail", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncReturnOrderDetail", strXML);
            }
        }

        public static DataSet SyncReturnOrderDetailHistory(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncReturnOrderDetailHistory", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncReturnOrderDetailHistory", strXML);
            }
        }

        public static DataSet SyncReturnOrderHeader(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncReturnOrderHeader", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncReturnOrderHeader", strXML);
            }
        }

        public static DataSet SyncReturnOrderHeaderHistory(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncReturnOrderHeaderHistory", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncReturnOrderHeaderHistory", strXML);
            }
        }

        /// <summary>
        /// Last of the XML sync methods; a new entity added to the sync set would take this shape,
        /// with a matching procedure created in both databases.
        /// </summary>
        public static DataSet SyncUserMenu(Boolean isLocalToLive, string strXML)
        {
            Database db;
            if (isLocalToLive == false)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                return db.ExecuteDataSet("sp_SyncUserMenu", strXML);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                return db.ExecuteDataSet("sp_SyncUserMenu", strXML);
            }
        }

        /// <summary>
        /// This is the only sync call that also passes the direction flag into the procedure, ahead
        /// of the branch GUID. The same bool therefore both chooses the connection and travels as the
        /// first parameter value. The procedure's parameter order must stay (direction, branch) for
        /// the positional binding to line up.
        /// </summary>
        public static DataSet getAllSyncCandidateRecords(bool isLocalToLive, Guid BranchID)
        {
            Database db;
            // The test is on true here, the reverse of the Sync methods: the flag value that sends
            // a Sync call to live reads candidates from local, and the reverse holds for false.
            if (isLocalToLive == true)
            {
                db = DAHelper.GetDbContext("RALROVOLocal");
                // The records are read from the source side: local to live reads the local
                // database, so the procedure on the local side only ever sees the true value.
                return db.ExecuteDataSet("sp_getAllSyncCandidateRecords", isLocalToLive, BranchID);
            }
            else
            {
                db = DAHelper.GetDbContext("RALROVOLive");
                // Live to local reads the live database, so the live-side procedure only ever sees
                // the false value.
                return db.ExecuteDataSet("sp_getAllSyncCandidateRecords", isLocalToLive, BranchID);
            }
        }

        #region  
        /// <summary>
        /// Lookup lists in this region read only the local database and take no arguments, so each
        /// returns whatever the procedure selects.
        /// </summary>
        public static DataSet GetAllCompanyBrands()
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_GetAllCompanyBrands");
        }

        /// <summary>
        /// Read counterpart to InsertGreenRainCode; both use only the local connection.
        /// </summary>
        public static DataSet GetAllGreenRainCode()
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_GetAllGreenRainCode");
        }

        public static DataSet GetAllProductTypes()
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_GetAllProductTypes");
        }

        public static DataSet GetAllProductGenerics()
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            // The procedure is named in the singular while the method name is plural; the call
            // depends only on the procedure-name string.
            return db.ExecuteDataSet("sp_GetAllProductGeneric");
        }

        /// <summary>
        /// Has no Insert counterpart in this class, unlike company brands, green rain codes,
        /// product types, generics and SKUs.
        /// </summary>
        public static DataSet GetAllOrderLevel()
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_GetAllOrderLevel");
        }
        public static DataSet GetAllSKU()
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_GetAllSKU");
        }
        /// <summary>
        /// Insert methods send one description string and return the procedure's result sets; no
        /// duplicate or empty-name check happens on this side, so any such rule lives in the
        /// procedure.
        /// </summary>
        public static DataSet InsertCompanyBrands(string CompanyBrandName)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_InsertCompanyBrands", CompanyBrandName);
        }
        public static DataSet InsertGreenRainCode(string RainCodeDescription)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_InsertGreenRainCode", RainCodeDescription);
        }
        public static DataSet InsertProductType(string ProductType)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_InsertProductType", ProductType);
        }
        /// <summary>
        /// City, state and country are inserted independently; each insert carries only its
        /// description, so no method here links a city to a state or a country.
        /// </summary>
        public static DataSet InsertCity(string cityDesc)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_InsertCity", cityDesc);
        }

        public static DataSet InsertState(string stateDesc)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_InsertState", stateDesc);
        }
        public static DataSet InsertCountry(string countryDesc)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_InsertCountry", countryDesc);
        }
        public static DataSet InsertProductGeneric(string GenericDescription)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_InsertProductGeneric", GenericDescription);
        }
        public static DataSet InsertSKU(string SKUName)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_InsertSKU", SKUName);
        }
        /// <summary>
        /// Three values bind in order to the procedure's parameters: product GUID, SKU GUID, then
        /// barcode text. Swapping the two GUIDs compiles without complaint, because all values
        /// travel as object, and would send a mismatched lookup.
        /// </summary>
        public static DataSet GetBarcodePrice(Guid ProductGUID, Guid SKUGUID, string Barcode)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_GetBarcodePrice", ProductGUID, SKUGUID, Barcode);
        }
        /// <summary>
        /// Both strings go to the procedure unchanged through the local connection; nothing here
        /// checks that the database name or the location exists.
        /// </summary>
        public static DataSet BackupDatabase(string DBName,string Location)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_BackupDatabase", DBName,Location);
        }
        /// <summary>
        /// Five values bind by position: company name, email, phone, feedback-type GUID, then
        /// feedback text; the procedure's parameters must be declared in that order.
        /// </summary>
        public static DataSet InsertFeedback(string CompanyName, string CompanyEmail, string CompanyPhone, Guid FeedbackType, string Feedback)
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            // The procedure is found by this exact string, independent of the method name, so the
            // string must match the database object's name as spelled.
            return db.ExecuteDataSet("sp_InsertFeebback", CompanyName, CompanyEmail, CompanyPhone, FeedbackType, Feedback); 
        }
        /// <summary>
        /// Reads feedback types from the local database only, whereas SyncFeedbackType can reach
        /// either side.
        /// </summary>
        public static DataSet GetFeedbacktype()
        {
            Database db;

            db = DAHelper.GetDbContext("RALROVOLocal");

            return db.ExecuteDataSet("sp_GetFeedbacktype");
        }


        #endregion
    }
}
