/*
 * Business-layer vendor access: most methods forward to DAVendor and return its DataTable or
 * DataSet untouched. The mapping work is in GetVendor(DataRow), which turns one row into a CVendor
 * and puts defaults in place of null columns. GetVendorList(DataTable) applies that mapping to
 * every row, and GetVendor(string) fetches rows by GUID and goes through the list mapper, so a
 * lookup passes through all three methods in that order.
 */
namespace RALROVO.InventorySystem.BLL {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using DAL;
    using TableMapping;

    public class BLVendor {

        #region getOnlyVendorList
        /// <summary>
        /// Passes through to DAVendor's separate query; the returned table is not mapped into
        /// CVendor objects.
        /// </summary>
        public static DataTable getOnlyVendorList() {
            return DAVendor.getOnlyVendorList();
        }
        #endregion getOnlyVendorList

        #region GetVendorList
        public static DataTable GetVendorList() {
           return DAVendor.GetVendorList();
        }
        #endregion

        #region GetVendor Method
        /// <summary>
        /// Used to get Vendor
        /// </summary>
        /// <returns></returns>
        public static CVendor GetVendor(string GUID) {
            DataTable dtList = DAVendor.GetVendor(GUID);
            // GetVendorList returns null on no rows, so no matching vendor gives null.
            List<CVendor> list = GetVendorList(dtList);
            return list == null ? null : list.FirstOrDefault();
        }
        /// <summary>
        /// Used to get Vendor from datarow
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static CVendor GetVendor(DataRow row) {
            // Every column named here must exist in the row's table, or Field throws
            // ArgumentException. Null GUID columns map to Guid.Empty and null dates to
            // DateTime.MinValue. Index must be non-null. Null text stays null. A null IsSynced
            // reads as false, while a null IsActive reads as true. The Zipcode column fills
            // ZipPostalCode.
            CVendor vendor = new CVendor {
                                    Index          = row.Field<int>("Index"),
                                    VendorName     = row.Field<string>("VendorName"),
                                    ContactPerson  = row.Field<string>("ContactPerson"),
                                    Email          = row.Field<string>("Email"),
                                    Fax            = row.Field<string>("Fax"),
                                    Phone          = row.Field<string>("Phone"),
                                    AddressLine1   = row.Field<string>("AddressLine1"),
                                    AddressLine2   = row.Field<string>("AddressLine2"),
                                    CityID         = row.Field<Guid?>("CityID")        == null ? Guid.Empty : row.Field<Guid>("CityID"),
                                    StateID        = row.Field<Guid?>("StateID")       == null ? Guid.Empty : row.Field<Guid>("StateID"),
                                    CountryID      = row.Field<Guid?>("CountryID")     == null ? Guid.Empty : row.Field<Guid>("CountryID"),
                                    CreatedBy      = row.Field<Guid?>("CreatedBy")     == null ? Guid.Empty : row.Field<Guid>("CreatedBy"),
                                    AccountNumberGUID = row.Field<Guid?>("AccountNumberGUID") == null ? Guid.Empty : row.Field<Guid>("AccountNumberGUID"),
                                    ModifiedBy     = row.Field<Guid?>("ModifiedBy")    == null ? Guid.Empty : row.Field<Guid>("ModifiedBy"),
                                    GUID           = row.Field<Guid?>("GUID")          == null ? Guid.Empty : row.Field<Guid>("GUID"),
                                    ModifiedDate   = row.Field<DateTime?>("ModifiedDate") == null ? DateTime.MinValue : row.Field<DateTime>("ModifiedDate"),
                                    CreatedDate    = row.Field<DateTime?>("CreatedDate")  == null ? DateTime.MinValue : row.Field<DateTime>("CreatedDate"),
                                    IsSynced       = row.Field<bool?>("IsSynced") != null && row.Field<bool>("IsSynced"),
                                    IsActive       = row.Field<bool?>("IsActive") == null || row.Field<bool>("IsActive"),
                                    PaymentTermID  = row.Field<Guid?>("PaymentTermID")     == null ? Guid.Empty : row.Field<Guid>("PaymentTermID"),
                                    TaxSchemeID    = row.Field<Guid?>("TaxSchemeID") == null ? Guid.Empty : row.Field<Guid>("TaxSchemeID"),
                                    CarrierID      = row.Field<Guid?>("CarrierID") == null ? Guid.Empty : row.Field<Guid>("CarrierID"),
                                    Remarks        = row.Field<string>("Remarks"),
                                    ZipPostalCode  = row.Field<string>("Zipcode")                   
                                };
            return vendor;
        }
        /// <summary>
        /// Used to get vendor list
        /// </summary>
        /// <param name="dtVendor"></param>
        /// <returns></returns>
        public static List<CVendor> GetVendorList(DataTable dtVendor) {
            // dtVendor must not be null. One CVendor is built per row, in row order.
            if (dtVendor.Rows.Count > 0) {
                List<CVendor> vendorList = new List<CVendor>();
                foreach (DataRow row in dtVendor.Rows) {
                    vendorList.Add(GetVendor(row));
                }
                return vendorList;
            }
            // Zero rows return null rather than an empty list, so callers must check for null
            // before iterating.
            return null;
        } 
        #endregion

        #region SaveVendor Method
        /// <summary>
        /// Used to save Vendor
        /// </summary>
        /// <param name="vendor"></param>
        /// <returns></returns>
        public static bool SaveVendor (CVendor vendor) {
            // The whole CVendor is handed to DAVendor; nothing is validated or converted here.
            return DAVendor.SaveVendor(vendor);
        }
        #endregion       

        #region GetVendorsWithProducts Method
        /// <summary>
        /// The optional filter string is passed on as given, with null as the default.
        /// </summary>
        public static DataSet GetVendorsWithProducts(string paramList = null) {
            return DAVendor.GetVendorsWithProducts(paramList);
        }
        #endregion

        #region ActivateDeactivateVendor Method

        /// <summary>
        /// used to activate,Deactivate Vendor Record
        /// </summary>
        /// <param name="vendor"></param>
        /// <returns></returns>
        public static bool ActivateDeactivateVendor(CVendor vendor) {
            // The vendor object is passed whole; DAVendor decides which of its fields drive the
            // status change.
            return DAVendor.ActivateDeactivateVendor(vendor);
        }
        #endregion

        #region Vendor List Report Method

        #region GetVendorListReportFilters Method
        /// <summary>
        /// Gets Vendor in System
        /// </summary>
        /// <returns></returns>
        public static DataSet GetVendorListReportFilters() {
            return DAVendor.GetVendorListReportFilters();
        }
        #endregion

        /// <summary>
        /// paramXml goes to DAVendor unparsed, and the report DataSet comes back unchanged.
        /// </summary>
        public static DataSet GetVendorListReport(string paramXml) {
            return DAVendor.GetVendorListReport(paramXml);
        }
        #endregion Vendor List Report Method
    }
}
