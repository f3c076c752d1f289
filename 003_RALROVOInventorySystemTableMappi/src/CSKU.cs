/*
 * Holds a description, a unit price and a GUID for one item; both constructors leave the GUID
 * empty until a caller assigns it.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CSKU
    {
        public string Description;
        public double UnitPrice;
        private Guid _guid;
		public CSKU(string description, double unitprice)
        {
            this.Description = description;
            this.UnitPrice = unitprice;
		}
		/// <summary>
		/// Plain wrapper over _guid with no checks, so any value, including Guid.Empty, is
		/// accepted.
		/// </summary>
		public Guid GUID { get { return this._guid; } set { this._guid = value; } }
		public CSKU()
		{
			this.GUID = System.Guid.Empty;
		}
	}
}
