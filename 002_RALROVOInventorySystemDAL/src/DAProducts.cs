/*
 * Covers products and stock: creating, reading, updating and deleting products, their SKUs and
 * barcodes, stock per branch, and report filters and reports. Each static method gets the Database
 * for "RALROVOLocal", runs one stored procedure with values passed positionally, and returns its
 * DataSet. Most methods catch nothing; GetProductWIthGUID turns errors into an empty DataSet and
 * UpdateProduct rethrows. Search criteria, report criteria and whole products travel as XML
 * strings that this class does not parse.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace RALROVO.InventorySystem.DAL
{

    #region class DAProducts
    
    public class DAProducts : DAHelper
    {
        public DAProducts() : base("RALROVOLocal")
        {
        }

        #region initializeProducts
        public static DataSet initializeProducts()
        {
            // No values are sent, and errors reach the caller.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_initializeProducts");
        }
        #endregion initializeProducts
      
        #region GetAllProducts
        public static DataSet GetAllProducts()
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_GetAllProducts");   
        }
        #endregion

        #region insertProduct
        public static DataSet InsertProduct(string xmlProduct, byte[] m_byteArr)
        {
            Database database = GetDbContext("RALROVOLocal");
            string storedProcName = "sp_InsertProduct";
            // The product XML comes first and m_byteArr second; this method neither checks nor
            // changes the byte array before passing it on.
            return database.ExecuteDataSet(storedProcName, xmlProduct, m_byteArr);
        }
        #endregion

        #region get ProductWIthGUID
        public static DataSet GetProductWIthGUID(Guid ProductGUID)
        {
            DataSet dsProductDetails = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcName = "sp_GetProductWIthGUID";
                dsProductDetails = database.ExecuteDataSet(storedProcName, ProductGUID);
            }
            catch (Exception sqlEr)
            {
            }
            // On any exception the empty DataSet created first is returned, so a missing product
            // and a failed query look alike.
            return dsProductDetails;
        }
        #endregion get ProductWIthGUID

        #region Update Product
        /// <summary>
        /// This takes the same two values as InsertProduct, in the same order, but runs
        /// sp_UpdateProduct.
        /// </summary>
        public static DataSet UpdateProduct(string xmlUpdateProduct, byte[] m_byteArr)
        {
            DataSet dsProductDetails = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcName = "sp_UpdateProduct";
                // Update errors reach the caller.
                dsProductDetails = database.ExecuteDataSet(storedProcName, xmlUpdateProduct, m_byteArr);
            }
            catch (Exception sqlEr)
            {
                // A bare throw rethrows without resetting the stack trace.
                throw;
            }
            return dsProductDetails;
        }
        #endregion Update Product

        #region GetProductList
        public static DataSet GetProductList()
        {
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_GetProductList");
        }
        #endregion

        #region GetProductSKUList
        public static DataSet GetProductSKUList(Guid ProductGUID)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "sp_GetProductSKUList";
            return database.ExecuteDataSet(storedProcName, ProductGUID);
        }
        #endregion

        #region GetSKUBarcode
        public static DataSet GetSKUBarcode(Guid SKUGUID, Guid ProductGuid)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "sp_GetSKUBarcode";
            // The SKU GUID comes before the product GUID. Both are Guids, so swapping them
            // compiles but sends the wrong values.
            return database.ExecuteDataSet(storedProcName, SKUGUID, ProductGuid);
        }
        #endregion

        #region GetSearchProducts
        public static DataSet GetSearchProducts(string SearchXML)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "sp_GetSearchProducts";
            return database.ExecuteDataSet(storedProcName, SearchXML);
        }
        #endregion

        #region DeleteProduct
        public static DataSet DeleteProduct(Guid ProductGUID)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "sp_DeleteProduct";
            // Deletion returns the procedure's DataSet, so any status the procedure reports has to
            // be read from its rows.
            return database.ExecuteDataSet(storedProcName, ProductGUID);
        }
        #endregion

        #region GetProductsForStock
        public static DataSet GetProductsForStock(string SearchXML)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "sp_GetProductsForStock";
            return database.ExecuteDataSet(storedProcName, SearchXML);
        }
        #endregion

        #region GetAllProductsForStock
        public static DataSet GetAllProductsForStock()
        {
            // No filter is sent, so every row the procedure returns comes back.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet("sp_GetAllProductsForStock");
        }
        #endregion

        #region GetAllProductsForStockByBranch
        public static DataSet GetAllProductsForStockByBranch(Guid branchGUID)
        {
            Database database = GetDbContext("RALROVOLocal");
            string storedProcName = "sp_GetAllProductsForStockByBranch";
            // The only differences from GetAllProductsForStock are the procedure name and the
            // branch GUID passed to it.
            return database.ExecuteDataSet(storedProcName, branchGUID);
        }
        #endregion


        #region UpdateStock
        public static DataSet UpdateStock(string XMLUpdateStock)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "sp_UpdateStock";
            // All stock changes go in one XML string, and this method opens no transaction of its
            // own around them.
            return database.ExecuteDataSet(storedProcName, XMLUpdateStock);
        }
        #endregion

        #region getProductWithBarcode
        public static DataSet getProductWithBarcode(string Barcode, Guid SKUID)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "sp_getProductWithBarcode";
            // The barcode string and the SKU GUID are sent in that order.
            return database.ExecuteDataSet(storedProcName, Barcode, SKUID);
        }
        #endregion

        #region GetProductListReportFilters
        public static DataSet GetProductListReportFilters()
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "GetProductListReportFilters";
            return database.ExecuteDataSet(storedProcName);
        }
        #endregion

        #region GetProductListReport
        public static DataSet GetProductListReport(string searchXml)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "rpt_GetSearchProducts";
            // Report criteria go as one XML string to rpt_GetSearchProducts, which is a different
            // procedure from the sp_GetSearchProducts used by GetSearchProducts.
            return database.ExecuteDataSet(storedProcName, searchXml);
        }
        #endregion

        #region GetProductTraceReportFilters
        public static DataSet GetProductTraceReportFilters()
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "GetProductTraceReportFilters";
            return database.ExecuteDataSet(storedProcName);
        }
        #endregion

        #region GetProductTraceReport
        public static DataSet GetProductTraceReport(string paramXml)
        {
            Database database = DAHelper.GetDbContext("RALROVOLocal");
            string storedProcName = "rpt_ProductTrace";
            // This follows the product list report: one XML value is sent, here to
            // rpt_ProductTrace.
            return database.ExecuteDataSet(storedProcName, paramXml);
        }
        #endregion

        #region GetSaleReportFilters
        public static DataSet GetSaleReportFilters()
        {
           
            string storedProcName = "GetSaleReportFilters";
            // No values are sent, the procedure's DataSet is returned as it is, and errors reach
            // the caller.
            return DAHelper.GetDbContext("RALROVOLocal").ExecuteDataSet(storedProcName);
        }
        #endregion
        
    }
    #endregion
}
