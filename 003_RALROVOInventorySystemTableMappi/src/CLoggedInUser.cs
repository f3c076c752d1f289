/*
 * Keeps one process-wide user Guid in a static property, starting as Guid.Empty until set.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public static class CLoggedInUser
    {
        private static Guid _userGuid = new Guid();

        public static Guid UserID
        {
            get { return _userGuid; }
            set { _userGuid = value; }
        }
    }
}
