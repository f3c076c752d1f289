/*
 * Reads and saves carriers through stored procedures and reports failure through the return value
 * rather than by throwing. Any error becomes null for the list or false for a save.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.DAL
{
    public class DACarrier:DAHelper
    {
        /// <summary>
        /// This function returns carrier list
        /// </summary>
        /// <returns></returns>
        public static DataTable GetCarrierList()
        {
            DataTable dt = new DataTable();

            try
            {
                Database db = DAHelper.GetDbContext();
                // This overload treats the string as a stored procedure name with no parameter
                // values, and only its first result set is kept.
                DataSet ds = db.ExecuteDataSet("GetCarrierList");

                // If the procedure returns no result set, Tables[0] throws, and the catch below
                // turns that into null.
                dt = ds.Tables[0];
            }

            catch (Exception)
            {
                return null;
            }

            return dt;
        }

        /// <summary>
        /// This function saves carrier information
        /// </summary>
        /// <param name="carrier"></param>
        /// <returns></returns>
        public static bool SaveCarrier(CCarrier carrier)
        {
            try
            {
                Database db = DAHelper.GetDbContext();
                // Passes only the carrier's name. Any result is ignored, so true means only that
                // no exception was thrown.
                db.ExecuteNonQuery("SaveCarrier", carrier.CarrierName);
            }

            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This function saves carrier information
        /// </summary>
        /// <param name="carrier"></param>
        /// <returns></returns>
        public static bool SaveCarrier(CCarrier carrier, out Guid GUID)
        {
            try
            {
                Database db = DAHelper.GetDbContext();
                // Reads the first column of the first row as the saved GUID. For example, a scalar
                // "3F2504E0-4F89-11D3-9A0C-0305E82C3301" becomes that Guid. A null or DBNull
                // result converts to an empty string, which the Guid constructor rejects, so the
                // method returns false.
                GUID = new Guid(Convert.ToString(db.ExecuteScalar("SaveCarrier", carrier.GUID, carrier.CarrierName, carrier.IsActive)));
            }

            catch (Exception)
            {
                // An out parameter must be assigned on every path, so a failure reports Guid.Empty
                // alongside false.
                GUID = Guid.Empty;
                return false;
            }

            return true;
        }
    }
}
