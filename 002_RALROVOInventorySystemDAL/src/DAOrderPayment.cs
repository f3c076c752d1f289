/*
 * Saves an order payment and reads one back. SaveOrderPayment builds its command by hand instead
 * of using the positional Database helpers, because it has to read two output parameters after the
 * call: the new order GUID and an error text set by the procedure. It opens and disposes its own
 * connection, turns any error text into a failure, and reports the GUID through an out parameter.
 * GetOrderPayment is a plain positional read that returns null on any exception.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace RALROVO.InventorySystem.DAL
{
    public class DAOrderPayment:DAHelper
    {
        public DAOrderPayment() : base("RALROVOLocal")
        {
        }

        #region SaveOrderPayment

        public static bool SaveOrderPayment(string docXml, Guid userID, out Guid docGuid)
        {
            Guid OrderGUID = Guid.Empty;
            string Exception = string.Empty;
            try
            {
                Database db = GetDbContext("RALROVOLocal");
                // The command is created from this connection so that it runs on it, and both
                // using blocks dispose them even when an exception leaves early.
                using (DbConnection db_Connection = db.CreateConnection())
                {
                    using (DbCommand db_Command = db_Connection.CreateCommand())
                    {
                        db_Command.CommandType = CommandType.StoredProcedure;
                        db_Command.CommandText = "SaveOrderPayment";

                        DbParameterCollection db_params = db_Command.Parameters;

                        #region Parameters
                        // XML
                        DbParameter paraXML = db_Command.CreateParameter();
                        paraXML.ParameterName = "@xmlDoc";
                        paraXML.Value = docXml;
                        db_params.Add(paraXML);

                        DbParameter paraUserID = db_Command.CreateParameter();
                        paraUserID.ParameterName = "@UserID";
                        paraUserID.Value = userID;
                        db_params.Add(paraUserID);

                        DbParameter paraOrdGUID = db_Command.CreateParameter();
                        paraOrdGUID.ParameterName = "@Guid";
                        // Because no DbType is set, seeding the output parameter with Guid.Empty
                        // gives the provider a value from which to infer the parameter type.
                        paraOrdGUID.Direction = ParameterDirection.Output;
                        paraOrdGUID.Value = OrderGUID;
                        db_params.Add(paraOrdGUID);

                        DbParameter paraException = db_Command.CreateParameter();
                        paraException.ParameterName = "@Exception";
                        paraException.Direction = ParameterDirection.Output;
                        // A string output parameter needs a size, and 4000 caps how much of the
                        // procedure's error text comes back.
                        paraException.Size = 4000;
                        paraException.Value = Exception;
                        db_params.Add(paraException);

                        #endregion Parameters

                        db_Connection.Open();
                        db_Command.ExecuteNonQuery();
                        // Output values are filled in only after ExecuteNonQuery returns, so they
                        // are read here and not earlier.
                        Exception = Convert.ToString(paraException.Value);
                        if (string.IsNullOrEmpty(Exception) == false)
                            throw new Exception(Exception);

                        // A DBNull output converts to an empty string, which gives Guid.Empty with
                        // a true result. Text that is not a GUID throws FormatException, which
                        // gives false.
                        OrderGUID = (!string.IsNullOrEmpty(Convert.ToString(paraOrdGUID.Value)))
                                    ? new Guid(Convert.ToString(paraOrdGUID.Value))
                                    : Guid.Empty;

                    }
                }

            }
           

            catch (Exception exp)
            {
                
                // Error text in the @Exception output fails the save, as an error does.
                docGuid = OrderGUID;
                return false;

            }
            docGuid = OrderGUID;
            return true;
        }

        #endregion

        #region GetOrderPayment

        public static DataSet GetOrderPayment(Guid purchaseOrderGuid)
        {
            try
            {
                Database database = DAHelper.GetDbContext("RALROVOLocal");
                string storedProcName = "GetOrderPayment";

                return database.ExecuteDataSet(storedProcName, purchaseOrderGuid);
            }
            catch (Exception exp)
            { 
                return null;
            }
        }
        #endregion
    }
}
