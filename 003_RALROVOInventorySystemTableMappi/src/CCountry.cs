/*
 * Holds one country row: index, Guid, creator and modifier Guids, description, created and
 * modified dates, and synced and active flags. It has the same shape as the city and state types
 * minus their parent Guids. Like them, each property is a plain pass-through to its field with no
 * validation.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CCountry
    {

        private Int32 _index;

        public Int32 Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// Guid fields start as Guid.Empty, since new Guid() gives that value, and keep it until a
        /// caller assigns another.
        /// </summary>
        private Guid _guid = new Guid();

        public Guid GUID
        {
            get { return _guid; }
            set { _guid = value; }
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

        /// <summary>
        /// Description stays null until a caller sets it.
        /// </summary>
        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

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

        private bool _isSynced;

        public bool IsSynced
        {
            get { return _isSynced; }
            set { _isSynced = value; }
        }

        private bool _isActive;

        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        } 
    }
}
