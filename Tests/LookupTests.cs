/*
 * Tests lookup data: countries, states and cities, the product lookup tables, order levels, POS
 * settings, database backup and feedback. Each inserted value gets a unique name from NewName and
 * is then found again by that name or by its GUID, so rows from earlier runs in the shared
 * database do not matter.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.TableMapping;
using Xunit;

namespace RALROVO.InventorySystem.Tests
{
    [Collection("Database")]
    public class LookupTests
    {
        /// <summary>
        /// A row counts only when both its GUID and its Description match.
        /// </summary>
        static bool Lists(DataTable table, Guid guid, string description)
        {
            return table.Rows.Cast<DataRow>().Any(r => (Guid)r["GUID"] == guid && (string)r["Description"] == description);
        }

        [Fact]
        public void Places()
        {
            CUser user = DatabaseFixture.SignIn(MenuNames.Store);
            string country = DatabaseFixture.NewName("country"), state = DatabaseFixture.NewName("state"), city = DatabaseFixture.NewName("city");
            // The list is searched by the unique description; CreatedBy is stored as given, and a
            // new country is active without being told to be.
            Assert.True(BLGeneral.SaveCountry(new CCountry { Description = country, CreatedBy = user.GUID }));
            CCountry savedCountry = BLGeneral.GetCountryList().Single(c => c.Description == country);
            Assert.Equal(user.GUID, savedCountry.CreatedBy);
            Assert.True(savedCountry.IsActive);
            Assert.True(BLGeneral.SaveState(new CStateProvince { Description = state, CountryGUID = savedCountry.GUID, CreatedBy = user.GUID }));
            CStateProvince savedState = BLGeneral.GetStateProvinceList().Single(s => s.Description == state);
            Assert.Equal(savedCountry.GUID, savedState.CountryGUID);
            Assert.True(BLGeneral.SaveCity(new CCity { Description = city, CountryGUID = savedCountry.GUID, StateGUID = savedState.GUID, CreatedBy = user.GUID }));
            CCity savedCity = BLGeneral.GetCityList().Single(c => c.Description == city);
            Assert.Equal(savedState.GUID, savedCity.StateGUID);
            Assert.Equal(savedCountry.GUID, savedCity.CountryGUID);

            // A state must belong to a known country, a city to a state of its country.
            Assert.False(BLGeneral.SaveState(new CStateProvince { Description = state, CountryGUID = Guid.NewGuid() }));
            // A city whose country GUID is unknown is refused even when its state exists.
            Assert.False(BLGeneral.SaveCity(new CCity { Description = city, CountryGUID = Guid.NewGuid(), StateGUID = savedState.GUID }));

            // The set has three tables, and table 2 holds the cities.
            DataSet all = BLGeneral.GetCountryStateCity();
            Assert.Equal(3, all.Tables.Count);
            Assert.True(Lists(all.Tables[2], savedCity.GUID, city));

            string other = DatabaseFixture.NewName("place");
            // These inserts take only a name, so the new state carries no country and reads back
            // with Guid.Empty.
            Guid otherCountry = (Guid)BLCommon.InsertCountry(other).Tables[0].Rows[0]["GUID"];
            Guid otherState = (Guid)BLCommon.InsertState(other).Tables[0].Rows[0]["GUID"];
            Guid otherCity = (Guid)BLCommon.InsertCity(other).Tables[0].Rows[0]["GUID"];
            Assert.Contains(BLGeneral.GetCountryList(), c => c.GUID == otherCountry);
            Assert.Equal(Guid.Empty, BLGeneral.GetStateProvinceList().Single(s => s.GUID == otherState).CountryGUID);
            Assert.Contains(BLGeneral.GetCityList(), c => c.GUID == otherCity);
        }

        [Fact]
        public void ProductLookups()
        {
            // Each pair is an insert that returns the row with GUID and IsNew, plus the list of
            // the same table, so one loop can check all five tables.
            var lookups = new (Func<string, DataSet> Insert, Func<DataSet> List)[]
            {
                (BLCommon.InsertCompanyBrands, BLCommon.GetAllCompanyBrands),
                (BLCommon.InsertGreenRainCode, BLCommon.GetAllGreenRainCode),
                (BLCommon.InsertProductType, BLCommon.GetAllProductTypes),
                (BLCommon.InsertProductGeneric, BLCommon.GetAllProductGenerics),
                (BLCommon.InsertSKU, BLCommon.GetAllSKU),
            };
            foreach (var lookup in lookups)
            {
                string name = DatabaseFixture.NewName("lookup");
                DataRow added = lookup.Insert(name).Tables[0].Rows[0];
                // Convert.ToInt32 accepts whatever numeric type the IsNew column comes back as; 1
                // means a row was added.
                Assert.Equal(1, Convert.ToInt32(added["IsNew"]));
                Assert.True(Lists(lookup.List().Tables[0], (Guid)added["GUID"], name));
                // A name already there (in any case) adds nothing and answers with the existing row.
                DataRow again = lookup.Insert(name.ToUpperInvariant()).Tables[0].Rows[0];
                Assert.Equal(added["GUID"], again["GUID"]);
                Assert.Equal(0, Convert.ToInt32(again["IsNew"]));
                // A name that is only whitespace throws.
                Assert.ThrowsAny<Exception>(() => lookup.Insert(" "));
            }
            DataTable levels = BLCommon.GetAllOrderLevel().Tables[0];
            // The order levels must include the row "Medium" with a quantity of 50.
            Assert.Contains(levels.Rows.Cast<DataRow>(), r => (string)r["Description"] == "Medium" && Convert.ToDecimal(r["Quantity"]) == 50);
        }

        [Fact]
        public void PosSettings()
        {
            // Save returns the stored pattern, and a later read returns the same pattern.
            string pattern = DatabaseFixture.NewName("21PPPPPWWWWWC");
            Assert.Equal(pattern, BLCommon.saveWeightScalePattern(pattern).Tables[0].Rows[0]["WeightScalePattern"]);
            Assert.Equal(pattern, BLCommon.getWeightScalePattern().Tables[0].Rows[0]["WeightScalePattern"]);

            string name = DatabaseFixture.NewName("setting");
            string xml = new XElement("IntelligenceSettings",
                new XElement("Setting", new XAttribute("Name", name), new XAttribute("Value", "30")),
                new XElement("Setting", new XAttribute("Name", name + "b"), new XAttribute("Value", "True"))).ToString(SaveOptions.DisableFormatting);
            BLCommon.saveIntelligenceSettings(xml);
            // Saving the same names again replaces their values rather than adding rows, so each
            // name ends with one row: "45", then "True", in that order.
            BLCommon.saveIntelligenceSettings(xml.Replace("\"30\"", "\"45\""));
            DataRow[] saved = BLCommon.getIntelligenceSettings().Tables[0].Rows.Cast<DataRow>()
                .Where(r => ((string)r["SettingName"]).StartsWith(name)).ToArray();
            Assert.Equal(new[] { "45", "True" }, saved.Select(r => (string)r["SettingValue"]));
        }

        [Fact]
        public void BackupDatabase()
        {
            string folder = Path.Combine(Path.GetTempPath(), DatabaseFixture.NewName("backup"));
            Directory.CreateDirectory(folder);
            // 0x1FF sets read, write and execute for owner, group and others on the folder the
            // backup writes into.
            File.SetUnixFileMode(folder, (UnixFileMode)0x1FF);
            // One row comes back per table file written, with TableName and FileName, and the
            // folder holds exactly those files.
            DataTable files = BLCommon.BackupDatabase(DatabaseFixture.Local, folder).Tables[0];
            Assert.Contains("Product", files.Rows.Cast<DataRow>().Select(r => (string)r["TableName"]));
            Assert.All(files.Rows.Cast<DataRow>(), r => Assert.True(File.Exists((string)r["FileName"])));
            Assert.Equal(files.Rows.Count, Directory.GetFiles(folder).Length);
            // Backing up a database name that does not exist throws.
            Assert.ThrowsAny<Exception>(() => BLCommon.BackupDatabase(DatabaseFixture.NewName("nodb"), folder));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Feedback()
        {
            // Single throws unless exactly one feedback type is described as "Complaint".
            DataRow type = BLCommon.GetFeedbacktype().Tables[0].Rows.Cast<DataRow>().Single(r => (string)r["Description"] == "Complaint");
            string text = DatabaseFixture.NewName("feedback");
            DataRow saved = BLCommon.InsertFeedback("Shop", "shop@example.com", "555", (Guid)type["GUID"], text).Tables[0].Rows[0];
            Assert.Equal(type["GUID"], saved["FeedbackTypeGUID"]);
            // The insert result does not include FeedbackText, so it is read straight from the
            // local database.
            Assert.Equal(text, DatabaseFixture.Scalar(DatabaseFixture.Local, "SELECT FeedbackText FROM Feedback WHERE GUID = @g", ("@g", saved["GUID"])));
            // A feedback type GUID that does not exist throws.
            Assert.ThrowsAny<Exception>(() => BLCommon.InsertFeedback("Shop", "", "", Guid.NewGuid(), text));
        }
    }
}
