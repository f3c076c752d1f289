/*
 * Holds one user's login, contact, address and branch data, plus a menu list and a default cash
 * register amount. The empty constructor sets nothing, so strings and MenuList start null and
 * every Guid starts as Guid.Empty.
 */
using System;
using System.Collections.Generic;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CUser
    {
        #region "Variables and Properties"

        public Guid GUID { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string Remarks { get; set; }

        public string PostalCode { get; set; }

        /// <summary>
        /// City, state and country are stored as Guid references, not names.
        /// </summary>
        public Guid CityID { get; set; }

        public Guid StateID { get; set; }

        public Guid CountryID { get; set; }

        public bool IsActive { get; set; }

        public bool IsPOS { get; set; }

        public Guid BranchID { get; set; }

        public Guid CreatedBy { get; set; }

        public Guid ModifiedBy { get; set; }

        /// <summary>
        /// MenuList is not created by the constructor, so callers must assign it before adding
        /// menus.
        /// </summary>
        public List<CMenu> MenuList { get; set; }

        public double DefaultCashRegisterAmt { get; set; }

        #endregion
        #region "Constructor"

        public CUser()
        {
        }

        #endregion

    }
}
