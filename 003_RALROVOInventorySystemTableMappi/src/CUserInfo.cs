/*
 * Keeps one process-wide set of user details (identifiers, login name, password, names, email,
 * user code and an IsPOS flag) in static fields behind plain get/set properties. Since the class
 * is static, every caller reads and writes the same values, so each assignment replaces whatever
 * earlier code stored.
 */
using System;

namespace RALROVO.InventorySystem.TableMapping
{
    public static class CUserInfo
    {
        /// <summary>
        /// Until assigned, the Guid fields read as Guid.Empty, the string fields as null and IsPOS
        /// as false.
        /// </summary>
        private static Guid _guid;
        private static Guid _BranchGUID;
        private static string _Username;
        private static string _Password;
        private static string _FirstName;
        private static string _LastName;
        private static string _Email;
        private static string _UserCode;
        private static bool _IsPOS;

		public static Guid GUID { get { return _guid; } set { _guid = value; } }
		public static Guid BranchGUID { get { return _BranchGUID; } set { _BranchGUID = value; } }
        public static string Username { get { return _Username; } set { _Username = value; } }
        public static string Password { get { return _Password; } set { _Password = value; } }
        public static string FirstName { get { return _FirstName; } set { _FirstName = value; } }
        public static string LastName { get { return _LastName; } set { _LastName = value; } }
        public static string Email { get { return _Email; } set { _Email = value; } }
        public static string UserCode { get { return _UserCode; } set { _UserCode = value; } }
        public static bool IsPOS { get { return _IsPOS; } set { _IsPOS = value; } }
	}
}
