/*
 * Exposes branch operations as static calls. Each call builds a fresh Database from
 * DAHelper.GetDbContext, wraps one stored procedure in a command with the given values as its
 * parameters, and returns the procedure's result sets as a DataSet. No state is kept between
 * calls, so they can be made in any order. Any exception from connection lookup or execution is
 * rethrown to the caller.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.DAL
{
    public class DABranch : DAHelper
    {
        /// <summary>
        /// Hands the whole transfer to the TransferStock procedure as one XML string. The procedure
        /// decides the shape of that document, and whatever it selects comes back as the DataSet's
        /// tables.
        /// </summary>
        public static DataSet TransferStock(string xmlDoc)
        {
            DataSet ds = new DataSet();
            try
            {
                Database database = DAHelper.GetDbContext();

                // Enterprise Library assigns the trailing values to the procedure's parameters by
                // position, so the procedure must declare exactly one parameter for this call.
                DbCommand cmd = database.GetStoredProcCommand("TransferStock", xmlDoc);

                ds = database.ExecuteDataSet(cmd);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// Calls the getAllBranches procedure with no parameters. GetAllBranches below calls
        /// sp_GetBranches instead, so these two method names, which differ only in case, reach
        /// different procedures.
        /// </summary>
        public static DataSet getAllBranches()
        {
            DataSet ds=new DataSet();
            try
            {
                Database database = DAHelper.GetDbContext();

                DbCommand cmd = database.GetStoredProcCommand("getAllBranches");

                ds = database.ExecuteDataSet(cmd);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        public static DataSet CreateBranch(string strXML)
        {
            DataSet ds = new DataSet();
            try
            {
                Database database = DAHelper.GetDbContext();

                DbCommand cmd = database.GetStoredProcCommand("sp_CreateBranch",strXML);

                // The empty DataSet created above is replaced here, so on success callers get the
                // procedure's output tables rather than an empty set.
                ds = database.ExecuteDataSet(cmd);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// Looks up one branch by its GUID, passed as the procedure's only parameter. The DataSet
        /// holds whatever rows sp_GetBranchWithGuid selects, so callers must check the row count
        /// before reading a row.
        /// </summary>
        public static DataSet GetBranchWithGuid(Guid BranchGUID)
        {
            DataSet ds = new DataSet();
            try
            {
                Database database = DAHelper.GetDbContext();

                DbCommand cmd = database.GetStoredProcCommand("sp_GetBranchWithGuid", BranchGUID);
                ds = database.ExecuteDataSet(cmd);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// Updates a branch from an XML string, using the same one-parameter pattern as
        /// CreateBranch.
        /// </summary>
        public static DataSet UpdateBranch(string strXML)
        {
            DataSet ds = new DataSet();
            try
            {
                Database database = DAHelper.GetDbContext();

                DbCommand cmd = database.GetStoredProcCommand("sp_UpdateBranch",strXML);

                ds = database.ExecuteDataSet(cmd);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// Deletes by GUID, and the returned DataSet carries any result the procedure selects.
        /// </summary>
        public static DataSet DeleteBranch(Guid BranchGUID)
        {
            DataSet ds = new DataSet();
            try
            {
                Database database = DAHelper.GetDbContext();

                DbCommand cmd = database.GetStoredProcCommand("sp_DeleteBranch", BranchGUID);

                ds = database.ExecuteDataSet(cmd);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
        /// <summary>
        /// This function returns list of all banches
        /// </summary>
        /// <returns></returns>
        public static DataSet GetAllBranches()
        {
            DataSet ds = new DataSet();
            try
            {
                Database database = DAHelper.GetDbContext();

                DbCommand cmd = database.GetStoredProcCommand("sp_GetBranches");

                ds = database.ExecuteDataSet(cmd);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return ds;
        }
    }
}
