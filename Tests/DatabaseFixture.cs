/*
 * Serves as the shared xUnit fixture for every test class in the "Database" collection, so its
 * constructor runs before those tests. It writes settings.xml into a temporary folder and points
 * BLStoragePaths at it, and the library then reads its connection strings from there. It also
 * holds the static helpers the tests use: connection strings, raw scalar queries, unique names and
 * a sign-in that creates a new user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using MySqlConnector;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.Security;
using RALROVO.InventorySystem.TableMapping;
using RALROVO.InventorySystem.Util;
using Xunit;

namespace RALROVO.InventorySystem.Tests
{
    /// <summary>
    /// Writes settings.xml into a temporary folder (RALROVOLocal → ralrovo_local, RALROVOLive →
    /// ralrovo_live on the MariaDB that .ci/run starts) and sets the invariant culture.
    /// </summary>
    public class DatabaseFixture
    {
        public const string Local = "ralrovo_local";
        public const string Live = "ralrovo_live";
        /// <summary>
        /// SignIn puts every user it creates in this branch, which is why the branch cannot be
        /// deleted.
        /// </summary>
        public static readonly Guid MainBranch = new Guid("00000000-0000-0000-0000-000000000001");

        public DatabaseFixture()
        {
            // Setting both the default for new threads and the current thread makes number and
            // date text the same on any machine.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // A new GUID in the folder name keeps each run's settings file apart from the others.
            string folder = Path.Combine(Path.GetTempPath(), "ralrovo-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "settings.xml",
                "<Settings><RALROVOLocal value=\"" + CEncryption.Encrypt(ConnectionString(Local)) + "\"/>" +
                "<RALROVOLive value=\"" + CEncryption.Encrypt(ConnectionString(Live)) + "\"/></Settings>");
            // This assignment comes after the file is written and before any test calls the
            // library, so every BL call reads these settings.
            BLStoragePaths.AllUsersDataFolder = folder;
        }

        public static string ConnectionString(string database)
        {
            // The two databases share the server and account and differ only in the database name.
            return "Server=127.0.0.1;Database=" + database + ";User ID=ralrovo;Password=ralrovo";
        }

        /// <summary>Reads back what the library does not expose.</summary>
        public static object Scalar(string database, string sql, params (string Name, object Value)[] parameters)
        {
            // Each call opens its own connection and disposes of it; parameters are passed by
            // name, such as ("@g", value). ExecuteScalar returns the first column of the first
            // row.
            using (var connection = new MySqlConnection(ConnectionString(database)))
            using (var command = new MySqlCommand(sql, connection))
            {
                foreach (var parameter in parameters)
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public static string NewName(string prefix)
        {
            // Example: "branch" becomes "branch-" followed by the first 10 hex digits of a new
            // GUID, 17 characters in all.
            return prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>Creates a user with the given menus through BLUser and signs them in.</summary>
        public static CUser SignIn(params MenuNames[] menus)
        {
            // Each requested menu is matched by its enum name against MenuName, and First throws
            // if a name has no row; calling SignIn with no menus gives a user without rights.
            DataTable menuList = BLUser.GetMenuList().Tables[0];
            var user = new CUser
            {
                Username = NewName("user"), Password = "secret", FirstName = "Ann", LastName = "Lee",
                Phone = "555", Email = "ann@example.com", AddressLine1 = "1 Street", AddressLine2 = "",
                Remarks = "", IsPOS = true, BranchID = MainBranch, DefaultCashRegisterAmt = 100.5,
                MenuList = menus.Select(m => menuList.Rows.Cast<DataRow>().First(r => (string)r["MenuName"] == m.ToString()))
                                .Select(r => new CMenu { MenuName = (string)r["MenuName"], MenuGuid = (Guid)r["GUID"] }).ToList()
            };
            // InsertUser returns the new GUID, which is kept on the returned object.
            user.GUID = (Guid)BLUser.InsertUser(user).Tables[0].Rows[0]["GUID"];
            // After a successful login, CUserInfo holds this user, which later library calls and
            // test XML rely on.
            Assert.True(BLUser.ValidateUserLogin(user.Username, user.Password));
            return user;
        }
    }

    /// <summary>
    /// This ties the "Database" name to DatabaseFixture, so every class marked with it shares one
    /// fixture instance, and xUnit does not run those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
