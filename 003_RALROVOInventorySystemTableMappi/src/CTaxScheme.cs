/*
 * Describes one tax scheme by name, with a single primary rate and an active flag; the empty
 * constructor leaves every field at its type default.
 */
using System;
using RALROVO.InventorySystem.TableMapping;


namespace RALROVO.InventorySystem.TableMapping
{
    public class CTaxScheme
    {
        #region Variable and Properties

        public int Index { get; set; }

        public Guid GUID { get; set; }

        public string TaxingSchemeName { get; set; }

        /// <summary>
        /// The rate is a decimal, while the order classes keep Tax as a double.
        /// </summary>
        public decimal PrimaryTaxRate { get; set; }

        public bool IsActive { get; set; }

        #endregion
        #region Constructor and Destructor

        public CTaxScheme()
        {
        }

        #endregion
    }

}
