/*
 * Tests the master data behind purchasing and sales: vendors, carriers, payment terms and tax
 * schemes. It also reads the seeded payment methods and order statuses, and sets the points rule.
 * Most save methods return a bool, and some also give the record's GUID through an out parameter;
 * new records are then found in the lists by their unique name or GUID. The tests show that
 * records saved without IsActive come back active, and that saving a loaded record updates the
 * same row.
 */
using System;
using System.Data;
using System.Linq;
using RALROVO.InventorySystem.BLL;
using RALROVO.InventorySystem.TableMapping;
using Xunit;

namespace RALROVO.InventorySystem.Tests
{
    [Collection("Database")]
    public class MasterTests
    {
        [Fact]
        public void ManageVendors()
        {
            DatabaseFixture.SignIn();
            var term = new CPaymentTerm { PaymentTermName = DatabaseFixture.NewName("term"), DaysDue = 30, IsActive = true };
            // The GUID returned through out is used as the vendor's PaymentTermID below.
            Assert.True(BLPaymentTerm.SavePaymentTerm(term, out Guid termGuid));
            string name = DatabaseFixture.NewName("vendor");
            var vendor = new CVendor { VendorName = name, ContactPerson = "Sam", Phone = "555", Email = "v@example.com",
                                       Remarks = "r", ZipPostalCode = "12345", PaymentTermID = termGuid, CreatedBy = CUserInfo.GUID };
            Assert.True(BLVendor.SaveVendor(vendor));
            // SaveVendor does not return the GUID, so it is found in the vendor list by the unique
            // name.
            Guid guid = BLVendor.GetVendorList().Rows.Cast<DataRow>().Single(r => (string)r["VendorName"] == name).Field<Guid>("GUID");

            // GetVendor takes the GUID as a string; a CarrierID that was never set reads back as
            // Guid.Empty, and the vendor is active though IsActive was not set.
            CVendor loaded = BLVendor.GetVendor(guid.ToString());
            Assert.Equal("Sam", loaded.ContactPerson);
            Assert.Equal("12345", loaded.ZipPostalCode);
            Assert.Equal(termGuid, loaded.PaymentTermID);
            Assert.Equal(Guid.Empty, loaded.CarrierID);
            Assert.True(loaded.IsActive);

            loaded.Phone = "556";
            loaded.ModifiedBy = CUserInfo.GUID;
            // The loaded vendor carries its GUID, so this save changes the existing row.
            Assert.True(BLVendor.SaveVendor(loaded));
            Assert.Equal("556", BLVendor.GetVendor(guid.ToString()).Phone);
            Assert.Contains(BLVendor.getOnlyVendorList().Rows.Cast<DataRow>(), r => r.Field<Guid>("GUID") == guid);

            // The vendor is passed as last loaded, and each call turns an active vendor inactive
            // or an inactive one active; an inactive vendor is left out of getOnlyVendorList.
            Assert.True(BLVendor.ActivateDeactivateVendor(loaded));
            loaded = BLVendor.GetVendor(guid.ToString());
            Assert.False(loaded.IsActive);
            Assert.DoesNotContain(BLVendor.getOnlyVendorList().Rows.Cast<DataRow>(), r => r.Field<Guid>("GUID") == guid);
            Assert.True(BLVendor.ActivateDeactivateVendor(loaded));
            Assert.True(BLVendor.GetVendor(guid.ToString()).IsActive);

            // An unknown GUID gives null, an empty name is refused, and toggling an unknown vendor
            // returns false.
            Assert.Null(BLVendor.GetVendor(Guid.NewGuid().ToString()));
            Assert.False(BLVendor.SaveVendor(new CVendor { VendorName = "" }));
            Assert.False(BLVendor.ActivateDeactivateVendor(new CVendor { GUID = Guid.NewGuid() }));
        }

