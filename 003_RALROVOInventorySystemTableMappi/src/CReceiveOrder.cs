/*
 * Records the receiving of stock against one purchase order, with a row per product and SKU giving
 * ordered and received quantities, prices and receive dates. The constructor builds a fresh
 * CPurchaseOrder, which in turn fills its own nested objects, so the linked order's fields can be
 * reached at once.
 */
using System;
using System.Collections.Generic;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CReceiveOrder
    {
        public class Detail
        {
            public CProduct Product { get; set; }

            public CSKU Sku { get; set; }

            public int OrderedQuantity { get; set; }
            public double PurPrice { get; set; }
            public double MRP { get; set; }
            public int ReceivedQuantity { get; set; }
            public DateTime ReceiveDate { get; set; }
            public DateTime ReceiveDateExp { get; set; }
            public bool IsReceived { get; set; }

            public Detail()
            {
                Product = new CProduct();
                Sku = new CSKU();
            }

        }
       
        #region Variables and Properties

        public Guid GUID { get; set; }

        public CPurchaseOrder PurchaseOrder { get; set; }

        public string DocumentNumber { get; set; }

        public bool IsFullyReceived { get; set; }

        public List<Detail> ReceiveOrderDetailRowList { get; set; }

        /// <summary>
        /// These totals are plain properties; no code here sums them from
        /// ReceiveOrderDetailRowList, so they match the rows only if a caller keeps them in step.
        /// </summary>
        public int TotalQuantityOrdered { get; set; }

        public int TotalQuantityReceived { get; set; }

        public string Remarks { get; set; }

        public bool IsActive { get; set; }

        public bool IsDeleted { get; set; }

        #endregion
        #region Constructor and Destructor

        public CReceiveOrder()
        {
            // IsActive is not set, so a new receive order starts with IsActive false, unlike
            // CPurchaseOrder and CReturnOrder, which start true.
            GUID = Guid.Empty;
            PurchaseOrder = new CPurchaseOrder();
            ReceiveOrderDetailRowList = new List<Detail>();
        }     

        #endregion
    }
}
