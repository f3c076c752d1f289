/*
 * Loads and saves the location lookups (countries, states or provinces, cities) through stored
 * procedures on "RALROVOLocal". The list methods catch every exception and return the empty
 * DataTable or DataSet they created first, so a failed query looks the same as an empty result.
 * The save methods turn the affected-row count into a bool and return false on any exception, so
 * callers get one flag for both kinds of failure.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.DAL
{
    #region class DAGeneral

    public class DAGeneral : DAHelper
    {
        public DAGeneral() : base("RALROVOLocal")
        {
        }

        #region GetCityList
        public static DataTable GetCityList()
        {
            DataTable cityList = new DataTable();
            try
            {
                // Only the first result set is kept; if the procedure returns none, the index
                // throws and the catch leaves the empty table in place.
                cityList = GetDbContext("RALROVOLocal").ExecuteDataSet("sp_GetCityList").Tables[0];
            }
            catch (Exception exp)
            { }
            return cityList;
        }
        #endregion

        #region GetCountryStateCity

        public static DataSet GetCountryStateCity()
        {
            DataSet ds = new DataSet();
            try
            {
                // Unlike the list methods, this keeps every result set the procedure returns
                // rather than only the first.
                ds = GetDbContext("RALROVOLocal").ExecuteDataSet("sp_GetCountryStateCity");
            }
            catch (Exception exp)
            { }
            return ds;

        }
        #endregion

        #region GetCountryList
        public static DataTable GetCountryList()
        {
            DataTable countryList = new DataTable();
            try
            {
                countryList = GetDbContext("RALROVOLocal").ExecuteDataSet("sp_GetCountryList").Tables[0];
            }
            catch (Exception exp)
            { }
            return countryList;
        }
        #endregion

        #region GetStateProvinceList
        public static DataTable GetStateProvinceList()
        {
            DataTable stateProvinceList = new DataTable();
            try
            {
                stateProvinceList = GetDbContext("RALROVOLocal").ExecuteDataSet("sp_GetStateProvinceList").Tables[0];
            }
            catch (Exception exp)
            { }
            return stateProvinceList;
        }
        #endregion
        #region SaveCountry
        public static bool SaveCountry(CCountry country)
        {
            try
            {
                Database database =GetDbContext("RALROVOLocal");
                string storeProcedureName = "sp_SaveCountry";
                // Convert.ToBoolean maps the row count: 1 gives true and 0 gives false. Any other
                // non-zero count also gives true, including the -1 that ADO.NET reports when the
                // procedure suppresses row counts.
                return Convert.ToBoolean(database.ExecuteNonQuery(storeProcedureName, country.Description, country.CreatedBy));
            }
            catch (Exception exp)
            {
                return false;
            }
        }
        #endregion

        #region SaveCity
        public static bool SaveCity(CCity city)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storeProcedureName = "sp_SaveCity";
                // Values go positionally as description, country GUID, creator and state GUID,
                // with the state last, so the procedure's parameter list must follow that order.
                return Convert.ToBoolean(database.ExecuteNonQuery(storeProcedureName, city.Description, city.CountryGUID, city.CreatedBy, city.StateGUID));
            }
            catch (Exception exp)
            {
                return false;
            }
        }
        #endregion

        #region SaveState
        public static bool SaveState(CStateProvince state)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storeProcedureName = "sp_SaveStateProvince";
                // This follows the same count-to-bool rule as SaveCountry and returns false on any
                // exception.
                return Convert.ToBoolean(database.ExecuteNonQuery(storeProcedureName, state.Description, state.CountryGUID, state.CreatedBy));
            }
            catch (Exception exp)
            {
                return false;
            }
        }
        #endregion
    }
    #endregion
}
