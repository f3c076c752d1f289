/*
 * Holds one carrier record as plain mutable properties: an integer index, a Guid, a name and an
 * active flag. Each property is a direct get/set over its own private field, with no validation.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CCarrier
    {

        private int _Index;

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
        private Guid _GUID;

        public Guid GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        private string _CarrierName;

        public string CarrierName
        {
            get { return _CarrierName; }
            set { _CarrierName = value; }
        }

        private bool _IsActive;

        public bool IsActive
        {
            get { return _IsActive; }
            set { _IsActive = value; }
        }

        
    }
}
