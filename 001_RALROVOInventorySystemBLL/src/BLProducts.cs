/*
 * Forwards product work (listing, insert, update and delete, SKU and barcode lookups, stock
 * queries and updates, report filters and reports) to the DAProducts method of the same name and
 * returns its DataSet unchanged. The one method doing its own work projects the full product
 * DataSet into CProduct objects with only GUID and name filled. No state is kept and no exception
 * is caught here, so data-layer failures reach the caller directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using RALROVO.InventorySystem.DAL;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.BLL
{
    public class BLProducts
    {
        public static DataSet initializeProducts()
        {
            return DAProducts.initializeProducts();
        }

        public static DataSet GetAllProducts()
        {
            return DAProducts.GetAllProducts();
        }

        /// <summary>
        /// The XML and the byte array are handed to DAProducts together and unchanged; the update
        /// below follows the same pattern.
        /// </summary>
        public static DataSet InsertProduct(string xmlProduct, byte[] m_byteArr)
        {
            return DAProducts.InsertProduct(xmlProduct, m_byteArr);
        }

        public static DataSet GetProductWIthGUID(Guid ProductGUID)
        {
            return DAProducts.GetProductWIthGUID(ProductGUID);
        }

        public static DataSet UpdateProduct(string xmlUpdateProduct, byte[] m_byteArr)
        {
            return DAProducts.UpdateProduct(xmlUpdateProduct,m_byteArr);
        }

        /// <summary>
        /// A call with no arguments binds here, since C# prefers the overload that needs no default
        /// value; the List-returning overload below is chosen only when an argument is passed.
        /// </summary>
        public static DataSet GetProductList()
        {
            return DAProducts.GetProductList();
        }

        /// <summary>
        /// Returns the SKUs DAProducts finds for the one product GUID given.
        /// </summary>
        public static DataSet GetProductSKUList(Guid ProductGUID)
        {
            return DAProducts.GetProductSKUList(ProductGUID);
        }

        public static DataSet GetSKUBarcode(Guid SKUGUID, Guid ProductGuid)
        {
            return DAProducts.GetSKUBarcode(SKUGUID,ProductGuid);
        }

        /// <summary>
        /// Search criteria travel as an XML string whose shape is set by DAProducts, as they do for
        /// the stock search below.
        /// </summary>
        public static DataSet GetSearchProducts(string SearchXML)
        {
            return DAProducts.GetSearchProducts(SearchXML);
        }

        /// <summary>
        /// The string argument only selects this overload over the DataSet-returning one; the body
        /// does not read it.
        /// </summary>
        public static List<CProduct> GetProductList(string P = null)
        {
            // This empty list is replaced by the projection below, so the result comes only from
            // the query.
            List<CProduct> products = new List<CProduct>();
            var dataSet = RALROVO.InventorySystem.DAL.DAProducts.GetAllProducts();
            // Only the first table is read, and an empty table gives an empty list; a null
            // ProductGUID becomes Guid.Empty, a null name stays null, and Field<Guid?> throws
            // InvalidCastException if that column does not hold Guid values.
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
            return DAProducts.DeleteProduct(ProductGUID);
        }

        public static DataSet GetProductsForStock(string SearchXML)
        {
            return DAProducts.GetProductsForStock(SearchXML);
        }

        public static DataSet GetAllProductsForStock()
        {
            return DAProducts.GetAllProductsForStock();
        }

        /// <summary>
        /// Same stock listing as the method above, but narrowed by branch in the data layer.
        /// </summary>
        public static DataSet GetAllProductsForStockByBranch(Guid branchGUID)
        {
            return DAProducts.GetAllProductsForStockByBranch(branchGUID);
        }

        /// <summary>
        /// The stock change is sent as one XML string; this layer does not inspect it, so checks on
        /// quantities happen in DAProducts or beyond.
        /// </summary>
        public static DataSet UpdateStock(string XMLUpdateStock)
        {
            return DAProducts.UpdateStock(XMLUpdateStock);
        }

        /// <summary>
        /// Both the barcode and the SKU GUID go to DAProducts, which decides how they combine in
        /// the lookup.
        /// </summary>
        public static DataSet getProductWithBarcode(string Barcode, Guid SKUID)
        {
            return DAProducts.getProductWithBarcode(Barcode, SKUID);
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
