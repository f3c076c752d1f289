/*
 * Converts between credit customer rows and CCreditCustomer objects for the DACustomer data layer.
 * GetCustomer maps every row of the first table into objects and keeps only the first one. Inserts
 * and updates build a small XML document with one Customer element, whose attributes carry the
 * fields, and send its text to DACustomer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALROVO.InventorySystem.TableMapping;
using RALROVO.InventorySystem.DAL;
using System.Data;
using System.Xml;

namespace RALROVO.InventorySystem.BLL
{
    public class BLCustomer
    {
        public static DataTable LoadCreditCustomerList()
        {
            // Takes Tables[0] directly, so a DataSet with no tables throws here instead of
            // returning an empty table.
            return DACustomer.LoadCreditCustomerList().Tables[0];
        }

        public static CCreditCustomer GetCustomer(Guid customerGuid)
        {
            DataSet dsCustomer = DACustomer.GetCustomer(customerGuid);
            List<CCreditCustomer> lstCustomer = new List<CCreditCustomer>();
            // With no tables the list stays empty and FirstOrDefault gives null, so callers must
            // handle a missing customer.
            if (dsCustomer.Tables.Count > 0)
            {
                CCreditCustomer customer;
                // Every row is mapped even though only the first is returned. A DBNull in GUID,
                // Limit or IsActive makes its conversion throw, while DBNull in a text column
                // becomes an empty string.
                foreach (DataRow row in dsCustomer.Tables[0].Rows)
                {
                    customer = new CCreditCustomer
                    {
                        GUID = new Guid(Convert.ToString(row["GUID"])),
                        CustomerName = Convert.ToString(row["CustomerName"]),
                        CreditCustomerNo = Convert.ToString(row["CreditCustomerNo"]),
                        CustomerSeqNo = Convert.ToString(row["CustomerSeqNo"]),
                        Limit = Convert.ToInt32(row["Limit"]),
                        AddressLine1 = Convert.ToString(row["AddressLine1"]),
                        AddressLine2 = Convert.ToString(row["AddressLine2"]),
                        IsActive = Convert.ToBoolean(row["IsActive"]),
                        PhoneNumber = Convert.ToString(row["PhoneNumber"]),
                        Email = Convert.ToString(row["Email"])
                    };

                    lstCustomer.Add(customer);

                }

            }
            return lstCustomer.FirstOrDefault();
        }

        public static DataSet InsertCustomer(CCreditCustomer customer)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // InsertCustomer and UpdateCustomer build this same NewCustomer root with a single
            // Customer child.
            xmlDoc.LoadXml("<NewCustomer></NewCustomer>");

            XmlElement elem = xmlDoc.CreateElement("Customer");

            elem.SetAttribute("CustomerName", customer.CustomerName);
            elem.SetAttribute("CreditCustomerNo", customer.CreditCustomerNo);
            elem.SetAttribute("CustomerSeqNo", customer.CustomerSeqNo);
            // Limit and IsActive are written with ToString, so they appear as text such as "5000"
            // and "True".
            elem.SetAttribute("Limit", customer.Limit.ToString());
            elem.SetAttribute("AddressLine1", customer.AddressLine1);
            elem.SetAttribute("AddressLine2", customer.AddressLine2);
            elem.SetAttribute("IsActive", customer.IsActive.ToString());
            // CreatedBy is sent only on insert; the update sends ModifiedBy and CustomerGUID
            // instead.
            elem.SetAttribute("CreatedBy", customer.CreatedBy.ToString());
            // A null Email or PhoneNumber leaves the attribute empty.
            elem.SetAttribute("Email", customer.Email);
            elem.SetAttribute("PhoneNumber", customer.PhoneNumber);

            xmlDoc.DocumentElement.AppendChild(elem);

            // InnerXml gives the whole document as one string, such as <NewCustomer><Customer
            // CustomerName="..." ... /></NewCustomer>.
            return DACustomer.InsertCustomer(xmlDoc.InnerXml);
        }

        public static bool UpdateCustomer(CCreditCustomer customer)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<NewCustomer></NewCustomer>");

            XmlElement elem = xmlDoc.CreateElement("Customer");

            elem.SetAttribute("CustomerName", customer.CustomerName);
            elem.SetAttribute("CreditCustomerNo", customer.CreditCustomerNo);
            elem.SetAttribute("CustomerSeqNo", customer.CustomerSeqNo);
            elem.SetAttribute("Limit", customer.Limit.ToString());
            elem.SetAttribute("AddressLine1", customer.AddressLine1);
            elem.SetAttribute("AddressLine2", customer.AddressLine2);
            elem.SetAttribute("IsActive", customer.IsActive.ToString());
            elem.SetAttribute("ModifiedBy", customer.ModifiedBy.ToString());
            elem.SetAttribute("Email", customer.Email);
            elem.SetAttribute("PhoneNumber", customer.PhoneNumber);
            // This is the only attribute that names the customer to change, and InsertCustomer
            // never sends it.
            elem.SetAttribute("CustomerGUID", customer.GUID.ToString());

            xmlDoc.DocumentElement.AppendChild(elem);

            // Unlike InsertCustomer, this returns only the bool that DACustomer gives back.
            return DACustomer.UpdateCustomer(xmlDoc.InnerXml);
        }

        public static DataSet GetMaxCustomerNumber(Guid userID)
        {
            DataSet Dset = new DataSet();
            // As in BLCommon, the catch rethrows, so a failure in DACustomer reaches the caller.
            // userID is passed unchanged.
            try
            {
                Dset = DACustomer.GetMaxCustomerNumber(userID);
            }
            catch (Exception p_Exception)
            {
                throw p_Exception;
            }
            return Dset;
        }

    }

}