        [Fact]
        public void VendorReport()
        {
            DatabaseFixture.SignIn();
            string name = DatabaseFixture.NewName("vendor");
            var carrier = new CCarrier { CarrierName = DatabaseFixture.NewName("carrier"), IsActive = true };
            Assert.True(BLCarrier.SaveCarrier(carrier, out Guid carrierGuid));
            // The caller chooses the GUID here, and the saved vendor keeps it, as the filter and
            // report checks below show.
            var vendor = new CVendor { GUID = Guid.NewGuid(), VendorName = name, CarrierID = carrierGuid };
            Assert.True(BLVendor.SaveVendor(vendor));

            DataSet filters = BLVendor.GetVendorListReportFilters();
            Assert.Contains(filters.Tables[0].Rows.Cast<DataRow>(), r => r.Field<Guid>("GUID") == vendor.GUID);
            // The filter XML picks by vendor GUID and active flag; an active match gives one row
            // with the carrier's name, and asking for inactive gives none.
            DataRow row = Assert.Single(BLVendor.GetVendorListReport(
                "<Filter VendorGUID=\"" + vendor.GUID + "\" IsActive=\"True\"/>").Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(name, row["VendorName"]);
            Assert.Equal(carrier.CarrierName, row["Carrier"]);
            Assert.Empty(BLVendor.GetVendorListReport("<Filter VendorGUID=\"" + vendor.GUID + "\" IsActive=\"False\"/>").Tables[0].Rows);
            // A null filter returns every vendor, including this one.
            Assert.Contains(BLVendor.GetVendorListReport(null).Tables[0].Rows.Cast<DataRow>(), r => r.Field<Guid>("GUID") == vendor.GUID);
        }

        [Fact]
        public void SaveCarriers()
        {
            string first = DatabaseFixture.NewName("carrier"), second = DatabaseFixture.NewName("carrier");
            // The overload without out works too, and the carrier comes back active although
            // IsActive was not set.
            Assert.True(BLCarrier.SaveCarrier(new CCarrier { CarrierName = first }));
            Assert.True(BLCarrier.GetCarrierList().Single(c => c.CarrierName == first).IsActive);

            Assert.True(BLCarrier.SaveCarrier(new CCarrier { CarrierName = second, IsActive = true }, out Guid guid));
            CCarrier loaded = BLCarrier.GetCarrierList().Single(c => c.GUID == guid);
            Assert.Equal(second, loaded.CarrierName);
            Assert.True(loaded.IsActive);
            loaded.CarrierName = second + "x";
            // Saving with the loaded GUID renames the same carrier, returns the same GUID and
            // keeps it active.
            Assert.True(BLCarrier.SaveCarrier(loaded, out Guid again));
            Assert.Equal(guid, again);
            loaded = BLCarrier.GetCarrierList().Single(c => c.GUID == guid);
            Assert.Equal(second + "x", loaded.CarrierName);
            Assert.True(loaded.IsActive);

            // An empty carrier name is refused.
            Assert.False(BLCarrier.SaveCarrier(new CCarrier { CarrierName = "" }));
        }

        [Fact]
        public void SavePaymentTerms()
        {
            string first = DatabaseFixture.NewName("term"), second = DatabaseFixture.NewName("term");
            // A new term saved without IsActive comes back active with its 15 due days.
            Assert.True(BLPaymentTerm.SavePaymentTerm(new CPaymentTerm { PaymentTermName = first, DaysDue = 15 }));
            CPaymentTerm term = BLPaymentTerm.GetPaymentTermList().Single(t => t.PaymentTermName == first);
            Assert.Equal(15, term.DaysDue);
            Assert.True(term.IsActive);

            Assert.True(BLPaymentTerm.SavePaymentTerm(new CPaymentTerm { PaymentTermName = second, DaysDue = 45, IsActive = true }, out Guid guid));
            term = BLPaymentTerm.GetPaymentTermList().Single(t => t.GUID == guid);
            Assert.Equal(second, term.PaymentTermName);
            Assert.Equal(45, term.DaysDue);
            // An explicit false is kept on update, so records come back active only when IsActive
            // is not set on a new record.
            term.IsActive = false;
            Assert.True(BLPaymentTerm.SavePaymentTerm(term, out Guid again));
            Assert.Equal(guid, again);
            Assert.False(BLPaymentTerm.GetPaymentTermList().Single(t => t.GUID == guid).IsActive);
        }

        [Fact]
        public void SaveTaxSchemes()
        {
            string first = DatabaseFixture.NewName("tax"), second = DatabaseFixture.NewName("tax");
            // The decimal rate 12.5 is read back unchanged.
            Assert.True(BLTaxScheme.SaveTaxScheme(new CTaxScheme { TaxingSchemeName = first, PrimaryTaxRate = 12.5m }));
            CTaxScheme scheme = BLTaxScheme.GetTaxSchemeList().Single(t => t.TaxingSchemeName == first);
            Assert.Equal(12.5m, scheme.PrimaryTaxRate);
            Assert.True(scheme.IsActive);

            Assert.True(BLTaxScheme.SaveTaxScheme(new CTaxScheme { TaxingSchemeName = second, PrimaryTaxRate = 5m, IsActive = true }, out Guid guid));
            scheme = BLTaxScheme.GetTaxSchemeList().Single(t => t.GUID == guid);
            Assert.Equal(second, scheme.TaxingSchemeName);
            Assert.Equal(5m, scheme.PrimaryTaxRate);
            Assert.True(scheme.IsActive);
            // The rate changes from 5 to 7.25 on the same GUID, and the scheme stays active.
            scheme.PrimaryTaxRate = 7.25m;
            Assert.True(BLTaxScheme.SaveTaxScheme(scheme, out Guid again));
            Assert.Equal(guid, again);
            scheme = BLTaxScheme.GetTaxSchemeList().Single(t => t.GUID == guid);
            Assert.Equal(7.25m, scheme.PrimaryTaxRate);
            Assert.True(scheme.IsActive);
        }

        [Fact]
        public void PaymentMethodsAndOrderStatuses()
        {
            var methods = BLPaymentMethod.GetPaymentMethodList();
            // The seeded GUID ending in 1 is "Cash" and the one ending in 7 is "Points".
            Assert.Equal("Cash", methods.Single(m => m.GUID == new Guid("33000000-0000-0000-0000-000000000001")).Description);
            Assert.Equal("Points", methods.Single(m => m.GUID == new Guid("33000000-0000-0000-0000-000000000007")).Description);
            // Only the seeded statuses, whose GUIDs start with 34000000, are compared, in the
            // order the list returns them.
            Assert.Equal(new[] { "Open", "Partially Received", "Fully Received", "Cancelled" },
                BLOrderStatus.GetOrderStatusList().Where(s => s.GUID.ToString().StartsWith("34000000")).Select(s => s.Description));
        }

        [Fact]
        public void Points()
        {
            // Next(100, 1000) gives 100 to 999, and redeem is one more, so each run stores values
            // that differ from each other.
            int earn = new Random().Next(100, 1000), redeem = earn + 1;
            Assert.Equal(earn, BLPointSystem.InsertPoints(earn, redeem).Tables[0].Rows[0].Field<int>("EarnRule"));
            // After the insert, GetRewardPoints holds exactly one rule with both values, so saving
            // replaces the rule rather than adding another.
            DataRow rule = Assert.Single(BLPointSystem.GetRewardPoints().Tables[0].Rows.Cast<DataRow>());
            Assert.Equal(earn, rule.Field<int>("EarnRule"));
            Assert.Equal(redeem, rule.Field<int>("RedeemRule"));
        }
    }
}
