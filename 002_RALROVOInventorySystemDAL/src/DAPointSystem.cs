/*
 * Stores the earn and redeem rules for points and reads back reward points through stored
 * procedures. The insert lets errors reach the caller, while the read turns any error into an
 * empty DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace RALROVO.InventorySystem.DAL
{

    #region class DAPointSystem
    public class DAPointSystem : DAHelper
    {
        public DAPointSystem() : base("RALROVOLocal")
        {
        }

        #region InsertPointSystem
        /// <summary>
        /// Errors reach the caller.
        /// </summary>
        public static DataSet InsertPoints(int EarnRule, int RedeemRule)
        {
            DataSet dsInsertPointSystem = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcName = "sp_InsertPointSystem";
                dsInsertPointSystem = database.ExecuteDataSet(storedProcName, EarnRule, RedeemRule);
            }
            catch (Exception sqlEr)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }
            return dsInsertPointSystem;
        }
        #endregion

        #region GetRewardPoints
        public static DataSet GetRewardPoints()
        {
            DataSet dsRewardPoints = new DataSet();
            try
            {
                dsRewardPoints = GetDbContext("RALROVOLocal").ExecuteDataSet("sp_GetRewardPoints");
            }
            catch (Exception sqlEr)
            {
            }
            // On any exception the empty DataSet created first is returned, so a failed read looks
            // the same as one with no result sets.
            return dsRewardPoints;
        }
        #endregion

    }

    #endregion
}
