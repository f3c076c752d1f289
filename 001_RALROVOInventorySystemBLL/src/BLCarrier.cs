/*
 * Maps the carrier table from DACarrier into CCarrier objects, and sends carrier saves back to
 * DACarrier. One save overload also returns a GUID through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALROVO.InventorySystem.TableMapping;
using RALROVO.InventorySystem.DAL;
using System.Data;

namespace RALROVO.InventorySystem.BLL
{
    public class BLCarrier
    {
        public static List<CCarrier> GetCarrierList()
        {
            DataTable dt = DACarrier.GetCarrierList();

            // An empty table returns null rather than an empty list, so callers must check for
            // null before iterating.
            if (dt.Rows.Count > 0)
            {
                // A null GUID column becomes Guid.Empty, and the Description column fills
                // CarrierName.
                List<CCarrier> lstCarrier = dt.AsEnumerable().Select(row => new CCarrier
                {
                    Index = row.Field<Int32>("Index"),
                    GUID = !row.Field<Guid?>("GUID").HasValue ? Guid.Empty : row.Field<Guid?>("GUID").Value,
                    CarrierName = row.Field<string>("Description"),
                    IsActive = row.Field<Boolean>("IsActive")
                }).ToList();

                return lstCarrier;
            }

            return null;
        }

        public static bool SaveCarrier( CCarrier carrier )
        {
            return DACarrier.SaveCarrier( carrier );
        }

        public static bool SaveCarrier(CCarrier carrier, out Guid GUID)
        {
            // GUID holds whatever DACarrier assigns through its own out parameter.
            return DACarrier.SaveCarrier(carrier, out GUID);
        }
    }
}
