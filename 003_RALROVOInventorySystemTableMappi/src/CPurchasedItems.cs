/*
 * Holds one purchased line as a barcode, description, quantity, amount and unit price, with the
 * last three as doubles. Amt is stored separately and is never computed from Qty and UnitPrice
 * here, so a caller must keep the three consistent itself.
 */
namespace RALROVO.InventorySystem.TableMapping
{
    public class CPurchasedItems
    {
        private string _barcode;

        public string Barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private double _qty;

        public double Qty
        {
            get { return _qty; }
            set { _qty = value; }
        }

        private double _amt;

        public double Amt
        {
            get { return _amt; }
            set { _amt = value; }
        }

        private double _unitPrice;

        public double UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; }
        }
    }
}
