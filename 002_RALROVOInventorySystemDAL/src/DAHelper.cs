/*
 * Turns a connection name into a SQL Server Database by reading an encrypted connection string
 * from settings.xml in the all-users data folder. GetDbContext is the entry point the data-access
 * classes call, and it re-reads and decrypts the file on every call.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using RALROVO.InventorySystem.Util;
using System.Xml;
using RALROVO.InventorySystem.Security;

namespace RALROVO.InventorySystem.DAL
{
    public class DAHelper
    {
        public Database DbContext;
        public DAHelper(string connectionName = "RALROVOLocal")
        {
        }
        public static Database GetDbContext(string connectionName = "RALROVOLocal")
        {
            // The name is lower-cased and trimmed, so " RALROVOLocal " and "ralrovolocal" both
            // select the local node, while "RALROVOLive" or any other name selects the live one.
            string strConnString = GetConnectionString(connectionName.ToLower().Trim());
            
            return new SqlDatabase(strConnString);

        }

        public static string GetConnectionString(string connToFetch)
        {
            // The folder value is joined without adding a separator, so it must already end with
            // one.
            string xmlFile = BLStoragePaths.AllUsersDataFolder + "settings.xml";
            if (System.IO.File.Exists(xmlFile))
            {
                try
                {
                    string strConnString = "";
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(xmlFile);
                    // "ralrovolocal" reads the RALROVOLocal node. Every other name reads
                    // RALROVOLive.
                    if (connToFetch == "ralrovolocal")
                    {
                        // The attribute value is passed through CEncryption.Decrypt before use. If
                        // the node is missing, SelectSingleNode returns null and the attribute
                        // access throws, which the catch rethrows.
                        strConnString = CEncryption.Decrypt(xmldoc.SelectSingleNode("//RALROVOLocal").Attributes["value"].Value);
                    }
                    else
                    {
                        strConnString = CEncryption.Decrypt(xmldoc.SelectSingleNode("//RALROVOLive").Attributes["value"].Value);
                    }
                    return strConnString;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                // The file is checked before loading, so an absent file gives this message instead
                // of a file-system exception.
                throw (new Exception("Settings.xml not found."));
            }
        }        
    }
}
