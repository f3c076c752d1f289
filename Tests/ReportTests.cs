/*
 * Checks the sales, stock-status, closing, refund, exchange and dashboard reports by first making
 * rows through the business-layer classes (stocked products, sales, a register opening, a refund,
 * an exchange voucher, purchase orders) and then reading each report's DataSet back. Each test
 * signs in first, because stock, sales and the XML helpers take the user and branch from
 * CUserInfo. Other tests write to the same database, so most checks are limited to today and to
 * the test's own new products, users or bills.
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
    /// xUnit runs the classes of one collection one after another, so these tests never run
    /// alongside the other database tests that share its rows.
    /// </summary>
    [Collection("Database")]
    public class ReportTests
    {
        /// <summary>
        /// Read once, when the class is first used; every report below asks for the single day from
        /// Today to Today.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Copies the rows into an array so tests can index them and use LINQ; a missing table
        /// index throws.
        /// </summary>
        static DataRow[] Rows(DataSet ds, int table = 0)
        {
            return ds.Tables[table].Rows.Cast<DataRow>().ToArray();
        }

        /// <summary>
        /// NewProduct makes two SKUs priced 10 and 20; only the first is stocked, at the signed-in
        /// branch, so the second stays at zero stock.
        /// </summary>
        static TestProduct StockedProduct(decimal quantity)
        {
            TestProduct product = TestData.NewProduct();
            TestData.SetStock(product.ProductSKUGUIDs[0], CUserInfo.BranchGUID, quantity);
            return product;
        }

        /// <summary>The search XML of getClosingReport, getRefundReport and getExchangeReport.</summary>
        static string Search(DateTime from, DateTime to, Guid? user = null)
        {
            // Dates go out as culture-dependent short dates; without a user the UserGUID attribute
            // is empty, as EmptyRangeGivesEmptyResults sends it.
            return new XElement("Search", new XAttribute("FromDate", from.ToShortDateString()),
                new XAttribute("ToDate", to.ToShortDateString()), new XAttribute("UserGUID", user?.ToString() ?? ""))
                .ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// One shape serves both the Refund and the Voucher root: it takes back a quantity of one
        /// sale line at the signed-in user's branch.
        /// </summary>
        static string TakeBack(string root, string bill, Guid saleDetail, decimal quantity)
        {
            return new XElement(root, new XAttribute("BillNumber", bill), new XAttribute("UserGUID", CUserInfo.GUID),
                new XAttribute("BranchGUID", CUserInfo.BranchGUID), new XAttribute("Remarks", ""),
                new XElement("Item", new XAttribute("SaleDetailGUID", saleDetail), new XAttribute("Quantity", quantity)))
                .ToString(SaveOptions.DisableFormatting);
        }

        [Fact]
        public void SalesReport()
        {
            // Sales at the first SKU's price of 10: first product 2 units (SubTotal 20), second
            // product 1 unit (SubTotal 10).
            CUser user = DatabaseFixture.SignIn(MenuNames.POS, MenuNames.Reports);
            TestProduct first = StockedProduct(10), second = StockedProduct(10);
            string bill = PosTests.NewSale(first, 2).Field<string>("BillNumber");
            PosTests.NewSale(second, 1);

            // Arguments run from-date, to-date, product, payment mode, user, branch; exactly two
            // rows are expected, so the signed-in user must have no other sales that day.
            DataRow[] mine = Rows(BLPOS.GetSaleReport(Today, Today, "", null, user.GUID.ToString(), ""));
            Assert.Equal(new[] { first.ProductGUID, second.ProductGUID }, mine.Select(r => r.Field<Guid>("ProductGUID")));
            Assert.Equal(new[] { 20m, 10m }, mine.Select(r => r.Field<decimal>("SubTotal")));
            Assert.Equal((bill, "Cash"), (mine[0].Field<string>("BillNumber"), mine[0].Field<string>("PaymentMode")));

            string product = first.ProductGUID.ToString(), main = DatabaseFixture.MainBranch.ToString();
            // Product, Cash and main branch with an empty user leave only the 2-unit line, so the
            // sale must have been recorded at the main branch.
            DataRow line = Assert.Single(Rows(BLPOS.GetSaleReport(Today, Today, product, PosTests.Cash.ToString(), "", main)));
            Assert.Equal((bill, 2m), (line.Field<string>("BillNumber"), line.Field<decimal>("Quantity")));
            // The same product paid by credit card finds nothing, and null is taken for the user
            // and branch filters.
            Assert.Empty(Rows(BLPOS.GetSaleReport(Today, Today, product, PosTests.CreditCard.ToString(), null, null)));

            // The filter lists come as four tables in order: products, payment modes, users,
            // branches; each must list the value used above.
            DataSet filters = BLProducts.GetSaleReportFilters();
            Assert.Contains(first.ProductGUID, Rows(filters, 0).Select(r => r.Field<Guid>("ProductGUID")));
            Assert.Contains(PosTests.Cash, Rows(filters, 1).Select(r => r.Field<Guid>("GUID")));
            Assert.Contains(user.GUID, Rows(filters, 2).Select(r => r.Field<Guid>("GUID")));
            Assert.Contains(DatabaseFixture.MainBranch, Rows(filters, 3).Select(r => r.Field<Guid>("GUID")));
        }

        [Fact]
        public void StockStatusAsOfADate()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            TestProduct product = StockedProduct(10);
            // Stock 10 minus a sale of 3 leaves 7 on the first SKU.
            PosTests.NewSale(product, 3);

            // Keyed by SKU so row order does not matter; a duplicate SKU row would make
            // ToDictionary throw.
            var today = Rows(BLPOS.GetStockStatusReport(Today, product.ProductGUID.ToString()))
                .ToDictionary(r => r.Field<Guid>("ProductSKUGUID"), r => r.Field<decimal>("QtyAtHand"));
            Assert.Equal(7m, today[product.ProductSKUGUIDs[0]]);
            // The unstocked second SKU is still listed, with zero.
            Assert.Equal(0m, today[product.ProductSKUGUIDs[1]]);
            // As of yesterday neither the stock setting nor the sale had happened, so both SKUs
            // show zero.
            DataRow[] before = Rows(BLPOS.GetStockStatusReport(Today.AddDays(-1), product.ProductGUID.ToString()));
            Assert.Equal(new[] { 0m, 0m }, before.Select(r => r.Field<decimal>("QtyAtHand")));
        }

        [Fact]
        public void ClosingRefundAndExchangeReports()
        {
            CUser user = DatabaseFixture.SignIn(MenuNames.POS);
            var opening = new XElement("POSOpening", new XAttribute("UserGUID", user.GUID), new XAttribute("BranchGUID", CUserInfo.BranchGUID),
                new XAttribute("TerminalNo", "T1"), new XAttribute("OpeningAmount", 50), new XAttribute("Remarks", ""));
            // The GUID of the register opening, later passed to updateEndOfDayForUser to close
            // that same entry.
            Guid register = BLPOS.InsertPOSOpeningEntry(opening.ToString()).Tables[0].Rows[0].Field<Guid>("GUID");
            string bill = PosTests.NewSale(StockedProduct(10), 4).Field<string>("BillNumber");
            // Table 1 of the loaded bill holds its lines; the sale has a single line of 4 units at
            // 10.
            Guid line = BLReturn.LoadBillForExchange(bill, user.GUID).Tables[1].Rows[0].Field<Guid>("GUID");
            Guid refund = BLReturn.CreateRefund(TakeBack("Refund", bill, line, 1)).Tables[0].Rows[0].Field<Guid>("GUID");
            Guid voucher = BLReturn.CreateExchangeVoucher(TakeBack("Voucher", bill, line, 2)).Tables[0].Rows[0].Field<Guid>("GUID");
            // Closes the register with 90.5; the report reads it back as decimal 90.5 beside the
            // opening amount of 50.
            BLPOS.updateEndOfDayForUser(user.GUID, "done", 90.5, "T1", register);

            string today = Search(Today, Today, user.GUID);
            DataRow closed = Assert.Single(Rows(BLPOS.GetClosingReport(today)));
            Assert.Equal((register, 50m, 90.5m), (closed.Field<Guid>("GUID"), closed.Field<decimal>("OpeningAmount"), closed.Field<decimal>("ClosingAmount")));
            DataRow refunded = Assert.Single(Rows(BLPOS.GetRefundReport(today)));
            // Refund of 1 unit at 10 totals 10.
            Assert.Equal((refund, bill, 10m), (refunded.Field<Guid>("GUID"), refunded.Field<string>("BillNumber"), refunded.Field<decimal>("TotalAmount")));
            DataRow issued = Assert.Single(Rows(BLPOS.GetExchangeReport(today)));
            // Voucher for 2 units at 10 amounts to 20, of type Exchange.
            Assert.Equal((voucher, "Exchange", 20m), (issued.Field<Guid>("GUID"), issued.Field<string>("VoucherType"), issued.Field<decimal>("Amount")));

            // The same three reports for yesterday come back empty, showing that the date range is
            // applied.
            string yesterday = Search(Today.AddDays(-1), Today.AddDays(-1), user.GUID);
            Assert.Empty(Rows(BLPOS.GetClosingReport(yesterday)));
            Assert.Empty(Rows(BLPOS.GetRefundReport(yesterday)));
            Assert.Empty(Rows(BLPOS.GetExchangeReport(yesterday)));
        }

        [Fact]
        public void Dashboard()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            TestProduct product = StockedProduct(20);
            PosTests.NewSale(product, 2);
            PosTests.NewSale(product, 3);

            // Two sales of 2 and 3 units at 10 give 5 units and 50 for this product when filtered
            // by it and by Cash.
            DataRow top = Assert.Single(Rows(BLDashboard.Top5Products(Today, Today, product.ProductGUID.ToString(), PosTests.Cash.ToString())));
            Assert.Equal((5m, 50m), (top.Field<decimal>("Quantity"), top.Field<decimal>("Amount")));
            // Unfiltered, the list covers every sale made today in the shared database, so only
            // its size and descending order are checked.
            decimal[] sold = Rows(BLDashboard.Top5Products(Today, Today, "", "")).Select(r => r.Field<decimal>("Quantity")).ToArray();
            Assert.InRange(sold.Length, 1, 5);
            Assert.Equal(sold.OrderByDescending(q => q), sold);

            // From six days back through today is seven days; today's total is at least 50 because
            // other tests also sell today.
            DataRow day = Assert.Single(Rows(BLDashboard.Last7DaysSales(Today.AddDays(-6), Today)), r => r.Field<DateTime>("SaleDate") == Today);
            Assert.True(day.Field<decimal>("TotalSales") >= 50m);

            DataRow[] moves = Rows(BLDashboard.StockTransaction(Today, Today)).Where(r => r.Field<Guid>("ProductGUID") == product.ProductGUID).ToArray();
            // Newest first: the 3-unit sale, the 2-unit sale, then the stock setting of 20 as an
            // adjustment.
            Assert.Equal(new[] { "Sale", "Sale", "Adjustment" }, moves.Select(r => r.Field<string>("TransactionType")));
            Assert.Equal(new[] { 0m, 0m, 20m }, moves.Select(r => r.Field<decimal>("QuantityIn")));
            Assert.Equal(new[] { 3m, 2m, 0m }, moves.Select(r => r.Field<decimal>("QuantityOut")));

            // Six purchase orders on a day of their own: the five largest, largest first.
            DateTime ordered = new DateTime(1950, 1, 1).AddDays(Random.Shared.Next(18000));
            // Order i has i units at 100, so totals run 100 to 600; the random day keeps other
            // orders out of the range.
            for (int i = 1; i <= 6; i++)
            {
                var order = new CPurchaseOrder { OrderDate = ordered, ShipDate = ordered, SubTotal = 100 * i, Total = 100 * i };
                order.DetailList.Add(new CPurchaseOrder.Detail { Quantity = i, UnitPrice = 100, Discount = "0", SubTotal = 100 * i });
                order.DetailList[0].Product.GUID = product.ProductGUID;
                order.DetailList[0].Sku.GUID = product.SKUGUIDs[0];
                Assert.True(BLPurchaseOrder.SavePurchaseOrder(order, out _, out _));
            }
            // Only the five largest totals come back, largest first, so the 100 order is left out.
            Assert.Equal(new[] { 600m, 500m, 400m, 300m, 200m },
                Rows(BLDashboard.Last5Purchase_Sales(ordered, ordered)).Select(r => r.Field<decimal>("Total")));
        }

        [Fact]
        public void EmptyRangeGivesEmptyResults()
        {
            DatabaseFixture.SignIn(MenuNames.Reports);
            // A day earlier than the random purchase-order days and today, so no report should
            // find rows; empty and null filters must not fail either.
            DateTime day = new DateTime(1901, 1, 1);
            Assert.Empty(Rows(BLPOS.GetSaleReport(day, day, "", "", "", "")));
            Assert.Empty(Rows(BLPOS.GetClosingReport(Search(day, day))));
            Assert.Empty(Rows(BLPOS.GetRefundReport(Search(day, day))));
            Assert.Empty(Rows(BLPOS.GetExchangeReport(Search(day, day))));
            Assert.Empty(Rows(BLDashboard.Top5Products(day, day, null, null)));
            Assert.Empty(Rows(BLDashboard.Last7DaysSales(day, day)));
            Assert.Empty(Rows(BLDashboard.StockTransaction(day, day)));
            Assert.Empty(Rows(BLDashboard.Last5Purchase_Sales(day, day)));
        }
    }
}
