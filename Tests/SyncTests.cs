/*
 * Tests syncing rows between a local and a live database through BLCommon's Sync methods, where
 * true pushes to live and false pulls to local. Candidates picks one table from
 * getAllSyncCandidateRecords by the position of its Sync method, Xml cuts that table down to
 * chosen GUIDs and serializes it as DataSet XML for a Sync call, and Select reads the stored row
 * back by direct SQL. OneRow builds synthetic rows from the live schema, and Differences compares
 * a sent row with the stored one, also requiring IsSynced to be true. Several tests sleep past a
 * second because sync dates are kept to the second.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using MySqlConnector;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.TableMapping;
using Xunit;

namespace RALROVO.InventorySystem.Tests
{
    /// <summary>Sync between the shop's database and the central one.</summary>
    [Collection("Database")]
    public class SyncTests
    {
        /// <summary>BLCommon's 59 Sync methods in the order they stand, which is also the order of
        /// the candidates' tables; each syncs the table named after "Sync".</summary>
        private static readonly MethodInfo[] SyncMethods = typeof(BLCommon).GetMethods(BindingFlags.Public | BindingFlags.Static)
            .Where(m => m.Name.StartsWith("Sync")).OrderBy(m => m.MetadataToken).ToArray();

        /// <summary>
        /// The table count must equal the number of Sync methods, since a table is found by its
        /// method's position; an unknown name gives index -1 and throws.
        /// </summary>
        private static DataTable Candidates(bool isLocalToLive, Guid key, string table)
        {
            DataSet ds = BLCommon.getAllSyncCandidateRecords(isLocalToLive, key);
            Assert.Equal(SyncMethods.Length, ds.Tables.Count);
            return ds.Tables[Array.FindIndex(SyncMethods, m => m.Name == "Sync" + table)];
        }

        /// <summary>The caller's side of a sync: GetXml of a candidates table, here cut down to the given rows.</summary>
        private static string Xml(DataTable table, params Guid[] guids)
        {
            // Clone copies only the schema, so just the requested GUIDs are imported; the GUID
            // column must hold Guid values for the cast.
            DataTable rows = table.Clone();
            foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => guids.Contains((Guid)r["GUID"])))
                rows.ImportRow(row);
            // GetXml belongs to DataSet, so the fresh copy is wrapped in a new one; the copy has
            // no other owner DataSet.
            var ds = new DataSet();
            ds.Tables.Add(rows);
            return ds.GetXml();
        }

        private static DataRow Row(DataTable table, Guid guid)
        {
            // Null when the GUID is absent; a duplicate GUID makes SingleOrDefault throw.
            return table.Rows.Cast<DataRow>().SingleOrDefault(r => (Guid)r["GUID"] == guid);
        }

        /// <summary>Reads a table's rows back by direct SQL (what the library does not expose).</summary>
        private static DataTable Select(string database, string table, Guid guid)
        {
            using (var connection = new MySqlConnection(DatabaseFixture.ConnectionString(database)))
            using (var adapter = new MySqlDataAdapter("SELECT * FROM `" + table + "` WHERE GUID = @g", connection))
            {
                // The GUID is compared as its string form.
                adapter.SelectCommand.Parameters.AddWithValue("@g", guid.ToString());
                // AddWithKey brings in the key, AllowDBNull and MaxLength that OneRow and
                // Differences rely on.
                adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                var result = new DataTable(table);
                adapter.Fill(result);
                return result;
            }
        }

        /// <summary>One row of the table with a value of each column's type (round 2: other values,
        /// and DBNull in the nullable columns but ModifiedDate).</summary>
        private static DataTable OneRow(string table, Guid guid, int round)
        {
            // Empty GUID: only the live table's schema is wanted here.
            DataTable result = Select(DatabaseFixture.Live, table, Guid.Empty);
            DataRow row = result.NewRow();
            foreach (DataColumn column in result.Columns)
            {
                Type type = column.DataType;
                // Index is left unset, and Differences skips it.
                if (column.ColumnName == "Index")
                    continue;
                if (column.ColumnName == "GUID")
                    row[column] = guid;
                else if (round == 2 && column.AllowDBNull && column.ColumnName != "ModifiedDate")
                    row[column] = DBNull.Value;
                else if (type == typeof(Guid)) row[column] = Guid.NewGuid();
                else if (type == typeof(string))
                {
                    // Round digit, XML special characters and a non-ASCII letter, then 32 hex
                    // digits: 39 characters in all, unique per call; cut to MaxLength when that is
                    // shorter.
                    string text = round + "&<>\"'é" + Guid.NewGuid().ToString("N");
                    row[column] = column.MaxLength > 0 && column.MaxLength < text.Length ? text.Substring(0, column.MaxLength) : text;
                }
                else if (type == typeof(decimal)) row[column] = 12.5m * round;
                else if (type == typeof(int)) row[column] = 7 * round;
                else if (type == typeof(bool)) row[column] = round == 1;
                else if (type == typeof(DateTime)) row[column] = new DateTime(2026, 12, 13, 10, 20, 30).AddDays(round);
                else if (type == typeof(byte[])) row[column] = new byte[] { 1, 2, 250, (byte)round };
                else throw new InvalidOperationException(table + "." + column.ColumnName + ": " + type);
            }
            // Adding the row leaves a one-row table with the live schema.
            result.Rows.Add(row);
            return result;
        }

        /// <summary>The columns (but Index and IsSynced) in which the synced row differs from the sent one.</summary>
        private static IEnumerable<string> Differences(DataRow sent, DataRow stored)
        {
            if (stored == null)
                return new[] { "row missing" };
            // Columns are matched by name, so column order may differ; byte arrays are compared by
            // content, since Equals on arrays compares references.
            var differences = sent.Table.Columns.Cast<DataColumn>()
                .Where(c => c.ColumnName != "Index" && c.ColumnName != "IsSynced")
                .Where(c => sent[c] is byte[] bytes ? !(stored[c.ColumnName] is byte[] got && bytes.SequenceEqual(got)) : !Equals(sent[c], stored[c.ColumnName]))
                .Select(c => c.ColumnName + "=" + stored[c.ColumnName]).ToList();
            // IsSynced must be true after a sync, whatever value was sent.
            if (!Equals(stored["IsSynced"], true))
                differences.Add("IsSynced");
            return differences;
        }

        [Fact]
        public void LocalToLive()
        {
            DatabaseFixture.SignIn();
            Guid key = Guid.NewGuid();
            var carrier = new CCarrier { CarrierName = DatabaseFixture.NewName("carrier"), IsActive = true };
            Assert.True(BLCarrier.SaveCarrier(carrier, out Guid carrierGUID));
            // The image bytes include 250, so the byte column's round trip is checked.
            TestProduct product = TestData.NewProduct(1, new byte[] { 1, 2, 3, 250 });

            DataTable carriers = Candidates(true, key, "Carrier");
            DataTable products = Candidates(true, key, "Product");
            Assert.Equal(carrier.CarrierName, Row(carriers, carrierGUID)["Description"]);
            Assert.Equal(product.Name, Row(products, product.ProductGUID)["ProductName"]);

            BLCommon.SyncCarrier(true, Xml(carriers, carrierGUID));
            BLCommon.SyncProduct(true, Xml(products, product.ProductGUID));
            // Live candidates serve to read back what the push stored.
            Assert.Empty(Differences(Row(carriers, carrierGUID), Row(Candidates(false, key, "Carrier"), carrierGUID)));
            Assert.Empty(Differences(Row(products, product.ProductGUID), Row(Candidates(false, key, "Product"), product.ProductGUID)));

            // The key is fresh, so before this call every row is a candidate; afterwards rows not
            // changed since are not.
            BLCommon.UpdateLastSyncDate(key);
            DateTime lastSync = (DateTime)BLCommon.getLastSyncDate(key).Tables[0].Rows[0]["LastSyncDate"];
            Assert.True(lastSync >= (DateTime)Row(products, product.ProductGUID)["ModifiedDate"]);
            Assert.Null(Row(Candidates(true, key, "Carrier"), carrierGUID));
            Assert.Null(Row(Candidates(true, key, "Product"), product.ProductGUID));

            // A change after the sync date (kept to the second) makes the carrier a candidate again.
            Thread.Sleep(1100);
            // Setting the GUID makes SaveCarrier change the existing carrier, which must reappear
            // as a candidate under that GUID.
            carrier.GUID = carrierGUID;
            carrier.CarrierName += "-renamed";
            Assert.True(BLCarrier.SaveCarrier(carrier, out _));
            Assert.Equal(carrier.CarrierName, Row(Candidates(true, key, "Carrier"), carrierGUID)["Description"]);
        }

        [Fact]
        public void LiveToLocal()
        {
            Guid guid = Guid.NewGuid();
            // Puts a synthetic currency row straight onto live so there is something to pull.
            BLCommon.SyncCurrency(true, Xml(OneRow("Currency", guid, 1), guid));

            // A fresh key has no sync date, so the new row is among the live candidates.
            DataTable currencies = Candidates(false, Guid.NewGuid(), "Currency");
            BLCommon.SyncCurrency(false, Xml(currencies, guid));
            Assert.Empty(Differences(Row(currencies, guid), Row(Select(DatabaseFixture.Local, "Currency", guid), guid)));

            // An order pulled before its lines is listed without lines.
            DataTable order = OneRow("PurchaseOrderHeader", guid, 1);
            // Round 1 sets every bool to true, so IsDeleted is cleared for the order to be listed.
            order.Rows[0]["IsDeleted"] = false;
            BLCommon.SyncPurchaseOrderHeader(false, Xml(order, guid));
            // The vendor GUID is random, so only this order matches the filter.
            string filter = "<Filter VendorGUID=\"" + order.Rows[0]["VendorGUID"] + "\"/>";
            Assert.Empty(Assert.Single(BLPurchaseOrder.GetPurchaseOrderList(filter)).DetailList);
        }

        [Fact]
        public void CandidatesOfABranchFollowTheSyncDateOfItsUsers()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            TestProduct product = TestData.NewProduct(1);
            TestData.SetStock(product.ProductSKUGUIDs[0], CUserInfo.BranchGUID, 5);
            // The sync date is recorded for the user; the branch's candidates are expected to
            // follow it.
            BLCommon.UpdateLastSyncDate(CUserInfo.GUID);
            Thread.Sleep(1100);
            Guid sale = PosTests.NewSale(product, 1).Field<Guid>("GUID");
            // Only the sale made after the sync date is a candidate for the branch.
            Assert.Equal(sale, Assert.Single(Candidates(true, CUserInfo.BranchGUID, "SaleMaster").Rows.Cast<DataRow>()).Field<Guid>("GUID"));
            // The product was made before that date and is not a candidate.
            Assert.Null(Row(Candidates(true, CUserInfo.BranchGUID, "Product"), product.ProductGUID));
        }

        [Fact]
        public void APullKeepsNewerLocalChanges()
        {
            DatabaseFixture.SignIn();
            string name = DatabaseFixture.NewName("branch");
            Guid branch = BranchTests.NewBranch(name);
            // A fresh key for each push and pull keeps the branch among the candidates.
            Action push = () => BLCommon.SyncBranch(true, Xml(Candidates(true, Guid.NewGuid(), "Branch"), branch));
            Action pull = () => BLCommon.SyncBranch(false, Xml(Candidates(false, Guid.NewGuid(), "Branch"), branch));
            Func<string> localName = () => BLBranch.GetBranchWithGuid(branch).Tables[0].Rows[0].Field<string>("BranchName");
            push();

            Thread.Sleep(1100);
            BLBranch.UpdateBranch(new XElement("Branch", new XAttribute("GUID", branch), new XAttribute("BranchName", name + "-local"),
                new XAttribute("BranchCode", "B1"), new XAttribute("Address", "1 Road"), new XAttribute("Phone", "555"),
                new XAttribute("UserGUID", CUserInfo.GUID)).ToString());
            // The local edit is newer than the pushed live row, so the pull must keep it.
            pull();
            Assert.Equal(name + "-local", localName());
            push();
            Assert.Equal(name + "-local", Row(Candidates(false, Guid.NewGuid(), "Branch"), branch)["BranchName"]);

            // After the push both sides share one ModifiedDate; one extra second makes live newer,
            // so the next pull takes the live name.
            DatabaseFixture.Scalar(DatabaseFixture.Live, "UPDATE Branch SET BranchName = @n, ModifiedDate = ModifiedDate + INTERVAL 1 SECOND WHERE GUID = @g",
                ("@n", name + "-live"), ("@g", branch.ToString()));
            pull();
            Assert.Equal(name + "-live", localName());
        }

        [Fact]
        public void EverySyncMethodUpsertsItsTable()
        {
            // Each Sync method is invoked with true, so every table is checked on the live side.
            Assert.Equal(59, SyncMethods.Length);
            var failures = new List<string>();
            foreach (MethodInfo method in SyncMethods)
            {
                string table = method.Name.Substring("Sync".Length);
                Guid guid = Guid.NewGuid();
                // Round 1 inserts the GUID; round 2 updates that row with other values and nulls.
                foreach (int round in new[] { 1, 2 })
                {
                    DataTable sent = OneRow(table, guid, round);
                    method.Invoke(null, new object[] { true, Xml(sent, guid) });
                    // Failures are collected rather than asserted at once, so one run lists every
                    // failing table and round.
                    failures.AddRange(Differences(sent.Rows[0], Row(Select(DatabaseFixture.Live, table, guid), guid))
                        .Select(d => table + " round " + round + ": " + d));
                }
            }
            Assert.Empty(failures);
        }
    }
}
