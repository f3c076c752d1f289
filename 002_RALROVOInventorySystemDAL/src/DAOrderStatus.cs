/*
 * Loads the order status lookup as the first table of one stored procedure result. Errors are not
 * caught, so a failed query or a result with no tables throws to the caller.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace RALROVO.InventorySystem.DAL
{
    public class DAOrderStatus : DAHelper
    {
        public DAOrderStatus() : base("RALROVOLocal")
        {
        }

        #region GetOrderStatusList
        public static DataTable GetOrderStatusList()
        {
                Database db = GetDbContext("RALROVOLocal");
                string storedProc = "GetOrderStatusList";
                return db.ExecuteDataSet(storedProc).Tables[0];
        }
        #endregion
    }
}
