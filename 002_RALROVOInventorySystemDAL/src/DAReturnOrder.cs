/*
 * Saves a return order by sending its XML and the user ID to the SaveReturnOrder stored procedure
 * on the RALROVOLocal database, then reading back the new record's GUID. It follows the same
 * command pattern as the receive order save: three output parameters, a check of @Exception, then
 * parsing of @Guid. Unlike that save, the caller gets back only the GUID and a success flag. No
 * state is kept between calls.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using RALROVO.InventorySystem.TableMapping;
using System.Data.Common;
using System.Data;

namespace RALROVO.InventorySystem.DAL
{
    public class DAReturnOrder : DAHelper
    {
        public DAReturnOrder() : base("RALROVOLocal")
        {
        }

        /// <summary>
        /// Description: Save Return Order
        /// Date : 06 Nov 2010
        /// </summary>
        /// <param name="docXml"></param>
        /// <param name="userID"></param>
        /// <param name="docGuid"></param>
        /// <returns></returns>
        public static bool SaveReturnOrder(string docXml, Guid userID, out Guid docGuid)
        {
            Guid guid = Guid.Empty;
            string exception = string.Empty;
            string documentNumber = string.Empty;
            try
            {
                Database database = GetDbContext("RALROVOLocal");
                // The connection and command sit inside using blocks, so both are disposed when
                // the save ends, whether it succeeds or throws into the catch below.
                using (DbConnection conn = database.CreateConnection())
                {
                    using (DbCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "SaveReturnOrder";
                        DbParameterCollection dbParameterCollection = cmd.Parameters;
                        DbParameter xmlDoc = cmd.CreateParameter();
                        xmlDoc.ParameterName = "@xmlDoc";
                        xmlDoc.Value = docXml;
                        dbParameterCollection.Add(xmlDoc);

                        DbParameter userIDParam = cmd.CreateParameter();
                        userIDParam.ParameterName = "@UserID";
                        userIDParam.Value = userID;
                        dbParameterCollection.Add(userIDParam);

                        // @Guid is output only; the Guid.Empty set as its Value is replaced by
                        // what the procedure writes.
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

                        // Output string parameters need a Size.
                        DbParameter documentNumberParam = cmd.CreateParameter();
                        documentNumberParam.ParameterName = "@DocumentNumber";
                        documentNumberParam.Size = 50;
                        documentNumberParam.Direction = ParameterDirection.Output;
                        documentNumberParam.Value = documentNumber;
                        dbParameterCollection.Add(documentNumberParam);

                        conn.Open();
                        cmd.ExecuteNonQuery();
                        // Any non-empty message, even a single character, is turned into an
                        // exception here, so the shared catch handles it the same way as a
                        // database error.
                        exception = Convert.ToString(exceptionParam.Value);
                        if (String.IsNullOrEmpty(exception) == false)
                            throw new Exception(exception);
                        // Example: an @Guid of DBNull converts to an empty string and leaves guid
                        // as Guid.Empty, while the call still returns true.
                        guid = !String.IsNullOrEmpty(Convert.ToString(guidParam.Value)) ? new Guid(Convert.ToString(guidParam.Value)) : Guid.Empty;
                        documentNumber = Convert.ToString(documentNumberParam.Value);
                    }
                }
            }
            catch (Exception)
            {
                // docGuid must be set on this path too, because an out parameter has to be
                // assigned before any return.
                docGuid = guid;
                return false;
            }

            docGuid = guid;
            return true;
        }
    }
}
