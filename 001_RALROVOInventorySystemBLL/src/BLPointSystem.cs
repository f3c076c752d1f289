/*
 * Passes the earn and redeem rule values, and reward-point reads, straight to DAPointSystem and
 * returns its DataSet unchanged.
 */
using RALROVO.InventorySystem.DAL;
using System.Data;

namespace RALROVO.InventorySystem.BLL
{
    public class BLPointSystem
    {
        public static DataSet InsertPoints(int EarnRule, int RedeemRule)
        {
            return DAPointSystem.InsertPoints(EarnRule, RedeemRule);
        }
        public static DataSet GetRewardPoints()
        {
            return DAPointSystem.GetRewardPoints();
        }
    }
}
