/*
 * Holds one payment mode as a Guid and a description, both freely settable with no checks. It has
 * the same shape as CPaymentMethod.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CPOSPaymentMode
    {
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
