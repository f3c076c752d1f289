/*
 * Holds one flattened row joining a product and one SKU: the product Guid, name, description,
 * brand, code and type, followed by the SKU Guid, name, quantity at hand and unit price. Its
 * computed ValueMember joins the two Guids into one string, so a single value carries both
 * identifiers. The constructor sets both Guids to Guid.Empty, the same as their default.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CProductSku
    {
        // ProductGUID,ProductName,ProductDescription,ProductBrand,ProductGreenRainCode,ProductType,SkuGUID,SkuName,QuantityAtHand,UnitPrice

        private Guid _productGuid;

        public Guid ProductGUID
        {
            get { return _productGuid; }
            set { _productGuid = value; }
        }

        private string _productName;

        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        private string _productDescription;

        public string ProductDescription
        {
            get { return _productDescription; }
            set { _productDescription = value; }
        }

        private string _productBrand;

        public string ProductBrand
        {
            get { return _productBrand; }
            set { _productBrand = value; }
        }

        private string _productGreenRainCode;

        public string ProductGreenRainCode
        {
            get { return _productGreenRainCode; }
            set { _productGreenRainCode = value; }
        }

        private string _productType;

        public string ProductType
        {
            get { return _productType; }
            set { _productType = value; }
        }

        private Guid _skuGuid;

        public Guid SkuGUID
        {
            get { return _skuGuid; }
            set { _skuGuid = value; }
        }

        private string _skuName;

        public string SkuName
        {
            get { return _skuName; }
            set { _skuName = value; }
        }

        private double _quantityAtHand;

        public double QuantityAtHand
        {
            get { return _quantityAtHand; }
            set { _quantityAtHand = value; }
        }

        private double _unitPrice;

        public double UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; }
        }

        /// <summary>
        /// This value is rebuilt on each read from the current Guids. For example, a ProductGUID of
        /// A and a SkuGUID of B give "A,B", with each Guid in its default hyphenated format.
        /// Splitting the string on the comma gives back the two Guids, because that format contains
        /// no commas.
        /// </summary>
        public string ValueMember
        {
            get { return string.Format("{0},{1}", ProductGUID, SkuGUID); }
        }

        public CProductSku()
        {
            ProductGUID = Guid.Empty;
            SkuGUID = Guid.Empty;
        }
    }
}
