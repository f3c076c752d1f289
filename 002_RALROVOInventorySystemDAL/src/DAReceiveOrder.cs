/*
 * Reads, saves, resets and prints receive orders through stored procedures on the RALROVOLocal
 * database. Each static method gets that database from GetDbContext, so no state is held between
 * calls and they can run in any order. GetReceiveOrder and SaveReceiveOrder turn failures into a
 * null or false result, while ResetPOReceive and GetPrintReceiveOrderDetail let database errors
 * reach the caller. SaveReceiveOrder builds its command by hand so it can read back the output
 * parameters the procedure fills.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;
using System.Data.Common;
using System.Data;

namespace RALROVO.InventorySystem.DAL
{
    public class DAReceiveOrder : DAHelper
    {
        public DAReceiveOrder() : base("RALROVOLocal")
        {
        }

        /// <summary>
        /// Description: Get Receive Order For Purchase Order GUID
        /// </summary>
        /// <param name="purchaseOrderGuid"></param>
        /// <returns></returns>
        public static DataSet GetReceiveOrder(Guid purchaseOrderGuid)
        {
            // Any error, from getting the database to running GetReceiveOrder, ends as a null
            // result, so callers must check for null before using the tables.
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                string storedProcedure = "GetReceiveOrder";
                object[] paramValues = { purchaseOrderGuid };
                return database.ExecuteDataSet(storedProcedure, paramValues);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Description: Save Receive Order
        /// Date : 06 Nov 2010
        /// </summary>
        /// <param name="docXml"></param>
        /// <param name="userID"></param>
        /// <param name="docGuid"></param>
        /// <param name="documentNumberOut"></param>
        /// <returns></returns>
        public static bool SaveReceiveOrder(string docXml, Guid userID, out Guid docGuid,out string documentNumberOut)
        {
            Guid guid = Guid.Empty;
            string exception = string.Empty;
            string documentNumber=string.Empty;
            // The connection and command are built directly instead of through the positional
            // ExecuteDataSet call, because @Guid, @Exception and @DocumentNumber must be read back
            // after the procedure runs.
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                using (DbConnection conn = database.CreateConnection())
                {
                    using (DbCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "SaveReceiveOrder";
                        DbParameterCollection dbParameterCollection = cmd.Parameters;
                        DbParameter xmlDoc = cmd.CreateParameter();
                        xmlDoc.ParameterName = "@xmlDoc";
                        xmlDoc.Value = docXml;
                        dbParameterCollection.Add(xmlDoc);

                        DbParameter userIDParam = cmd.CreateParameter();
                        userIDParam.ParameterName = "@UserID";
                        userIDParam.Value = userID;
                        dbParameterCollection.Add(userIDParam);

                        DbParameter guidParam = cmd.CreateParameter();
                        guidParam.ParameterName = "@Guid";
                        guidParam.Direction = ParameterDirection.Output;
                        guidParam.Value = guid;
                        dbParameterCollection.Add(guidParam);

                        // Error text that comes back through @Exception fails the save.
                        DbParameter exceptionParam = cmd.CreateParameter();
                        exceptionParam.ParameterName = "@Exception";
                        exceptionParam.Size = 4000;
                        exceptionParam.Direction = ParameterDirection.Output;
                        exceptionParam.Value = exception;
                        dbParameterCollection.Add(exceptionParam);

                        DbParameter documentNumberParam = cmd.CreateParameter();
                        documentNumberParam.ParameterName = "@DocumentNumber";
                        // Size sets how many characters the returned document number may carry,
                        // here 15.
                        documentNumberParam.Size = 15;
                        documentNumberParam.Direction = ParameterDirection.Output;
                        documentNumberParam.Value = documentNumber;
                        dbParameterCollection.Add(documentNumberParam);

                        // The connection opens only after all five parameters are added, and the
                        // outputs are read only after ExecuteNonQuery returns.
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        exception = Convert.ToString(exceptionParam.Value);
                        if (String.IsNullOrEmpty(exception) == false)
                            throw new Exception(exception);
                        // A DBNull or empty @Guid converts to an empty string, so guid stays
                        // Guid.Empty. Text that is not a GUID makes new Guid throw, and the catch
                        // turns that into false.
                        guid = !String.IsNullOrEmpty(Convert.ToString(guidParam.Value)) ? new Guid(Convert.ToString(guidParam.Value)) : Guid.Empty;
                        documentNumber = Convert.ToString(documentNumberParam.Value);
                    }
                }
            }
            catch (Exception)
            {
                // On failure docGuid holds whatever guid held when the error arose, which is
                // Guid.Empty unless the GUID had already been read. The document number is always
                // empty here, unlike the purchase order save, which keeps the number read so far.
                docGuid = guid;
                documentNumberOut = string.Empty;
                return false;
            }

            docGuid = guid;
            documentNumberOut = documentNumber;
            return true;
        }


        /// <summary>
        /// There is no catch, so errors from the ResetPOReceive procedure reach the caller. The
        /// GUID is its one positional value, and its DataSet is passed on as it is.
        /// </summary>
        public static DataSet ResetPOReceive(Guid guid)
        {
            Database database = GetDbContext("RALROVOLocal");
            string StoreProcedure = "ResetPOReceive";
            object[] paramValues = { guid };
            return database.ExecuteDataSet(StoreProcedure  , paramValues);
        }
        /// <summary>
        /// Description: Get Receive Order detail for print
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static DataSet GetPrintReceiveOrderDetail(Guid guid)
        {
            // Like the reset call, this has no catch, so a failed query throws to the caller
            // instead of returning null.
            Database database = GetDbContext("RALROVOLocal");
            string storedProcedure = "GetReceiveOrderDetailForPrint";
            object[] paramValues = { guid };
            return database.ExecuteDataSet(storedProcedure, paramValues);
        }
    }
}
