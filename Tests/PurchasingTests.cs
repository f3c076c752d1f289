/*
 * Runs the purchasing business layer against the shared test database: purchase orders, receiving
 * goods against an order, vendor payments, and returns to the vendor. Receipts move stock into
 * DatabaseFixture.MainBranch and change the order's status. A save reports whether it worked
 * through its bool result and out values, and this file checks both successful saves and saves
 * that return false. NewOrder builds an order for a product's two SKUs, and Receipt builds a
 * receipt whose line i goes with the order's SKU i, so the two must be used together.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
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
    public class PurchasingTests
    {
        /// <summary>
        /// These are the status keys ReceivePartlyThenTheRestThenReset expects on the order after a
        /// partial and a full receipt.
        /// </summary>
        static readonly Guid PartiallyReceived = new Guid("34000000-0000-0000-0000-000000000002");
        static readonly Guid FullyReceived = new Guid("34000000-0000-0000-0000-000000000003");

        /// <summary>A new vendor (BLVendor.SaveVendor) and a product with two SKUs, signed in.</summary>
        static (CVendor Vendor, TestProduct Product) NewVendorAndProduct()
        {
            // Signs in with the Store menu, which every purchasing test here needs before it saves
            // anything.
            DatabaseFixture.SignIn(MenuNames.Store);
            var vendor = new CVendor { GUID = Guid.NewGuid(), VendorName = DatabaseFixture.NewName("vendor") };
            Assert.True(BLVendor.SaveVendor(vendor));
            return (vendor, TestData.NewProduct());
        }

        /// <summary>An order of 5 of the product's first SKU at 6 and 3 of its second at 12.</summary>
        static CPurchaseOrder NewOrder(CVendor vendor, TestProduct product)
        {
            // The header totals are consistent. SubTotal 66 = 30 + 36, Tax 3.3 is 5% of 66, and
            // Total 74.3 = 66 + 3.3 + 5 freight.
            var order = new CPurchaseOrder
            {
                VendorGUID = vendor.GUID, Contact = "Bo", Phone = "555", Address = "1 Road", VOrderNumber = "V-1",
                MISCCOst = "0", OrderDate = new DateTime(2026, 12, 1), ShipDate = new DateTime(2026, 12, 8),
                Remarks = "first", SubTotal = 66, Tax = 3.3, Freight = 5, Total = 74.3, TaxDisplay = "5%"
            };
            order.DetailList.Add(new CPurchaseOrder.Detail { Quantity = 5, UnitPrice = 6, Discount = "0", SubTotal = 30 });
            order.DetailList.Add(new CPurchaseOrder.Detail { Quantity = 3, UnitPrice = 12, Discount = "0", SubTotal = 36 });
            // Line i gets the product and SKU i, so the first line (5 at 6) is the first SKU and
            // the second line (3 at 12) is the second.
            for (int i = 0; i < 2; i++)
            {
                order.DetailList[i].Product.GUID = product.ProductGUID;
                order.DetailList[i].Sku.GUID = product.SKUGUIDs[i];
            }
            return order;
        }

        static Guid SaveOrder(CPurchaseOrder order)
        {
            // A successful save gives a non-empty GUID and a document number that starts with
            // "PO".
            Assert.True(BLPurchaseOrder.SavePurchaseOrder(order, out Guid guid, out string number));
            Assert.NotEqual(Guid.Empty, guid);
            Assert.StartsWith("PO", number);
            return guid;
        }

        /// <summary>
        /// The ordered quantities 5 and 3 match NewOrder. Passing fewer received values leaves the
        /// later lines out, so Receipt(po, product, 1) has one line, for the first SKU.
        /// </summary>
        static CReceiveOrder Receipt(Guid poGuid, TestProduct product, params int[] received)
        {
            var receipt = new CReceiveOrder();
            receipt.PurchaseOrder.GUID = poGuid;
            for (int i = 0; i < received.Length; i++)
                receipt.ReceiveOrderDetailRowList.Add(new CReceiveOrder.Detail
                {
                    Product = new CProduct { GUID = product.ProductGUID }, Sku = new CSKU { GUID = product.SKUGUIDs[i] },
                    OrderedQuantity = i == 0 ? 5 : 3, ReceivedQuantity = received[i], PurPrice = 6, MRP = 12,
                    ReceiveDate = DateTime.Now, ReceiveDateExp = new DateTime(2027, 6, 30)
                });
            return receipt;
        }

        [Fact]
        public void PurchaseOrders()
        {
            var (vendor, product) = NewVendorAndProduct();
            CPurchaseOrder order = NewOrder(vendor, product);
            // The first save creates the order and returns its GUID and number.
            Assert.True(BLPurchaseOrder.SavePurchaseOrder(order, out Guid guid, out string number));
            Assert.StartsWith("PO", number);

            CPurchaseOrder loaded = BLPurchaseOrder.GetPurchaseOrder(guid);
            Assert.Equal(guid, loaded.GUID);
            Assert.Equal(number, loaded.OrderNumber);
            Assert.Equal(vendor.GUID, loaded.VendorGUID);
            Assert.Equal(new DateTime(2026, 12, 8), loaded.ShipDate);
            Assert.Equal(new Guid("34000000-0000-0000-0000-000000000001"), loaded.Status.GUID);
            Assert.Equal(new[] { 74.3, 66, 3.3, 5 }, new[] { loaded.Total, loaded.SubTotal, loaded.Tax, loaded.Freight });
            Assert.Equal(new[] { 5, 3 }, loaded.DetailList.Select(d => d.Quantity));
            Assert.Equal(product.SKUGUIDs, loaded.DetailList.Select(d => d.Sku.GUID));

            loaded.Remarks = "changed";
            // The loaded order is saved back without its second line. The GUID and number stay the
            // same, so the save updates the order, and the saved lines are replaced by the one
            // left.
            loaded.DetailList.RemoveAt(1);
            Assert.True(BLPurchaseOrder.SavePurchaseOrder(loaded, out Guid again, out string againNumber));
            Assert.Equal((guid, number), (again, againNumber));
            CPurchaseOrder updated = BLPurchaseOrder.GetPurchaseOrder(guid);
            Assert.Equal("changed", updated.Remarks);
            Assert.Single(updated.DetailList);

            Assert.Contains(BLPurchaseOrder.GetPurchaseOrderList(), o => o.GUID == guid);
            // A range on the order day finds the order. A range starting the next day finds
            // nothing, even though the ship date falls after that start.
            string filter = "<Filter VendorGUID=\"" + vendor.GUID + "\" FromDate=\"12/01/2026\" ToDate=\"12/01/2026\"/>";
            Assert.Equal(guid, Assert.Single(BLPurchaseOrder.GetPurchaseOrderList(filter)).GUID);
            Assert.Empty(BLPurchaseOrder.GetPurchaseOrderList("<Filter VendorGUID=\"" + vendor.GUID + "\" FromDate=\"12/02/2026\"/>"));
            Assert.Contains(BLPurchaseOrder.GetPurchaseOrderListView().Rows.Cast<DataRow>(), r => r.Field<Guid>("GUID") == guid);

            // The print data has the header with the vendor name in table 0 and the order lines in
            // table 1, now a single line.
            DataSet print = BLPurchaseOrder.GetPrintPurchaseOrderDetail(guid);
            Assert.Equal(vendor.VendorName, print.Tables[0].Rows[0]["VendorName"]);
            Assert.Equal(product.Name, Assert.Single(print.Tables[1].Rows.Cast<DataRow>())["ProductName"]);
            DataRow reported = Assert.Single(BLPurchaseOrder.GetPurchaseOrderListReport(filter).Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(number, reported["DocumentNumber"]);
            Assert.Contains(BLPurchaseOrder.GetPurchaseOrderListReportFilters().Tables[0].Rows.Cast<DataRow>(),
                            r => r.Field<Guid>("GUID") == vendor.GUID);

            // Two rows come back for the vendor, although the saved order now holds a single line.
            DataTable supplied = BLVendor.GetVendorsWithProducts(vendor.GUID.ToString()).Tables[0];
            Assert.Equal(2, supplied.Rows.Count);
            Assert.All(supplied.Rows.Cast<DataRow>(), r => Assert.Equal(vendor.VendorName, r["VendorName"]));
            Assert.All(supplied.Rows.Cast<DataRow>(), r => Assert.Equal(product.Name, r["ProductName"]));
        }

        [Fact]
        public void UnknownOrderAndOrderWithoutReceiptAreEmpty()
        {
            DatabaseFixture.SignIn(MenuNames.Store);
            // An unknown GUID gives an empty object with Guid.Empty and no lines, not null.
            CPurchaseOrder none = BLPurchaseOrder.GetPurchaseOrder(Guid.NewGuid());
            Assert.Equal(Guid.Empty, none.GUID);
            Assert.Empty(none.DetailList);
            CReceiveOrder receipt = BLReceiveOrder.GetReceiveOrder(Guid.NewGuid());
            Assert.Equal(Guid.Empty, receipt.GUID);
            Assert.Empty(receipt.ReceiveOrderDetailRowList);
        }

        [Fact]
        public void ReceivePartlyThenTheRestThenReset()
        {
            var (vendor, product) = NewVendorAndProduct();
            Guid po = SaveOrder(NewOrder(vendor, product));
            Guid[] skus = product.ProductSKUGUIDs;

            // Saved on a machine that writes dates day first.
            CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            // The first SKU receives 2 and the second 0.
            bool saved = BLReceiveOrder.SaveReceiveOrder(Receipt(po, product, 2, 0), out Guid receiptGuid, out string number);
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.True(saved);
            Assert.StartsWith("RC", number);
            Assert.Equal(2, Convert.ToDecimal(BLProducts.GetAllProductsForStock().Tables[0].Rows.Cast<DataRow>()
                .Single(r => r.Field<Guid>("ProductSKUGUID") == skus[0])["QtyAtHand"]));
            // GetReceiveOrder is looked up by the purchase order GUID, not by the receipt GUID.
            CReceiveOrder loaded = BLReceiveOrder.GetReceiveOrder(po);
            Assert.Equal((receiptGuid, po, number), (loaded.GUID, loaded.PurchaseOrder.GUID, loaded.DocumentNumber));
            Assert.False(loaded.IsFullyReceived);
            // Ordered is 5 + 3 = 8, and received so far is 2.
            Assert.Equal((8, 2), (loaded.TotalQuantityOrdered, loaded.TotalQuantityReceived));
            Assert.Equal(new DateTime(2027, 6, 30), loaded.ReceiveOrderDetailRowList[0].ReceiveDateExp);
            Assert.Equal(PartiallyReceived, BLPurchaseOrder.GetPurchaseOrder(po).Status.GUID);

            // The loaded receipt, saved back with everything in, receives the rest.
            loaded.ReceiveOrderDetailRowList[0].ReceivedQuantity = 5;
            loaded.ReceiveOrderDetailRowList[1].ReceivedQuantity = 3;
            // Saving the loaded receipt updates it under the same GUID. The received quantities
            // replace the earlier ones and are not added: stock ends at 5 and 3, not 2 + 5 = 7.
            Assert.True(BLReceiveOrder.SaveReceiveOrder(loaded, out Guid again, out string _));
            Assert.Equal(receiptGuid, again);
            Assert.True(BLReceiveOrder.GetReceiveOrder(po).IsFullyReceived);
            Assert.Equal(FullyReceived, BLPurchaseOrder.GetPurchaseOrder(po).Status.GUID);
            Assert.Equal(new[] { 5m, 3m }, skus.Select(s => TestData.Stock(s, DatabaseFixture.MainBranch)));
            Assert.Equal(2, BLReceiveOrder.GetPrintReceiveOrderDetail(receiptGuid).Tables[1].Rows.Count);

            // Resetting removes the receipt and the stock it brought in, so a new receipt gets a
            // new GUID and starts from 0.
            BLReceiveOrder.ResetPOReceive(po);
            Assert.Equal(new[] { 0m, 0m }, skus.Select(s => TestData.Stock(s, DatabaseFixture.MainBranch)));
            Assert.Equal(Guid.Empty, BLReceiveOrder.GetReceiveOrder(po).GUID);
            Assert.True(BLReceiveOrder.SaveReceiveOrder(Receipt(po, product, 1), out Guid fresh, out string _));
            Assert.NotEqual(receiptGuid, fresh);
            Assert.Equal(1m, TestData.Stock(skus[0], DatabaseFixture.MainBranch));
        }

        [Fact]
        public void OrderPayments()
        {
            var (vendor, product) = NewVendorAndProduct();
            Guid po = SaveOrder(NewOrder(vendor, product));
            // The payment total matches the order total of 74.3.
            var payment = new COrderPayment { Total = 74.3, Remarks = "two" };
            payment.PurchaseOrder.GUID = po;
            payment.PaymentDetail.Add(new COrderPayment.Detail
            {
                Amount = 30, PaymentDate = new DateTime(2026, 12, 2), ReferenceNumber = "A",
                PaymentMethodGuid = new Guid("33000000-0000-0000-0000-000000000001")
            });
            payment.PaymentDetail.Add(new COrderPayment.Detail
            {
                Amount = 20.5, PaymentDate = new DateTime(2026, 12, 3), ReferenceNumber = "B",
                PaymentMethodGuid = new Guid("33000000-0000-0000-0000-000000000003")
            });
            Assert.True(BLOrderPayment.SaveOrderPayment(payment, out Guid guid));
            Assert.NotEqual(Guid.Empty, guid);

            COrderPayment loaded = BLOrderPayment.GetOrderPayment(po);
            Assert.Equal((guid, po), (loaded.GUID, loaded.PurchaseOrder.GUID));
            // Paid is 30 + 20.5 = 50.5, and Balance is 74.3 − 50.5 = 23.8.
            Assert.Equal(new[] { 74.3, 50.5, 23.8 }, new[] { loaded.Total, loaded.Paid, loaded.Balance });
            Assert.Equal(new[] { "A", "B" }, loaded.PaymentDetail.Select(d => d.ReferenceNumber));
            Assert.Equal(new DateTime(2026, 12, 3), loaded.PaymentDetail[1].PaymentDate);

            // Saved back with one payment dropped, the record holds the one left.
            loaded.PaymentDetail.RemoveAt(0);
            // The same payment record is updated, and Paid now counts only the 20.5 left.
            Assert.True(BLOrderPayment.SaveOrderPayment(loaded, out Guid again));
            Assert.Equal(guid, again);
            Assert.Equal(20.5, BLOrderPayment.GetOrderPayment(po).Paid);
        }

        [Fact]
        public void ReturnToVendorTakesStockOut()
        {
            var (vendor, product) = NewVendorAndProduct();
            Guid po = SaveOrder(NewOrder(vendor, product));
            // Receiving all 5 of the first SKU gives stock of 5 before the return.
            Assert.True(BLReceiveOrder.SaveReceiveOrder(Receipt(po, product, 5), out Guid _, out string _));

            var ret = new CReturnOrder { ReturnDate = new DateTime(2026, 12, 10), SubTotal = 12, Total = 12, Refunded = 12 };
            ret.PurchaseOrder.GUID = po;
            ret.ReturnOrderDetailRowList.Add(new CReturnOrder.Detail
            {
                Product = new CProduct { GUID = product.ProductGUID }, Sku = new CSKU { GUID = product.SKUGUIDs[0] },
                Quantity = 2, UnitPrice = 6, SubTotal = 12
            });
            // Returning 2 brings the stock from 5 to 3.
            Assert.True(BLReturnOrder.SaveReturnOrder(ret, out Guid guid));
            Assert.NotEqual(Guid.Empty, guid);
            Assert.Equal(3m, TestData.Stock(product.ProductSKUGUIDs[0], DatabaseFixture.MainBranch));
            // The return sets no vendor itself, so the VendorGUID stored on its header comes from
            // the purchase order.
            Assert.Equal(vendor.GUID.ToString(), DatabaseFixture.Scalar(DatabaseFixture.Local,
                "SELECT VendorGUID FROM ReturnOrderHeader WHERE GUID = @g", ("@g", guid.ToString())).ToString());
        }

        [Fact]
        public void SavesThatCannotBeDoneReturnFalse()
        {
            var (vendor, product) = NewVendorAndProduct();
            CPurchaseOrder empty = NewOrder(vendor, product);
            // An order with no lines cannot be saved.
            empty.DetailList.Clear();
            Assert.False(BLPurchaseOrder.SavePurchaseOrder(empty, out Guid _, out string _));

            // A receipt against an unknown order is refused.
            Assert.False(BLReceiveOrder.SaveReceiveOrder(Receipt(Guid.NewGuid(), product, 1), out Guid _, out string _));
            Guid po = SaveOrder(NewOrder(vendor, product));
            CReceiveOrder unknownSku = Receipt(po, product, 1);
            // A receipt line with an unknown SKU makes the whole receipt fail, and afterwards the
            // order has no receipt.
            unknownSku.ReceiveOrderDetailRowList[0].Sku.GUID = Guid.NewGuid();
            Assert.False(BLReceiveOrder.SaveReceiveOrder(unknownSku, out Guid _, out string _));
            Assert.Equal(Guid.Empty, BLReceiveOrder.GetReceiveOrder(po).GUID);
            // A payment with no order and no details is refused.
            Assert.False(BLOrderPayment.SaveOrderPayment(new COrderPayment(), out Guid _));
        }
    }
}
