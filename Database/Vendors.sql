-- Vendors (GetVendorsWithProducts is with the purchasing procedures) and the vendor report.
DELIMITER //

-- The active vendors.
CREATE OR REPLACE PROCEDURE getOnlyVendorList()
BEGIN
    SELECT * FROM Vendor WHERE IsActive = 1 ORDER BY VendorName;
END //

-- Every vendor, active or not, whose name holds param (NULL: all; the caller always sends NULL).
CREATE OR REPLACE PROCEDURE GetVendorList(IN param VARCHAR(200))
BEGIN
    SELECT * FROM Vendor
    WHERE param IS NULL OR VendorName LIKE CONCAT('%', param, '%')
    ORDER BY VendorName;
END //

CREATE OR REPLACE PROCEDURE GetVendor(IN vendorGuid CHAR(36))
BEGIN
    SELECT * FROM Vendor WHERE GUID = vendorGuid;
END //

-- Updates the vendor with that GUID, or adds one (a new GUID when pGUID is NULL). The row
-- is marked unsynced whatever IsSynced the caller sends.
CREATE OR REPLACE PROCEDURE SaveVendor(IN pVendorName VARCHAR(200), IN pContactPerson VARCHAR(100),
                                       IN pAddressLine1 VARCHAR(250), IN pAddressLine2 VARCHAR(250),
                                       IN pCityID CHAR(36), IN pStateID CHAR(36), IN pCountryID CHAR(36),
                                       IN pEmail VARCHAR(100), IN pFax VARCHAR(50), IN pPhone VARCHAR(50),
                                       IN pAccountNumberGUID CHAR(36), IN pModifiedBy CHAR(36), IN pCreatedBy CHAR(36),
                                       IN pIsSynced TINYINT(1), IN pIsActive TINYINT(1), IN pGUID CHAR(36),
                                       IN pPaymentTermID CHAR(36), IN pTaxSchemeID CHAR(36), IN pCarrierID CHAR(36),
                                       IN pRemarks VARCHAR(500), IN pZipcode VARCHAR(20))
BEGIN
    IF COALESCE(pVendorName, '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Vendor name is required.';
    END IF;
    INSERT INTO Vendor (GUID, VendorName, ContactPerson, AddressLine1, AddressLine2, CityID, StateID, CountryID,
                        Email, Fax, Phone, AccountNumberGUID, CreatedBy, IsActive, PaymentTermID, TaxSchemeID,
                        CarrierID, Remarks, Zipcode)
    VALUES (COALESCE(pGUID, UUID()), pVendorName, pContactPerson, pAddressLine1, pAddressLine2, pCityID, pStateID,
            pCountryID, pEmail, pFax, pPhone, pAccountNumberGUID, pCreatedBy, COALESCE(pIsActive, 1), pPaymentTermID,
            pTaxSchemeID, pCarrierID, pRemarks, pZipcode)
    ON DUPLICATE KEY UPDATE
        VendorName = pVendorName, ContactPerson = pContactPerson, AddressLine1 = pAddressLine1,
        AddressLine2 = pAddressLine2, CityID = pCityID, StateID = pStateID, CountryID = pCountryID,
        Email = pEmail, Fax = pFax, Phone = pPhone, AccountNumberGUID = pAccountNumberGUID,
        ModifiedBy = pModifiedBy, IsActive = COALESCE(pIsActive, 1), PaymentTermID = pPaymentTermID,
        TaxSchemeID = pTaxSchemeID, CarrierID = pCarrierID, Remarks = pRemarks, Zipcode = pZipcode, IsSynced = 0;
END //

-- Sets the vendor's IsActive to what it receives (the caller sends the negated current flag).
CREATE OR REPLACE PROCEDURE ActivateDeactivateVendor(IN vendorGuid CHAR(36), IN active TINYINT(1), IN userGuid CHAR(36))
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Vendor WHERE GUID = vendorGuid) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Vendor not found.';
    END IF;
    UPDATE Vendor SET IsActive = active, ModifiedBy = userGuid, IsSynced = 0 WHERE GUID = vendorGuid;
END //

-- The filters of the vendor report: Tables[0] the vendors (GUID, VendorName), Tables[1] the
-- countries (GUID, Description) that vendors are in.
CREATE OR REPLACE PROCEDURE GetVendorListReportFilters()
BEGIN
    SELECT GUID, VendorName FROM Vendor ORDER BY VendorName;
    SELECT c.GUID, c.Description FROM Country c
    WHERE c.GUID IN (SELECT v.CountryID FROM Vendor v) ORDER BY c.Description;
END //

-- paramXml: <Filter VendorGUID="" CountryID="" IsActive=""/>; an empty or missing attribute (or a
-- NULL paramXml) does not filter; IsActive is True or False. One row per vendor: its columns and
-- the names of its city, state, country, payment term, tax scheme and carrier.
CREATE OR REPLACE PROCEDURE rpt_Vendor(IN paramXml TEXT)
BEGIN
    DECLARE vVendor VARCHAR(36) DEFAULT COALESCE(ExtractValue(paramXml, '/Filter/@VendorGUID'), '');
    DECLARE vCountry VARCHAR(36) DEFAULT COALESCE(ExtractValue(paramXml, '/Filter/@CountryID'), '');
    DECLARE vActive VARCHAR(5) DEFAULT COALESCE(ExtractValue(paramXml, '/Filter/@IsActive'), '');
    SELECT v.*, ci.Description AS City, s.Description AS State, co.Description AS Country,
           pt.Description AS PaymentTerm, t.Description AS TaxScheme, ca.Description AS Carrier
    FROM Vendor v
    LEFT JOIN City ci ON ci.GUID = v.CityID
    LEFT JOIN State s ON s.GUID = v.StateID
    LEFT JOIN Country co ON co.GUID = v.CountryID
    LEFT JOIN PaymentTerm pt ON pt.GUID = v.PaymentTermID
    LEFT JOIN TaxScheme t ON t.GUID = v.TaxSchemeID
    LEFT JOIN Carrier ca ON ca.GUID = v.CarrierID
    WHERE (vVendor = '' OR v.GUID = vVendor)
      AND (vCountry = '' OR v.CountryID = vCountry)
      AND (vActive = '' OR v.IsActive = (vActive = 'True'))
    ORDER BY v.VendorName;
END //

DELIMITER ;
