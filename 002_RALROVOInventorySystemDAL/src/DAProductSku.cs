/*
 * Loads the product SKU list as the first table of one stored procedure result, and returns null
 * instead of throwing when the query fails or yields no table.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace RALROVO.InventorySystem.DAL
{
    public class DAProductSku : DAHelper
    {
        public DAProductSku() : base("RALROVOLocal")
        {
        }

        #region GetProductSkuList
        public static DataTable GetProductSkuList()
        {
            try
            {
                Database db = DAHelper.GetDbContext("RALROVOLocal");
                string storedProc = "GetProductSkuList";
                return db.ExecuteDataSet(storedProc).Tables[0];
            }
            catch (Exception exp)
            {
                return null;
            }
        }
        #endregion
    }
}
