/*
 * Runs the point-of-sale business layer against the shared test database. It covers sales built as
 * XML by the helpers here, bill lookup, bill deletion and cancellation, refunds and exchange
 * vouchers, product search at the till, expiry batches, point rules and the cash register's end of
 * day. The XML builders read CUserInfo.GUID and CUserInfo.BranchGUID, so each test calls
 * DatabaseFixture.SignIn before it builds a document. Stock is set with TestData.SetStock and read
 * back after each step, so the assertions follow one quantity through sales, returns and their
 * reversal. NewSale, Item, Payment and SaleXml are public static so other test classes can make
 * sales.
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
    /// Every class in the "Database" collection changes the same database, and xUnit runs the tests
    /// of one collection one after another, not in parallel.
    /// </summary>
    [Collection("Database")]
    public class PosTests
    {
        /// <summary>
        /// These are payment method keys that the sale XML sends as PaymentMethodGUID. Sell expects
        /// the database to load Cash and CreditCard back with the names "Cash" and "Credit Card".
        /// </summary>
        public static readonly Guid Cash = new Guid("33000000-0000-0000-0000-000000000001");
        public static readonly Guid CreditCard = new Guid("33000000-0000-0000-0000-000000000002");
        /// <summary>
        /// VoucherMethod is only used together with a VoucherGUID attribute that is added to the
        /// payment element (see payWithVoucher).
        /// </summary>
        public static readonly Guid VoucherMethod = new Guid("33000000-0000-0000-0000-000000000005");

        /// <summary>
        /// Sells one line of product.ProductSKUGUIDs[0] (its UnitPrice 10) paid in cash, at
        /// CUserInfo.BranchGUID by CUserInfo.GUID, through BLPOS.RegisterSale (the XML of
        /// contracts.md); returns the SaleMaster row. Other areas' tests use it.
        /// </summary>
        public static DataRow NewSale(TestProduct product, decimal quantity, Guid? creditCustomer = null)
        {
            // The total follows the fixed unit price of 10, so the single cash payment covers the
            // sale exactly. For example, a quantity of 3 is paid with 30 in cash.
            decimal total = quantity * 10;
            var xml = SaleXml(creditCustomer,
                new[] { Item(product.ProductSKUGUIDs[0], quantity, 10) },
                new[] { Payment(Cash, total) });
            // The first row of the first table is the saved sale header, which carries BillNumber,
            // GUID and the computed TotalAmount.
            return BLPOS.RegisterSale(xml).Tables[0].Rows[0];
        }

        /// <summary>
        /// Discount is an amount taken off the line, not a rate. In Sell, one unit at 20 with a
        /// discount of 2 loads back with a line SubTotal of 18.
        /// </summary>
        public static XElement Item(Guid productSKUGUID, decimal quantity, decimal unitPrice, decimal discount = 0)
        {
            return new XElement("Item", new XAttribute("ProductSKUGUID", productSKUGUID), new XAttribute("Quantity", quantity),
                new XAttribute("UnitPrice", unitPrice), new XAttribute("Discount", discount));
        }

        /// <summary>
        /// ReferenceNumber is always sent empty. A voucher payment gets its VoucherGUID attribute
        /// added by the caller afterwards.
        /// </summary>
        public static XElement Payment(Guid method, decimal amount)
        {
            return new XElement("Payment", new XAttribute("PaymentMethodGUID", method), new XAttribute("Amount", amount),
                new XAttribute("ReferenceNumber", ""));
        }

        /// <summary>
        /// The header totals go out empty, and RegisterSale works out TotalAmount from the lines
        /// (Sell gets 48 back). An empty BillNumber lets the sale take the next number, while a
        /// given number must not be in use. CustomerGUID is always empty, and CreditCustomerGUID is
        /// empty when no credit customer is passed. DisableFormatting writes the XML on one line.
        /// </summary>
        public static string SaleXml(Guid? creditCustomer, XElement[] items, XElement[] payments, string billNumber = "")
        {
            return new XElement("Sale",
                new XAttribute("BillNumber", billNumber), new XAttribute("UserGUID", CUserInfo.GUID),
                new XAttribute("BranchGUID", CUserInfo.BranchGUID), new XAttribute("TerminalNo", "T1"),
                new XAttribute("CustomerGUID", ""), new XAttribute("CreditCustomerGUID", creditCustomer?.ToString() ?? ""),
                new XAttribute("SubTotal", ""), new XAttribute("Discount", ""), new XAttribute("TotalAmount", ""),
                new XAttribute("AmountPaid", ""), items, payments).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// The root name chooses the document kind ("Refund" or "Voucher" in RefundsAndExchange).
        /// The bill number names the sale that goods come back from, and the items are lines made
        /// by Back.
        /// </summary>
        private static string Xml(string root, string billNumber, params XElement[] items)
        {
            return new XElement(root, new XAttribute("BillNumber", billNumber), new XAttribute("UserGUID", CUserInfo.GUID),
                new XAttribute("BranchGUID", CUserInfo.BranchGUID), new XAttribute("Remarks", ""), items).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// A returned line points at the sold line through its SaleDetailGUID, not at the SKU,
        /// together with the quantity taken back.
        /// </summary>
        private static XElement Back(Guid saleDetailGUID, decimal quantity)
        {
            return new XElement("Item", new XAttribute("SaleDetailGUID", saleDetailGUID), new XAttribute("Quantity", quantity));
        }

        /// <summary>
        /// Collects the GUID column of the first table, so that list results can be checked for a
        /// given row.
        /// </summary>
        private static Guid[] Guids(DataSet ds)
        {
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r.Field<Guid>("GUID")).ToArray();
        }

        [Fact]
        public void Sell()
        {
            // Setup gives the product's two SKUs stock of 10 and 5 at the signed-in branch.
            DatabaseFixture.SignIn(MenuNames.POS);
            TestProduct product = TestData.NewProduct();
            TestData.SetStock(product.ProductSKUGUIDs[0], CUserInfo.BranchGUID, 10);
            TestData.SetStock(product.ProductSKUGUIDs[1], CUserInfo.BranchGUID, 5);
            // The expected next bill number is read before the sale. It is compared with ">=" so
            // the check still holds if numbers were used in between.
            int next = int.Parse(BLPOS.getMaxBillAndCustomerIDs(CUserInfo.GUID).Tables[0].Rows[0].Field<string>("BillNumber"));

            string xml = SaleXml(null,
                new[] { Item(product.ProductSKUGUIDs[0], 3, 10), Item(product.ProductSKUGUIDs[1], 1, 20, 2) },
                new[] { Payment(Cash, 40), Payment(CreditCard, 8) });
            // The lines are 3 × 10 = 30 and 1 × 20 − 2 = 18, which gives 48. The payments of 40 in
            // cash and 8 by card add up to the same 48.
            DataRow sale = BLPOS.RegisterSale(xml).Tables[0].Rows[0];
            string bill = sale.Field<string>("BillNumber");
            Assert.True(int.Parse(bill) >= next);
            Assert.Equal(48m, sale.Field<decimal>("TotalAmount"));

            // LoadBillByBillNo returns the header in table 0, the lines in their given order in
            // table 1, and the payments in table 2.
            DataSet loaded = BLPOS.LoadBillByBillNo(bill);
            Assert.Equal(sale.Field<Guid>("GUID"), loaded.Tables[0].Rows[0].Field<Guid>("GUID"));
            Assert.Equal(new[] { 30m, 18m }, loaded.Tables[1].Rows.Cast<DataRow>().Select(r => r.Field<decimal>("SubTotal")));
            Assert.Equal(new[] { "Cash", "Credit Card" }, loaded.Tables[2].Rows.Cast<DataRow>().Select(r => r.Field<string>("PaymentMethod")));
            // Each SKU loses what was sold: 10 − 3 = 7 and 5 − 1 = 4.
            Assert.Equal(7m, TestData.Stock(product.ProductSKUGUIDs[0], CUserInfo.BranchGUID));
            Assert.Equal(4m, TestData.Stock(product.ProductSKUGUIDs[1], CUserInfo.BranchGUID));
            // The list returned for a bill number includes that bill itself.
            Assert.Contains(sale.Field<Guid>("GUID"), Guids(BLPOS.getAllPreviousBills(bill)));
        }

        [Fact]
        public void SaleIsRefusedWhole()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            TestProduct product = TestData.NewProduct(1);
            TestData.SetStock(product.ProductSKUGUIDs[0], CUserInfo.BranchGUID, 10);
            // The sale made first takes 1 of the 10, which leaves 9 for the check at the end.
            string bill = NewSale(product, 1).Field<string>("BillNumber");

            // The first line is valid and only the second names an unknown SKU. The whole sale
            // must still be refused, so the valid line's 2 units are not taken. The payment list
            // is empty in both refused sales, so each refusal comes from the reason asserted.
            var unknownLine = SaleXml(null, new[] { Item(product.ProductSKUGUIDs[0], 2, 10), Item(Guid.NewGuid(), 1, 5) }, new XElement[0]);
            Assert.Contains("Unknown product SKU", Assert.ThrowsAny<Exception>(() => BLPOS.RegisterSale(unknownLine)).Message);
            // Reusing the bill number of the earlier sale is refused with a message containing "in
            // use".
            var usedNumber = SaleXml(null, new[] { Item(product.ProductSKUGUIDs[0], 2, 10) }, new XElement[0], bill);
            Assert.Contains("in use", Assert.ThrowsAny<Exception>(() => BLPOS.RegisterSale(usedNumber)).Message);
            // Stock stays at 9, which shows that neither refused sale moved any stock.
            Assert.Equal(9m, TestData.Stock(product.ProductSKUGUIDs[0], CUserInfo.BranchGUID));
        }

        [Fact]
        public void FindProductsAtTheTill()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            // The SKU count is taken before the insert and compared with ">=" at the end, because
            // other tests also add SKUs.
            int skus = BLPOS.countSKUs();
            Guid type = (Guid)BLCommon.InsertProductType(DatabaseFixture.NewName("type")).Tables[0].Rows[0]["GUID"];
            string skuName = DatabaseFixture.NewName("sku"), barcode = DatabaseFixture.NewName("bc");
            Guid sku = (Guid)BLCommon.InsertSKU(skuName).Tables[0].Rows[0]["GUID"];
            // The product is made directly with one SKU priced 5, with a fresh type, SKU name and
            // barcode. This makes the type and barcode searches below match this product only.
            var xml = new XElement("Product", new XAttribute("ProductName", DatabaseFixture.NewName("product")),
                new XAttribute("ProductTypeGUID", type), new XAttribute("UserGUID", CUserInfo.GUID),
                new XElement("SKU", new XAttribute("SKUGUID", sku), new XAttribute("Barcode", barcode), new XAttribute("UnitPrice", 5)));
            // InsertProduct returns the product SKU rows in its second table.
            Guid productSKU = BLProducts.InsertProduct(xml.ToString(SaveOptions.DisableFormatting), null).Tables[1].Rows[0].Field<Guid>("ProductSKUGUID");
            Func<DataSet, Guid[]> found = ds => ds.Tables[0].Rows.Cast<DataRow>().Select(r => r.Field<Guid>("ProductSKUGUID")).ToArray();

            // A search by barcode alone finds exactly the new product SKU. Adding the SKU name
            // still finds it, while a different name or an unknown text finds nothing.
            Assert.Equal(productSKU, Assert.Single(found(BLPOS.SearchProduct(barcode))));
            Assert.Equal(productSKU, Assert.Single(found(BLPOS.SearchProduct(barcode, skuName))));
            Assert.Empty(found(BLPOS.SearchProduct(barcode, "other")));
            Assert.Empty(found(BLPOS.SearchProduct(DatabaseFixture.NewName("unknown"))));
            Assert.Contains(productSKU, found(BLPOS.SearchProductAutoFill()));
            Assert.Contains(productSKU, found(BLPOS.SearchProductAutoFillGrid()));
            Assert.Contains(type, Guids(BLPOS.getProductCategories()));
            // The type is new, so its buttons list holds only this product SKU.
            Assert.Equal(productSKU, Assert.Single(found(BLPOS.getProductButtons(type))));
            Assert.True(BLPOS.countSKUs() >= skus + 1);
        }

        // A batch of the product's first SKU, received through a new purchase order.
        private static void Receive(TestProduct product, int quantity, DateTime expiry)
        {
            // A fresh vendor is saved for each call, so every batch comes with its own purchase
            // order.
            var vendor = new CVendor { GUID = Guid.NewGuid(), VendorName = DatabaseFixture.NewName("vendor") };
            Assert.True(BLVendor.SaveVendor(vendor));
            // MISCCOst is passed as a string, and the line SubTotal is 6 × quantity.
            var order = new CPurchaseOrder { VendorGUID = vendor.GUID, MISCCOst = "0", OrderDate = DateTime.Today, ShipDate = DateTime.Today };
            order.DetailList.Add(new CPurchaseOrder.Detail { Quantity = quantity, UnitPrice = 6, Discount = "0", SubTotal = 6 * quantity });
            // The Product and Sku of a new Detail are filled in through their GUID. This relies on
            // a new Detail already holding those objects.
            order.DetailList[0].Product.GUID = product.ProductGUID;
            order.DetailList[0].Sku.GUID = product.SKUGUIDs[0];
            Assert.True(BLPurchaseOrder.SavePurchaseOrder(order, out Guid po, out string _));
            var receipt = new CReceiveOrder();
            receipt.PurchaseOrder.GUID = po;
            // ReceiveDateExp carries the batch expiry that getProductExpiryDateFIFO later reports.
            receipt.ReceiveOrderDetailRowList.Add(new CReceiveOrder.Detail
            {
                Product = new CProduct { GUID = product.ProductGUID }, Sku = new CSKU { GUID = product.SKUGUIDs[0] }, OrderedQuantity = quantity,
                ReceivedQuantity = quantity, PurPrice = 6, MRP = 12, ReceiveDate = DateTime.Now, ReceiveDateExp = expiry
            });
            Assert.True(BLReceiveOrder.SaveReceiveOrder(receipt, out Guid _, out string _));
        }

        [Fact]
        public void ExpiryBatchesSoonestFirst()
        {
            // Store is granted as well as POS, for the purchase order and receive calls made by
            // Receive.
            DatabaseFixture.SignIn(MenuNames.POS, MenuNames.Store);
            TestProduct product = TestData.NewProduct(1);
            // A product with no receipts has no expiry batches.
            Assert.Empty(BLPOS.getProductExpiryDateFIFO(product.ProductSKUGUIDs[0]).Tables[0].Rows);
            // The batch that expires later is received first. This way the order asserted below
            // comes from the expiry dates and not from the order of receipt.
            Receive(product, 2, new DateTime(2027, 9, 30));
            Receive(product, 3, new DateTime(2027, 3, 31));
            var batches = BLPOS.getProductExpiryDateFIFO(product.ProductSKUGUIDs[0]).Tables[0].Rows.Cast<DataRow>();
            Assert.Equal(new[] { new DateTime(2027, 3, 31), new DateTime(2027, 9, 30) }, batches.Select(r => r.Field<DateTime>("ExpiryDate")));
            // The quantities follow the same expiry order: 3 from the second receipt, then 2 from
            // the first.
            Assert.Equal(new[] { 3m, 2m }, batches.Select(r => r.Field<decimal>("Quantity")));
        }

        [Fact]
        public void Bills()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            TestProduct product = TestData.NewProduct(1);
            Guid item = product.ProductSKUGUIDs[0];
            TestData.SetStock(item, CUserInfo.BranchGUID, 10);
            // The three sales take 2, 3 and 1 from the stock of 10, which leaves 4.
            DataRow a = NewSale(product, 2), b = NewSale(product, 3), c = NewSale(product, 1);
            Assert.Equal(4m, TestData.Stock(item, CUserInfo.BranchGUID));
            // The date range is inclusive of today. A range that ends yesterday leaves the bill
            // out, and the text filter on the bill number gives exactly that bill.
            Assert.Contains(a.Field<Guid>("GUID"), Guids(BLReturn.GetAllBills(DateTime.Today, DateTime.Today, "")));
            Assert.DoesNotContain(a.Field<Guid>("GUID"), Guids(BLReturn.GetAllBills(DateTime.Today.AddDays(-9), DateTime.Today.AddDays(-1), "")));
            Assert.Equal(a.Field<Guid>("GUID"), Assert.Single(Guids(BLReturn.GetAllBills(DateTime.Today, DateTime.Today, a.Field<string>("BillNumber")))));

            // deleteBill puts the 2 units back (4 → 6), and the bill no longer loads by its
            // number.
            BLPOS.deleteBill(a.Field<string>("BillNumber"), CUserInfo.GUID, CUserInfo.BranchGUID);
            Assert.Equal(6m, TestData.Stock(item, CUserInfo.BranchGUID));
            Assert.Empty(BLPOS.LoadBillByBillNo(a.Field<string>("BillNumber")).Tables[0].Rows);

            // DeleteBills works by GUID, puts back 3 (6 → 9) and removes the bill from the list.
            BLReturn.DeleteBills(b.Field<Guid>("GUID"));
            Assert.Equal(9m, TestData.Stock(item, CUserInfo.BranchGUID));
            Assert.Empty(Guids(BLReturn.GetAllBills(DateTime.Today, DateTime.Today, b.Field<string>("BillNumber"))));

            // Cancelling puts back the last unit (9 → 10) but keeps the bill in the list, with
            // IsCancelled set.
            BLReturn.CancelBill(c.Field<string>("BillNumber"));
            Assert.Equal(10m, TestData.Stock(item, CUserInfo.BranchGUID));
            Assert.True(BLReturn.GetAllBills(DateTime.Today, DateTime.Today, c.Field<string>("BillNumber")).Tables[0].Rows[0].Field<bool>("IsCancelled"));
            // A bill that is already cancelled cannot be cancelled again.
            Assert.ThrowsAny<Exception>(() => BLReturn.CancelBill(c.Field<string>("BillNumber")));
            // Deleting a cancelled bill does not put its stock back a second time, so stock stays
            // at 10.
            BLReturn.DeleteBills(c.Field<Guid>("GUID"));
            Assert.Equal(10m, TestData.Stock(item, CUserInfo.BranchGUID));
        }

        [Fact]
        public void RefundsAndExchange()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            TestProduct product = TestData.NewProduct(1);
            Guid item = product.ProductSKUGUIDs[0];
            TestData.SetStock(item, CUserInfo.BranchGUID, 10);
            // Selling 4 of the 10 leaves 6.
            string bill = NewSale(product, 4).Field<string>("BillNumber");
            // This reads the RemainingQuantity of the sale's only line, which is what can still be
            // taken back after refunds and vouchers.
            Func<decimal> remaining = () => BLReturn.LoadBillForExchange(bill, CUserInfo.GUID).Tables[1].Rows[0].Field<decimal>("RemainingQuantity");
            Guid line = BLReturn.LoadBillForExchange(bill, CUserInfo.GUID).Tables[1].Rows.Cast<DataRow>().Single().Field<Guid>("GUID");

            // Refunding 1 unit at 10 gives a TotalAmount of 10 and brings stock from 6 to 7.
            DataRow refund = BLReturn.CreateRefund(Xml("Refund", bill, Back(line, 1))).Tables[0].Rows[0];
            Assert.Equal(10m, refund.Field<decimal>("TotalAmount"));
            Assert.Equal(7m, TestData.Stock(item, CUserInfo.BranchGUID));
            Assert.Contains(refund.Field<Guid>("GUID"), Guids(BLReturn.GetAllRefunds(DateTime.Today, DateTime.Today, "")));
            // Only 3 units are left after the refund, so taking back 4 is refused with "taken
            // back".
            Assert.Contains("taken back", Assert.ThrowsAny<Exception>(() => BLReturn.CreateRefund(Xml("Refund", bill, Back(line, 4)))).Message);

            // A voucher for 2 units at 10 gets a balance of 20. Stock goes from 7 to 9, and the
            // remaining quantity falls to 4 − 1 − 2 = 1.
            DataRow voucher = BLReturn.CreateExchangeVoucher(Xml("Voucher", bill, Back(line, 2))).Tables[0].Rows[0];
            Guid voucherGUID = voucher.Field<Guid>("GUID");
            Assert.Equal(20m, voucher.Field<decimal>("Balance"));
            Assert.Equal(9m, TestData.Stock(item, CUserInfo.BranchGUID));
            Assert.Equal(1m, remaining());
            Assert.Equal(voucherGUID, Assert.Single(Guids(BLPOS.findVouchersAgainstBill(bill))));
            Assert.Contains(voucherGUID, Guids(BLPOS.SearchVoucherAutoFill()));
            Assert.Equal(voucherGUID, Assert.Single(Guids(BLReturn.GetAllVouchers(DateTime.Today, DateTime.Today, voucher.Field<string>("VoucherNumber")))));

            // Paying with the voucher spends it; a bill cancelled or deleted gives the amount back.
            Func<decimal?> balance = () => BLPOS.SearchVoucherAutoFill().Tables[0].Rows.Cast<DataRow>()
                .Where(r => r.Field<Guid>("GUID") == voucherGUID).Select(r => (decimal?)r.Field<decimal>("Balance")).SingleOrDefault();
            // Each call pays fromVoucher from the voucher and the rest in cash. For example, (2,
            // 15) pays 15 by voucher and 2 × 10 − 15 = 5 in cash.
            Func<decimal, decimal, string> payWithVoucher = (quantity, fromVoucher) =>
            {
                XElement byVoucher = Payment(VoucherMethod, fromVoucher);
                byVoucher.Add(new XAttribute("VoucherGUID", voucherGUID));
                string xml = SaleXml(null, new[] { Item(item, quantity, 10) }, new[] { byVoucher, Payment(Cash, quantity * 10 - fromVoucher) });
                return BLPOS.RegisterSale(xml).Tables[0].Rows[0].Field<string>("BillNumber");
            };
            // The balance drops from 20 to 20 − 15 = 5.
            string partly = payWithVoucher(2, 15);
            Assert.Equal(5m, balance());
            // Asking for 6 against a balance of 5 is refused with a message containing "voucher".
            Assert.Contains("voucher", Assert.ThrowsAny<Exception>(() => payWithVoucher(1, 6)).Message);
            // Spending the last 5 empties the voucher, and it then drops out of
            // SearchVoucherAutoFill, which is why balance() returns null.
            string fully = payWithVoucher(1, 5);
            Assert.Null(balance());
            // A voucher with no balance left cannot pay any more.
            Assert.ThrowsAny<Exception>(() => payWithVoucher(1, 1));
            // Deleting the voucher is refused while the two sales paid from it still stand.
            Assert.ThrowsAny<Exception>(() => BLReturn.DeleteVouchers(voucherGUID));
            // Stock fell by only the two accepted sales, 9 − 2 − 1 = 6. The refused sales took
            // nothing.
            Assert.Equal(6m, TestData.Stock(item, CUserInfo.BranchGUID));
            // Deleting the sale that used the last 5 gives the 5 back to the voucher.
            BLPOS.deleteBill(fully, CUserInfo.GUID, CUserInfo.BranchGUID);
            Assert.Equal(5m, balance());
            // Cancelling the sale that used 15 brings the balance back to 20. Stock returns to 9,
            // with 1 and 2 units back from the two reversed sales.
            BLReturn.CancelBill(partly);
            Assert.Equal(20m, balance());
            Assert.Equal(9m, TestData.Stock(item, CUserInfo.BranchGUID));

            // With the refund and the voucher deleted, the units they had brought back leave stock
            // again (9 − 1 − 2 = 6), and the line can be taken back in full (4).
            BLReturn.DeleteRefunds(refund.Field<Guid>("GUID"));
            Assert.Empty(Guids(BLReturn.GetAllRefunds(DateTime.Today, DateTime.Today, refund.Field<string>("RefundNumber"))));
            BLReturn.DeleteVouchers(voucherGUID);
            Assert.Empty(Guids(BLPOS.findVouchersAgainstBill(bill)));
            Assert.Equal(6m, TestData.Stock(item, CUserInfo.BranchGUID));
            Assert.Equal(4m, remaining());
        }

        [Fact]
        public void PointsReadAtTheTill()
        {
            var random = new Random();
            // Random values between 1 and 999 make the check fail if an older rule were read back.
            // The first row returned must be the rule just inserted.
            int earn = random.Next(1, 1000), redeem = random.Next(1, 1000);
            BLPointSystem.InsertPoints(earn, redeem);
            DataRow rule = BLPOS.getPointSystemRules().Tables[0].Rows[0];
            Assert.Equal(earn, rule.Field<int>("EarnRule"));
            Assert.Equal(redeem, rule.Field<int>("RedeemRule"));
        }

        [Fact]
        public void EndOfDay()
        {
            // SignIn returns the signed-in user, whose GUID keys the register and the end-of-day
            // records.
            Guid user = DatabaseFixture.SignIn(MenuNames.POS).GUID;
            TestProduct product = TestData.NewProduct(1);
            TestData.SetStock(product.ProductSKUGUIDs[0], CUserInfo.BranchGUID, 10);
            // A user with no open register does not count as closed.
            Assert.False(BLPOS.IsEODClosed(user));
            string opening = new XElement("POSOpening", new XAttribute("UserGUID", user), new XAttribute("BranchGUID", CUserInfo.BranchGUID),
                new XAttribute("TerminalNo", "T1"), new XAttribute("OpeningAmount", 100.5m), new XAttribute("Remarks", "")).ToString();
            // The opening returns the register GUID, which the ...ByGUID queries and the end of
            // day use.
            Guid register = BLPOS.InsertPOSOpeningEntry(opening).Tables[0].Rows[0].Field<Guid>("GUID");
            Assert.Equal(100.5m, BLPOS.getCashOpeningAmt(user).Tables[0].Rows[0].Field<decimal>("OpeningAmount"));
            Assert.Equal(100.5m, BLPOS.getCashOpeningAmtByGUID(register).Tables[0].Rows[0].Field<decimal>("OpeningAmount"));
            // A second opening for the same user is refused while one is open.
            Assert.Contains("open already", Assert.ThrowsAny<Exception>(() => BLPOS.InsertPOSOpeningEntry(opening)).Message);

            BLPOS.RegisterSale(SaleXml(null, new[] { Item(product.ProductSKUGUIDs[0], 2, 10) }, new[] { Payment(Cash, 50) }));
            BLPOS.RegisterSale(SaleXml(null, new[] { Item(product.ProductSKUGUIDs[0], 1, 10) }, new[] { Payment(Cash, 5), Payment(CreditCard, 5) }));
            // The closing amount counts cash kept, not cash handed over. The opening 100.5, plus
            // 20 from the first sale (50 paid, 30 given back), plus 5 cash from the second gives
            // 125.5. The 5 paid by card is left out.
            Assert.Equal(125.5m, BLPOS.getClosingAmt(user).Tables[0].Rows[0].Field<decimal>("ClosingAmount"));
            Assert.Equal(125.5m, BLPOS.getClosingAmtByGUID(register).Tables[0].Rows[0].Field<decimal>("ClosingAmount"));
            // Sales alone do not close the day. Only updateEndOfDayForUser does.
            Assert.False(BLPOS.IsEODClosed(user));

            BLPOS.updateEndOfDayForUser(user, "counted", 125.5, "T1", register);
            Assert.True(BLPOS.IsEODClosed(user));
            // The same register cannot be closed twice.
            Assert.ThrowsAny<Exception>(() => BLPOS.updateEndOfDayForUser(user, "again", 1, "T1", register));
            DataRow day = BLPOS.getAllEODOfUser(user).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(125.5m, day.Field<decimal>("ClosingAmount"));
            var report = BLPOS.getEndOfDateShortReport(register).Tables[0].Rows.Cast<DataRow>();
            // The report has one row per payment method, with its count of bills and its amount.
            // Cash covers both sales for 20 + 5 = 25, and the card covers one sale for 5.
            Assert.Equal(new[] { "Cash 2 25.00", "Credit Card 1 5.00" },
                report.Select(r => r.Field<string>("PaymentMethod") + " " + r["Bills"] + " " + r.Field<decimal>("Amount")));
        }
    }
}
