-- Carriers, payment terms, payment methods, order statuses, tax schemes and
-- loyalty points. The Save procedures serve two call shapes each: a short one (a new
-- row from its values) and a long one led by the row's GUID and ended by IsActive (add or
-- update that row, and return its GUID as the scalar). The trailing parameters a short call
-- leaves out arrive NULL, so a NULL IsActive marks the short call.
DELIMITER //

-- Every carrier, active or not.
CREATE OR REPLACE PROCEDURE GetCarrierList()
BEGIN
    SELECT * FROM Carrier ORDER BY Description;
END //

-- SaveCarrier(CarrierName) or SaveCarrier(GUID, CarrierName, IsActive).
CREATE OR REPLACE PROCEDURE SaveCarrier(IN p1 VARCHAR(100), IN p2 VARCHAR(100), IN pIsActive TINYINT(1))
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT IF(pIsActive IS NULL OR p1 = '00000000-0000-0000-0000-000000000000', UUID(), p1);
    DECLARE vName VARCHAR(100) DEFAULT IF(pIsActive IS NULL, p1, p2);
    IF COALESCE(vName, '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Carrier name is required.';
    END IF;
    INSERT INTO Carrier (GUID, Description, IsActive) VALUES (vGuid, vName, COALESCE(pIsActive, 1))
    ON DUPLICATE KEY UPDATE Description = vName, IsActive = COALESCE(pIsActive, 1), IsSynced = 0;
    IF pIsActive IS NOT NULL THEN
        SELECT vGuid AS GUID;
    END IF;
END //

-- Every payment term, active or not.
CREATE OR REPLACE PROCEDURE GetPaymentTermList()
BEGIN
    SELECT * FROM PaymentTerm ORDER BY Description;
END //

-- SavePaymentTerm(PaymentTermName, DaysDue) or SavePaymentTerm(GUID, PaymentTermName, DaysDue, IsActive).
CREATE OR REPLACE PROCEDURE SavePaymentTerm(IN p1 VARCHAR(100), IN p2 VARCHAR(100), IN p3 INT, IN pIsActive TINYINT(1))
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT IF(pIsActive IS NULL OR p1 = '00000000-0000-0000-0000-000000000000', UUID(), p1);
    DECLARE vName VARCHAR(100) DEFAULT IF(pIsActive IS NULL, p1, p2);
    DECLARE vDays INT DEFAULT IF(pIsActive IS NULL, CAST(p2 AS INT), p3);
    IF COALESCE(vName, '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Payment term name is required.';
    END IF;
    INSERT INTO PaymentTerm (GUID, Description, DaysDue, IsActive) VALUES (vGuid, vName, COALESCE(vDays, 0), COALESCE(pIsActive, 1))
    ON DUPLICATE KEY UPDATE Description = vName, DaysDue = COALESCE(vDays, 0), IsActive = COALESCE(pIsActive, 1), IsSynced = 0;
    IF pIsActive IS NOT NULL THEN
        SELECT vGuid AS GUID;
    END IF;
END //

CREATE OR REPLACE PROCEDURE GetPaymentMethodList()
BEGIN
    SELECT * FROM PaymentMethod WHERE IsActive = 1 ORDER BY `Index`;
END //

CREATE OR REPLACE PROCEDURE GetOrderStatusList()
BEGIN
    SELECT * FROM OrderStatus WHERE IsActive = 1 ORDER BY `Index`;
END //

-- Every tax scheme, active or not.
CREATE OR REPLACE PROCEDURE GetTaxSchemeList()
BEGIN
    SELECT * FROM TaxScheme ORDER BY Description;
END //

-- SaveTaxScheme(TaxingSchemeName, PrimaryTaxRate) or SaveTaxScheme(GUID, TaxingSchemeName, PrimaryTaxRate, IsActive).
CREATE OR REPLACE PROCEDURE SaveTaxScheme(IN p1 VARCHAR(100), IN p2 VARCHAR(100), IN p3 DECIMAL(18,2), IN pIsActive TINYINT(1))
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT IF(pIsActive IS NULL OR p1 = '00000000-0000-0000-0000-000000000000', UUID(), p1);
    DECLARE vName VARCHAR(100) DEFAULT IF(pIsActive IS NULL, p1, p2);
    DECLARE vRate DECIMAL(18,2) DEFAULT IF(pIsActive IS NULL, CAST(p2 AS DECIMAL(18,2)), p3);
    IF COALESCE(vName, '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Tax scheme name is required.';
    END IF;
    INSERT INTO TaxScheme (GUID, Description, TaxSchemePercentage, IsActive)
    VALUES (vGuid, vName, COALESCE(vRate, 0), COALESCE(pIsActive, 1))
    ON DUPLICATE KEY UPDATE Description = vName, TaxSchemePercentage = COALESCE(vRate, 0),
                            IsActive = COALESCE(pIsActive, 1), IsSynced = 0;
    IF pIsActive IS NOT NULL THEN
        SELECT vGuid AS GUID;
    END IF;
END //

-- A new point rule replaces the one in force (the older rows are kept, inactive). Returns the new rule.
CREATE OR REPLACE PROCEDURE sp_InsertPointSystem(IN EarnRule INT, IN RedeemRule INT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    UPDATE PointSystem SET IsActive = 0, IsSynced = 0 WHERE IsActive = 1;
    INSERT INTO PointSystem (GUID, EarnRule, RedeemRule) VALUES (vGuid, COALESCE(EarnRule, 0), COALESCE(RedeemRule, 0));
    SELECT * FROM PointSystem WHERE GUID = vGuid;
END //

-- The point rule in force (no row when none was set).
CREATE OR REPLACE PROCEDURE sp_GetRewardPoints()
BEGIN
    SELECT * FROM PointSystem WHERE IsActive = 1 ORDER BY `Index` DESC LIMIT 1;
END //

DELIMITER ;
