/*
 * Holds a menu entry as three settable properties: a name, a Guid and a tab name. There is no
 * constructor, so the strings start null and the Guid starts as Guid.Empty.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public class CMenu
    {
        private string _MenuName;

        public string MenuName
        {
            get { return _MenuName; }
            set { _MenuName = value; }
        }
        private Guid _MenuGuid;

        public Guid MenuGuid
        {
            get { return _MenuGuid; }
            set { _MenuGuid = value; }
        }

        private string _MenuTabName;

        public string MenuTabName
        {
            get { return _MenuTabName; }
            set { _MenuTabName = value; }
        }
    }
}
