/*
 * Models a payment record against a purchase order. The header holds a Guid, active and deleted
 * flags, the order, total, paid, balance and remarks, plus a list of nested Detail entries, one
 * per payment. The constructor gives a new instance an empty Guid, an empty detail list and a
 * fresh purchase order, so right after construction callers can add details and read PurchaseOrder
 * without a null check. Total, Paid and Balance are stored independently: nothing here computes
 * Balance from the others or sums Detail amounts into Paid.
 */
using System;
using System.Collections.Generic;

namespace RALROVO.InventorySystem.TableMapping
{
    public class COrderPayment
    {
        private Guid _guid;
        private bool _isActive;
        private bool _isDeleted;
        private CPurchaseOrder _PO;
        private List<Detail> _paymentDetail;
        private double _total;
        private double _paid;
        private double _balance;
        private string _remarks;


        public Guid GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public bool IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }

        public CPurchaseOrder PurchaseOrder
        {
            get { return _PO; }
            set { _PO = value; }
        }

        public double Total
        {
            get { return _total; }
            set { _total = value; }
        }

        public double Paid
        {
            get { return _paid; }
            set { _paid = value; }
        }

        public double Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        public string Remarks
        {
            get { return _remarks; }
            set { _remarks = value; }
        }

        public List<COrderPayment.Detail> PaymentDetail
        {
            get { return _paymentDetail; }
            set { _paymentDetail = value; }
        }

        /// <summary>
        /// Any setter can later replace the list or the order, including with null, so the non-null
        /// state holds only until a caller sets them.
        /// </summary>
        public COrderPayment()
        {
            GUID = Guid.Empty;
            PaymentDetail = new List<Detail>();
            PurchaseOrder = new CPurchaseOrder();
        }

        /// <summary>
        /// Detail's constructor sets PaymentDate to DateTime.MinValue and PaymentMethodGuid to
        /// Guid.Empty, the same values the fields would have by default. The strings stay null and
        /// Amount starts at 0.
        /// </summary>
        public class Detail
        {
            private DateTime _paymentDate;
            private Guid _paymentMethodGuid;
            private string _refNumber;
            private string _remarks;
            private double _amount;

            public DateTime PaymentDate
            {
                get { return _paymentDate; }
                set { _paymentDate = value; }
            }

            public Guid PaymentMethodGuid
            {
                get { return _paymentMethodGuid; }
                set { _paymentMethodGuid = value; }
            }

            public string ReferenceNumber
            {
                get { return _refNumber; }
                set { _refNumber = value; }
            }

            public string Remarks
            {
                get { return _remarks; }
                set { _remarks = value; }
            }

            public double Amount
            {
                get { return _amount; }
                set { _amount = value; }
            }

            public Detail()
            {
                PaymentDate = DateTime.MinValue;
                PaymentMethodGuid = Guid.Empty;
            }
        }
    }
}
