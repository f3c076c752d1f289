/*
 * Turns the product-SKU rows from DAProductSku.GetProductSkuList either into a list of CProductSku
 * objects or into the same DataTable with an added combined-key column. Each method queries the
 * data layer afresh and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RALROVO.InventorySystem.DAL;
using RALROVO.InventorySystem.TableMapping;

namespace RALROVO.InventorySystem.BLL
{
    public class BLProductSku
    {
        /// <summary>
        /// A null table gives an empty list rather than null; otherwise each row becomes one
        /// CProductSku, in row order.
        /// </summary>
        public static List<CProductSku> GetProductSkuList()
        {
            var productskulist = new List<CProductSku>();
            DataTable table = DAProductSku.GetProductSkuList();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Convert.ToString turns DBNull into an empty string, which the GUID
                    // assignments below map to Guid.Empty.
                    string ProductGUIDString = Convert.ToString(row["ProductGUID"]);
                    string SkuGUIDString = Convert.ToString(row["SkuGUID"]);
                    string ProductName = Convert.ToString(row["ProductName"]);
                    string ProductDesc = Convert.ToString(row["ProductDesc"]);
                    string SkuName = Convert.ToString(row["SkuName"]);
                    string BrandName = Convert.ToString(row["BrandName"]);
                    // The RainCodeDescription column fills ProductGreenRainCode.
                    string GreenRainCode = Convert.ToString(row["RainCodeDescription"]);
                    string TypeName = Convert.ToString(row["TypeName"]);
                    double QuantityAtHand = Convert.ToDouble(row["QtyAtHand"]);
                    // A non-numeric UnitPrice throws at this point.
                    double SalePrice = Convert.ToDouble(row["UnitPrice"]);
                    var prodSku = new CProductSku();
                    // A non-empty string that is not a valid GUID makes the Guid constructor throw
                    // a FormatException.
                    prodSku.ProductGUID = !string.IsNullOrEmpty(ProductGUIDString) ? new Guid(ProductGUIDString) : Guid.Empty;
                    prodSku.ProductName = ProductName;
                    prodSku.ProductDescription = ProductDesc;
                    prodSku.ProductBrand = BrandName;
                    prodSku.ProductGreenRainCode = GreenRainCode;
                    prodSku.ProductType = TypeName;
                    prodSku.SkuGUID = !string.IsNullOrEmpty(SkuGUIDString) ? new Guid(SkuGUIDString) : Guid.Empty;
                    prodSku.SkuName = SkuName;
                    prodSku.QuantityAtHand = QuantityAtHand;
                    prodSku.UnitPrice = SalePrice;
                    productskulist.Add(prodSku);
                }
            }
            return productskulist;
        }
        public static DataTable GetProductSkuTable()
        {
            DataTable dataset = DAProductSku.GetProductSkuList();
            // ValueMember joins both keys with a comma: product text P and SKU text S give "P,S",
            // and since DBNull converts to empty text, two missing keys give ",".
            dataset.Columns.Add("ValueMember");
            foreach (DataRow row in dataset.Rows)
            {
                string valueMember = string.Format("{0},{1}", Convert.ToString(row["ProductGUID"]), Convert.ToString(row["SkuGUID"]));
                row["ValueMember"] = valueMember;
            }
            return dataset;

        }
    }
}
