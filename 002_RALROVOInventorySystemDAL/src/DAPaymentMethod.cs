/*
 * Loads the payment method lookup as the first table of one stored procedure result. Errors,
 * including a result with no tables, are not caught and reach the caller.
 */
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace RALROVO.InventorySystem.DAL
{
    public class DAPaymentMethod:DAHelper
    {
        public DAPaymentMethod() : base("RALROVOLocal")
        {
        }

        #region  GetPaymentMethodList

        public static DataTable GetPaymentMethodList()
        {
                Database db = GetDbContext("RALROVOLocal");
                string storedProc = "GetPaymentMethodList";
                return db.ExecuteDataSet(storedProc).Tables[0];
            
        }
        #endregion

        
    }
}
