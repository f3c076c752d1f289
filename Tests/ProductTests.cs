/*
 * Runs the product business layer against the shared test database. It covers inserting and
 * updating a product with its SKUs, barcodes and image, the lists and searches, deleting a
 * product, setting stock and the stock reports, and failures that must leave the data as it was.
 * Products come from TestData.NewProduct, and the assertions here rely on its SKUs being priced 10
 * and 20 in that order, with one barcode each. Rows, ProductRows and Xml turn DataSets into row
 * arrays and build the XML that the business methods take.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.TableMapping;
using Xunit;

namespace RALROVO.InventorySystem.Tests
{
    /// <summary>
    /// Shares the "Database" collection, so these tests do not run in parallel with the other
    /// classes that change the same database.
    /// </summary>
    [Collection("Database")]
    public class ProductTests
    {
        /// <summary>
        /// Reads the first table unless another index is given.
        /// </summary>
        static DataRow[] Rows(DataSet ds, int table = 0)
        {
            return ds.Tables[table].Rows.Cast<DataRow>().ToArray();
        }

        /// <summary>
        /// The list methods return every product, so each check narrows the rows to the one product
        /// under test.
        /// </summary>
        static DataRow[] ProductRows(DataSet ds, Guid product, int table = 0)
        {
            return Rows(ds, table).Where(r => (Guid)r["ProductGUID"] == product).ToArray();
        }

        /// <summary>
        /// The content may mix attributes and child elements, and it is written on one line.
        /// </summary>
        static string Xml(string name, params object[] content)
        {
            return new XElement(name, content).ToString(SaveOptions.DisableFormatting);
        }

        [Fact]
        public void InsertAndUpdateProduct()
        {
            DatabaseFixture.SignIn(MenuNames.Store);
            byte[] image = { 1, 2, 3, 255 };
            // The image includes the byte 255 so the round trip is checked past the 7-bit range.
            TestProduct p = TestData.NewProduct(2, image);

            DataSet loaded = BLProducts.GetProductWIthGUID(p.ProductGUID);
            Assert.Equal(p.Name, loaded.Tables[0].Rows[0]["ProductName"]);
            Assert.Equal(image, (byte[])loaded.Tables[0].Rows[0]["Image"]);
            // SKUs load in table 1, in creation order, with prices 10 and 20.
            Assert.Equal(new[] { 10m, 20m }, Rows(loaded, 1).Select(r => (decimal)r["UnitPrice"]));
            Assert.Equal(p.Barcodes, Rows(loaded, 1).Select(r => (string)r["Barcode"]));

            // The first SKU is kept with a new price and barcode, the second dropped.
            string barcode = DatabaseFixture.NewName("bc");
            // The update document names only the first SKU and carries no Image. As the checks
            // below show, any SKU left out is dropped and the image is cleared.
            DataSet updated = BLProducts.UpdateProduct(Xml("Product", new XAttribute("GUID", p.ProductGUID),
                new XAttribute("ProductName", p.Name + "x"), new XAttribute("UserGUID", CUserInfo.GUID),
                new XElement("SKU", new XAttribute("SKUGUID", p.SKUGUIDs[0]), new XAttribute("Barcode", barcode),
                    new XAttribute("UnitPrice", 12.5), new XAttribute("PurchasePrice", 7), new XAttribute("MRP", 14))), null);
            Assert.Equal(p.Name + "x", updated.Tables[0].Rows[0]["ProductName"]);
            Assert.Equal(DBNull.Value, updated.Tables[0].Rows[0]["Image"]);
            // Only the first product SKU is kept, with the same ProductSKUGUID and the new price
            // of 12.5.
            DataRow sku = Assert.Single(Rows(BLProducts.GetProductSKUList(p.ProductGUID)));
            Assert.Equal(p.ProductSKUGUIDs[0], sku["ProductSKUGUID"]);
            Assert.Equal(12.5m, sku["UnitPrice"]);
            // The kept SKU has only the new barcode, and the dropped SKU has no barcodes left.
            Assert.Equal(barcode, Assert.Single(Rows(BLProducts.GetSKUBarcode(p.SKUGUIDs[0], p.ProductGUID)))["Barcode"]);
            Assert.Empty(Rows(BLProducts.GetSKUBarcode(p.SKUGUIDs[1], p.ProductGUID)));

            // An unknown product: the procedure's error reaches the caller.
            Assert.ThrowsAny<Exception>(() => BLProducts.UpdateProduct(Xml("Product", new XAttribute("GUID", Guid.NewGuid()),
                new XAttribute("ProductName", "x")), null));
        }

        [Fact]
        public void ListFindAndDeleteProduct()
        {
            DatabaseFixture.SignIn(MenuNames.Store);
            TestProduct p = TestData.NewProduct();
            // Stock of 4 goes on the second SKU only, the one checked through GetProductSkuList
            // below.
            TestData.SetStock(p.ProductSKUGUIDs[1], DatabaseFixture.MainBranch, 4);

            Assert.Single(ProductRows(BLProducts.GetProductList(), p.ProductGUID));
            Assert.Single(ProductRows(BLProducts.GetAllProducts(), p.ProductGUID));
            Assert.Equal(p.Name, BLProducts.GetProductList(null).Single(c => c.GUID == p.ProductGUID).Name);
            // A name search gives one row per SKU, so 2 for this product.
            Assert.Equal(2, ProductRows(BLProducts.GetSearchProducts(Xml("Search", new XAttribute("Text", p.Name))), p.ProductGUID).Length);

            // Guid.Empty as the SKU means no SKU filter. Naming the first SKU excludes the row,
            // because the barcode belongs to the second SKU.
            DataRow byBarcode = Assert.Single(Rows(BLProducts.getProductWithBarcode(p.Barcodes[1], Guid.Empty)));
            Assert.Equal(p.ProductSKUGUIDs[1], byBarcode["ProductSKUGUID"]);
            Assert.Empty(Rows(BLProducts.getProductWithBarcode(p.Barcodes[1], p.SKUGUIDs[0])));
            // The price can be found by barcode alone, with empty product and SKU GUIDs, or by
            // product and SKU with an empty barcode.
            Assert.Equal(24m, Assert.Single(Rows(BLCommon.GetBarcodePrice(Guid.Empty, Guid.Empty, p.Barcodes[1])))["MRP"]);
            Assert.Equal(10m, Assert.Single(Rows(BLCommon.GetBarcodePrice(p.ProductGUID, p.SKUGUIDs[0], "")))["UnitPrice"]);

            CProductSku item = BLProductSku.GetProductSkuList().Single(i => i.ProductGUID == p.ProductGUID && i.SkuGUID == p.SKUGUIDs[1]);
            Assert.Equal(20, item.UnitPrice);
            Assert.Equal(4, item.QuantityAtHand);
            // ValueMember joins the product GUID and the SKU GUID with a comma.
            Assert.Contains(BLProductSku.GetProductSkuTable().Rows.Cast<DataRow>(),
                r => (string)r["ValueMember"] == p.ProductGUID + "," + p.SKUGUIDs[0]);
            // The initial product screen data comes as 7 tables.
            Assert.Equal(7, BLProducts.initializeProducts().Tables.Count);

            // Deleting marks the product inactive and returns its row with IsActive false. After
            // that the product is left out of every list checked, and deleting it again throws.
            Assert.False((bool)BLProducts.DeleteProduct(p.ProductGUID).Tables[0].Rows[0]["IsActive"]);
            Assert.Empty(ProductRows(BLProducts.GetAllProducts(), p.ProductGUID));
            Assert.Empty(ProductRows(BLProducts.GetProductList(), p.ProductGUID));
            Assert.Empty(ProductRows(BLProducts.GetAllProductsForStock(), p.ProductGUID));
            Assert.DoesNotContain(BLProductSku.GetProductSkuList(), i => i.ProductGUID == p.ProductGUID);
            Assert.ThrowsAny<Exception>(() => BLProducts.DeleteProduct(p.ProductGUID));
        }

        [Fact]
        public void UpdateStockAndReports()
        {
            DatabaseFixture.SignIn(MenuNames.Store);
            TestProduct p = TestData.NewProduct(1);
            TestData.SetStock(p.ProductSKUGUIDs[0], DatabaseFixture.MainBranch, 5);
            // UpdateStock sets the quantity and does not add to it, so the stock of 5 becomes 3.
            DataSet moved = BLProducts.UpdateStock(Xml("Stock", new XAttribute("BranchGUID", DatabaseFixture.MainBranch),
                new XAttribute("UserGUID", CUserInfo.GUID),
                new XElement("Item", new XAttribute("ProductSKUGUID", p.ProductSKUGUIDs[0]), new XAttribute("Quantity", 3))));
            Assert.Equal(new Guid("30000000-0000-0000-0000-000000000006"), moved.Tables[0].Rows[0]["TransactionTypeGUID"]);
            Assert.Equal(3m, TestData.Stock(p.ProductSKUGUIDs[0], DatabaseFixture.MainBranch));
            Assert.Equal(3m, Assert.Single(ProductRows(BLProducts.GetAllProductsForStock(), p.ProductGUID))["QtyAtHand"]);
            Assert.Equal(3m, Assert.Single(ProductRows(BLProducts.GetProductsForStock(Xml("Search",
                new XAttribute("Text", p.Barcodes[0]), new XAttribute("BranchGUID", DatabaseFixture.MainBranch))), p.ProductGUID))["QtyAtHand"]);

            // Report dates are passed as short date strings in the current culture.
            string today = DateTime.Today.ToShortDateString();
            DataRow[] trace = Rows(BLProducts.GetProductTraceReport(Xml("Trace", new XAttribute("ProductGUID", p.ProductGUID),
                new XAttribute("BranchGUID", DatabaseFixture.MainBranch), new XAttribute("FromDate", today), new XAttribute("ToDate", today))));
            // The trace has two movements, both of type Adjustment: 5 in from the first setting,
            // then 2 out from 5 down to 3.
            Assert.Equal(new[] { 5m, 0m }, trace.Select(r => (decimal)r["QuantityIn"]));
            Assert.Equal(new[] { 0m, 2m }, trace.Select(r => (decimal)r["QuantityOut"]));
            Assert.All(trace, r => Assert.Equal("Adjustment", r["TransactionType"]));
            // With only a ToDate of yesterday, nothing from today shows up.
            Assert.Empty(Rows(BLProducts.GetProductTraceReport(Xml("Trace", new XAttribute("ProductGUID", p.ProductGUID),
                new XAttribute("ToDate", DateTime.Today.AddDays(-1).ToShortDateString())))));
            Assert.Equal(3, BLProducts.GetProductTraceReportFilters().Tables.Count);

            // The list report filters by ProductName and shows the current stock of 3.
            DataRow listed = Assert.Single(ProductRows(BLProducts.GetProductListReport(Xml("Search", new XAttribute("ProductName", p.Name))), p.ProductGUID));
            Assert.Equal(3m, listed["QtyAtHand"]);
            Assert.Equal(4, BLProducts.GetProductListReportFilters().Tables.Count);
        }

        [Fact]
        public void FailuresChangeNothing()
        {
            DatabaseFixture.SignIn(MenuNames.Store);
            TestProduct p = TestData.NewProduct(1);
            TestData.SetStock(p.ProductSKUGUIDs[0], DatabaseFixture.MainBranch, 2);

            // A barcode in use by another product SKU fails, and the new product is not kept.
            string name = DatabaseFixture.NewName("product");
            // The new product's SKU reuses a barcode of p's first SKU. The insert fails, and the
            // name search then finds nothing, so no part of the product was kept.
            Assert.ThrowsAny<Exception>(() => BLProducts.InsertProduct(Xml("Product", new XAttribute("ProductName", name),
                new XElement("SKU", new XAttribute("SKUGUID", p.SKUGUIDs[0]), new XAttribute("Barcode", p.Barcodes[0]))), null));
            Assert.Empty(Rows(BLProducts.GetSearchProducts(Xml("Search", new XAttribute("Text", name)))));

            // Stock cannot be set below zero; the other items of the document are not changed either.
            TestProduct q = TestData.NewProduct(1);
            // The first item would set q to 9 and the second would set p below zero. The whole
            // document is refused, so q stays at 0 and p at 2.
            Assert.ThrowsAny<Exception>(() => BLProducts.UpdateStock(Xml("Stock", new XAttribute("BranchGUID", DatabaseFixture.MainBranch),
                new XElement("Item", new XAttribute("ProductSKUGUID", q.ProductSKUGUIDs[0]), new XAttribute("Quantity", 9)),
                new XElement("Item", new XAttribute("ProductSKUGUID", p.ProductSKUGUIDs[0]), new XAttribute("Quantity", -1)))));
            Assert.Equal(0m, TestData.Stock(q.ProductSKUGUIDs[0], DatabaseFixture.MainBranch));
            Assert.Equal(2m, TestData.Stock(p.ProductSKUGUIDs[0], DatabaseFixture.MainBranch));
            // Setting stock at an unknown branch GUID throws.
            Assert.ThrowsAny<Exception>(() => TestData.SetStock(p.ProductSKUGUIDs[0], Guid.NewGuid(), 1));
        }
    }
}
