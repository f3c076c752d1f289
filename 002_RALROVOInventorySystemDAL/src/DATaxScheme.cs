/*
 * Lists and saves tax schemes through stored procedures on the RALROVOLocal database. Errors never
 * escape: the list returns null and both saves return false. The two SaveTaxScheme overloads call
 * the same SaveTaxScheme procedure with different value lists, and only the overload with an out
 * GUID reads back a result.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;
using System.Data;

namespace RALROVO.InventorySystem.DAL
{
    public class DATaxScheme : DAHelper
    {
        public DATaxScheme() : base("RALROVOLocal")
        {
        }

        #region Methods

        /// <summary>
        /// Get All Tax Scheme List.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetTaxSchemeList()
        {
            DataTable dtTaxSchemeList = new DataTable();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "GetTaxSchemeList";
                // Only the first table of the result is kept. A result with no tables throws here
                // and is caught, giving null.
                dtTaxSchemeList = database.ExecuteDataSet(storedProcedure).Tables[0];
            }
            catch (Exception)
            {
                return null;
            }
            return dtTaxSchemeList;
        }
        /// <summary>
        /// Save Tax Scheme
        /// </summary>
        /// <param name="taxScheme"></param>
        /// <returns></returns>
        public static bool SaveTaxScheme(CTaxScheme taxScheme)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "SaveTaxScheme";
                // This overload sends only the name and the primary rate, with no GUID or active
                // flag.
                object[] paramValues = 
                { 
                    taxScheme.TaxingSchemeName, 
                    taxScheme.PrimaryTaxRate
                };
                database.ExecuteNonQuery(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Save TaxScheme.
        /// </summary>
        /// <param name="taxScheme"></param>
        /// <returns></returns>
        public static bool SaveTaxScheme(CTaxScheme taxScheme, out Guid GUID)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "SaveTaxScheme";
                object[] paramValues =
                { 
                    taxScheme.GUID,
                    taxScheme.TaxingSchemeName,
                    taxScheme.PrimaryTaxRate,
                    taxScheme.IsActive
                };
                // ExecuteScalar's first column of the first row is read as text and parsed. A null
                // or non-GUID result makes new Guid throw, so the catch sets GUID to Guid.Empty
                // and returns false.
                GUID = new Guid(Convert.ToString(database.ExecuteScalar(storedProcedure, paramValues)));
            }
            catch (Exception)
            {
                GUID = Guid.Empty;
                return false;
            }
            return true;
        }
        #endregion
    }
}
