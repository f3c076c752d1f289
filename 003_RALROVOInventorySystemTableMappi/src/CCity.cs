/*
 * Holds one city row as mutable properties: an integer index, its own Guid, the Guids of its state
 * and country, creator and modifier Guids, a description, created and modified dates, and synced
 * and active flags. Each property reads and writes its own private field directly, with no checks.
 * Any value the caller sets, including null or an unrelated Guid, is kept as given.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CCity
    {
        //Index,CityGUID,StateGUID,CountryGUID,ModifiedBy,CreatedBy,Description,ModifiedDate,CreatedDate,IsSynced,IsActive

        private Int32 _index;

        public Int32 Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// new Guid() yields Guid.Empty, so each Guid field here starts as Guid.Empty until a
        /// caller assigns it.
        /// </summary>
        private Guid _guid = new Guid();

        public Guid GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private Guid _stateGuid = new Guid();

        public Guid StateGUID
        {
            get { return _stateGuid; }
            set { _stateGuid = value; }
        }

        private Guid _countryGuid = new Guid();

        public Guid CountryGUID
        {
            get { return _countryGuid; }
            set { _countryGuid = value; }
        }

        private Guid _modifiedBy= new Guid();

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
        /// Both date fields start at DateTime.MinValue, the default for DateTime, until set.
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
