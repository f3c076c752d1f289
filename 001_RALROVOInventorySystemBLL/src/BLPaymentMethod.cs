/*
 * Builds the list of payment methods from DAPaymentMethod rows, keeping only GUID and Description.
 */
using System;
using System.Collections.Generic;
using RALROVO.InventorySystem.DAL;
using System.Data;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.BLL
{
    public class BLPaymentMethod
    {
        public static List<CPaymentMethod> GetPaymentMethodList()
        {
            DataTable dt = DAPaymentMethod.GetPaymentMethodList();
            // The list is created before the row check, so a table with no rows gives an empty
            // list rather than null, unlike the list readers of BLGeneral.
            List<CPaymentMethod> paymentMethodList = new List<CPaymentMethod>();
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // A null or blank GUID cell becomes an empty string, which the Guid
                    // constructor rejects with FormatException.
                    Guid guid = new Guid(Convert.ToString(dr["GUID"]));
                    string desc = Convert.ToString(dr["Description"]);
                    CPaymentMethod paymentMeth = new CPaymentMethod() { GUID = guid, Description = desc };
                    paymentMethodList.Add(paymentMeth);
                }
            }
           
            return paymentMethodList;
        }

    }
}
