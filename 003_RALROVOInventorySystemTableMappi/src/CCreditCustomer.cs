/*
 * Holds one credit customer: a Guid, a name, a customer number and a sequence number as strings,
 * an integer limit, an active flag, two address lines, a phone number, an email, and creator and
 * modifier Guids. Unlike the location types it carries no index or dates. Each property stores
 * what it is given without checks. Every string starts null and every Guid starts as Guid.Empty.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CCreditCustomer
    {
        private Guid _guid = new Guid();

        public Guid GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _customerName;

        public string CustomerName
        {
            get { return _customerName; }
            set { _customerName = value; }
        }

        /// <summary>
        /// The customer number and sequence number are strings, so values are kept as text and
        /// nothing here parses or compares them numerically.
        /// </summary>
        private string _creditCustomerNo;

        public string CreditCustomerNo
        {
            get { return _creditCustomerNo; }
            set { _creditCustomerNo = value; }
        }

        private string _customerSeqNo;

        public string CustomerSeqNo
        {
            get { return _customerSeqNo; }
            set { _customerSeqNo = value; }
        }

        /// <summary>
        /// Limit is an int, so it holds whole amounts only, and no range check stops a negative
        /// value.
        /// </summary>
        private int _limit;

        public int Limit
        {
            get { return _limit; }
            set { _limit = value; }
        }

        private bool _isActive;

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        private string _addressLine1;

        public string AddressLine1
        {
            get { return _addressLine1; }
            set { _addressLine1 = value; }
        }

        private string _addressLine2;

        public string AddressLine2
        {
            get { return _addressLine2; }
            set { _addressLine2 = value; }
        }

        private string _phoneNumber;

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        private string _email;

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        private Guid _createdBy = new Guid();

        public Guid CreatedBy
        {
            get { return _createdBy; }
            set { _createdBy = value; }
        }

        private Guid _modifiedBy = new Guid();

        public Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { _modifiedBy = value; }
        }  
    }
}
