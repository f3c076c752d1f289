/*
 * Holds a Base64 key made from 32 cryptographically random bytes at class initialization.
 */
using System;
using System.Security.Cryptography;

namespace RALROVO.InventorySystem.BLL
{
    public static class BLSecurity
    {
        public static string ValidationKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
    }
}
