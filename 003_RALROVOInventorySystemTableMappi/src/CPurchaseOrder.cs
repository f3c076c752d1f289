/*
 * Holds one purchase order as plain data: vendor and contact details, money totals, and a list of
 * line items, each pairing a product and SKU with quantity, price and discount. The constructor
 * fills every nested object and the line list, so callers can read through Status, PaymentTerm,
 * TaxScheme, Carrier or DetailList without a null check. No method here calculates a total; each
 * amount holds only what a caller assigns.
 */
using System;
using System.Collections.Generic;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CPurchaseOrder 
    {
        public class Detail
        {
            public CProduct Product { get; set; }

            public CSKU Sku { get; set; }

            public int Quantity { get; set; }

            public double UnitPrice { get; set; }

            /// <summary>
            /// Discount is a string here, while CReturnOrder.Detail stores it as a double, so
            /// values moving between the two need converting.
            /// </summary>
            public string Discount { get; set; }

            public double SubTotal { get; set; }

            public string DiscountDisplay { get; set; }

            public Detail()
            {
                // Creating Product and Sku up front lets a new line be filled field by field, as
                // in detail.Sku.X = ..., without a NullReferenceException.
                Product = new CProduct();
                Sku = new CSKU();
            }

        }
        #region Variables and Properties

        public Guid GUID { get; set; }

        public bool IsActive { get; set; }

        public bool IsDeleted { get; set; }

        public Guid VendorGUID { get; set; }

        public string Contact { get; set; }

        public string Phone { get; set; }

        public string Address { get; set; }

        public string OrderNumber { get; set; }

        public string VOrderNumber { get; set; }

        public string MISCCOst { get; set; }

        public DateTime OrderDate { get; set; }

        public COrderStatus Status { get; set; }

        public CPaymentTerm PaymentTerm { get; set; }

        public CTaxScheme TaxScheme { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// SubTotal, Freight, Tax and Total are separate settable values; nothing here adds
        /// SubTotal, Freight and Tax to produce Total.
        /// </summary>
        public double SubTotal { get; set; }

        public double Total { get; set; }

        public double Freight { get; set; }

        public double Tax { get; set; }

        public CCarrier Carrier { get; set; }

        public DateTime ShipDate { get; set; }

        public string TaxDisplay { get; set; }

        public List<Detail> DetailList { get; set; }

        #endregion
        #region Constructor and Destructor

        public CPurchaseOrder()
        {
            GUID = Guid.Empty;
            IsActive = true;
            IsDeleted = false;
            // Dates start at DateTime.MinValue rather than the current time, so a new order has no
            // real date until one is assigned.
            OrderDate = DateTime.MinValue;
            Status = new COrderStatus();
            PaymentTerm = new CPaymentTerm();
            TaxScheme = new CTaxScheme();
            Carrier = new CCarrier();
            ShipDate = DateTime.MinValue;
            // The string fields are left null; only the object references and the list get
            // defaults.
            DetailList = new List<Detail>();
        }

        #endregion

    }
}
