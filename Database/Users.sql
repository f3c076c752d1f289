-- Users, menu rights, login and the exception log.
DELIMITER //

CREATE OR REPLACE PROCEDURE GetUser(IN userGuid CHAR(36))
BEGIN
    SELECT * FROM `User` WHERE GUID = userGuid;
    SELECT m.MenuName, m.GUID AS Guid, m.TabName
    FROM UserMenu um JOIN Menu m ON m.GUID = um.MenuGUID
    WHERE um.UserGUID = userGuid AND um.IsActive = 1
    ORDER BY m.`Index`;
END //

-- param: a text found in the user name, first name or last name; NULL lists every user.
CREATE OR REPLACE PROCEDURE GetUserList(IN param VARCHAR(100))
BEGIN
    SELECT * FROM `User`
    WHERE param IS NULL
       OR Username LIKE CONCAT('%', param, '%')
       OR FirstName LIKE CONCAT('%', param, '%')
       OR LastName LIKE CONCAT('%', param, '%')
    ORDER BY Username;
END //

-- userXml: <Root><User Username GUID Password FirstName LastName Phone Email AddressLine1
-- AddressLine2 Remarks/></Root>. Updates the user with that GUID, or adds one when the GUID is new
-- (in the acting user's branch, with a UserCode as sp_InsertUser gives). A user name that another
-- user holds is refused. UserGUID is the acting user.
CREATE OR REPLACE PROCEDURE SaveUser(IN userXml TEXT, IN UserGUID CHAR(36))
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT ExtractValue(userXml, '/Root/User/@GUID');
    IF vGuid = '' OR vGuid = '00000000-0000-0000-0000-000000000000' THEN
        SET vGuid = UUID();
    END IF;
    IF EXISTS (SELECT 1 FROM `User` WHERE Username = ExtractValue(userXml, '/Root/User/@Username') AND GUID <> vGuid) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The user name is taken.';
    END IF;
    INSERT INTO `User` (GUID, Username, Password, FirstName, LastName, Phone, Email, AddressLine1,
                        AddressLine2, Remarks, BranchID, CreatedBy)
    VALUES (vGuid, ExtractValue(userXml, '/Root/User/@Username'), ExtractValue(userXml, '/Root/User/@Password'),
            ExtractValue(userXml, '/Root/User/@FirstName'), ExtractValue(userXml, '/Root/User/@LastName'),
            ExtractValue(userXml, '/Root/User/@Phone'), ExtractValue(userXml, '/Root/User/@Email'),
            ExtractValue(userXml, '/Root/User/@AddressLine1'), ExtractValue(userXml, '/Root/User/@AddressLine2'),
            ExtractValue(userXml, '/Root/User/@Remarks'),
            COALESCE((SELECT u.BranchID FROM `User` u WHERE u.GUID = UserGUID),
                     (SELECT b.GUID FROM Branch b ORDER BY b.`Index` LIMIT 1)),
            UserGUID)
    ON DUPLICATE KEY UPDATE
        Username = VALUES(Username), Password = VALUES(Password), FirstName = VALUES(FirstName),
        LastName = VALUES(LastName), Phone = VALUES(Phone), Email = VALUES(Email),
        AddressLine1 = VALUES(AddressLine1), AddressLine2 = VALUES(AddressLine2),
        Remarks = VALUES(Remarks), ModifiedBy = UserGUID, IsSynced = 0;
    UPDATE `User` SET UserCode = LPAD(`Index`, 4, '0') WHERE GUID = vGuid AND UserCode IS NULL;
END //

CREATE OR REPLACE PROCEDURE sp_AuthenticateUser(IN userName VARCHAR(100), IN password VARCHAR(100))
BEGIN
    SELECT * FROM `User` u
    WHERE u.Username = userName AND u.Password = password AND u.IsActive = 1;
END //

CREATE OR REPLACE PROCEDURE sp_UpdateUserStatus(IN Status TINYINT(1), IN UserGUID CHAR(36))
BEGIN
    UPDATE `User` SET IsActive = Status, IsSynced = 0 WHERE GUID = UserGUID;
END //

CREATE OR REPLACE PROCEDURE sp_GetMenuList()
BEGIN
    SELECT GUID, MenuName, TabName FROM Menu ORDER BY `Index`;
END //

-- Replaces the rights of one user with the UserRight elements of a <NewUser> document.
CREATE OR REPLACE PROCEDURE SaveUserRights(IN userXml TEXT, IN vUser CHAR(36), IN actingUser CHAR(36))
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(userXml, 'count(/NewUser/User/UserRight)');
    DELETE FROM UserMenu WHERE UserGUID = vUser;
    WHILE i <= n DO
        INSERT INTO UserMenu (UserGUID, MenuGUID, MenuName, CreatedBy)
        VALUES (vUser, ExtractValue(userXml, CONCAT('/NewUser/User/UserRight[', i, ']/@MenuGuid')),
                ExtractValue(userXml, CONCAT('/NewUser/User/UserRight[', i, ']/@MenuName')), actingUser);
        SET i = i + 1;
    END WHILE;
END //

-- finalXml: <NewUser><User Username Password Firstname Lastname Phone Email Address1 Address2
-- Remarks IsPOS BranchID CreatedBy DefaultCashRegisterAmt><UserRight MenuName MenuGuid/>...
-- </User></NewUser>. Returns the new user's row.
CREATE OR REPLACE PROCEDURE sp_InsertUser(IN finalXml TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    DECLARE vCreatedBy CHAR(36) DEFAULT NULLIF(ExtractValue(finalXml, '/NewUser/User/@CreatedBy'), '');
    INSERT INTO `User` (GUID, Username, Password, FirstName, LastName, Phone, Email, AddressLine1,
                        AddressLine2, Remarks, IsPOS, BranchID, DefaultCashRegisterAmt, CreatedBy)
    VALUES (vGuid, ExtractValue(finalXml, '/NewUser/User/@Username'), ExtractValue(finalXml, '/NewUser/User/@Password'),
            ExtractValue(finalXml, '/NewUser/User/@Firstname'), ExtractValue(finalXml, '/NewUser/User/@Lastname'),
            ExtractValue(finalXml, '/NewUser/User/@Phone'), ExtractValue(finalXml, '/NewUser/User/@Email'),
            ExtractValue(finalXml, '/NewUser/User/@Address1'), ExtractValue(finalXml, '/NewUser/User/@Address2'),
            ExtractValue(finalXml, '/NewUser/User/@Remarks'),
            ExtractValue(finalXml, '/NewUser/User/@IsPOS') = 'True',
            ExtractValue(finalXml, '/NewUser/User/@BranchID'),
            COALESCE(NULLIF(ExtractValue(finalXml, '/NewUser/User/@DefaultCashRegisterAmt'), ''), 0),
            vCreatedBy);
    UPDATE `User` SET UserCode = LPAD(`Index`, 4, '0') WHERE GUID = vGuid;
    CALL SaveUserRights(finalXml, vGuid, vCreatedBy);
    SELECT * FROM `User` WHERE GUID = vGuid;
END //

-- finalXml: as sp_InsertUser, keyed by GUID, with IsActive and ModifiedBy in place of CreatedBy.
-- The user's rights are replaced by the ones sent.
CREATE OR REPLACE PROCEDURE sp_UpdateUser(IN finalXml TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT ExtractValue(finalXml, '/NewUser/User/@GUID');
    DECLARE vModifiedBy CHAR(36) DEFAULT NULLIF(ExtractValue(finalXml, '/NewUser/User/@ModifiedBy'), '');
    IF NOT EXISTS (SELECT 1 FROM `User` WHERE GUID = vGuid) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'User not found.';
    END IF;
    UPDATE `User` SET
        Username = ExtractValue(finalXml, '/NewUser/User/@Username'),
        Password = ExtractValue(finalXml, '/NewUser/User/@Password'),
        FirstName = ExtractValue(finalXml, '/NewUser/User/@Firstname'),
        LastName = ExtractValue(finalXml, '/NewUser/User/@Lastname'),
        Phone = ExtractValue(finalXml, '/NewUser/User/@Phone'),
        Email = ExtractValue(finalXml, '/NewUser/User/@Email'),
        AddressLine1 = ExtractValue(finalXml, '/NewUser/User/@Address1'),
        AddressLine2 = ExtractValue(finalXml, '/NewUser/User/@Address2'),
        Remarks = ExtractValue(finalXml, '/NewUser/User/@Remarks'),
        IsActive = ExtractValue(finalXml, '/NewUser/User/@IsActive') = 'True',
        IsPOS = ExtractValue(finalXml, '/NewUser/User/@IsPOS') = 'True',
        BranchID = ExtractValue(finalXml, '/NewUser/User/@BranchID'),
        DefaultCashRegisterAmt = COALESCE(NULLIF(ExtractValue(finalXml, '/NewUser/User/@DefaultCashRegisterAmt'), ''), 0),
        ModifiedBy = vModifiedBy,
        IsSynced = 0
    WHERE GUID = vGuid;
    CALL SaveUserRights(finalXml, vGuid, vModifiedBy);
END //

-- Serves the 1-, 2- and 6-value calls of CGeneralExceptions.CatchException: what a shorter call
-- leaves out arrives as NULL.
CREATE OR REPLACE PROCEDURE sp_LogException(IN ExceptionText TEXT, IN Layer VARCHAR(50), IN FunctionName VARCHAR(200),
                                            IN PageName VARCHAR(200), IN HostIP VARCHAR(200), IN SiteGuid INT)
BEGIN
    INSERT INTO ExceptionLog (ExceptionText, Layer, FunctionName, PageName, HostIP, SiteGuid)
    VALUES (ExceptionText, Layer, FunctionName, PageName, HostIP, SiteGuid);
    SELECT LAST_INSERT_ID();
END //

DELIMITER ;
