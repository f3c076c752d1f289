namespace RALROVO.InventorySystem.BLL {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using DAL;
    using TableMapping;

    public class BLTaxScheme {
        #region GetTaxSchemeList Method

        public static List<CTaxScheme> GetTaxSchemeList() {
            DataTable dtList = DATaxScheme.GetTaxSchemeList();
            if (dtList.Rows.Count > 0) {
                // Each row becomes one scheme; a null GUID column maps to Guid.Empty, while Index, IsActive
                // and TaxSchemePercentage must be non-null or Field<T> throws.
                var list = (from row in dtList.AsEnumerable() select new CTaxScheme {
                                Index             = row.Field<int>("Index"),
                                GUID              = row.Field<Guid?>("GUID") == null ? Guid.Empty : row.Field<Guid>("GUID"),
                                TaxingSchemeName  = row.Field<string>("Description"),
                                PrimaryTaxRate    = row.Field<decimal>("TaxSchemePercentage"),
                                IsActive          = row.Field<bool>("IsActive")
                            }).ToList();
                return list;
            }
            // An empty table yields null rather than an empty list, so callers must check for null
            // before iterating.
            return null;
        }
        #endregion

        #region SaveTaxScheme Method
        /// <summary>
        /// Used to save the Tax Scheme
        /// </summary>
        /// <param name="taxScheme"></param>
        /// <returns></returns>
        public static bool SaveTaxScheme(CTaxScheme taxScheme) {
            return DATaxScheme.SaveTaxScheme(taxScheme);
        }
        /// <summary>
        /// Used to save the Tax Scheme
        /// </summary>
        /// <param name="taxScheme"></param>
        /// <returns></returns>
        public static bool SaveTaxScheme(CTaxScheme taxScheme ,out Guid GUID) {
            return DATaxScheme.SaveTaxScheme(taxScheme,out GUID);
        }
        #endregion
    }
}
