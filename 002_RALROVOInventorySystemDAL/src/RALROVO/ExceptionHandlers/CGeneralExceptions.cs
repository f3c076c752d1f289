/*
 * Writes exception details to the database through the sp_LogException procedure. Its three
 * overloads add, in turn, the layer name and then the function, page, client address and a site
 * value. Each overload skips ThreadAbortException and opens its own default connection, so logging
 * needs settings.xml to be readable, and any failure inside the logger propagates to the caller.
 */
using RALROVO.InventorySystem.DAL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Web;
using System.Data.Common;

namespace RALROVO.ExceptionHandlers
{
    public class CGeneralExceptions : DAHelper
    {
        /// <summary>
        /// The numbered layers tag where an exception arose. The logger sends el.ToString(), so the
        /// member name, such as "DataAccess", reaches the database rather than its number.
        /// </summary>
        public enum ExceptionLayer
        {
            Presentation = 1,
            BusinessLogic = 2,
            DataAccess = 3,
            Security = 4,
            Utility = 5,
            WebService = 6,
            ExceptionHandler = 7
        }

        public static void CatchException(Exception ex)
        {
            // ThreadAbortException is excluded so that an aborted thread, which ASP.NET can raise
            // when ending a response, is not recorded as an error.
            if (!(ex is System.Threading.ThreadAbortException))
            {
                Database sqlDb = DAHelper.GetDbContext();

                // ex.ToString() includes the type, message, inner exceptions and stack trace, all
                // sent as one text parameter.
                DbCommand cmd = sqlDb.GetStoredProcCommand("sp_LogException", ex.ToString());

                // ExecuteScalar runs the procedure, and its returned value is discarded.
                sqlDb.ExecuteScalar(cmd);
            }
        }

        public static void CatchException(Exception ex, ExceptionLayer el)
        {
            if (!(ex is System.Threading.ThreadAbortException))
            {
                Database sqlDb = DAHelper.GetDbContext();

                DbCommand cmd = sqlDb.GetStoredProcCommand("sp_LogException", ex.ToString(),el.ToString());

                sqlDb.ExecuteScalar(cmd);
            }
        }

        public static void CatchException(Exception ex,ExceptionLayer el, string functionName, string pageName)
        {
            if (!(ex is System.Threading.ThreadAbortException))
            {
                string host_Ip = "";
                int siteGuid = -1;

                try
                {
                    // Outside a web request HttpContext.Current is null, so this line throws, and
                    // that exception's message is logged in place of the address.
                    host_Ip = HttpContext.Current.Request.UserHostAddress.ToString();
                }
                catch(Exception ex1)
                {
                    host_Ip = ex1.Message;
                    siteGuid = -1;
                }
                try
                {
                    siteGuid = -1;
                
                }
                catch(Exception)
                {
                    siteGuid = -1;
                }
                Database sqlDb = DAHelper.GetDbContext();

                // siteGuid reaches this point as -1 on every path, and the six values map to the
                // procedure's parameters in this order.
                DbCommand cmd = sqlDb.GetStoredProcCommand("sp_LogException", ex.ToString(),el.ToString(),functionName,
                    pageName,host_Ip,siteGuid);

                sqlDb.ExecuteScalar(cmd);
            }
        }
    }
}
