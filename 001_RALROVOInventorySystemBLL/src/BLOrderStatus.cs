/*
 * Reads order statuses through DAOrderStatus and maps each row to a COrderStatus with only Index,
 * GUID and Description set. An empty table gives null rather than an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALROVO.InventorySystem.DAL;
using System.Data;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.BLL
{
    public class BLOrderStatus
    {
        public static List<COrderStatus> GetOrderStatusList()
        {
            DataTable dt = DAOrderStatus.GetOrderStatusList();
            if (dt.Rows.Count > 0)
            {
                // A null GUID column becomes Guid.Empty, but Index has no such fall-back, so a
                // null there throws.
                List<COrderStatus> orderStatusList = dt.AsEnumerable().Select(row => new COrderStatus()
                {
                    Index = row.Field<int>("Index"),
                    GUID = row.Field<Guid?>("GUID") != null ? row.Field<Guid>("GUID") : Guid.Empty,
                    Description = row.Field<String>("Description")
                }).ToList();
                return orderStatusList;
            }
            else
                return null;
        }
    }
}
