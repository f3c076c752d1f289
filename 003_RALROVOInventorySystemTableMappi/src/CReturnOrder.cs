/*
 * Holds a return of goods against a purchase order, with per-line quantity, price and discount
 * plus order-level fee, refund and credit amounts. The constructor creates the linked purchase
 * order and the line list and marks the return active and not deleted.
 */
using System;
using System.Collections.Generic;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CReturnOrder
    {
        public class Detail
        {
            public CProduct Product { get; set; }

            public CSKU Sku { get; set; }

            public int Quantity { get; set; }

            public double UnitPrice { get; set; }

            /// <summary>
            /// Discount is a double here but a string in CPurchaseOrder.Detail.
            /// </summary>
            public double Discount { get; set; }

            public double SubTotal { get; set; }

            public Detail()
            {
                Product = new CProduct();
                Sku = new CSKU();
            }

        }
        #region Variables and Properties

        public Guid GUID { get; set; }

        public bool IsActive { get; set; }

        public bool IsDeleted { get; set; }

        public CPurchaseOrder PurchaseOrder { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime ReturnDate { get; set; }

        public List<Detail> ReturnOrderDetailRowList { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// SubTotal, Total, Fee, Refunded and Credit are independent; nothing here derives one from
        /// another.
        /// </summary>
        public double SubTotal { get; set; }

        public double Total { get; set; }

        public double Fee { get; set; }

        public double Refunded { get; set; }

        public double Credit { get; set; }

        #endregion
        #region Constructor and Destructor
        
        public CReturnOrder()
        {
            GUID = Guid.Empty;
            PurchaseOrder = new CPurchaseOrder();
            IsActive = true;
            IsDeleted = false;
            // ReturnDate starts at DateTime.MinValue, not the current date.
            ReturnDate = DateTime.MinValue;
            ReturnOrderDetailRowList = new List<Detail>();
        }

        #endregion
    }
}
