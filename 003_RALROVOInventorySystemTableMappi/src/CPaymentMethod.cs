/*
 * Holds one payment method as a Guid and a description, each stored as given, with the Guid
 * defaulting to Guid.Empty.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CPaymentMethod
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
