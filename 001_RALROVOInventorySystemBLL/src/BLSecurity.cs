using System.Security.Cryptography;

namespace RALROVO.InventorySystem.BLL
{
    /// <summary>
    /// Holds shared security settings for the business layer.
    /// </summary>
    public static class BLSecurity
    {
        public static string ValidationKey = "YOUR_VALIDATION_KEY";
    }
}
