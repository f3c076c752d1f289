/*
 * Loads the receive record kept against a purchase order into a TableMapping.CReceiveOrder, and
 * serializes one back to XML for saving. GetReceiveOrder asks DAReceiveOrder for a header table
 * and a line table keyed by the purchase order's GUID, then maps them. SaveReceiveOrder runs
 * ConvertToXml and passes the markup, with the static CUserInfo.GUID, to
 * DAReceiveOrder.SaveReceiveOrder. The XML uses a Document root with Head and Detail elements and
 * one DetailRow per line.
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
    public class BLReceiveOrder
    {
        /// <summary>
        /// The argument is a purchase-order GUID, not a receive-order GUID. The result is filled
        /// only when the DataSet exists, has at least two tables, and both of the first two tables
        /// have rows. A header with no lines, or lines with no header, gives back the freshly
        /// constructed object unfilled.
        /// </summary>
        public static TableMapping.CReceiveOrder GetReceiveOrder(Guid purchaseOrderGuid)
        {
            DataSet ds = DAReceiveOrder.GetReceiveOrder(purchaseOrderGuid);
            TableMapping.CReceiveOrder receiveOrder = new TableMapping.CReceiveOrder();

            if (ds != null)
            {
                if (ds.Tables.Count >= 2)
                {
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[1].Rows.Count > 0)
                    {
                        DataTable dt1 = ds.Tables[0];
                        DataTable dt2 = ds.Tables[1];

                        foreach (DataRow dr in dt1.Rows)
                        {
                            // GUID columns accept DBNull, which becomes an empty string and then
                            // Guid.Empty. The boolean and integer columns throw
                            // InvalidCastException on DBNull.
                            string strGuid = Convert.ToString(dr["GUID"]);
                            string strPoGuid = Convert.ToString(dr["PurchaseOrderHeaderGUID"]);
                            string docNumber = Convert.ToString(dr["DocumentNumber"]);
                            bool isFullyReceived = Convert.ToBoolean(dr["IsFullyReceived"]);
                            int totalQtyOrdered = Convert.ToInt32(dr["TotalQuantityOrdered"]);
                            int totalQtyReceived = Convert.ToInt32(dr["TotalQuantityReceived"]);
                            string remarks = Convert.ToString(dr["Remarks"]);
                            bool isActive = Convert.ToBoolean(dr["IsActive"]);
                            bool isDeleted = Convert.ToBoolean(dr["IsDeleted"]);

                            receiveOrder.GUID = string.IsNullOrEmpty(strGuid) == false ? new Guid(strGuid) : Guid.Empty;
                            // Writes into the PurchaseOrder object that the CReceiveOrder already
                            // holds, instead of assigning a new one.
                            receiveOrder.PurchaseOrder.GUID = string.IsNullOrEmpty(strPoGuid) == false ? new Guid(strPoGuid) : Guid.Empty;
                            receiveOrder.IsActive = isActive;
                            receiveOrder.IsDeleted = isDeleted;
                            receiveOrder.DocumentNumber = docNumber;
                            receiveOrder.IsFullyReceived = isFullyReceived;
                            receiveOrder.Remarks = remarks;
                            receiveOrder.TotalQuantityOrdered = totalQtyOrdered;
                            receiveOrder.TotalQuantityReceived = totalQtyReceived;

                            List<TableMapping.CReceiveOrder.Detail> detail = receiveOrder.ReceiveOrderDetailRowList;
                            // All rows of the second table become lines, with no check against the
                            // header.
                            foreach (DataRow dr1 in dt2.Rows)
                            {
                                string productGuid = Convert.ToString(dr1["ProductGUID"]);
                                string skuGuid = Convert.ToString(dr1["SkuGUID"]);
                                int orderedQty = Convert.ToInt32(dr1["OrderQuantity"]);
                                int receivedQty = Convert.ToInt32(dr1["ReceiveQuantity"]);
                                // Both dates must be present, because Convert.ToDateTime throws on
                                // DBNull.
                                DateTime receiveDate =Convert.ToDateTime(dr1["ReceiveDate"]);
                                DateTime receiveDateExp=Convert.ToDateTime(dr1["ExpiryDate"]);
                                

                                TableMapping.CReceiveOrder.Detail d=new TableMapping.CReceiveOrder.Detail();
                                d.OrderedQuantity =orderedQty ;
                                d.PurPrice=Convert.ToDouble(dr1["purPrice"]);
                                d.MRP= Convert.ToDouble(dr1["MRP"]);
                                d.ReceivedQuantity = receivedQty;
                                d.ReceiveDate = receiveDate;
                                d.ReceiveDateExp = receiveDateExp;
                                // Product and Sku get new objects that hold only the GUID;
                                // Guid.Empty stands for a missing value.
                                d.Product= new TableMapping.CProduct(){ GUID=string.IsNullOrEmpty( productGuid) == false ? new Guid(productGuid):Guid.Empty};
                                d.Sku = new TableMapping.CSKU() {GUID=string.IsNullOrEmpty(skuGuid) == false ? new Guid(skuGuid):Guid.Empty };

                                detail.Add(d);
                            }


                        }

                    }
                }
            }
            return receiveOrder;
        }

        /// <summary>
        /// Returns the data layer's success flag; docGuid and documentNumber are whatever
        /// DAReceiveOrder.SaveReceiveOrder sets. The user GUID is read from the static CUserInfo at
        /// call time.
        /// </summary>
        public static bool SaveReceiveOrder(TableMapping.CReceiveOrder receiveOrder, out Guid docGuid,out string  documentNumber)
        {
            string strXml = ConvertToXml(receiveOrder);
            return DAReceiveOrder.SaveReceiveOrder(strXml, TableMapping.CUserInfo.GUID, out docGuid, out documentNumber);
        }

        /// <summary>
        /// Head carries identity and status: GUID, PurchaseOrderGUID, the two flags, DocumentNumber
        /// and IsFullyReceived. Detail carries the two totals and Remarks, then one DetailRow per
        /// line in list order. IsFullyReceived and the totals are sent as stored on the object;
        /// nothing here recomputes them from the lines. PurchaseOrder and each line's Product and
        /// Sku must be non-null.
        /// </summary>
        public static string ConvertToXml(TableMapping.CReceiveOrder receiveOrder)
        {
            //Create XML
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode root = xmlDoc.CreateElement("Document");
            xmlDoc.AppendChild(root);
            //Create Element - Head
            XmlNode nodeHead = xmlDoc.CreateElement("Head");
            XmlAttribute attribute_ = xmlDoc.CreateAttribute("GUID");
            attribute_.Value = Convert.ToString(receiveOrder.GUID);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("PurchaseOrderGUID");
            // PurchaseOrder must be set before saving; GetReceiveOrder fills its GUID.
            attribute_.Value = Convert.ToString(receiveOrder.PurchaseOrder.GUID);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("IsActive");
            attribute_.Value = Convert.ToString(receiveOrder.IsActive);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("IsDeleted");
            attribute_.Value = Convert.ToString(receiveOrder.IsDeleted);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("DocumentNumber");
            attribute_.Value = receiveOrder.DocumentNumber;
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("IsFullyReceived");
            attribute_.Value = Convert.ToString( receiveOrder.IsFullyReceived);
            nodeHead.Attributes.Append(attribute_);
            
            root.AppendChild(nodeHead);

            //Create Element - Detail
            XmlNode nodeDetail = xmlDoc.CreateElement("Detail");
            attribute_ = xmlDoc.CreateAttribute("TotalQtyOrdered");
            attribute_.Value = Convert.ToString(receiveOrder.TotalQuantityOrdered);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("TotalQtyReceived");
            attribute_.Value = Convert.ToString(receiveOrder.TotalQuantityReceived);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Remarks");
            attribute_.Value = receiveOrder.Remarks;
            nodeDetail.Attributes.Append(attribute_);
           
            foreach (TableMapping.CReceiveOrder.Detail detail in receiveOrder.ReceiveOrderDetailRowList)
            {
                XmlNode nodeDetailRow = xmlDoc.CreateElement("DetailRow");
                XmlAttribute attribute_detail = xmlDoc.CreateAttribute("Product");
                attribute_detail.Value = Convert.ToString(detail.Product.GUID);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("Sku");
                attribute_detail.Value = Convert.ToString(detail.Sku.GUID);
                nodeDetailRow.Attributes.Append(attribute_detail);
                // The Quantity attribute carries the received amount; the ordered amount is sent
                // separately as OrderQty.
                attribute_detail = xmlDoc.CreateAttribute("Quantity");
                attribute_detail.Value = Convert.ToString(detail.ReceivedQuantity);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("ReceiveDate");
                // Dates are written with both date and time in the invariant culture, unlike the
                // short-date format used for purchase orders.
                attribute_detail.Value = Convert.ToString(detail.ReceiveDate, CultureInfo.InvariantCulture);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("ReceiveDateExp");
                attribute_detail.Value = Convert.ToString(detail.ReceiveDateExp, CultureInfo.InvariantCulture);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("OrderQty");
                attribute_detail.Value = Convert.ToString(detail.OrderedQuantity);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("PurPrice");
                attribute_detail.Value = Convert.ToString(detail.PurPrice);
                nodeDetailRow.Attributes.Append(attribute_detail);
                attribute_detail = xmlDoc.CreateAttribute("MRP");
                attribute_detail.Value = Convert.ToString(detail.MRP);
                nodeDetailRow.Attributes.Append(attribute_detail);

                

                nodeDetail.AppendChild(nodeDetailRow);
            }

            root.AppendChild(nodeDetail);

            return xmlDoc.InnerXml;
        }

        /// <summary>
        /// Forwards the GUID to DAReceiveOrder.ResetPOReceive and returns its DataSet as is;
        /// nothing is mapped here.
        /// </summary>
        public static System.Data.DataSet ResetPOReceive(Guid guid)
        {
            return DAReceiveOrder.ResetPOReceive(guid);
        }
        /// <summary>
        /// Returns the print DataSet from the data layer unchanged.
        /// </summary>
        public static System.Data.DataSet GetPrintReceiveOrderDetail(Guid guid)
        {
            return DAReceiveOrder.GetPrintReceiveOrderDetail(guid);
        }
 
    }
}
