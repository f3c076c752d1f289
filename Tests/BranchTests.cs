/*
 * Tests branch creation, update, listing and deletion, the rules that reject bad branch input, and
 * stock transfers between branches, all through XML strings passed to BLBranch and BLReturn. Each
 * test signs in first because the XML carries CUserInfo.GUID as UserGUID. Names and branches are
 * new for each test, so rows left by other tests in the shared database do not affect the
 * assertions.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.TableMapping;
using Xunit;

namespace RALROVO.InventorySystem.Tests
{
    [Collection("Database")]
    public class BranchTests
    {
        /// <summary>A new branch through BLBranch.CreateBranch; returns its GUID.</summary>
        public static Guid NewBranch(string name = null)
        {
            // The caller must already be signed in, because UserGUID is read from CUserInfo; with
            // no name given, a unique one is used.
            var xml = new XElement("Branch", new XAttribute("BranchName", name ?? DatabaseFixture.NewName("branch")),
                new XAttribute("BranchCode", "B1"), new XAttribute("Address", "1 Road"), new XAttribute("Phone", "555"),
                new XAttribute("UserGUID", CUserInfo.GUID));
            return BLBranch.CreateBranch(xml.ToString()).Tables[0].Rows[0].Field<Guid>("GUID");
        }

        private static bool Listed(DataSet ds, Guid branch)
        {
            return ds.Tables[0].Rows.Cast<DataRow>().Any(r => r.Field<Guid>("GUID") == branch);
        }

        [Fact]
        public void ManageBranches()
        {
            DatabaseFixture.SignIn();
            string name = DatabaseFixture.NewName("branch");
            Guid branch = NewBranch(name);
            DataRow row = BLBranch.GetBranchWithGuid(branch).Tables[0].Rows[0];
            Assert.Equal(name, row["BranchName"]);
            Assert.Equal("1 Road", row["Address"]);

            // The GUID attribute picks the branch to change, and UpdateBranch returns the changed
            // row.
            var update = new XElement("Branch", new XAttribute("GUID", branch), new XAttribute("BranchName", name + "x"),
                new XAttribute("BranchCode", "B2"), new XAttribute("Address", "2 Road"), new XAttribute("Phone", "556"),
                new XAttribute("UserGUID", CUserInfo.GUID));
            Assert.Equal("2 Road", BLBranch.UpdateBranch(update.ToString()).Tables[0].Rows[0]["Address"]);
            Assert.Equal(name + "x", BLBranch.GetBranchWithGuid(branch).Tables[0].Rows[0]["BranchName"]);

            // Both listing methods are checked, and the branch must show up in each of them.
            Assert.True(Listed(BLBranch.getAllBranches(), branch));
            Assert.True(Listed(BLBranch.GetAllBranchs(), branch));
            // BLReturn.GetAllBranches filters by name, and the unique name must match exactly this
            // one branch.
            Assert.Equal(branch, Assert.Single(BLReturn.GetAllBranches(name).Tables[0].Rows.Cast<DataRow>()).Field<Guid>("GUID"));

            // After the delete, the branch is missing from both lists and from the name search.
            BLBranch.DeleteBranch(branch);
            Assert.False(Listed(BLBranch.getAllBranches(), branch));
            Assert.False(Listed(BLBranch.GetAllBranchs(), branch));
            Assert.Empty(BLReturn.GetAllBranches(name).Tables[0].Rows);

            // BLReturn.DeleteBranch removes a branch from the same list as BLBranch.DeleteBranch
            // does.
            Guid other = NewBranch();
            BLReturn.DeleteBranch(other);
            Assert.False(Listed(BLBranch.GetAllBranchs(), other));
        }

        [Fact]
        public void BranchRulesAreKept()
        {
            DatabaseFixture.SignIn();
            // An empty name, an update of an unknown GUID and deleting a branch that still has
            // users all throw.
            Assert.ThrowsAny<Exception>(() => BLBranch.CreateBranch("<Branch BranchName=\"\"/>"));
            Assert.ThrowsAny<Exception>(() => BLBranch.UpdateBranch("<Branch GUID=\"" + Guid.NewGuid() + "\" BranchName=\"x\"/>"));
            // The signed-in user belongs to the Main branch, so it stays.
            Assert.ThrowsAny<Exception>(() => BLBranch.DeleteBranch(DatabaseFixture.MainBranch));
            Assert.True(Listed(BLBranch.GetAllBranchs(), DatabaseFixture.MainBranch));
        }

        private static string Transfer(Guid from, Guid to, params (Guid Sku, decimal Quantity)[] items)
        {
            // One Item element is written for each (Sku, Quantity) pair; XAttribute formats the
            // decimal quantity with XmlConvert, so the text does not depend on culture.
            return new XElement("Transfer", new XAttribute("FromBranchGUID", from), new XAttribute("ToBranchGUID", to),
                new XAttribute("UserGUID", CUserInfo.GUID),
                items.Select(i => new XElement("Item", new XAttribute("ProductSKUGUID", i.Sku), new XAttribute("Quantity", i.Quantity))))
                .ToString();
        }

        [Fact]
        public void TransferStock()
        {
            DatabaseFixture.SignIn();
            TestProduct product = TestData.NewProduct();
            Guid a = NewBranch(), b = NewBranch();
            Guid sku = product.ProductSKUGUIDs[0];
            TestData.SetStock(sku, a, 10);

            // Moving 4 of 10 units leaves 6 at branch a and puts 4 at branch b; the result has one
            // movement row per branch, a first and b second, and both rows share a single
            // ReferenceGUID.
            DataTable moves = BLBranch.TransferStock(Transfer(a, b, (sku, 4))).Tables[0];
            Assert.Equal(6, TestData.Stock(sku, a));
            Assert.Equal(4, TestData.Stock(sku, b));
            Assert.Equal(new[] { a, b }, moves.Rows.Cast<DataRow>().Select(r => r.Field<Guid>("BranchGUID")));
            Assert.Single(moves.Rows.Cast<DataRow>().Select(r => r.Field<Guid>("ReferenceGUID")).Distinct());
        }

        [Fact]
        public void TransferStockIsAllOrNothing()
        {
            DatabaseFixture.SignIn();
            TestProduct product = TestData.NewProduct();
            Guid a = NewBranch(), b = NewBranch();
            TestData.SetStock(product.ProductSKUGUIDs[0], a, 5);
            TestData.SetStock(product.ProductSKUGUIDs[1], a, 1);

            // The second item asks for 3 units when only 1 is there, so the whole transfer throws,
            // and the 2 units of the first item do not move either.
            Assert.ThrowsAny<Exception>(() => BLBranch.TransferStock(
                Transfer(a, b, (product.ProductSKUGUIDs[0], 2), (product.ProductSKUGUIDs[1], 3))));
            // Transfers to the same branch and transfers of zero units also throw.
            Assert.ThrowsAny<Exception>(() => BLBranch.TransferStock(Transfer(a, a, (product.ProductSKUGUIDs[0], 1))));
            Assert.ThrowsAny<Exception>(() => BLBranch.TransferStock(Transfer(a, b, (product.ProductSKUGUIDs[0], 0))));
            // Branch a still holds its 5 units and branch b holds none, so none of the three
            // failed calls changed any stock.
            Assert.Equal(5, TestData.Stock(product.ProductSKUGUIDs[0], a));
            Assert.Equal(0, TestData.Stock(product.ProductSKUGUIDs[0], b));
        }
    }
}
