/*
 * Loads one purchase order's payment record with its payment lines, and saves such a record by
 * flattening it into an XML string for the data layer. GetOrderPayment expects a DataSet whose
 * first table holds the payment head and whose second holds the payment lines, and it fills a
 * COrderPayment from them. SaveOrderPayment runs ConvertToXml, which writes the same column names
 * as attributes, then passes the XML and CUserInfo.GUID to DAOrderPayment.
 */
using System;
using System.Globalization;
using System.Linq;
using RALROVO.InventorySystem.TableMapping;
using RALROVO.InventorySystem.DAL;
using System.Data;
using System.Xml;

namespace RALROVO.InventorySystem.BLL
{
    public class BLOrderPayment
    {
        public static COrderPayment GetOrderPayment(Guid purchaseOrderGuid)
        {
            DataSet ds = DAOrderPayment.GetOrderPayment(purchaseOrderGuid);
            // A blank COrderPayment is returned when the DataSet is null, has fewer than two
            // tables, or either table is empty, so callers always get an object even when no
            // payment exists.
            COrderPayment op = new COrderPayment();

            if (ds != null)
            {
                if (ds.Tables.Count > 1)
                {
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dtHead = ds.Tables[0];
                        DataTable dtDetail = ds.Tables[1];

                        // Every head row overwrites the same op, so if several head rows come
                        // back, the last one's values remain.
                        foreach (DataRow dr in dtHead.Rows)
                        {
                            string guid = Convert.ToString(dr["GUID"]);
                            string purchOrderGuid = Convert.ToString(dr["PurchaseOrderHeaderGUID"]);
                            // Convert.ToBoolean throws InvalidCastException on DBNull, so IsActive
                            // and IsDeleted must be non-null in the head row.
                            bool isActive = Convert.ToBoolean(dr["IsActive"]);
                            bool isDeleted = Convert.ToBoolean(dr["IsDeleted"]);
                            string remarks = Convert.ToString(dr["Remarks"]);

                            double balance = 0.0;
                            double paid = 0.0;
                            double total = 0.0;

                            // TryParse leaves 0.0 when parsing fails. A DBNull cell becomes an
                            // empty string through Convert.ToString and so yields 0.0. Parsing
                            // follows the current culture.
                            double.TryParse(Convert.ToString(dr["Balance"]), out balance);
                            double.TryParse(Convert.ToString(dr["Paid"]), out paid);
                            double.TryParse(Convert.ToString(dr["Total"]), out total);

                            // An empty GUID string maps to Guid.Empty, while a non-empty string
                            // that is not a GUID makes the Guid constructor throw FormatException.
                            op.GUID = string.IsNullOrEmpty(guid) ? Guid.Empty : new Guid(guid);
                            op.IsActive = isActive;
                            op.IsDeleted = isDeleted;
                            op.Balance = balance;
                            op.Paid = paid;
                            op.Total = total;
                            op.Remarks = remarks;

                            // Only the purchase order's GUID is filled; the rest of this
                            // CPurchaseOrder stays at its defaults.
                            op.PurchaseOrder = new CPurchaseOrder() { GUID = string.IsNullOrEmpty(purchOrderGuid) ? Guid.Empty : new Guid(purchOrderGuid) };

                            // Clearing first keeps lines added for an earlier head row from piling
                            // up. Every row of the second table is then added, with no match
                            // against the head's GUID.
                            op.PaymentDetail.Clear();

                            foreach (DataRow dr1 in dtDetail.Rows)
                            {
                                COrderPayment.Detail detail = new COrderPayment.Detail();

                                // Convert.ToDateTime is applied directly, so a null PaymentDate
                                // throws.
                                DateTime paymentDate = Convert.ToDateTime(dr1["PaymentDate"]);
                                string paymentMethodGuid = Convert.ToString(dr1["PaymentMethodGUID"]);
                                string referenceNo = Convert.ToString(dr1["ReferenceNumber"]);
                                string remarks1 = Convert.ToString(dr1["Remarks"]);

                                double amount = 0.0;

                                double.TryParse(Convert.ToString(dr1["Amount"]), out amount);

                                detail.Amount = amount;
                                detail.PaymentDate = paymentDate;
                                detail.PaymentMethodGuid = string.IsNullOrEmpty(paymentMethodGuid) ? Guid.Empty : new Guid(paymentMethodGuid);
                                detail.ReferenceNumber = referenceNo;
                                detail.Remarks = remarks1;

                                op.PaymentDetail.Add(detail);
                            }
                        }
                    }
                }
            }

