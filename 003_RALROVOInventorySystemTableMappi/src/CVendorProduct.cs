/*
 * Carries a vendor's Guid and name alongside one product's name and SKU, each behind a get/set
 * property that stores the value unchanged.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CVendorProduct
    {
        /// <summary>
        /// No constructor is declared, so the Guid starts as Guid.Empty and the strings as null.
        /// </summary>
        private Guid _VendorGuid;
        private string _VendorName;
        private string _ProductName;
        private string _SKU;
        
        public Guid VendorGuid
        {
            get { return _VendorGuid; }
            set { _VendorGuid = value; }
        }

        public string VendorName
        {
            get { return _VendorName; }
            set { _VendorName = value; }
        }

        public string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }
        public string SKU
        {
            get { return _SKU; }
            set { _SKU = value; }
        }

    }
}
