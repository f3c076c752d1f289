/*
 * Business-layer user handling: most methods pass straight through to DAUser, and the work done
 * here is reshaping data in both directions. On reads, GetUser turns DAUser's DataSet (a user
 * table plus a menu table) into one CUser with its menu list. On writes, CUser values are
 * serialized into XML strings for DAUser: ConvertToXml for SaveUser, and separate documents for
 * InsertUser and UpdateUser. GetUserInfo and SaveUser also read the static CUserInfo.GUID, so they
 * depend on that value being set to the right user before they are called.
 */
namespace RALROVO.InventorySystem.BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Xml;
    using DAL;
    using TableMapping;

    public class BLUser
    {
        #region GetUserListView Method

        /// <summary>
        /// The optional filter string is passed to DAUser unchanged; null is the default when no
        /// filter is given.
        /// </summary>
        public static DataTable GetUserListView(string param = null)
        {
            return DAUser.GetUserList(param);
        }
        #endregion

        #region GetUserInfo Method

        /// <summary>
        /// Returns null when the credentials fail. On success it does not look the user up by
        /// username; it loads whatever user CUserInfo.GUID holds at that moment.
        /// </summary>
        public static CUser GetUserInfo(string username, string password)
        {
            return ValidateUserLogin(username, password) ? GetUser(CUserInfo.GUID) : null;
        }
        #endregion

        #region GetUser Method

        /// <summary>
        /// Returns null when the DataSet has no tables or the first table has no rows; otherwise it
        /// returns the user built from the first row.
        /// </summary>
        public static CUser GetUser(Guid userGuid) {
            DataSet ds = DAUser.GetUser(userGuid);

            var uList = new List<CUser>();
            var mList = new List<CMenu>();

            // Only the table count is checked, so any user row also needs a second (menu) table,
            // or Tables[1] throws.
            if (ds.Tables.Count > 0) {
                foreach (DataRow rUser in ds.Tables[0].Rows) {
                    // Each row of the second table becomes a CMenu. Its Guid column must hold a
                    // parseable GUID string, or new Guid throws FormatException.
                    foreach (DataRow rMenu in ds.Tables[1].Rows) {
                        var aMenu = new CMenu();
                        aMenu.MenuName    = rMenu["MenuName"].ToString();
                        aMenu.MenuGuid    = new Guid(rMenu["Guid"].ToString());
                        aMenu.MenuTabName = rMenu["TabName"].ToString();
                        mList.Add(aMenu);
                    }
                    // GUID and BranchID go through new Guid, so a DBNull there becomes an empty
                    // string and throws. IsActive, IsPOS and DefaultCashRegisterAmt use Convert,
                    // which throws on DBNull. Text columns that are DBNull become empty strings.
                    var user = new CUser {
                                      GUID                 = new Guid(Convert.ToString(rUser["GUID"])),
                                      Username             = Convert.ToString(rUser["Username"]),
                                      Password             = Convert.ToString(rUser["Password"]),
                                      FirstName            = Convert.ToString(rUser["FirstName"]),
                                      LastName             = Convert.ToString(rUser["LastName"]),
                                      Phone                = Convert.ToString(rUser["Phone"]),
                                      Email                = Convert.ToString(rUser["Email"]),
                                      AddressLine1         = Convert.ToString(rUser["AddressLine1"]),
                                      AddressLine2         = Convert.ToString(rUser["AddressLine2"]),
                                      Remarks              = Convert.ToString(rUser["Remarks"]),
                                      IsActive             = Convert.ToBoolean(rUser["IsActive"]),
                                      MenuList             = mList,
                                      BranchID             = new Guid(Convert.ToString(rUser["BranchID"])),
                                      IsPOS                = Convert.ToBoolean(rUser["IsPOS"]),
                                      DefaultCashRegisterAmt = Convert.ToDouble(rUser["DefaultCashRegisterAmt"])
                                  };
                    uList.Add(user);
                }
            }
            // FirstOrDefault gives null for an empty list and ignores any user rows after the
            // first.
            return uList.FirstOrDefault();
        }
        #endregion

        #region Save User Method

        /// <summary>
        /// The XML comes from ConvertToXml, and CUserInfo.GUID is passed to DAUser alongside it.
        /// </summary>
        public static bool SaveUser(CUser user) {
            string xml = ConvertToXml(user);
            return DAUser.SaveUser(xml, CUserInfo.GUID);
        }

        /// <summary>
        /// Builds a document of the form &lt;Root&gt;&lt;User Username=".." GUID=".."
        /// .../&gt;&lt;/Root&gt; with ten attributes, from Username through Remarks. IsActive,
        /// BranchID, IsPOS and menus are not written.
        /// </summary>
        public static string ConvertToXml(CUser user) {
            var xd       = new XmlDocument();
            var usersNode = xd.CreateElement("Root");
            xd.AppendChild(usersNode);
            XmlNode userNode = xd.CreateElement("User");
            usersNode.AppendChild(userNode);

            #region Username
            // These attribute names use the spellings FirstName, LastName, AddressLine1 and
            // AddressLine2, which differ from the ones InsertUser and UpdateUser write.
            XmlAttribute attribute = xd.CreateAttribute("Username");
            attribute.Value = Convert.ToString(user.Username);
            userNode.Attributes.Append(attribute);
            #endregion

            #region GUID
            attribute = xd.CreateAttribute("GUID");
            attribute.Value = Convert.ToString(user.GUID);
            userNode.Attributes.Append(attribute);
            #endregion

            #region Password
            attribute = xd.CreateAttribute("Password");
            attribute.Value = Convert.ToString(user.Password);
            userNode.Attributes.Append(attribute);
            #endregion

            #region First Name
            attribute = xd.CreateAttribute("FirstName");
            attribute.Value = Convert.ToString(user.FirstName);
            userNode.Attributes.Append(attribute);
            #endregion

            #region Last Name
            attribute = xd.CreateAttribute("LastName");
            attribute.Value = Convert.ToString(user.LastName);
            userNode.Attributes.Append(attribute);
            #endregion

            #region Phone
            attribute = xd.CreateAttribute("Phone");
            attribute.Value = Convert.ToString(user.Phone);
            userNode.Attributes.Append(attribute);
            #endregion

            #region Email
            attribute = xd.CreateAttribute("Email");
            attribute.Value = Convert.ToString(user.Email);
            userNode.Attributes.Append(attribute);
            #endregion

            #region AddressLine1
            attribute = xd.CreateAttribute("AddressLine1");
            attribute.Value = Convert.ToString(user.AddressLine1);
            userNode.Attributes.Append(attribute);
            #endregion

            #region AddressLine2
            attribute = xd.CreateAttribute("AddressLine2");
            attribute.Value = Convert.ToString(user.AddressLine2);
            userNode.Attributes.Append(attribute);
            #endregion

            #region Remarks
            attribute       = xd.CreateAttribute("Remarks");
            attribute.Value = Convert.ToString(user.Remarks);
            userNode.Attributes.Append(attribute);
            #endregion

            // InnerXml is the markup alone, with no XML declaration.
            return xd.InnerXml;
        }

        #endregion

        #region Update User Status Method
        /// <summary>
        /// Sets a user's active flag by GUID without loading the user first.
        /// </summary>
        public static bool UpdateUserStatus(bool Status, Guid UserGUID) {
            return DAUser.UpdateUserStatus(Status, UserGUID);
        }
        #endregion

        #region ValidateUserLogin Method

        public static bool ValidateUserLogin(string userName,string password) {
            return DAUser.ValidateUserLogin(userName, password);
        }
        #endregion

        #region GetMenuList Method
        public static DataSet GetMenuList() {
            return DAUser.GetMenuList();
        }
        #endregion

        #region Insert User Method
        /// <summary>
        /// Sends &lt;NewUser&gt;&lt;User .../&gt;&lt;/NewUser&gt; with one UserRight child per
        /// menu, and returns DAUser's DataSet as is. GUID and IsActive are not written here, unlike
        /// in UpdateUser.
        /// </summary>
        public static DataSet InsertUser(CUser user) {
            var xd = new XmlDocument();
           
            #region Creat User Xml Structure

            // The root element must exist before the User node can be attached through
            // DocumentElement at the end.
            xd.LoadXml("<NewUser></NewUser>");
            var xUserNode = xd.CreateElement("User");
            xUserNode.SetAttribute("Username",  user.Username);
            xUserNode.SetAttribute("Password"  , user.Password );
            xUserNode.SetAttribute("Firstname" , user.FirstName);
            xUserNode.SetAttribute("Lastname"  , user.LastName );
            xUserNode.SetAttribute("Phone"     , user.Phone    );
            xUserNode.SetAttribute("Email"     , user.Email    );
            xUserNode.SetAttribute("Address1"  , user.AddressLine1);
            xUserNode.SetAttribute("Address2"  , user.AddressLine2);
            xUserNode.SetAttribute("Remarks"   , user.Remarks);
            // bool.ToString gives "True" or "False".
            xUserNode.SetAttribute("IsPOS"     , user.IsPOS.ToString());
            xUserNode.SetAttribute("BranchID", user.BranchID.ToString());
            xUserNode.SetAttribute("CreatedBy", user.CreatedBy.ToString());
            // double.ToString uses the current culture, so 1500.5 can come out as "1500.5" or
            // "1500,5" depending on the machine.
            xUserNode.SetAttribute("DefaultCashRegisterAmt", user.DefaultCashRegisterAmt.ToString());

            // MenuList must not be null or the foreach throws. An empty list writes a User node
            // with no UserRight children.
            foreach (var menu in user.MenuList) {
                var xUserRightNode = xd.CreateElement("UserRight");
                xUserRightNode.SetAttribute("MenuName", menu.MenuName);
                xUserRightNode.SetAttribute("MenuGuid", menu.MenuGuid.ToString());
                xUserNode.AppendChild(xUserRightNode);
            }

            xd.DocumentElement.AppendChild(xUserNode);

            #endregion

            return DAUser.InsertUser( xd.InnerXml);
        }
        #endregion

        #region Update User Method

        /// <summary>
        /// Same document shape as InsertUser, but it adds GUID and IsActive, writes ModifiedBy in
        /// place of CreatedBy, and returns DAUser's bool.
        /// </summary>
        public static bool UpdateUser(CUser user)
        {
            var xd = new XmlDocument();

            #region Creat User Xml Structure

            xd.LoadXml("<NewUser></NewUser>");
            var xUserNode = xd.CreateElement("User");
            // The GUID attribute is the only one here that identifies which existing user the
            // update is for.
            xUserNode.SetAttribute("GUID", user.GUID.ToString());
            xUserNode.SetAttribute("Username", user.Username);
            xUserNode.SetAttribute("Password", user.Password);
            xUserNode.SetAttribute("Firstname", user.FirstName);
            xUserNode.SetAttribute("Lastname", user.LastName);
            xUserNode.SetAttribute("Phone", user.Phone);
            xUserNode.SetAttribute("Email", user.Email);
            xUserNode.SetAttribute("Address1", user.AddressLine1);
            xUserNode.SetAttribute("Address2", user.AddressLine2);
            xUserNode.SetAttribute("Remarks", user.Remarks);
            xUserNode.SetAttribute("IsActive", user.IsActive.ToString());
            xUserNode.SetAttribute("IsPOS", user.IsPOS.ToString());
            xUserNode.SetAttribute("BranchID", user.BranchID.ToString());
            xUserNode.SetAttribute("ModifiedBy", user.ModifiedBy.ToString());
            xUserNode.SetAttribute("DefaultCashRegisterAmt", user.DefaultCashRegisterAmt.ToString());

            foreach (var menu in user.MenuList)
            {
                    var xUserRightNode = xd.CreateElement("UserRight");
                    xUserRightNode.SetAttribute("MenuName", menu.MenuName);
                    xUserRightNode.SetAttribute("MenuGuid", menu.MenuGuid.ToString());
                    xUserNode.AppendChild(xUserRightNode);
            }

            xd.DocumentElement.AppendChild(xUserNode);

            #endregion

            // The menu rights are sent in full, as UserRight nodes inside the same User node.
            return DAUser.UpdateUser(xd.InnerXml);
        }
        #endregion
    }
}
