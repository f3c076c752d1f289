/*
 * Tests credit customers through BLCustomer and BLPOS, under a user with POS rights. It covers
 * insert, load, update, deactivation, empty contact fields and unknown GUIDs, and checks that a
 * credit sale shows up in the customer's balance and bill list. NewCustomer inserts a customer and
 * writes the returned GUID back into the object, so later calls can look it up.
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
    public class CustomerTests
    {
        /// <summary>
        /// CustomerSeqNo goes in empty, and the number is filled in on insert, as the check against
        /// GetMaxCustomerNumber shows.
        /// </summary>
        private static CCreditCustomer NewCustomer()
        {
            var customer = new CCreditCustomer
            {
                CustomerName = DatabaseFixture.NewName("customer"), CreditCustomerNo = DatabaseFixture.NewName("CC"),
                CustomerSeqNo = "", Limit = 500, AddressLine1 = "1 Road", AddressLine2 = "", IsActive = true,
                CreatedBy = CUserInfo.GUID, PhoneNumber = "555", Email = "c@example.com"
            };
            customer.GUID = BLCustomer.InsertCustomer(customer).Tables[0].Rows[0].Field<Guid>("GUID");
            return customer;
        }

        [Fact]
        public void ManageCreditCustomers()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            // This is read before the insert, so the new customer's number must be at least this
            // value.
            int nextSeq = BLCustomer.GetMaxCustomerNumber(CUserInfo.GUID).Tables[0].Rows[0].Field<int>("CustomerSeqNo");
            CCreditCustomer customer = NewCustomer();

            CCreditCustomer loaded = BLCustomer.GetCustomer(customer.GUID);
            Assert.Equal(customer.CustomerName, loaded.CustomerName);
            Assert.Equal(500, loaded.Limit);
            Assert.True(loaded.IsActive);
            Assert.True(int.Parse(loaded.CustomerSeqNo) >= nextSeq);
            // An active customer is offered by the POS autofill search.
            Assert.Contains(customer.GUID, BLPOS.SearchCustomerAutoFill().Tables[0].Rows.Cast<DataRow>().Select(r => r.Field<Guid>("GUID")));

            // Changing the limit and the active flag on the loaded copy and saving it must be
            // reflected by a fresh GetCustomer.
            loaded.Limit = 800;
            loaded.IsActive = false;
            loaded.ModifiedBy = CUserInfo.GUID;
            Assert.True(BLCustomer.UpdateCustomer(loaded));
            CCreditCustomer updated = BLCustomer.GetCustomer(customer.GUID);
            Assert.Equal(800, updated.Limit);
            Assert.False(updated.IsActive);
            // An inactive customer stays in the credit customer list but drops out of the autofill
            // search.
            Assert.Contains(customer.GUID, BLCustomer.LoadCreditCustomerList().Rows.Cast<DataRow>().Select(r => r.Field<Guid>("GUID")));
            Assert.DoesNotContain(customer.GUID, BLPOS.SearchCustomerAutoFill().Tables[0].Rows.Cast<DataRow>().Select(r => r.Field<Guid>("GUID")));

            // No email or phone number: the customer is added and updated with empty ones.
            updated.Email = updated.PhoneNumber = null;
            // A null email or phone number is stored and read back as an empty string, both on
            // update and on insert.
            updated.ModifiedBy = CUserInfo.GUID;
            Assert.True(BLCustomer.UpdateCustomer(updated));
            Assert.Equal("", BLCustomer.GetCustomer(customer.GUID).Email);
            updated.CustomerName = DatabaseFixture.NewName("customer");
            updated.CreditCustomerNo = DatabaseFixture.NewName("CC");
            // The object still holds the first customer's GUID, yet the insert returns the GUID of
            // a separate new row that is checked below.
            Guid other = BLCustomer.InsertCustomer(updated).Tables[0].Rows[0].Field<Guid>("GUID");
            Assert.Equal("", BLCustomer.GetCustomer(other).PhoneNumber);

            // With an unknown GUID, UpdateCustomer returns false and GetCustomer returns null.
            loaded.GUID = Guid.NewGuid();
            Assert.False(BLCustomer.UpdateCustomer(loaded));
            Assert.Null(BLCustomer.GetCustomer(loaded.GUID));
        }

        [Fact]
        public void CreditSaleShowsAgainstCustomer()
        {
            DatabaseFixture.SignIn(MenuNames.POS);
            CCreditCustomer customer = NewCustomer();
            TestProduct product = TestData.NewProduct(1);
            TestData.SetStock(product.ProductSKUGUIDs[0], CUserInfo.BranchGUID, 10);
            DataRow paid = PosTests.NewSale(product, 1, customer.GUID);
            // This sale is paid in full, 20, with the payment method GUID ending in 4, and it is
            // the bill that stays unpaid.
            DataRow onCredit = BLPOS.RegisterSale(PosTests.SaleXml(customer.GUID, new[] { PosTests.Item(product.ProductSKUGUIDs[0], 2, 10) },
                new[] { PosTests.Payment(new Guid("33000000-0000-0000-0000-000000000004"), 20) })).Tables[0].Rows[0];

            // The customer is looked up by CreditCustomerNo; table 0 holds the customer and
            // balance, and table 1 holds one row per bill with its IsPaid flag.
            DataSet info = BLPOS.LoadCustomerInformation(customer.CreditCustomerNo);
            Assert.Equal(customer.GUID, info.Tables[0].Rows[0].Field<Guid>("GUID"));
            // The balance of 20 matches the unpaid bill alone, so the paid sale adds nothing to
            // it.
            Assert.Equal(20m, info.Tables[0].Rows[0].Field<decimal>("Balance"));
            var bills = info.Tables[1].Rows.Cast<DataRow>().ToDictionary(r => r.Field<Guid>("SaleMasterGUID"), r => r.Field<bool>("IsPaid"));
            Assert.True(bills[paid.Field<Guid>("GUID")]);
            Assert.False(bills[onCredit.Field<Guid>("GUID")]);
            Assert.Equal(2, bills.Count);
        }
    }
}
