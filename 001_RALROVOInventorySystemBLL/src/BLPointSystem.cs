using RALROVO.InventorySystem.DAL;
using System.Data;

namespace RALROVO.InventorySystem.BLL
{
    /// <summary>
    /// Passes the earn and redeem rules straight to the data layer.
    /// </summary>
    public class BLPointSystem
    {
        public static DataSet InsertPoints(int EarnRule, int RedeemRule)
        {
            DataSet ds = new DataSet();

            // The DataSet created above is replaced, so what is returned is exactly the data
            // layer's result.
            ds = DAPointSystem.InsertPoints(EarnRule, RedeemRule);

            return ds;
        }
        public static DataSet GetRewardPoints()
        {
            DataSet dst = new DataSet();
            
            dst = DAPointSystem.GetRewardPoints();
            return dst;
        }
    }
}
