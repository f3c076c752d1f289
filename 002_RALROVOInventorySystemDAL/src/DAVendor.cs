/*
 * Reads, saves and toggles vendors, and builds vendor report data, through stored procedures on
 * the RALROVOLocal database. The three list and lookup methods rethrow errors and return the first
 * table of the result. SaveVendor, GetVendorsWithProducts and ActivateDeactivateVendor turn errors
 * into false or null. SaveVendor maps empty GUIDs to nulls before sending, and
 * ActivateDeactivateVendor reads the logged-in user from the static CUserInfo that
 * ValidateUserLogin sets.
 */
using RALROVO.InventorySystem.TableMapping;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;

namespace RALROVO.InventorySystem.DAL
{
    public class DAVendor : DAHelper
    {
        public DAVendor() : base("RALROVOLocal")
        {
        }

        #region Methods
        /// <summary>
        /// An error reaches the caller as it is.
        /// </summary>
        public static DataTable getOnlyVendorList()
        {
            DataSet result = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "getOnlyVendorList";
                result = database.ExecuteDataSet(storedProcedure);
            }
            catch (Exception) { throw; }
            // Only the first table is returned. A result with no tables throws
            // IndexOutOfRangeException here, outside the try.
            return result.Tables[0];
        }

        /// <summary>
        /// Get Vendor List.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetVendorList()
        {
            DataSet result = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "GetVendorList";
                // The array holds one null element, so the procedure gets one parameter with a
                // null value instead of no parameters.
                object[] paramValues = { null };
                result = database.ExecuteDataSet(storedProcedure, paramValues);
            }
            catch (Exception) { throw; }
            return result.Tables[0];
        }

        public static DataTable GetVendor(string GUID)
        {
            DataSet result = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "GetVendor";
                // A GUID string that is not valid throws inside the try, and that error reaches
                // the caller.
                object[] paramValues = { new Guid(GUID) };
                result = database.ExecuteDataSet(storedProcedure, paramValues);
            }
            catch (Exception) { throw; }
            return result.Tables[0];
        }

        public static bool SaveVendor(CVendor vendor)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "SaveVendor";
                // Values go by position and must follow the procedure's parameter order, 21 in
                // all. Each GUID field equal to Guid.Empty is sent as null instead; for example, a
                // vendor with no city has CityID Guid.Empty and sends null in that slot. The
                // (object) cast gives both branches of each conditional a common type.
                object[] paramValues =
                {
                    vendor.VendorName,
                    vendor.ContactPerson,
                    vendor.AddressLine1,
                    vendor.AddressLine2,
                    vendor.CityID == Guid.Empty?null:(object)vendor.CityID,
                    vendor.StateID == Guid.Empty?null:(object)vendor.StateID,
                    vendor.CountryID == Guid.Empty?null:(object)vendor.CountryID,
                    vendor.Email,
                    vendor.Fax,
                    vendor.Phone,
                    vendor.AccountNumberGUID == Guid.Empty?null:(object)vendor.AccountNumberGUID,
                    vendor.ModifiedBy == Guid.Empty?null:(object)vendor.ModifiedBy,
                    vendor.CreatedBy == Guid.Empty?null:(object)vendor.CreatedBy,
                    vendor.IsSynced,
                    vendor.IsActive,
                    vendor.GUID == Guid.Empty ? null : (object)vendor.GUID,
                    vendor.PaymentTermID == Guid.Empty?null :(object)vendor.PaymentTermID,
                    vendor.TaxSchemeID == Guid.Empty?null :(object)vendor.TaxSchemeID,
                    vendor.CarrierID == Guid.Empty?null :(object)vendor.CarrierID,
                    vendor.Remarks,
                    vendor.ZipPostalCode
                };
                // Any error gives false. The procedure's result is not read, so true means only
                // that the call ran.
                database.ExecuteNonQuery(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Get Vendor With Products
        /// </summary>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public static DataSet GetVendorsWithProducts(string paramList = null)
        {
            DataSet dsVendor = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "GetVendorsWithProducts";
                // A null paramList is passed as the procedure's single value, and any failure
                // gives null.
                object[] paramValues = { paramList };
                dsVendor = database.ExecuteDataSet(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return null;
            }
            return dsVendor;
        }
        /// <summary>
        /// Method to Activate/Deactivate Vendor.
        /// </summary>
        /// <param name="vendor">Vendor</param>
        /// <returns>true or false.</returns>
        public static bool ActivateDeactivateVendor(CVendor vendor)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "ActivateDeactivateVendor";

                // The vendor's current flag is sent inverted, so IsActive true sends false and
                // false sends true. CUserInfo.GUID is the user set by the last successful
                // ValidateUserLogin.
                object[] paramValues ={
                                          vendor.GUID,
                                          !(vendor.IsActive),
                                          CUserInfo.GUID
                                      };
                database.ExecuteNonQuery(storedProcedure, paramValues);
            }
            catch
            {
                // This catch has no exception type, so it takes every exception and returns false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method to get filters for vendor list report.
        /// </summary>
        /// <returns>Filters(DataSet)</returns>
        public static DataSet GetVendorListReportFilters()
        {
            // The report filter and report methods have no catch, so their errors reach the
            // caller.
            Database database = GetDbContext("RALROVOLocal");
            return database.ExecuteDataSet("GetVendorListReportFilters");
        }

        /// <summary>
        /// Method to get vendor list.
        /// </summary>
        /// <param name="paramXml">Parameters string</param>
        /// <returns>Vendor List(DataSet)</returns>
        public static DataSet GetVendorListReport(string paramXml)
        {
            Database database = GetDbContext("RALROVOLocal");
            // The report comes from the rpt_Vendor procedure, which receives the whole filter as
            // one XML string.
            string storedProcedure = "rpt_Vendor";
            object[] paramValues = { paramXml };
            return database.ExecuteDataSet(storedProcedure, paramValues);
        }
        #endregion
    }
}
