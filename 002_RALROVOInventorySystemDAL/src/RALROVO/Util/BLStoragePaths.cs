using System;
using System.IO;

namespace RALROVO.InventorySystem.Util
{
    /// <summary>
    /// Where the library keeps its files on this machine.
    /// </summary>
    public static class BLStoragePaths
    {
        /// <summary>
        /// The folder, ending in a separator, that holds settings.xml.
        /// </summary>
        public static string AllUsersDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RALROVO") + Path.DirectorySeparatorChar;
    }
}