            return op;
        }

        public static bool SaveOrderPayment(COrderPayment orderPayment, out Guid refGuid)
        {
            // The header and its lines go to the data layer as one XML string, with the CUserInfo
            // GUID passed alongside; refGuid holds whatever DAOrderPayment sets.
            string totalXml = ConvertToXml(orderPayment);
            return DAOrderPayment.SaveOrderPayment(totalXml, CUserInfo.GUID, out refGuid);
        }

        private static string ConvertToXml(COrderPayment orderPayment)
        {
            // Builds a Document root holding one Head element with the header attributes, followed
            // by one DetailRow element per payment line. A payment with no lines yields only the
            // Head.
            XmlDocument xDoc = new XmlDocument();
            XmlNode rootNode = xDoc.CreateElement("Document");
            xDoc.AppendChild(rootNode);

            XmlNode headerNode = xDoc.CreateElement("Head");

            XmlAttribute xAttrib = xDoc.CreateAttribute("GUID");
            xAttrib.Value = Convert.ToString(orderPayment.GUID);
            headerNode.Attributes.Append(xAttrib);
            
            xAttrib = xDoc.CreateAttribute("PurchaseOrderHeaderGUID");
            // PurchaseOrder must be set before saving, because its GUID is read here.
            xAttrib.Value = Convert.ToString(orderPayment.PurchaseOrder.GUID);
            headerNode.Attributes.Append(xAttrib);
            
            xAttrib = xDoc.CreateAttribute("IsActive");
            xAttrib.Value = Convert.ToString(orderPayment.IsActive);
            headerNode.Attributes.Append(xAttrib);

            xAttrib = xDoc.CreateAttribute("IsDeleted");
            xAttrib.Value = Convert.ToString(orderPayment.IsDeleted);
            headerNode.Attributes.Append(xAttrib);

            xAttrib = xDoc.CreateAttribute("Total");
            // Numbers are written with Convert.ToString under the current culture, so a Total of
            // 1234.5 becomes 1234,5 where the comma is the decimal separator; booleans come out as
            // True or False.
            xAttrib.Value = Convert.ToString(orderPayment.Total);
            headerNode.Attributes.Append(xAttrib);

            xAttrib = xDoc.CreateAttribute("Paid");
            xAttrib.Value = Convert.ToString(orderPayment.Paid);
            headerNode.Attributes.Append(xAttrib);

            xAttrib = xDoc.CreateAttribute("Balance");
            xAttrib.Value = Convert.ToString(orderPayment.Balance);
            headerNode.Attributes.Append(xAttrib);

            xAttrib = xDoc.CreateAttribute("Remarks");
            xAttrib.Value = Convert.ToString(orderPayment.Remarks);
            headerNode.Attributes.Append(xAttrib);

            rootNode.AppendChild(headerNode);
            
            foreach (COrderPayment.Detail detail in orderPayment.PaymentDetail)
            {
                XmlNode detailNode = xDoc.CreateElement("DetailRow");

                xAttrib = xDoc.CreateAttribute("Amount");
                xAttrib.Value = Convert.ToString(detail.Amount);
                detailNode.Attributes.Append(xAttrib);
                
                xAttrib = xDoc.CreateAttribute("PaymentDate");
                // Only the date is kept, in the invariant culture's short form, so the time of day
                // is lost.
                xAttrib.Value = detail.PaymentDate.ToString("d", CultureInfo.InvariantCulture);
                detailNode.Attributes.Append(xAttrib);
                
                xAttrib = xDoc.CreateAttribute("PaymentMethodGUID");
                xAttrib.Value = Convert.ToString(detail.PaymentMethodGuid);
                detailNode.Attributes.Append(xAttrib);
                
                xAttrib = xDoc.CreateAttribute("ReferenceNumber");
                xAttrib.Value = Convert.ToString(detail.ReferenceNumber);
                detailNode.Attributes.Append(xAttrib);
                
                xAttrib = xDoc.CreateAttribute("Remarks");
                xAttrib.Value = Convert.ToString(detail.Remarks);
                detailNode.Attributes.Append(xAttrib);
                
                
                rootNode.AppendChild(detailNode);
            }

            // No XML declaration was added, so the string starts at the root element. XmlDocument
            // escapes special characters in Remarks or ReferenceNumber inside the attribute text.
            return xDoc.InnerXml;
        }
    }
}
