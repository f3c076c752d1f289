using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Xml;
using RALROVO.InventorySystem.TableMapping;
using System.Collections.Generic;

namespace RALROVO.InventorySystem.DAL
{
    /// <summary>
    /// Data access for purchase orders. Every method opens its own database from the
    /// "RALROVOLocal" connection name.
    /// </summary>
    public class DAPurchaseOrder : DAHelper
    {
        public DAPurchaseOrder() : base("RALROVOLocal")
        {
        }

        /// <summary>
        /// Description: Save Purchase Order
        /// Date : 27 Oct 2010
        /// </summary>
        /// <param name="poXml"></param>
        /// <param name="userID"></param>
        /// <param name="docGuid"></param>
        /// <param name="docNumber"></param>
        /// <returns></returns>
        public static bool SavePurchaseOrder(string poXml, Guid userID, out Guid docGuid, out string docNumber)
        {
            // These locals hold the output values. If the call throws, the out parameters get
            // whatever they held at that point, so they default to empty.
            Guid guid = Guid.Empty;
            string exception = string.Empty;
            string documentNumber = string.Empty;
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                using (DbConnection conn = database.CreateConnection())
                {
                    using (DbCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "SavePurchaseOrder";
                        DbParameterCollection dbParameterCollection = cmd.Parameters;
                        // The procedure reads the whole order from this one XML string. Its shape
                        // must match what SavePurchaseOrder expects on the server side.
                        DbParameter xmlDoc = cmd.CreateParameter();
                        xmlDoc.ParameterName = "@xmlDoc";
                        xmlDoc.Value = poXml;
                        dbParameterCollection.Add(xmlDoc);

                        DbParameter userIDParam = cmd.CreateParameter();
                        userIDParam.ParameterName = "@UserID";
                        userIDParam.Value = userID;
                        dbParameterCollection.Add(userIDParam);

                        DbParameter guidParam = cmd.CreateParameter();
                        guidParam.ParameterName = "@Guid";
                        guidParam.Direction = ParameterDirection.Output;
                        guidParam.Value = guid;
                        dbParameterCollection.Add(guidParam);

                        // Error text that comes back through @Exception fails the save.
                        DbParameter exceptionParam = cmd.CreateParameter();
                        exceptionParam.Size = 4000;
                        exceptionParam.ParameterName = "@Exception";
                        exceptionParam.Direction = ParameterDirection.Output;
                        exceptionParam.Value = exception;
                        dbParameterCollection.Add(exceptionParam);

                        // Output string parameters need a Size. Document numbers longer than 100
                        // characters would be cut off.
                        DbParameter documentNumberParam = cmd.CreateParameter();
                        documentNumberParam.Size = 100;
                        documentNumberParam.ParameterName = "@DocumentNumber";
                        documentNumberParam.Direction = ParameterDirection.Output;
                        documentNumberParam.Value = documentNumber;
                        dbParameterCollection.Add(documentNumberParam);

                        conn.Open();
                        cmd.ExecuteNonQuery();
                        exception = Convert.ToString(exceptionParam.Value);
                        if (String.IsNullOrEmpty(exception) == false)
                            throw new Exception(exception);
                        // A DBNull or empty output gives Guid.Empty rather than an exception. A
                        // value that is not a valid GUID would throw, and the method would return
                        // false.
                        guid = !String.IsNullOrEmpty(Convert.ToString(guidParam.Value)) ? new Guid(Convert.ToString(guidParam.Value)) : Guid.Empty;
                        documentNumber = Convert.ToString(documentNumberParam.Value);
                    }
                }
            }
            catch (Exception)
            {
                // On failure the out values keep what was set before the throw. If the error came
                // after the GUID was read, the GUID can already be filled in.
                docGuid = guid;
                docNumber = documentNumber;
                return false;
            }

            docGuid = guid;
            docNumber = documentNumber;
            return true;
        }
        /// <summary>
        /// Description: Get Purchase Order List.
        /// </summary>
        /// <param name="paramXml">Parameter Xml</param>
        /// <returns>Purchase Order List</returns>
        public static DataSet GetPurchaseOrderList(string paramXml = null)
        {
            DataSet dsgetPO = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "GetPurchaseOrder";
                // Enterprise Library matches these values to the procedure parameters by position.
                // A null paramXml is passed as a database null.
                object[] paramValues = { paramXml };
                dsgetPO = database.ExecuteDataSet(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return null;
            }
            return dsgetPO;
        }
        /// <summary>
        /// Description: Get Purchase Order ByGUID.
        /// </summary>
        /// <param name="GUID">Purchase Order GUID</param>
        /// <returns>Purchase Order</returns>
        public static DataSet GetPurchaseOrder(Guid GUID)
        {
            DataSet dsgetPObyid = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                // This uses the same procedure as GetPurchaseOrderList, but passes a GUID as its
                // first parameter instead of XML.
                string storedProcedure = "GetPurchaseOrder";
                object[] paramValues = { GUID };
                dsgetPObyid = database.ExecuteDataSet(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return null;
            }
            return dsgetPObyid;
        }

        /// <summary>
        /// Description: Get Purchase Order List For list view.
        /// </summary>
        /// <param name="paramXml">Parameter Xml</param>
        /// <returns>Purchase Order List</returns>
        public static DataTable GetPurchaseOrderListView(string paramXml = null)
        {
            Database database = GetDbContext("RALROVOLocal");
            string storedProcedure = "GetPurchaseOrderListView";
            object[] paramValues = { paramXml };
            return database.ExecuteDataSet(storedProcedure, paramValues).Tables[0];
        }
        /// <summary>
        /// Description: Get Purchase Order detail for print
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static DataSet GetPrintPurchaseOrderDetail(Guid guid)
        {
            Database database = GetDbContext("RALROVOLocal");
            string storedProcedure = "GetPurchaseOrderDetailForPrint";
            object[] paramValues = { guid };
            return database.ExecuteDataSet(storedProcedure, paramValues);
        }
        /// <summary>
        /// Description: Get Filtered Purchase Order Report
        /// </summary>
        /// <param name="searchXml"></param>
        /// <returns></returns>
        public static DataSet GetPurchaseOrderListReport(string searchXml)
        {
            Database database = GetDbContext("RALROVOLocal");
            string storedProcedure = "GetPurchaseOrderReport";
            object[] paramValues = { searchXml };
            return database.ExecuteDataSet(storedProcedure, paramValues);
        }
        /// <summary>
        /// Description: Get Filter Values For Purchase Order Report
        /// </summary>
        /// <returns></returns>
        public static DataSet GetPurchaseOrderListReportFilters()
        {
            Database database = GetDbContext("RALROVOLocal");
            string storedProcedure = "GetPurchaseOrderListReportFilters";
            return database.ExecuteDataSet(storedProcedure);
        }
    }
}
