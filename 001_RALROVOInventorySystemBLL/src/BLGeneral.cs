/*
 * Reads country, state/province and city rows through DAGeneral and turns each row into a typed
 * object from TableMapping. Save calls and the combined country-state-city DataSet pass straight
 * through. The three list readers share one pattern: fetch a DataTable, return null when it has no
 * rows, and otherwise map each row, replacing null columns with defaults. Callers therefore have
 * to test for null rather than for an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RALROVO.InventorySystem.DAL;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.BLL
{
    public class BLGeneral
    {
        public static List<CCountry> GetCountryList()
        {
            DataTable dt = DAGeneral.GetCountryList();
            // An empty table yields null, not an empty list, so a caller must test for null before
            // iterating.
            if (dt.Rows.Count > 0)
            {
                // Each nullable column is read first as Guid?, bool? or DateTime? and replaced by
                // Guid.Empty, false or DateTime.MinValue when null; for example, a row whose
                // ModifiedDate is DBNull gets DateTime.MinValue. Index is read as a plain int, so
                // a null Index makes Field throw InvalidCastException.
                List<CCountry> countryList = dt.AsEnumerable().Select(row => new CCountry()
                {
                    Index = row.Field<int>("Index"),
                    GUID = row.Field<Guid?>("GUID") != null ? row.Field<Guid>("GUID") : Guid.Empty,
                    CreatedBy = row.Field<Guid?>("CreatedBy") != null ? row.Field<Guid>("CreatedBy") : Guid.Empty,
                    ModifiedBy = row.Field<Guid?>("ModifiedBy") != null ? row.Field<Guid>("ModifiedBy") : Guid.Empty,
                    Description = row.Field<String>("Description"),
                    IsSynced = row.Field<bool?>("IsSynced") != null ? row.Field<bool>("IsSynced") : false,
                    IsActive = row.Field<bool?>("IsActive") != null ? row.Field<bool>("IsActive") : false,
                    ModifiedDate = row.Field<DateTime?>("ModifiedDate") != null ? row.Field<DateTime>("ModifiedDate") : DateTime.MinValue,
                    CreatedDate = row.Field<DateTime?>("CreatedDate") != null ? row.Field<DateTime>("CreatedDate") : DateTime.MinValue
                }).ToList();
                return countryList;
            }
            else
                return null;
        }

        public static DataSet GetCountryStateCity()
        {
            // The tables inside this DataSet are returned as DAGeneral built them and are not
            // mapped here.
            return DAGeneral.GetCountryStateCity();
        }

        public static List<CCity> GetCityList()
        {
            DataTable dt = DAGeneral.GetCityList();
            if (dt.Rows.Count > 0)
            {
                // Uses the same null-to-default mapping as the country list, plus CountryGUID and
                // StateGUID, which tie a city to its parents; a missing parent link becomes
                // Guid.Empty rather than null.
                List<CCity> cityList = dt.AsEnumerable().Select(row => new CCity()
                {
                    Index = row.Field<int>("Index"),
                    GUID = row.Field<Guid?>("GUID") != null ? row.Field<Guid>("GUID") : Guid.Empty,
                    CreatedBy = row.Field<Guid?>("CreatedBy") != null ? row.Field<Guid>("CreatedBy") : Guid.Empty,
                    ModifiedBy = row.Field<Guid?>("ModifiedBy") != null ? row.Field<Guid>("ModifiedBy") : Guid.Empty,
                    Description = row.Field<String>("Description"),
                    IsSynced = row.Field<bool?>("IsSynced") != null ? row.Field<bool>("IsSynced") : false,
                    IsActive = row.Field<bool?>("IsActive") != null ? row.Field<bool>("IsActive") : false,
                    ModifiedDate = row.Field<DateTime?>("ModifiedDate") != null ? row.Field<DateTime>("ModifiedDate") : DateTime.MinValue,
                    CreatedDate = row.Field<DateTime?>("CreatedDate") != null ? row.Field<DateTime>("CreatedDate") : DateTime.MinValue,
                    CountryGUID = row.Field<Guid?>("CountryGUID") != null ? row.Field<Guid>("CountryGUID") : Guid.Empty,
                    StateGUID = row.Field<Guid?>("StateGUID") != null ? row.Field<Guid>("StateGUID") : Guid.Empty
                }).ToList();
                return cityList;
            }
            else
                return null;
        }

        /// <summary>
        /// Same shape as GetCityList but only CountryGUID is mapped.
        /// </summary>
        public static List<CStateProvince> GetStateProvinceList()
        {
            DataTable dt = DAGeneral.GetStateProvinceList();
            if (dt.Rows.Count > 0)
            {
                // A null CreatedDate or ModifiedDate becomes DateTime.MinValue, so code testing
                // for an unset date has to compare against that value.
                List<CStateProvince> stateProvinceList = dt.AsEnumerable().Select(row => new CStateProvince()
                {
                    Index = row.Field<int>("Index"),
                    GUID = row.Field<Guid?>("GUID") != null ? row.Field<Guid>("GUID") : Guid.Empty,
                    CreatedBy = row.Field<Guid?>("CreatedBy") != null ? row.Field<Guid>("CreatedBy") : Guid.Empty,
                    ModifiedBy = row.Field<Guid?>("ModifiedBy") != null ? row.Field<Guid>("ModifiedBy") : Guid.Empty,
                    Description = row.Field<String>("Description"),
                    IsSynced = row.Field<bool?>("IsSynced") != null ? row.Field<bool>("IsSynced") : false,
                    IsActive = row.Field<bool?>("IsActive") != null ? row.Field<bool>("IsActive") : false,
                    ModifiedDate = row.Field<DateTime?>("ModifiedDate") != null ? row.Field<DateTime>("ModifiedDate") : DateTime.MinValue,
                    CreatedDate = row.Field<DateTime?>("CreatedDate") != null ? row.Field<DateTime>("CreatedDate") : DateTime.MinValue,
                    CountryGUID = row.Field<Guid?>("CountryGUID") != null ? row.Field<Guid>("CountryGUID") : Guid.Empty
                }).ToList();
                
                return stateProvinceList;
            }
            else
                return null;
        }

        /// <summary>
        /// The three save methods return whatever success flag DAGeneral reports, and none of them
        /// checks the object first.
        /// </summary>
        public static bool SaveCountry(CCountry country)
        {
            return DAGeneral.SaveCountry(country);
        }

        public static bool SaveState(CStateProvince state)
        {
            return DAGeneral.SaveState(state);
        }

        public static bool SaveCity(CCity city)
        {
            return DAGeneral.SaveCity(city);
        }
    }
}
