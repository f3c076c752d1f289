/*
 * Serializes a TableMapping.CReturnOrder into XML and saves it through DAReturnOrder, under the
 * user GUID held in the static CUserInfo. The markup uses the same Document, Head, Detail and
 * DetailRow layout as the purchase and receive orders. Head holds identity, flags, document number
 * and return date. Detail holds the money totals and remarks, with one DetailRow per returned
 * line. Only saving is offered here, and the save gives back a GUID but no document number.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using RALROVO.InventorySystem.DAL;

namespace RALROVO.InventorySystem.BLL
{
    public class BLReturnOrder
    {
      

        /// <summary>
        /// Returns the data layer's flag and the docGuid it sets; returnOrder must already be
        /// filled, because ConvertToXml reads it directly.
        /// </summary>
        public static bool SaveReturnOrder(TableMapping.CReturnOrder returnOrder, out Guid docGuid)
        {
            string strXml = ConvertToXml(returnOrder);
            return DAReturnOrder.SaveReturnOrder(strXml, TableMapping.CUserInfo.GUID, out docGuid);
        }

         /// <summary>
         /// PurchaseOrder and each line's Product and Sku must be non-null, since their GUIDs are
         /// read without checks. String fields are copied as they are.
         /// </summary>
         public static string ConvertToXml(TableMapping.CReturnOrder returnOrder)
        {
            //Create XML
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode root = xmlDoc.CreateElement("Document");
            xmlDoc.AppendChild(root);
            //Create Element - Head
            XmlNode nodeHead = xmlDoc.CreateElement("Head");
            XmlAttribute attribute_ = xmlDoc.CreateAttribute("GUID");
            attribute_.Value = Convert.ToString(returnOrder.GUID);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("PurchaseOrderGUID");
            attribute_.Value = Convert.ToString(returnOrder.PurchaseOrder.GUID);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("IsActive");
            attribute_.Value = Convert.ToString(returnOrder.IsActive);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("IsDeleted");
            attribute_.Value = Convert.ToString(returnOrder.IsDeleted);
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("DocumentNumber");
            attribute_.Value = returnOrder.DocumentNumber;
            nodeHead.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("ReturnDate");
            // Short date in the invariant culture; the time of day is dropped.
            attribute_.Value = returnOrder.ReturnDate.ToString("d", CultureInfo.InvariantCulture);
            nodeHead.Attributes.Append(attribute_);
           
            root.AppendChild(nodeHead);

            //Create Element - Detail
            XmlNode nodeDetail = xmlDoc.CreateElement("Detail");
            // Total, SubTotal, Fee, Refunded and Credit are written as stored; this method does
            // not check that they add up.
            attribute_ = xmlDoc.CreateAttribute("Total");
            attribute_.Value = Convert.ToString(returnOrder.Total);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("SubTotal");
            attribute_.Value = Convert.ToString(returnOrder.SubTotal);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Fee");
            attribute_.Value = Convert.ToString(returnOrder.Fee);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Refunded");
            attribute_.Value = Convert.ToString(returnOrder.Refunded);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Credit");
            attribute_.Value = Convert.ToString(returnOrder.Credit);
            nodeDetail.Attributes.Append(attribute_);
            attribute_ = xmlDoc.CreateAttribute("Remarks");
            attribute_.Value = returnOrder.Remarks;
            nodeDetail.Attributes.Append(attribute_);
           

            // Lines are written in ReturnOrderDetailRowList order, with six attributes each. An
            // empty list leaves Detail with its attributes and no children.
            foreach (TableMapping.CReturnOrder.Detail detail in returnOrder.ReturnOrderDetailRowList)
            {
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

               

                nodeDetail.AppendChild(nodeDetailRow);
            }

            root.AppendChild(nodeDetail);

            return xmlDoc.InnerXml;
        }


    }
}
