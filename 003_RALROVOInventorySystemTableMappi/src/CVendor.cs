/*
 * Holds one vendor's record as plain data: name, contact details, address lines, Guid references
 * for city, state, country, visiting day, account number, tax scheme, carrier and payment term,
 * plus creation and modification stamps and sync and active flags. Every private field is exposed
 * through a get/set property that stores and returns the value unchanged, with no checks or side
 * effects. The parameterless constructor resets the fields to blank starting values, so a new
 * instance is filled in afterwards by assigning properties.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CVendor
    {
        /// <summary>
        /// Not assigned in the constructor, so it keeps the int default of 0 until a caller sets
        /// Index.
        /// </summary>
        private int _Index;
        private string _VendorName;
        private string _ContactPerson;
        private string _Email;
        private string _Fax;
        private string _Phone;
        private string _AddressLine1;
        private string _AddressLine2;
        /// <summary>
        /// Every Guid field from here through _GUID is set to Guid.Empty by the constructor.
        /// </summary>
        private Guid _VisitingDayGUID;
        private Guid _CityID;
        private Guid _StateID;
        private Guid _CountryID;
        private Guid _CreatedBy;
        private Guid _AccountNumberGUID;
        private Guid _ModifiedBy;
        private Guid _GUID;
        /// <summary>
        /// Both dates start at DateTime.MinValue rather than the current time, and nothing in this
        /// class fills them in.
        /// </summary>
        private DateTime _ModifiedDate;
        private DateTime _CreatedDate;
        private bool _IsSynced;
        private bool _IsActive;

        /// <summary>
        /// These five fields get the same kind of defaults as the earlier ones: Guid.Empty for the
        /// three IDs and null for the two strings.
        /// </summary>
        private Guid _TaxSchemeID;
        private Guid _CarrierID;
        private Guid _PaymentTermID;
        private string _Remarks;
        private string _ZipPostalCode;

        


        /// <summary>
        /// Like every property below, this is a bare pass-through to its field, so assignments are
        /// stored as given and null strings or Guid.Empty are accepted.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        public string VendorName
        {
            get { return _VendorName; }
            set { _VendorName = value; }
        }
        public string ContactPerson
        {
            get { return _ContactPerson; }
            set { _ContactPerson = value; }
        }
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
        public string Fax
        {
            get { return _Fax; }
            set { _Fax = value; }
        }
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }
        public string AddressLine1
        {
            get { return _AddressLine1; }
            set { _AddressLine1 = value; }
        }
        public string AddressLine2
        {
            get { return _AddressLine2; }
            set { _AddressLine2 = value; }
        }
        public Guid VisitingDayGUID
        {
            get { return _VisitingDayGUID; }
            set { _VisitingDayGUID = value; }
        }
        public Guid CityID
        {
            get { return _CityID; }
            set { _CityID = value; }
        }
        public Guid StateID
        {
            get { return _StateID; }
            set { _StateID = value; }
        }
        public Guid CountryID
        {
            get { return _CountryID; }
            set { _CountryID = value; }
        }
        public Guid CreatedBy
        {
            get { return _CreatedBy; }
            set { _CreatedBy = value; }
        }
        public Guid AccountNumberGUID
        {
            get { return _AccountNumberGUID; }
            set { _AccountNumberGUID = value; }
        }
        public Guid ModifiedBy
        {
            get { return _ModifiedBy; }
            set { _ModifiedBy = value; }
        }
        public Guid GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }
        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }
        public DateTime CreatedDate
        {
            get { return _CreatedDate; }
            set { _CreatedDate = value; }
        }
        public bool IsSynced
        {
            get { return _IsSynced; }
            set { _IsSynced = value; }
        }
        public bool IsActive
        {
            get { return _IsActive; }
            set { _IsActive = value; }
        }
       
        public Guid TaxSchemeID
        {
            get { return _TaxSchemeID; }
            set { _TaxSchemeID = value; }
        }

        public Guid CarrierID
        {
            get { return _CarrierID; }
            set { _CarrierID = value; }
        }

        public Guid PaymentTermID
        {
            get { return _PaymentTermID; }
            set { _PaymentTermID = value; }
        }

        public string Remarks
        {
            get { return _Remarks; }
            set { _Remarks = value; }
        }

        public string ZipPostalCode
        {
            get { return _ZipPostalCode; }
            set { _ZipPostalCode = value; }
        }

        /// <summary>
        /// Runs each reset through the property setters; since those only store the value, the
        /// result matches writing the fields directly.
        /// </summary>
        public CVendor()
        {
            // All string fields, including Remarks and ZipPostalCode further down, start as null
            // rather than as empty strings.
            this.VendorName = null;
            this.ContactPerson = null;
            this.Email = null;
            this.Fax = null;
            this.Phone = null;
            this.AddressLine1 = null;
            this.AddressLine2 = null;
            this.VisitingDayGUID = System.Guid.Empty;
            CityID = System.Guid.Empty;
            StateID = System.Guid.Empty;
            CountryID = System.Guid.Empty;
            CreatedBy = System.Guid.Empty;
            AccountNumberGUID = System.Guid.Empty;
            ModifiedBy = System.Guid.Empty;
            GUID = System.Guid.Empty;
            ModifiedDate = DateTime.MinValue;
            CreatedDate = DateTime.MinValue;
            IsSynced = false;
            // IsActive is the only value set away from its type's default, so a new vendor counts
            // as active while IsSynced starts false.
            IsActive = true;
            PaymentTermID = System.Guid.Empty;
            TaxSchemeID = System.Guid.Empty;
            CarrierID = System.Guid.Empty;
            this.Remarks = null;
            this.ZipPostalCode = null;
        }
    }
}
