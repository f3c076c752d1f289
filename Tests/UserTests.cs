/*
 * Exercises the user business layer against a shared database: signing in, loading and updating
 * users and their menu rights, adding users, logging exceptions and reading connection settings.
 * Most tests start with DatabaseFixture.SignIn, which sets the static CUserInfo session to the
 * returned user, as LogIn checks, so later BL calls run as that user. DatabaseFixture.NewName
 * gives unique names, so rows left in the shared database don't collide.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using RALROVO.ExceptionHandlers;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.DAL;
using RALROVO.InventorySystem.TableMapping;
using RALROVO.InventorySystem.Util;
using Xunit;

namespace RALROVO.InventorySystem.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, which these need because they share
    /// static state such as CUserInfo and BLStoragePaths.AllUsersDataFolder.
    /// </summary>
    [Collection("Database")]
    public class UserTests
    {
        [Fact]
        public void LogIn()
        {
            CUser user = DatabaseFixture.SignIn(MenuNames.POS);
            Assert.Equal(user.GUID, CUserInfo.GUID);
            Assert.Equal(DatabaseFixture.MainBranch, CUserInfo.BranchGUID);
            Assert.True(CUserInfo.IsPOS);
            Assert.False(string.IsNullOrEmpty(CUserInfo.UserCode));
            Assert.False(BLUser.ValidateUserLogin(user.Username, "wrong"));

            CUser info = BLUser.GetUserInfo(user.Username, user.Password);
            Assert.Equal(user.GUID, info.GUID);
            // Only the POS menu was granted at sign-in, so exactly one menu comes back.
            Assert.Equal("POS", Assert.Single(info.MenuList).MenuName);
            Assert.Null(BLUser.GetUserInfo(user.Username, "wrong"));
        }

        [Fact]
        public void ManageUsersAndRights()
        {
            CUser user = DatabaseFixture.SignIn(MenuNames.Store, MenuNames.Reports);
            CUser loaded = BLUser.GetUser(user.GUID);
            Assert.Equal(user.Username, loaded.Username);
            Assert.Equal(100.5, loaded.DefaultCashRegisterAmt);
            // Menus come back in the order they were granted, so index 1 is Reports, with its tab
            // name.
            Assert.Equal(new[] { "Store", "Reports" }, loaded.MenuList.Select(m => m.MenuName));
            Assert.Equal("tabReports", loaded.MenuList[1].MenuTabName);

            loaded.FirstName = "Bea";
            loaded.ModifiedBy = user.GUID;
            // UpdateUser replaces the user's rights with the list given, so keeping only the first
            // drops Reports, as the check on the reloaded user confirms.
            loaded.MenuList = loaded.MenuList.Take(1).ToList();
            Assert.True(BLUser.UpdateUser(loaded));
            CUser updated = BLUser.GetUser(user.GUID);
            Assert.Equal("Bea", updated.FirstName);
            Assert.Equal("Store", Assert.Single(updated.MenuList).MenuName);

            updated.LastName = "Kim";
            // SaveUser with an existing GUID updates that user instead of adding one.
            Assert.True(BLUser.SaveUser(updated));
            Assert.Equal("Kim", BLUser.GetUser(user.GUID).LastName);

            DataTable list = BLUser.GetUserListView(user.Username);
            // The username is unique, so filtering by it gives exactly one row.
            Assert.Equal(user.GUID, Assert.Single(list.Rows.Cast<DataRow>()).Field<Guid>("GUID"));
            Assert.Equal(7, BLUser.GetMenuList().Tables[0].Rows.Count);

            Assert.True(BLUser.UpdateUserStatus(false, user.GUID));
            Assert.False(BLUser.GetUser(user.GUID).IsActive);
            // Once inactive, the user cannot log in even with the right password.
            Assert.False(BLUser.ValidateUserLogin(user.Username, user.Password));
        }

        [Fact]
        public void SaveUserAddsAUserWithANewGuid()
        {
            DatabaseFixture.SignIn();
            var user = new CUser { GUID = Guid.NewGuid(), Username = DatabaseFixture.NewName("saved"), Password = "pw" };
            Assert.True(BLUser.SaveUser(user));
            // The new user takes the branch of the signed-in user, the main branch.
            Assert.Equal(DatabaseFixture.MainBranch, BLUser.GetUser(user.GUID).BranchID);

            var taken = new CUser { GUID = Guid.NewGuid(), Username = user.Username, Password = "other", FirstName = "Eve" };
            // A taken username is refused: nothing is stored under the new GUID and the first
            // user's password still works.
            Assert.False(BLUser.SaveUser(taken));
            Assert.Null(BLUser.GetUser(taken.GUID));
            Assert.True(BLUser.ValidateUserLogin(user.Username, "pw"));
            Assert.False(string.IsNullOrEmpty(CUserInfo.UserCode));
        }

        [Fact]
        public void LogAnException()
        {
            string marker = DatabaseFixture.NewName("boom");
            CGeneralExceptions.CatchException(new InvalidOperationException(marker + "-1"));
            CGeneralExceptions.CatchException(new InvalidOperationException(marker + "-2"), CGeneralExceptions.ExceptionLayer.DataAccess);
            CGeneralExceptions.CatchException(new InvalidOperationException(marker + "-3"), CGeneralExceptions.ExceptionLayer.BusinessLogic, "Save", "Page");

            // Reads one column of the ExceptionLog row whose text contains the marker plus suffix;
            // the unique marker keeps each pattern to one row.
            string Logged(string column, string suffix) => Convert.ToString(DatabaseFixture.Scalar(DatabaseFixture.Local,
                "SELECT " + column + " FROM ExceptionLog WHERE ExceptionText LIKE @t", ("@t", "%" + marker + suffix + "%")));
            // No layer was passed, so the column reads as an empty string; a NULL would read the
            // same, because Convert.ToString turns DBNull into "".
            Assert.Equal("", Logged("Layer", "-1"));
            Assert.Equal("DataAccess", Logged("Layer", "-2"));
            // CONCAT_WS joins the four columns with '|', showing that the function and page names
            // are stored and SiteGuid reads -1.
            Assert.Equal("BusinessLogic|Save|Page|-1", Logged("CONCAT_WS('|', Layer, FunctionName, PageName, SiteGuid)", "-3"));
        }

        [Fact]
        public void Settings()
        {
            foreach (var (name, database) in new[] { ("RALROVOLocal", DatabaseFixture.Local), ("RALROVOLive", DatabaseFixture.Live) })
            {
                using (DbConnection connection = DAHelper.GetDbContext(name).CreateConnection())
                using (DbCommand command = connection.CreateCommand())
                {
                    connection.Open();
                    command.CommandText = "SELECT DATABASE()";
                    Assert.Equal(database, command.ExecuteScalar());
                }
            }
            string kept = BLStoragePaths.AllUsersDataFolder;
            // A fresh folder under the temp path that does not exist, so the settings file cannot
            // be found.
            BLStoragePaths.AllUsersDataFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            try
            {
                Exception e = Assert.ThrowsAny<Exception>(() => BLUser.ValidateUserLogin("x", "y"));
                Assert.Equal("Settings.xml not found.", e.Message);
            }
            finally
            {
                // Restored in finally so later tests still find their settings even when an
                // assertion fails.
                BLStoragePaths.AllUsersDataFolder = kept;
            }
        }
    }
}
