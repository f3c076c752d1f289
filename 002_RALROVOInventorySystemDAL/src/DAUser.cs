/*
 * Reads, saves and checks users and their menu rights through stored procedures on the
 * RALROVOLocal database. Most methods turn failures into null or false, but ValidateUserLogin
 * wraps query errors in CDatabaseServerNotFound and InsertUser rethrows them. A successful
 * ValidateUserLogin fills the static CUserInfo fields from the matched row, and other code reads
 * those fields afterwards; for example, the vendor activate call sends CUserInfo.GUID as the
 * acting user. Such calls carry the logged-in user only after a login has succeeded.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.DAL
{
    public class DAUser : DAHelper
    {
        public DAUser() : base("RALROVOLocal")
        {
        }

        #region Methods

        #region Get User
        /// <summary>
        /// Get User.
        /// </summary>
        /// <param name="userGuid"></param>
        /// <returns></returns>
        public static DataSet GetUser(Guid userGuid)
        {
            // On error dsUser is set to null, so the caller gets either the procedure's DataSet or
            // null, never the empty DataSet made here.
            DataSet dsUser = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "GetUser";
                object[] paramValues = { userGuid };
                dsUser = database.ExecuteDataSet(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                dsUser = null;
            }
            return dsUser;
        }
        #endregion

        #region Get User List
        /// <summary>
        /// Get User List.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetUserList(string param = null)
        {
            // Same pattern as GetUser, but only the first table is returned. When no filter is
            // given, a null param is passed as the procedure's one value.
            DataTable dtUserList = new DataTable();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "GetUserList";
                object[] paramValues = { param };
                dtUserList = database.ExecuteDataSet(storedProcedure, paramValues).Tables[0];
            }
            catch (Exception)
            {
                dtUserList = null;
            }
            return dtUserList;
        }
        #endregion

        #region Save User
        /// <summary>
        /// Save User.
        /// </summary>
        /// <param name="userXml"></param>
        /// <param name="userGuid"></param>
        /// <returns></returns>
        public static bool SaveUser(string userXml, Guid userGuid)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "SaveUser";
                // Values go by position: the XML first, then the user GUID.
                object[] paramValues = 
                { 
                    userXml, 
                    userGuid 
                };
                database.ExecuteNonQuery(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region UserLogin
        /// <summary>
        /// Validate User Login
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static bool ValidateUserLogin(string userName, string password)
        {
            DataTable dt = new DataTable();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "sp_AuthenticateUser";
                // User name and password go to sp_AuthenticateUser by position, and the first
                // table of its result decides the login.
                object[] paramValues = { userName, password };
                dt = database.ExecuteDataSet(storedProcedure, paramValues).Tables[0];
            }
            catch (Exception e)
            {
                // Any failure of the query, not only a missing server, is wrapped in
                // CDatabaseServerNotFound carrying the original message.
                throw new CDatabaseServerNotFound(e.Message);
            }
            // Only the first row is used when several rows come back. No row means a failed login
            // and leaves CUserInfo as it was.
            if (dt.Rows.Count > 0)
            {
                // These parses run outside the try, so a GUID or BranchID value that is not GUID
                // text throws FormatException to the caller instead of CDatabaseServerNotFound.
                // Any fields set before that point stay changed.
                CUserInfo.GUID = new Guid(dt.Rows[0]["GUID"].ToString());
                CUserInfo.Username = dt.Rows[0]["Username"].ToString();
                CUserInfo.Password = dt.Rows[0]["Password"].ToString();
                CUserInfo.BranchGUID = new Guid(dt.Rows[0]["BranchID"].ToString());
                CUserInfo.FirstName = dt.Rows[0]["FirstName"].ToString();
                CUserInfo.LastName = dt.Rows[0]["LastName"].ToString();
                CUserInfo.Email = dt.Rows[0]["Email"].ToString();
                CUserInfo.UserCode = dt.Rows[0]["UserCode"].ToString();

                // Convert.ToBoolean on a string accepts only "True" or "False", in any case, so a
                // stored text such as "1" throws FormatException here.
                CUserInfo.IsPOS = Convert.ToBoolean(dt.Rows[0]["IsPOS"].ToString());
                                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        /// <summary>
        /// Update User Status
        /// </summary>
        /// <param name="Status"></param>
        /// <param name="UserGUID"></param>
        /// <returns></returns>
        public static bool UpdateUserStatus(bool Status, Guid UserGUID)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "sp_UpdateUserStatus";
                object[] paramValues = 
                { 
                    Status, 
                    UserGUID 
                };
                // Any error gives false. True means only that the procedure ran without throwing,
                // not that a row changed.
                database.ExecuteNonQuery(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Get Menu list For USer Rights Assignment
        /// </summary>
        /// <returns></returns>
        public static DataSet GetMenuList()
        {
            DataSet dsMenu = new DataSet();
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                // The menu procedure takes no parameters, and a failure gives null.
                dsMenu = database.ExecuteDataSet("sp_GetMenuList");
            }
            catch (Exception)
            {
                dsMenu = null;
            }
            return dsMenu;
        }
        /// <summary>
        /// Insert User rights 
        /// </summary>
        /// <param name="finalXml"></param>
        /// <returns></returns>
        public static DataSet InsertUser(string finalXml)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "sp_InsertUser";
                object[] paramValues = 
                { 
                    finalXml
                };
                return database.ExecuteDataSet(storedProcedure, paramValues);
            }
            catch (Exception ex)
            {
                // Errors are rethrown to the caller instead of being turned into null.
                throw ex;
            }
        }
        /// <summary>
        /// Update User
        /// </summary>
        /// <param name="finalXml"></param>
        /// <returns></returns>
        public static bool UpdateUser(string finalXml)
        {
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "sp_UpdateUser";
                object[] paramValues = 
                { 
                    finalXml
                };
                // The whole user update travels in finalXml, and the result is true unless the
                // call throws.
                database.ExecuteNonQuery(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
