/*
 * Holds one state or province row: an index, its Guid, the Guid of its country, creator and
 * modifier Guids, a description, created and modified dates, and synced and active flags. It
 * matches the city type minus StateGUID. Each property is a direct get/set over its field with no
 * validation.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CStateProvince
    {

        private Int32 _index;

        public Int32 Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// The Guid fields start as Guid.Empty, since new Guid() gives that value, so CountryGUID
        /// stays Guid.Empty until a caller sets it.
        /// </summary>
        private Guid _guid = new Guid();

        public Guid GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private Guid _countryGuid = new Guid();

        public Guid CountryGUID
        {
            get { return _countryGuid; }
            set { _countryGuid = value; }
        }

        private Guid _modifiedBy = new Guid();

        public Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { _modifiedBy = value; }
        }

        private Guid _createdBy = new Guid();

        public Guid CreatedBy
        {
            get { return _createdBy; }
            set { _createdBy = value; }
        }

        private string _Description;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Both dates start at DateTime.MinValue until set.
        /// </summary>
        private DateTime _modifiedDate;

        public DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set { _modifiedDate = value; }
        }

        private DateTime _createdDate;

        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        private Boolean _isSynced;

        public Boolean IsSynced
        {
            get { return _isSynced; }
            set { _isSynced = value; }
        }

        private Boolean _isActive;

        public Boolean IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }
    }
}
