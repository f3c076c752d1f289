/*
 * Passes every branch request straight to the DABranch data layer and returns its DataSet
 * unchanged. XML strings and branch GUIDs are forwarded as given, with no checks here.
 */
using System;
using RALROVO.InventorySystem.DAL;
using System.Data;

namespace RALROVO.InventorySystem.BLL
{
    public class BLBranch
    {
        public static DataSet CreateBranch(string strXML)
        {
            return DABranch.CreateBranch(strXML);
        }

        public static DataSet getAllBranches()
        {
            return DABranch.getAllBranches();
        }

        public static DataSet TransferStock(string xmlDoc)
        {
            return DABranch.TransferStock(xmlDoc);
        }

        public static DataSet GetBranchWithGuid(Guid BranchGUID)
        {
            return DABranch.GetBranchWithGuid(BranchGUID);
        }

        public static DataSet UpdateBranch(string strXML)
        {
            return DABranch.UpdateBranch(strXML);
        }

        public static DataSet DeleteBranch(Guid BranchGUID)
        {
            return DABranch.DeleteBranch(BranchGUID);
        }

        /// <summary>
        /// Calls DABranch.GetAllBranches, which is a different method from the
        /// DABranch.getAllBranches used by getAllBranches above.
        /// </summary>
        public static DataSet GetAllBranchs()
        {
            return DABranch.GetAllBranches();
        }

    }
}
