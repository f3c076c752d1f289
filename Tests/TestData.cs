using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.Tests
{
    /// <summary>A product made through BLProducts.InsertProduct, one entry per SKU.</summary>
    public class TestProduct
    {
        public Guid ProductGUID;
        public string Name;
        public Guid[] ProductSKUGUIDs;
        public Guid[] SKUGUIDs;
        public string[] Barcodes;
    }

    /// <summary>Rows the tests of several areas need, made through the BL classes.</summary>
    public static class TestData
    {
        /// <summary>A new product with the given number of new SKUs, priced 10, 20, …</summary>
        public static TestProduct NewProduct(int skuCount = 2, byte[] image = null)
        {
            var product = new TestProduct { Name = DatabaseFixture.NewName("product") };
            product.SKUGUIDs = Enumerable.Range(1, skuCount)
                .Select(i => (Guid)BLCommon.InsertSKU(DatabaseFixture.NewName("sku")).Tables[0].Rows[0]["GUID"]).ToArray();
            product.Barcodes = product.SKUGUIDs.Select(s => DatabaseFixture.NewName("bc")).ToArray();
            var xml = new XElement("Product",
                new XAttribute("ProductName", product.Name),
                new XAttribute("Description", product.Name + " description"),
                new XAttribute("UserGUID", CUserInfo.GUID),
                product.SKUGUIDs.Select((sku, i) => new XElement("SKU",
                    new XAttribute("SKUGUID", sku), new XAttribute("Barcode", product.Barcodes[i]),
                    new XAttribute("UnitPrice", 10 * (i + 1)), new XAttribute("PurchasePrice", 6 * (i + 1)),
                    new XAttribute("MRP", 12 * (i + 1)))));
            DataSet ds = BLProducts.InsertProduct(xml.ToString(SaveOptions.DisableFormatting), image);
            product.ProductGUID = (Guid)ds.Tables[0].Rows[0]["GUID"];
            product.ProductSKUGUIDs = product.SKUGUIDs
                .Select(sku => ds.Tables[1].Rows.Cast<DataRow>().Single(r => (Guid)r["SKUGUID"] == sku).Field<Guid>("ProductSKUGUID")).ToArray();
            return product;
        }

        /// <summary>Sets the stock on hand of a product SKU at a branch (BLProducts.UpdateStock).</summary>
        public static void SetStock(Guid productSKUGUID, Guid branchGUID, decimal quantity)
        {
            var xml = new XElement("Stock", new XAttribute("BranchGUID", branchGUID), new XAttribute("UserGUID", CUserInfo.GUID),
                new XElement("Item", new XAttribute("ProductSKUGUID", productSKUGUID), new XAttribute("Quantity", quantity)));
            BLProducts.UpdateStock(xml.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>The stock on hand of a product SKU at a branch, as GetAllProductsForStockByBranch shows it.</summary>
        public static decimal Stock(Guid productSKUGUID, Guid branchGUID)
        {
            return BLProducts.GetAllProductsForStockByBranch(branchGUID).Tables[0].Rows.Cast<DataRow>()
                .Where(r => (Guid)r["ProductSKUGUID"] == productSKUGUID).Select(r => Convert.ToDecimal(r["QtyAtHand"])).SingleOrDefault();
        }
    }
}
