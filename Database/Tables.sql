-- The tables of the inventory and point-of-sale library, and the reference rows its jobs need.
-- MariaDB dialect. Every table is keyed by GUID CHAR(36) and carries the standard columns
-- (Index, CreatedBy/CreatedDate/ModifiedBy/ModifiedDate, IsActive, IsSynced) where callers read
-- them. Safe to load again: tables are created only when missing and seed rows are not repeated.

-- ---------------------------------------------------------------------------------------------
-- Users, menus, branches, exception log
-- ---------------------------------------------------------------------------------------------
CREATE TABLE IF NOT EXISTS Branch (
    `Index` INT NOT NULL AUTO_INCREMENT UNIQUE,
    GUID CHAR(36) NOT NULL DEFAULT (UUID()) PRIMARY KEY,
    BranchName VARCHAR(100) NOT NULL,
    BranchCode VARCHAR(50) NULL,
    Address VARCHAR(250) NULL,
    Phone VARCHAR(50) NULL,
    CreatedBy CHAR(36) NULL,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ModifiedBy CHAR(36) NULL,
    ModifiedDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    IsSynced TINYINT(1) NOT NULL DEFAULT 0
);

-- The shop's first branch, so a first user has one to belong to.
INSERT IGNORE INTO Branch (GUID, BranchName, BranchCode)
VALUES ('00000000-0000-0000-0000-000000000001', 'Main', 'MAIN');

CREATE TABLE IF NOT EXISTS `User` (
    `Index` INT NOT NULL AUTO_INCREMENT UNIQUE,
    GUID CHAR(36) NOT NULL DEFAULT (UUID()) PRIMARY KEY,
    Username VARCHAR(100) NOT NULL UNIQUE,
    Password VARCHAR(100) NOT NULL,
    UserCode VARCHAR(20) NULL,
    FirstName VARCHAR(100) NULL,
    LastName VARCHAR(100) NULL,
    Phone VARCHAR(50) NULL,
    Email VARCHAR(100) NULL,
    AddressLine1 VARCHAR(250) NULL,
    AddressLine2 VARCHAR(250) NULL,
    Remarks VARCHAR(500) NULL,
    IsPOS TINYINT(1) NOT NULL DEFAULT 0,
    BranchID CHAR(36) NOT NULL,
    DefaultCashRegisterAmt DECIMAL(18,2) NOT NULL DEFAULT 0,
    CreatedBy CHAR(36) NULL,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ModifiedBy CHAR(36) NULL,
    ModifiedDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    IsSynced TINYINT(1) NOT NULL DEFAULT 0
);

-- The screens a user may be given rights to, one per MenuNames value.
CREATE TABLE IF NOT EXISTS Menu (
    `Index` INT NOT NULL PRIMARY KEY,
    GUID CHAR(36) NOT NULL UNIQUE,
    MenuName VARCHAR(50) NOT NULL,
    TabName VARCHAR(50) NOT NULL
);

INSERT IGNORE INTO Menu (`Index`, GUID, MenuName, TabName) VALUES
    (1, '10000000-0000-0000-0000-000000000001', 'Store', 'tabStore'),
    (2, '10000000-0000-0000-0000-000000000002', 'Vendor', 'tabVendor'),
    (3, '10000000-0000-0000-0000-000000000003', 'Product', 'tabProduct'),
    (4, '10000000-0000-0000-0000-000000000004', 'POS', 'tabPOS'),
    (5, '10000000-0000-0000-0000-000000000005', 'About', 'tabAbout'),
    (6, '10000000-0000-0000-0000-000000000006', 'Reports', 'tabReports'),
    (7, '10000000-0000-0000-0000-000000000007', 'Dashboard', 'tabDashboard');

CREATE TABLE IF NOT EXISTS UserMenu (
    `Index` INT NOT NULL AUTO_INCREMENT UNIQUE,
    GUID CHAR(36) NOT NULL DEFAULT (UUID()) PRIMARY KEY,
    UserGUID CHAR(36) NOT NULL,
    MenuGUID CHAR(36) NOT NULL,
    MenuName VARCHAR(50) NULL,
    CreatedBy CHAR(36) NULL,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ModifiedBy CHAR(36) NULL,
    ModifiedDate DATETIME NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    IsSynced TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS ExceptionLog (
    `Index` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ExceptionText TEXT NOT NULL,
    Layer VARCHAR(50) NULL,
    FunctionName VARCHAR(200) NULL,
    PageName VARCHAR(200) NULL,
    HostIP VARCHAR(200) NULL,
    SiteGuid INT NULL,
    LogDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
