/*
 * Holds one product with a Guid, name, description, category, average price and a list of CSKU
 * entries. No constructor runs, so SKUList stays null until a caller assigns a list, and code that
 * adds to it must create one first. AveragePrice is stored, not derived from the SKUs.
 */
using System;
using System.Collections.Generic;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CProduct
    {
        private Guid _guid;

        public Guid GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }
        private string _productName;

        public string Name
        {
            get { return _productName; }
            set { _productName = value; }
        }

        private string _Description;

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _Category;

        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        private double _averagePrice;

        public double AveragePrice
        {
            get { return _averagePrice; }
            set { _averagePrice = value; }
        }
        private List<CSKU> _skus;

        public List<CSKU> SKUList
        {
            get { return _skus; }
            set { _skus = value; }
        }
    }
}
