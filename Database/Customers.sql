-- Credit customers. Their bills (CreditCustomer_Bills) are written by
-- sp_RegisterSale (POS.sql) and shown by sp_LoadCustomerInformation.
DELIMITER //

-- Every credit customer, with Balance (what its bills still owe), by name.
CREATE OR REPLACE PROCEDURE sp_LoadCreditCustomerList()
BEGIN
    SELECT c.*, COALESCE((SELECT SUM(b.Amount - b.PaidAmount) FROM CreditCustomer_Bills b
                          WHERE b.CreditCustomerGUID = c.GUID AND b.IsActive = 1), 0.00) AS Balance
    FROM CreditCustomer c ORDER BY c.CustomerName;
END //

-- finalXml (BLCustomer.InsertCustomer): <NewCustomer><Customer CustomerName CreditCustomerNo
-- CustomerSeqNo Limit AddressLine1 AddressLine2 IsActive CreatedBy Email PhoneNumber/></NewCustomer>.
-- IsActive is True/False; an empty CustomerSeqNo takes the next one. Result: the CreditCustomer row.
CREATE OR REPLACE PROCEDURE sp_InsertCustomer(IN finalXml TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    IF TRIM(ExtractValue(finalXml, '/NewCustomer/Customer/@CustomerName')) = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A customer needs a name.';
    END IF;
    INSERT INTO CreditCustomer (GUID, CustomerName, CreditCustomerNo, CustomerSeqNo, `Limit`, AddressLine1, AddressLine2,
                                PhoneNumber, Email, IsActive, CreatedBy)
    VALUES (vGuid, TRIM(ExtractValue(finalXml, '/NewCustomer/Customer/@CustomerName')),
            NULLIF(ExtractValue(finalXml, '/NewCustomer/Customer/@CreditCustomerNo'), ''),
            COALESCE(NULLIF(ExtractValue(finalXml, '/NewCustomer/Customer/@CustomerSeqNo'), ''),
                     (SELECT COALESCE(MAX(c.CustomerSeqNo), 0) + 1 FROM CreditCustomer c)),
            COALESCE(NULLIF(ExtractValue(finalXml, '/NewCustomer/Customer/@Limit'), ''), 0),
            ExtractValue(finalXml, '/NewCustomer/Customer/@AddressLine1'),
            ExtractValue(finalXml, '/NewCustomer/Customer/@AddressLine2'),
            ExtractValue(finalXml, '/NewCustomer/Customer/@PhoneNumber'),
            ExtractValue(finalXml, '/NewCustomer/Customer/@Email'),
            ExtractValue(finalXml, '/NewCustomer/Customer/@IsActive') <> 'False',
            NULLIF(ExtractValue(finalXml, '/NewCustomer/Customer/@CreatedBy'), ''));
    SELECT * FROM CreditCustomer WHERE GUID = vGuid;
END //

CREATE OR REPLACE PROCEDURE sp_GetCustomer(IN pCustomer CHAR(36))
BEGIN
    SELECT * FROM CreditCustomer WHERE GUID = pCustomer;
END //

-- The next CustomerSeqNo and the CreditCustomerNo made of it ("CC" + number).
CREATE OR REPLACE PROCEDURE sp_getMaxCreditCustomer(IN pUser CHAR(36))
BEGIN
    DECLARE vSeq INT;
    SELECT COALESCE(MAX(CustomerSeqNo), 0) + 1 INTO vSeq FROM CreditCustomer;
    SELECT vSeq AS CustomerSeqNo, CONCAT('CC', vSeq) AS CreditCustomerNo;
END //

-- finalXml: as sp_InsertCustomer's, with ModifiedBy in place of CreatedBy and the key in
-- CustomerGUID. An unknown customer raises an error.
CREATE OR REPLACE PROCEDURE sp_UpdateCustomer(IN finalXml TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT ExtractValue(finalXml, '/NewCustomer/Customer/@CustomerGUID');
    IF NOT EXISTS (SELECT 1 FROM CreditCustomer WHERE GUID = vGuid) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Customer not found.';
    END IF;
    IF TRIM(ExtractValue(finalXml, '/NewCustomer/Customer/@CustomerName')) = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A customer needs a name.';
    END IF;
    UPDATE CreditCustomer
    SET CustomerName = TRIM(ExtractValue(finalXml, '/NewCustomer/Customer/@CustomerName')),
        CreditCustomerNo = NULLIF(ExtractValue(finalXml, '/NewCustomer/Customer/@CreditCustomerNo'), ''),
        CustomerSeqNo = COALESCE(NULLIF(ExtractValue(finalXml, '/NewCustomer/Customer/@CustomerSeqNo'), ''), CustomerSeqNo),
        `Limit` = COALESCE(NULLIF(ExtractValue(finalXml, '/NewCustomer/Customer/@Limit'), ''), 0),
        AddressLine1 = ExtractValue(finalXml, '/NewCustomer/Customer/@AddressLine1'),
        AddressLine2 = ExtractValue(finalXml, '/NewCustomer/Customer/@AddressLine2'),
        PhoneNumber = ExtractValue(finalXml, '/NewCustomer/Customer/@PhoneNumber'),
        Email = ExtractValue(finalXml, '/NewCustomer/Customer/@Email'),
        IsActive = ExtractValue(finalXml, '/NewCustomer/Customer/@IsActive') <> 'False',
        ModifiedBy = NULLIF(ExtractValue(finalXml, '/NewCustomer/Customer/@ModifiedBy'), ''),
        IsSynced = 0
    WHERE GUID = vGuid;
END //

DELIMITER ;
