/*
 * Holds one payment term: an index, a Guid, a name, a DaysDue count and an active flag, each
 * stored without checks.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CPaymentTerm
    {

        private Int32 _index;

        public Int32 Index
        {
            get { return _index; }
            set { _index = value; }
        }

        private Guid _PaymentTermGUID = new Guid();

        public Guid GUID
        {
            get { return _PaymentTermGUID; }
            set { _PaymentTermGUID = value; }
        }

        private string _paymentTermName;

        public string PaymentTermName
        {
            get { return _paymentTermName; }
            set { _paymentTermName = value; }
        }

        /// <summary>
        /// DaysDue is an Int32 with no range check, so zero or negative values are kept as given.
        /// </summary>
        private Int32 _daysDue;

        public Int32 DaysDue
        {
            get { return _daysDue; }
            set { _daysDue = value; }
        }

        private Boolean _isActive;

        public Boolean IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }
    }
}
