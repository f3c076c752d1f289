/*
 * Names seven menus numbered one to seven; no member is zero.
 */
namespace RALROVO.InventorySystem.TableMapping
{
    public enum MenuNames
    {
        Store = 1,
        Vendor = 2,
        Product = 3,
        POS = 4,
        About = 5,
        Reports = 6,
        Dashboard = 7
    }
}
