/*
 * Turns purchase-order rows from DAPurchaseOrder into TableMapping.CPurchaseOrder objects, and
 * turns those objects back into XML for saving. Reads go through GetPurchaseOrder(DataSet), which
 * expects a header table first and a detail table second. The Guid overload and
 * GetPurchaseOrderList both build such a two-table DataSet and hand it to that method. Saving runs
 * ConvertToXml and passes the markup, with the static CUserInfo.GUID, to
 * DAPurchaseOrder.SavePurchaseOrder. The remaining methods return the data layer's DataTable or
 * DataSet unchanged.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using RALROVO.InventorySystem.DAL;

namespace RALROVO.InventorySystem.BLL
{
    /// <summary>
    /// Holds no state of its own; all members are static.
    /// </summary>
    public class BLPurchaseOrder
    {
        /// <summary>
        /// Maps a two-table DataSet to one order: table 0 supplies the header fields and table 1
        /// supplies the detail lines. With fewer than two tables, the freshly constructed object is
        /// returned untouched. Every header row writes into the same object. Details are appended
        /// to the object's existing DetailList rather than to a new list.
        /// </summary>
        public static TableMapping.CPurchaseOrder GetPurchaseOrder(DataSet ds)
        {
            TableMapping.CPurchaseOrder c = new TableMapping.CPurchaseOrder();

            if (ds.Tables.Count >= 2)
            {
                DataTable dt1 = ds.Tables[0];
                DataTable dt2 = ds.Tables[1];

                foreach (DataRow dr in dt1.Rows)
                {
                    // Convert.ToString turns DBNull into an empty string, which maps to
                    // Guid.Empty. Any other text that is not a GUID makes the Guid constructor
                    // throw FormatException. The same pattern is used for every GUID column below.
                    string strGUID = Convert.ToString(dr["Guid"]);
                    Guid guid = string.IsNullOrEmpty(strGUID) == false ? new Guid(strGUID) : Guid.Empty;
                    bool isActive = Convert.ToBoolean(dr["IsActive"]);
                    bool isDeleted = Convert.ToBoolean(dr["IsDeleted"]);

                    c.GUID = guid;
                    c.IsActive = isActive;
                    c.IsDeleted = isDeleted;
                    string strVendorGuid = Convert.ToString(dr["VendorGuid"]);
                    Guid vendorGuid = string.IsNullOrEmpty(strVendorGuid) == false ? new Guid(strVendorGuid) : Guid.Empty;
                    string contactPerson = Convert.ToString(dr["ContactPerson"]);
                    string phone = Convert.ToString(dr["Phone"]);
                    string address = Convert.ToString(dr["Address"]);
                    string docNumber = Convert.ToString(dr["DocumentNumber"]);
                    DateTime orderDate = Convert.ToDateTime(dr["OrderDate"]);
                    // StatusGUID is converted twice, once for the empty test and once for parsing,
                    // with the same result as the other GUID columns.
                    Guid statusGuid = string.IsNullOrEmpty(Convert.ToString(dr["StatusGUID"])) == false ? new Guid(Convert.ToString(dr["StatusGUID"])) : Guid.Empty;
                    string strPaymentTermGuid = Convert.ToString(dr["PaymentTermGuid"]);
                    // Related records are represented by new objects that carry only the GUID;
                    // their other fields stay as their constructors leave them.
                    TableMapping.CPaymentTerm paymentTerm = new TableMapping.CPaymentTerm();
                    paymentTerm.GUID = string.IsNullOrEmpty(strPaymentTermGuid) == false ? new Guid(strPaymentTermGuid) : Guid.Empty;

                    c.VendorGUID = vendorGuid;
                    c.Contact = contactPerson;
                    c.Phone = phone;
                    c.Address = address;
                    c.OrderNumber = docNumber;
                    c.OrderDate = orderDate;
                    TableMapping.COrderStatus status = new TableMapping.COrderStatus();
                    status.GUID = statusGuid;
                    c.Status = status;
                    c.PaymentTerm = paymentTerm;
                    // These two use the value's own ToString; DBNull gives an empty string, so
                    // both stay non-null.
                    c.MISCCOst=dr["VMiscCost"].ToString();
                    c.VOrderNumber=dr["VOrderNumber"].ToString();

                    string strTaxSchemeGuid = Convert.ToString(dr["TaxSchemeGuid"]);
                    TableMapping.CTaxScheme taxScheme = new TableMapping.CTaxScheme();
                    taxScheme.GUID = string.IsNullOrEmpty(strTaxSchemeGuid) == false ? new Guid(strTaxSchemeGuid) : Guid.Empty;
                    string remarks = Convert.ToString(dr["Remarks"]);
                    double subTotal = Convert.ToDouble(dr["SubTotal"]);
                    double total = Convert.ToDouble(dr["Total"]);
                    double freight = Convert.ToDouble(dr["Freight"]);
                    double tax = Convert.ToDouble(dr["TaxAmount"]);
                    string strCarrierGuid = Convert.ToString(dr["CarrierGuid"]);
                    string taxDisplay = Convert.ToString(dr["TaxDisplay"]);
                    DateTime shipDate = Convert.ToDateTime(dr["ShipDate"]);
                    TableMapping.CCarrier carrier = new TableMapping.CCarrier();
                    carrier.GUID = string.IsNullOrEmpty(strCarrierGuid) == false ? new Guid(strCarrierGuid) : Guid.Empty;

                    c.TaxScheme = taxScheme;
                    c.Remarks = remarks;
                    c.SubTotal = subTotal;
                    c.Total = total;
                    c.Freight = freight;
                    c.Tax = tax;
                    c.Carrier = carrier;
                    c.TaxDisplay = taxDisplay;
                    c.ShipDate = shipDate;

                    List<TableMapping.CPurchaseOrder.Detail> detail = c.DetailList;
                    // Every row of the detail table becomes a line, with no filter by header. The
                    // table passed in must therefore hold only this order's lines, which
                    // GetPurchaseOrderList arranges by selecting on PurchaseOrderHeaderGUID.
                    foreach (DataRow dr1 in dt2.Rows)
                    {
                        string strProductGuid = Convert.ToString(dr1["ProductGuid"]);
                        TableMapping.CProduct product = new TableMapping.CProduct();
                        product.GUID = string.IsNullOrEmpty(strProductGuid) == false ? new Guid(strProductGuid) : Guid.Empty;
                        string strSkuGuid = Convert.ToString(dr1["SkuGuid"]);
                        TableMapping.CSKU sku = new TableMapping.CSKU();
                        sku.GUID = string.IsNullOrEmpty(strSkuGuid) == false ? new Guid(strSkuGuid) : Guid.Empty;
                        int quantity = Convert.ToInt32(dr1["Quantity"]);
                        double unitPrice = Convert.ToDouble(dr1["UnitPrice"]);
                        string discount = Convert.ToString(dr1["Discount"]);
                        double subtotal = Convert.ToDouble(dr1["SubTotal"]);
                        string discountDisplay = Convert.ToString(dr1["DiscountDisplay"]);

                        // Discount is kept as text while UnitPrice and SubTotal are doubles. No
                        // arithmetic relates them here; the stored SubTotal is copied as it is.
                        TableMapping.CPurchaseOrder.Detail d = new TableMapping.CPurchaseOrder.Detail();
                        d.Product = product;
                        d.Sku = sku;
                        d.Quantity = quantity;
                        d.UnitPrice = unitPrice;
                        d.Discount = discount;
                        d.SubTotal = subtotal;
                        d.DiscountDisplay = discountDisplay;

                        detail.Add(d);
                    }
                }
            }
            return c;
        }

        /// <summary>
        /// The data layer returns the header and detail tables and the DataSet overload maps them.
        /// If fewer than two tables come back, the result is an unfilled CPurchaseOrder.
        /// </summary>
        public static TableMapping.CPurchaseOrder GetPurchaseOrder(Guid GUID)
        {
            DataSet ds = DAPurchaseOrder.GetPurchaseOrder(GUID);

            return GetPurchaseOrder(ds);
        }

        /// <summary>
        /// Returns the data layer's table as is; paramXml is forwarded unchanged, null included.
        /// </summary>
        public static DataTable GetPurchaseOrderListView(string paramXml = null)
        {
            return DAPurchaseOrder.GetPurchaseOrderListView(paramXml);
        }

        /// <summary>
        /// Builds one CPurchaseOrder per distinct header GUID. Table 0 holds header rows and table
        /// 1 holds detail rows linked by PurchaseOrderHeaderGUID. For each GUID, the matching rows
        /// are copied into a fresh two-table DataSet so the DataSet overload can be reused.
        /// Example: three header rows with distinct GUIDs and 2, 0 and 5 matching detail rows give
        /// three orders whose DetailLists hold 2, 0 and 5 lines.
        /// </summary>
        public static List<TableMapping.CPurchaseOrder> GetPurchaseOrderList(string paramXml = null)
        {
            List<TableMapping.CPurchaseOrder> list = new List<TableMapping.CPurchaseOrder>();

            // The paramXml filter is passed on; null loads every order.
            DataSet dsReturn = DAPurchaseOrder.GetPurchaseOrderList(paramXml);
            // ToTable(true, "GUID") keeps one row per GUID value, with only that column, so each
            // GUID is visited once.
            DataTable dtUnique = dsReturn.Tables[0].AsDataView().ToTable(true, "GUID");                 //Filter Unique rows of PurchaseOrderHeader

            foreach (DataRow row in dtUnique.Rows)
            {
                // CopyToDataTable throws InvalidOperationException when Select finds no rows, so
                // an order without detail lines gets an empty detail table.
                DataTable dtHeadersByGUID = dsReturn.Tables[0].Select(string.Format("GUID = '{0}'", Convert.ToString(row["GUID"]))).CopyToDataTable();
                DataRow[] detailRows = dsReturn.Tables[1].Select(string.Format("PurchaseOrderHeaderGUID = '{0}'", Convert.ToString(row["GUID"])));
                // The fallback table has no columns. That is harmless because GetPurchaseOrder
                // reads columns only inside its loop over rows, which runs zero times.
                DataTable dtDetailsByGUID = detailRows.Length > 0 ? detailRows.CopyToDataTable() : new DataTable();

                DataSet dsPurchaseOrder = new DataSet();
                // CopyToDataTable makes tables owned by no DataSet. The tables of dsReturn could
                // not be added here, since a DataTable belongs to at most one DataSet. Order
                // matters: the mapper reads headers from index 0 and details from index 1.
                dsPurchaseOrder.Tables.AddRange(new DataTable[] { dtHeadersByGUID, dtDetailsByGUID });

                TableMapping.CPurchaseOrder p = GetPurchaseOrder(dsPurchaseOrder);

                list.Add(p);
            }
            return list;
        }

        /// <summary>
        /// The boolean result and both out values come straight from
        /// DAPurchaseOrder.SavePurchaseOrder. The user GUID is whatever the static CUserInfo holds
        /// at call time.
        /// </summary>
        public static bool SavePurchaseOrder(TableMapping.CPurchaseOrder purchaseOrder, out Guid docGuid, out string docNumber)
        {
            string strXml = ConvertToXml(purchaseOrder);
            return DAPurchaseOrder.SavePurchaseOrder(strXml, TableMapping.CUserInfo.GUID, out docGuid, out docNumber);
        }

        /// <summary>
        /// Produces a Document root with a Head element and a Detail element. Header fields become
        /// Head attributes. Totals, tax, freight, ship date and remarks become Detail attributes,
        /// and each line becomes one DetailRow child, in DetailList order. Status, PaymentTerm,
        /// Carrier, TaxScheme and each line's Product and Sku must be non-null, or reading their
        /// GUID throws NullReferenceException. InnerXml returns the markup without an XML
        /// declaration.
        /// </summary>
        public static string ConvertToXml(TableMapping.CPurchaseOrder purchaseOrder)
        {
            //Create XML
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode root = xmlDoc.CreateElement("Document");
            xmlDoc.AppendChild(root);
            //Create Element - Head
            XmlNode nodeHead = xmlDoc.CreateElement("Head");
            // These attribute names are what DAPurchaseOrder.SavePurchaseOrder receives, and they
            // need not match the column names read back in GetPurchaseOrder. For example,
            // VendorGuid is written as Vendor and VMiscCost as MISCCost.
            XmlAttribute attribute_ = xmlDoc.CreateAttribute("Vendor");
            attribute_.Value = Convert.ToString(purchaseOrder.VendorGUID);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Contact");
            attribute_.Value = purchaseOrder.Contact;
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("VOrderNumber");
            attribute_.Value = purchaseOrder.VOrderNumber;
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("MISCCost");
            attribute_.Value = purchaseOrder.MISCCOst;
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Phone");
            attribute_.Value = purchaseOrder.Phone;
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Address");
            attribute_.Value = purchaseOrder.Address;
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("DocumentNumber");
            attribute_.Value = purchaseOrder.OrderNumber;
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("OrderDate");
            // The short date of the invariant culture, whatever the machine's regional settings;
            // the time of day is dropped.
            attribute_.Value = purchaseOrder.OrderDate.ToString("d", CultureInfo.InvariantCulture);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Status");
            attribute_.Value = Convert.ToString(purchaseOrder.Status.GUID);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("GUID");
            attribute_.Value = Convert.ToString(purchaseOrder.GUID);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("IsActive");
            attribute_.Value = Convert.ToString(purchaseOrder.IsActive);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("IsDeleted");
            attribute_.Value = Convert.ToString(purchaseOrder.IsDeleted);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("PaymentTerm");
            attribute_.Value = Convert.ToString(purchaseOrder.PaymentTerm.GUID);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("CarrierGUID");
            attribute_.Value = Convert.ToString(purchaseOrder.Carrier.GUID);
            nodeHead.Attributes.Append(attribute_);
            root.AppendChild(nodeHead);

            //Create Element - Detail
            XmlNode nodeDetail = xmlDoc.CreateElement("Detail");
            // Order-level amounts sit as attributes on Detail, and the lines are its child
            // elements.
            attribute_ = xmlDoc.CreateAttribute("TaxScheme");
            attribute_.Value = Convert.ToString(purchaseOrder.TaxScheme.GUID);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Remarks");
            attribute_.Value = purchaseOrder.Remarks;
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Total");
            attribute_.Value = Convert.ToString(purchaseOrder.Total);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("SubTotal");
            attribute_.Value = Convert.ToString(purchaseOrder.SubTotal);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Tax");
            attribute_.Value = Convert.ToString(purchaseOrder.Tax);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Freight");
            attribute_.Value = Convert.ToString(purchaseOrder.Freight);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("ShipDate");
            // Uses the same invariant short-date format as OrderDate, so the time part of ShipDate
            // is not sent.
            attribute_.Value = purchaseOrder.ShipDate.ToString("d", CultureInfo.InvariantCulture);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("TaxDisplay");
            attribute_.Value = Convert.ToString(purchaseOrder.TaxDisplay);
            nodeDetail.Attributes.Append(attribute_);

            foreach (TableMapping.CPurchaseOrder.Detail detail in purchaseOrder.DetailList)
            {
                // Each line becomes one DetailRow with seven attributes. Discount and
                // DiscountDisplay are sent as the text they hold.
                XmlNode nodeDetailRow = xmlDoc.CreateElement("DetailRow");
                XmlAttribute attribute_detail = xmlDoc.CreateAttribute("Product");
                attribute_detail.Value = Convert.ToString(detail.Product.GUID);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("Sku");
                attribute_detail.Value = Convert.ToString(detail.Sku.GUID);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("Quantity");
                attribute_detail.Value = Convert.ToString(detail.Quantity);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("UnitPrice");
                attribute_detail.Value = Convert.ToString(detail.UnitPrice);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("Discount");
                attribute_detail.Value = Convert.ToString(detail.Discount);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("SubTotal");
                attribute_detail.Value = Convert.ToString(detail.SubTotal);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("DiscountDisplay");
                attribute_detail.Value = Convert.ToString(detail.DiscountDisplay);
                nodeDetailRow.Attributes.Append(attribute_detail);
                nodeDetail.AppendChild(nodeDetailRow);
            }

            // Appending Detail after Head fixes the child order of Document: Head first, then
            // Detail.
            root.AppendChild(nodeDetail);

            return xmlDoc.InnerXml;
        }

        /// <summary>
        /// Returns the DataSet from DAPurchaseOrder unchanged; no mapping happens here.
        /// </summary>
        public static System.Data.DataSet GetPrintPurchaseOrderDetail(Guid guid)
        {
            return DAPurchaseOrder.GetPrintPurchaseOrderDetail(guid);
        }

        /// <summary>
        /// searchXml is forwarded as is and the result is returned without mapping.
        /// </summary>
        public static System.Data.DataSet GetPurchaseOrderListReport(string searchXml)
        {
            return DAPurchaseOrder.GetPurchaseOrderListReport(searchXml);
        }
        /// <summary>
        /// Returns the data layer's filter DataSet unchanged.
        /// </summary>
        public static System.Data.DataSet GetPurchaseOrderListReportFilters()
        {
            return DAPurchaseOrder.GetPurchaseOrderListReportFilters();
        }
    }
}
