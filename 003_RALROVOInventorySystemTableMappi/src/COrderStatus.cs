/*
 * Holds one order status: an integer index, a Guid and a description, each a plain get/set over
 * its field with no validation.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class COrderStatus
    {
        private int _index;

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
        private Guid _guid;

        public Guid GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
