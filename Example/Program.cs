// The library's example: writes settings.xml for a MariaDB on this machine, creates a user with
// menu rights, logs in and prints the signed-in user and their rights.
// Usage: dotnet run --project Example [server] [user] [password]
using System;
using System.Data;
using System.IO;
using System.Linq;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.Security;
using RALROVO.InventorySystem.TableMapping;
using RALROVO.InventorySystem.Util;

namespace RALROVO.InventorySystem.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Arguments are positional, and any that are missing fall back to a local server with
            // the same user name and password.
            string server = args.Length > 0 ? args[0] : "127.0.0.1";
            string user = args.Length > 1 ? args[1] : "ralrovo";
            string password = args.Length > 2 ? args[2] : "ralrovo";

            // The folder must exist before settings.xml can be written into it.
            Directory.CreateDirectory(BLStoragePaths.AllUsersDataFolder);
            // The text ends in "Database=" so that each entry below can append its own database
            // name to it.
            string connection = "Server=" + server + ";User ID=" + user + ";Password=" + password + ";Database=";
            // Both entries are encrypted with CEncryption, and any earlier settings.xml is
            // overwritten; this has to happen before the first BLUser call so that the library can
            // find its connection strings.
            File.WriteAllText(BLStoragePaths.AllUsersDataFolder + "settings.xml",
                "<Settings><RALROVOLocal value=\"" + CEncryption.Encrypt(connection + "ralrovo_local") + "\"/>" +
                "<RALROVOLive value=\"" + CEncryption.Encrypt(connection + "ralrovo_live") + "\"/></Settings>");

            DataTable menus = BLUser.GetMenuList().Tables[0];
            // The 14-digit time suffix gives each run a new user name; only the POS and Reports
            // menu rows are granted, each carrying its name and GUID, and the branch GUID is the
            // one the tests call MainBranch.
            var newUser = new CUser
            {
                Username = "cashier" + DateTime.Now.ToString("yyyyMMddHHmmss"),
                Password = "cashier",
                FirstName = "Sample",
                LastName = "Cashier",
                IsPOS = true,
                BranchID = new Guid("00000000-0000-0000-0000-000000000001"),
                MenuList = menus.Rows.Cast<DataRow>().Where(r => (string)r["MenuName"] == "POS" || (string)r["MenuName"] == "Reports")
                                .Select(r => new CMenu { MenuName = (string)r["MenuName"], MenuGuid = (Guid)r["GUID"] }).ToList()
            };
            BLUser.InsertUser(newUser);

            // Once the login succeeds, CUserInfo holds the signed-in user, and the next lines read
            // its GUID and user code from it.
            if (!BLUser.ValidateUserLogin(newUser.Username, newUser.Password))
            {
                Console.WriteLine("Login failed.");
                return;
            }
            CUser signedIn = BLUser.GetUser(CUserInfo.GUID);
            Console.WriteLine("Signed in: " + signedIn.Username + " (" + signedIn.FirstName + " " + signedIn.LastName + "), user code " + CUserInfo.UserCode);
            // MenuTabName is not set when the user is created, so the value printed comes back
            // from the stored menu rights.
            foreach (CMenu menu in signedIn.MenuList)
                Console.WriteLine("  right: " + menu.MenuName + " [" + menu.MenuTabName + "]");
        }
    }
}
