/*
 * Reads and saves payment terms through stored procedures and reports failures as return values.
 * The list returns null, and the saves return false, with Guid.Empty as the new GUID in the out
 * overload.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.DAL
{
    public class DAPaymentTerm : DAHelper
    {
        public DAPaymentTerm() : base("RALROVOLocal")
        {
        }

        #region GetPaymentTerm
        public static DataTable GetPaymentTermList()
        {
            DataTable paymentTerm=new DataTable();
            try
            {
                Database db = GetDbContext("RALROVOLocal");
                string storedProc = "GetPaymentTermList";
                paymentTerm = db.ExecuteDataSet(storedProc).Tables[0];
            }
            catch(Exception exp)
            {
                // On error this returns null, not the empty table created first, so callers must
                // check for null.
                return null;
            }

            return paymentTerm;
        }
        #endregion

        #region SavePaymentTerm

        public static bool SavePaymentTerm(CPaymentTerm paymentTerm)
        {
            try
            {
                Database db = GetDbContext("RALROVOLocal");
                string storedProc = "SavePaymentTerm";
                 // The affected-row count is ignored, so success means only that no exception was
                 // raised.
                 db.ExecuteNonQuery(storedProc, paymentTerm.PaymentTermName, paymentTerm.DaysDue);
            }
            catch (Exception exp)
            {
                return false;
            }
            return true;
        }

        public static bool SavePaymentTerm(CPaymentTerm newPaymentTerm, out Guid newGuid)
        {
            try
            {
                Database db = GetDbContext("RALROVOLocal");
                string storedProc = "SavePaymentTerm";
                // The scalar's string form is parsed as the new GUID. A null result becomes an
                // empty string, new Guid then throws FormatException, and the catch returns false
                // with Guid.Empty.
                newGuid =new Guid(Convert.ToString( db.ExecuteScalar(storedProc, newPaymentTerm.GUID, newPaymentTerm.PaymentTermName, newPaymentTerm.DaysDue,newPaymentTerm.IsActive)));
            }
            catch (Exception exp)
            {
                newGuid = Guid.Empty;
                return false;
            }
            return true;
        }
        #endregion
    }
}
