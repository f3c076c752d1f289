-- Lookup lists and their inserts, places (countries, states, cities), POS settings, backup and
-- feedback.
DELIMITER //

-- ---------------------------------------------------------------------------------------------
-- Lookup lists (Description tables)
-- ---------------------------------------------------------------------------------------------

-- Adds a row with the given Description to a lookup table (its name taken from the schema), or,
-- when the name is already there (any case), adds nothing. Result: the row's GUID, Description
-- and IsNew (1 added, 0 the existing row). Every sp_Insert<Lookup> below answers this way.
CREATE OR REPLACE PROCEDURE LookupInsert(IN tableName VARCHAR(64), IN description VARCHAR(100))
BEGIN
    DECLARE vTable VARCHAR(64) DEFAULT (SELECT TABLE_NAME FROM information_schema.TABLES
                                        WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = tableName);
    SET @lookupDescription = TRIM(description), @lookupGuid = NULL, @lookupNew = 0;
    IF vTable IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown lookup table.';
    END IF;
    IF COALESCE(@lookupDescription, '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A name is required.';
    END IF;
    EXECUTE IMMEDIATE CONCAT('SELECT MIN(GUID) INTO @lookupGuid FROM `', vTable, '` WHERE Description = ?')
        USING @lookupDescription;
    IF @lookupGuid IS NULL THEN
        SET @lookupGuid = UUID(), @lookupNew = 1;
        EXECUTE IMMEDIATE CONCAT('INSERT INTO `', vTable, '` (GUID, Description) VALUES (?, ?)')
            USING @lookupGuid, @lookupDescription;
    END IF;
    EXECUTE IMMEDIATE CONCAT('SELECT GUID, Description, CAST(? AS INT) AS IsNew FROM `', vTable, '` WHERE GUID = ?')
        USING @lookupNew, @lookupGuid;
END //

CREATE OR REPLACE PROCEDURE sp_InsertCompanyBrands(IN CompanyBrandName VARCHAR(100))
BEGIN
    CALL LookupInsert('CompanyBrand', CompanyBrandName);
END //

CREATE OR REPLACE PROCEDURE sp_InsertGreenRainCode(IN RainCodeDescription VARCHAR(100))
BEGIN
    CALL LookupInsert('GreenRainCode', RainCodeDescription);
END //

CREATE OR REPLACE PROCEDURE sp_InsertProductType(IN ProductType VARCHAR(100))
BEGIN
    CALL LookupInsert('ProductType', ProductType);
END //

CREATE OR REPLACE PROCEDURE sp_InsertProductGeneric(IN GenericDescription VARCHAR(100))
BEGIN
    CALL LookupInsert('ProductGeneric', GenericDescription);
END //

-- A SKU: a unit a product is sold in (piece, box, kg …).
CREATE OR REPLACE PROCEDURE sp_InsertSKU(IN GenericDescription VARCHAR(100))
BEGIN
    CALL LookupInsert('SKU', GenericDescription);
END //

-- Places added by name alone (no parent country/state).
CREATE OR REPLACE PROCEDURE sp_InsertCountry(IN countryDesc VARCHAR(100))
BEGIN
    CALL LookupInsert('Country', countryDesc);
END //

CREATE OR REPLACE PROCEDURE sp_InsertState(IN stateDesc VARCHAR(100))
BEGIN
    CALL LookupInsert('State', stateDesc);
END //

CREATE OR REPLACE PROCEDURE sp_InsertCity(IN cityDesc VARCHAR(100))
BEGIN
    CALL LookupInsert('City', cityDesc);
END //

CREATE OR REPLACE PROCEDURE sp_GetAllCompanyBrands()
BEGIN
    SELECT * FROM CompanyBrand WHERE IsActive = 1 ORDER BY Description;
END //

CREATE OR REPLACE PROCEDURE sp_GetAllGreenRainCode()
BEGIN
    SELECT * FROM GreenRainCode WHERE IsActive = 1 ORDER BY Description;
END //

CREATE OR REPLACE PROCEDURE sp_GetAllProductTypes()
BEGIN
    SELECT * FROM ProductType WHERE IsActive = 1 ORDER BY Description;
END //

CREATE OR REPLACE PROCEDURE sp_GetAllProductGeneric()
BEGIN
    SELECT * FROM ProductGeneric WHERE IsActive = 1 ORDER BY Description;
END //

CREATE OR REPLACE PROCEDURE sp_GetAllOrderLevel()
BEGIN
    SELECT * FROM OrderLevel WHERE IsActive = 1 ORDER BY Quantity, Description;
END //

CREATE OR REPLACE PROCEDURE sp_GetAllSKU()
BEGIN
    SELECT * FROM SKU WHERE IsActive = 1 ORDER BY Description;
END //

-- ---------------------------------------------------------------------------------------------
-- Countries, states, cities
-- ---------------------------------------------------------------------------------------------
CREATE OR REPLACE PROCEDURE sp_GetCountryList()
BEGIN
    SELECT * FROM Country WHERE IsActive = 1 ORDER BY Description;
END //

CREATE OR REPLACE PROCEDURE sp_GetStateProvinceList()
BEGIN
    SELECT * FROM State WHERE IsActive = 1 ORDER BY Description;
END //

CREATE OR REPLACE PROCEDURE sp_GetCityList()
BEGIN
    SELECT * FROM City WHERE IsActive = 1 ORDER BY Description;
END //

-- Result: the countries, the states, the cities.
CREATE OR REPLACE PROCEDURE sp_GetCountryStateCity()
BEGIN
    CALL sp_GetCountryList();
    CALL sp_GetStateProvinceList();
    CALL sp_GetCityList();
END //

-- The Save procedures add a row (the caller reads the row count: 1 when added).
CREATE OR REPLACE PROCEDURE sp_SaveCountry(IN Description VARCHAR(100), IN CreatedBy CHAR(36))
BEGIN
    IF COALESCE(TRIM(Description), '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A country needs a name.';
    END IF;
    INSERT INTO Country (Description, CreatedBy) VALUES (TRIM(Description), CreatedBy);
END //

CREATE OR REPLACE PROCEDURE sp_SaveStateProvince(IN Description VARCHAR(100), IN CountryGUID CHAR(36), IN CreatedBy CHAR(36))
BEGIN
    IF COALESCE(TRIM(Description), '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A state needs a name.';
    END IF;
    IF NOT EXISTS (SELECT 1 FROM Country c WHERE c.GUID = CountryGUID) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown country.';
    END IF;
    INSERT INTO State (Description, CountryGUID, CreatedBy) VALUES (TRIM(Description), CountryGUID, CreatedBy);
END //

CREATE OR REPLACE PROCEDURE sp_SaveCity(IN Description VARCHAR(100), IN CountryGUID CHAR(36), IN CreatedBy CHAR(36),
                                        IN StateGUID CHAR(36))
BEGIN
    IF COALESCE(TRIM(Description), '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A city needs a name.';
    END IF;
    IF NOT EXISTS (SELECT 1 FROM State s WHERE s.GUID = StateGUID AND s.CountryGUID = CountryGUID) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown state of that country.';
    END IF;
    INSERT INTO City (Description, CountryGUID, StateGUID, CreatedBy)
    VALUES (TRIM(Description), CountryGUID, StateGUID, CreatedBy);
END //

-- ---------------------------------------------------------------------------------------------
-- POS settings (AppSetting rows)
-- ---------------------------------------------------------------------------------------------
-- Result: WeightScalePattern (no row when none is saved).
CREATE OR REPLACE PROCEDURE getWeightScalePattern()
BEGIN
    SELECT SettingValue AS WeightScalePattern FROM AppSetting WHERE SettingName = 'WeightScalePattern';
END //

CREATE OR REPLACE PROCEDURE saveWeightScalePattern(IN weightscalePattern TEXT)
BEGIN
    INSERT INTO AppSetting (SettingName, SettingValue) VALUES ('WeightScalePattern', weightscalePattern)
    ON DUPLICATE KEY UPDATE SettingValue = VALUES(SettingValue);
    CALL getWeightScalePattern();
END //

-- Result: one row per intelligence setting: SettingName, SettingValue.
CREATE OR REPLACE PROCEDURE getIntelligenceSettings()
BEGIN
    SELECT SUBSTRING(SettingName, 14) AS SettingName, SettingValue FROM AppSetting
    WHERE SettingName LIKE 'Intelligence:%' ORDER BY SettingName;
END //

-- intelligenceXML: <IntelligenceSettings><Setting Name="" Value=""/>…</IntelligenceSettings>.
-- Each setting is kept (as AppSetting 'Intelligence:<Name>'); a name sent again replaces its
-- value, settings not sent stay. Result: as getIntelligenceSettings.
CREATE OR REPLACE PROCEDURE saveIntelligenceSettings(IN intelligenceXML TEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(intelligenceXML, 'count(/IntelligenceSettings/Setting)');
    DECLARE vName VARCHAR(80);
    WHILE i <= n DO
        SET vName = TRIM(ExtractValue(intelligenceXML, CONCAT('/IntelligenceSettings/Setting[', i, ']/@Name')));
        IF vName = '' THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A setting needs a name.';
        END IF;
        INSERT INTO AppSetting (SettingName, SettingValue)
        VALUES (CONCAT('Intelligence:', vName),
                ExtractValue(intelligenceXML, CONCAT('/IntelligenceSettings/Setting[', i, ']/@Value')))
        ON DUPLICATE KEY UPDATE SettingValue = VALUES(SettingValue);
        SET i = i + 1;
    END WHILE;
    CALL getIntelligenceSettings();
END //

-- ---------------------------------------------------------------------------------------------
-- Backup
-- ---------------------------------------------------------------------------------------------
-- Writes every table of database DBName into its own file in the folder Location on the database
-- server (SELECT … INTO OUTFILE, tab-separated): <Location>/<DBName>_<table>_<yyyyMMddHHmmss>.txt.
-- The server must be able to write there. Result: TableName, FileName per file written.
CREATE OR REPLACE PROCEDURE sp_BackupDatabase(IN DBName VARCHAR(64), IN Location VARCHAR(400))
BEGIN
    DECLARE done INT DEFAULT 0;
    DECLARE vSchema VARCHAR(64) DEFAULT (SELECT SCHEMA_NAME FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = DBName);
    DECLARE vStamp VARCHAR(14) DEFAULT DATE_FORMAT(NOW(), '%Y%m%d%H%i%s');
    DECLARE vTable VARCHAR(64);
    DECLARE vFile VARCHAR(600);
    DECLARE tables CURSOR FOR
        SELECT TABLE_NAME FROM information_schema.TABLES
        WHERE TABLE_SCHEMA = vSchema AND TABLE_TYPE = 'BASE TABLE' ORDER BY TABLE_NAME;
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET done = 1;
    IF vSchema IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown database.';
    END IF;
    IF COALESCE(TRIM(Location), '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A backup folder is required.';
    END IF;
    CREATE OR REPLACE TEMPORARY TABLE BackupFile (TableName VARCHAR(64), FileName VARCHAR(600));
    OPEN tables;
    backup_loop: LOOP
        FETCH tables INTO vTable;
        IF done THEN
            LEAVE backup_loop;
        END IF;
        SET vFile = CONCAT(TRIM(TRAILING '/' FROM Location), '/', vSchema, '_', vTable, '_', vStamp, '.txt');
        -- Identifiers come from information_schema; the file name is the one value that MariaDB
        -- takes no parameter for, so it goes through QUOTE().
        EXECUTE IMMEDIATE CONCAT('SELECT * FROM `', REPLACE(vSchema, '`', '``'), '`.`', REPLACE(vTable, '`', '``'),
                                 '` INTO OUTFILE ', QUOTE(vFile));
        INSERT INTO BackupFile VALUES (vTable, vFile);
    END LOOP;
    CLOSE tables;
    SELECT TableName, FileName FROM BackupFile ORDER BY TableName;
    DROP TEMPORARY TABLE BackupFile;
END //

-- ---------------------------------------------------------------------------------------------
-- Feedback
-- ---------------------------------------------------------------------------------------------
CREATE OR REPLACE PROCEDURE sp_GetFeedbacktype()
BEGIN
    SELECT * FROM FeedbackType WHERE IsActive = 1 ORDER BY `Index`;
END //

-- Stores one feedback. Result: the Feedback row.
CREATE OR REPLACE PROCEDURE sp_InsertFeebback(IN CompanyName VARCHAR(200), IN CompanyEmail VARCHAR(100),
                                              IN CompanyPhone VARCHAR(50), IN FeedbackType CHAR(36), IN Feedback TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    IF NOT EXISTS (SELECT 1 FROM FeedbackType t WHERE t.GUID = FeedbackType) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown feedback type.';
    END IF;
    IF COALESCE(TRIM(Feedback), '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The feedback is empty.';
    END IF;
    INSERT INTO Feedback (GUID, CompanyName, CompanyEmail, CompanyPhone, FeedbackTypeGUID, FeedbackText)
    VALUES (vGuid, CompanyName, CompanyEmail, CompanyPhone, FeedbackType, Feedback);
    SELECT * FROM Feedback WHERE GUID = vGuid;
END //

DELIMITER ;
