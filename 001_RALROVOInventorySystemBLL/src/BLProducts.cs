using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using RALROVO.InventorySystem.DAL;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.BLL
{
    /// <summary>
    /// Pass-through layer over DAProducts. None of these members catch exceptions, so data-layer
    /// errors reach the caller unchanged.
    /// </summary>
    public class BLProducts
    {
        public static DataSet initializeProducts()
        {
            // This new DataSet is always overwritten on the next line. Only the DAProducts result
            // is returned.
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.initializeProducts();
            return dsTemp;
        }

        public static DataSet GetAllProducts()
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetAllProducts();
            return dsTemp;
        }

        /// <summary>
        /// The byte array travels alongside the product XML rather than inside it. The same applies
        /// to UpdateProduct.
        /// </summary>
        public static DataSet InsertProduct(string xmlProduct, byte[] m_byteArr)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.InsertProduct(xmlProduct, m_byteArr);
            return dsTemp;
        }

        public static DataSet GetProductWIthGUID(Guid ProductGUID)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetProductWIthGUID(ProductGUID);
            return dsTemp;
        }

        public static DataSet UpdateProduct(string xmlUpdateProduct, byte[] m_byteArr)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.UpdateProduct(xmlUpdateProduct,m_byteArr);
            return dsTemp;
        }

        public static DataSet GetProductList()
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetProductList();
            return dsTemp;
        }

        public static DataSet GetProductSKUList(Guid ProductGUID)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetProductSKUList(ProductGUID);
            return dsTemp;
        }

        public static DataSet GetSKUBarcode(Guid SKUGUID, Guid ProductGuid)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetSKUBarcode(SKUGUID,ProductGuid);
            return dsTemp;
        }

        public static DataSet GetSearchProducts(string SearchXML)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetSearchProducts(SearchXML);
            return dsTemp;
        }

        /// <summary>
        /// The parameter is never read. Any value, including null, gives the same result: every
        /// product from GetAllProducts, projected to its GUID and name.
        /// </summary>
        public static List<CProduct> GetProductList(string P = null)
        {
            List<CProduct> products = new List<CProduct>();
            var dataSet = RALROVO.InventorySystem.DAL.DAProducts.GetAllProducts();
            // Reads only Tables[0], so it fails if the data layer returns a null DataSet or one
            // with no tables. An empty table yields an empty list.
            products = dataSet.Tables[0].AsEnumerable().Select(row =>
            new CProduct()
            {
                GUID = row.Field<Guid?>("ProductGUID") == null ? Guid.Empty : row.Field<Guid>("ProductGUID"),
                Name = row.Field<string>("ProductName"),

            }).ToList<CProduct>();
            return products;
        }

        public static DataSet DeleteProduct(Guid ProductGUID)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.DeleteProduct(ProductGUID);
            return dsTemp;
        }

        public static DataSet GetProductsForStock(string SearchXML)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetProductsForStock(SearchXML);
            return dsTemp;
        }

        public static DataSet GetAllProductsForStock()
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetAllProductsForStock();
            return dsTemp;
        }

        public static DataSet GetAllProductsForStockByBranch(Guid branchGUID)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.GetAllProductsForStockByBranch(branchGUID);
            return dsTemp;
        }

        public static DataSet UpdateStock(string XMLUpdateStock)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.UpdateStock(XMLUpdateStock);
            return dsTemp;
        }

        public static DataSet getProductWithBarcode(string Barcode, Guid SKUID)
        {
            DataSet dsTemp = new DataSet();
            dsTemp = DAProducts.getProductWithBarcode(Barcode, SKUID);
            return dsTemp;
        }

        public static DataSet GetProductListReportFilters()
        {
            return DAProducts.GetProductListReportFilters();
        }

        public static DataSet GetProductListReport(string searchXml)
        {
            return DAProducts.GetProductListReport(searchXml);
        }

        public static DataSet GetProductTraceReportFilters()
        {
            return DAProducts.GetProductTraceReportFilters();
        }

        public static DataSet GetProductTraceReport(string paramXml)
        {
            return DAProducts.GetProductTraceReport(paramXml);
        }

        public static DataSet GetSaleReportFilters()
        {
            return DAProducts.GetSaleReportFilters();
        }
    }
}
