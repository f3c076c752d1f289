/*
 * Reads payment terms into CPaymentTerm objects and passes saves on to DAPaymentTerm. An empty
 * table yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALROVO.InventorySystem.TableMapping;
using RALROVO.InventorySystem.DAL;
using System.Data;

namespace RALROVO.InventorySystem.BLL
{
    public class BLPaymentTerm
    {
        public static List<CPaymentTerm> GetPaymentTermList()
        {
            DataTable dt = DAPaymentTerm.GetPaymentTermList();
            if (dt.Rows.Count > 0)
            {
                // The Description column lands in PaymentTermName. DaysDue and IsActive are read
                // as non-nullable, so a null in either throws, while a null GUID becomes
                // Guid.Empty.
                List<CPaymentTerm> PaymentTermList = dt.AsEnumerable().Select(row => new CPaymentTerm()
                {
                    Index = row.Field<int>("Index"),
                    GUID = row.Field<Guid?>("GUID") != null ? row.Field<Guid>("GUID") : Guid.Empty,
                    PaymentTermName = row.Field<String>("Description"),
                    DaysDue = row.Field<Int32>("DaysDue"),
                    IsActive = row.Field<Boolean>("IsActive")

                }).ToList();
                return PaymentTermList;
            }
            else
                return null;
        }

        public static bool SavePaymentTerm(CPaymentTerm paymentTerm)
        {
            return DAPaymentTerm.SavePaymentTerm(paymentTerm);
        }

        /// <summary>
        /// This overload also hands back newGuid as set by DAPaymentTerm; the other overload
        /// returns only the success flag.
        /// </summary>
        public static bool SavePaymentTerm(CPaymentTerm newPaymentTerm, out Guid newGuid)
        {
            return DAPaymentTerm.SavePaymentTerm(newPaymentTerm, out newGuid);
        }
    }
}
