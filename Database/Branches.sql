-- Branches and stock transfer. A user belongs to a branch (User.BranchID);
-- stock on hand is kept per branch.
DELIMITER //

-- strXML: <Branch BranchName="" BranchCode="" Address="" Phone="" UserGUID=""/> (UserGUID: the
-- acting user). Returns the new branch's row.
CREATE OR REPLACE PROCEDURE sp_CreateBranch(IN strXML TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    DECLARE vName VARCHAR(100) DEFAULT ExtractValue(strXML, '/Branch/@BranchName');
    IF vName = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Branch name is required.';
    END IF;
    INSERT INTO Branch (GUID, BranchName, BranchCode, Address, Phone, CreatedBy)
    VALUES (vGuid, vName, ExtractValue(strXML, '/Branch/@BranchCode'), ExtractValue(strXML, '/Branch/@Address'),
            ExtractValue(strXML, '/Branch/@Phone'), NULLIF(ExtractValue(strXML, '/Branch/@UserGUID'), ''));
    SELECT * FROM Branch WHERE GUID = vGuid;
END //

-- strXML: <Branch GUID="" BranchName="" BranchCode="" Address="" Phone="" UserGUID=""/>.
-- Returns the updated row.
CREATE OR REPLACE PROCEDURE sp_UpdateBranch(IN strXML TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT ExtractValue(strXML, '/Branch/@GUID');
    DECLARE vName VARCHAR(100) DEFAULT ExtractValue(strXML, '/Branch/@BranchName');
    IF vName = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Branch name is required.';
    END IF;
    IF NOT EXISTS (SELECT 1 FROM Branch WHERE GUID = vGuid) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Branch not found.';
    END IF;
    UPDATE Branch SET
        BranchName = vName,
        BranchCode = ExtractValue(strXML, '/Branch/@BranchCode'),
        Address = ExtractValue(strXML, '/Branch/@Address'),
        Phone = ExtractValue(strXML, '/Branch/@Phone'),
        ModifiedBy = NULLIF(ExtractValue(strXML, '/Branch/@UserGUID'), ''),
        IsSynced = 0
    WHERE GUID = vGuid;
    SELECT * FROM Branch WHERE GUID = vGuid;
END //

CREATE OR REPLACE PROCEDURE sp_GetBranchWithGuid(IN BranchGUID CHAR(36))
BEGIN
    SELECT * FROM Branch WHERE GUID = BranchGUID;
END //

-- The three branch lists: the active branches (sp_GetAllBranches: those whose name holds
-- BranchName; NULL or '' lists them all).
CREATE OR REPLACE PROCEDURE getAllBranches()
BEGIN
    SELECT * FROM Branch WHERE IsActive = 1 ORDER BY BranchName;
END //

CREATE OR REPLACE PROCEDURE sp_GetBranches()
BEGIN
    SELECT * FROM Branch WHERE IsActive = 1 ORDER BY BranchName;
END //

CREATE OR REPLACE PROCEDURE sp_GetAllBranches(IN BranchName VARCHAR(100))
BEGIN
    SELECT * FROM Branch b
    WHERE b.IsActive = 1 AND (BranchName IS NULL OR b.BranchName LIKE CONCAT('%', BranchName, '%'))
    ORDER BY b.BranchName;
END //

-- Serves sp_DeleteBranch and sp_Deletebranch (one procedure: names ignore case). Marks the branch
-- inactive (so the deletion syncs); a branch that users still belong to is kept.
CREATE OR REPLACE PROCEDURE sp_DeleteBranch(IN BranchGUID CHAR(36))
BEGIN
    IF EXISTS (SELECT 1 FROM `User` WHERE BranchID = BranchGUID) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Users belong to this branch.';
    END IF;
    UPDATE Branch SET IsActive = 0, IsSynced = 0 WHERE GUID = BranchGUID;
END //

-- xmlDoc: <Transfer FromBranchGUID="" ToBranchGUID="" UserGUID=""><Item ProductSKUGUID="" Quantity=""/>…</Transfer>
-- (contracts.md). Two 'Transfer' movements sharing one ReferenceGUID: out of the source branch and
-- into the target. Each quantity must be positive and on hand at the source; any failure undoes
-- the whole transfer. Returns the two StockTransactions rows.
CREATE OR REPLACE PROCEDURE TransferStock(IN xmlDoc TEXT)
BEGIN
    DECLARE vFrom CHAR(36) DEFAULT ExtractValue(xmlDoc, '/Transfer/@FromBranchGUID');
    DECLARE vTo CHAR(36) DEFAULT ExtractValue(xmlDoc, '/Transfer/@ToBranchGUID');
    DECLARE vUser CHAR(36) DEFAULT NULLIF(ExtractValue(xmlDoc, '/Transfer/@UserGUID'), '');
    DECLARE vRef CHAR(36) DEFAULT UUID();
    DECLARE n INT DEFAULT ExtractValue(xmlDoc, 'count(/Transfer/Item)');
    DECLARE i INT DEFAULT 1;
    DECLARE vSku CHAR(36);
    DECLARE vQty DECIMAL(18,2);
    DECLARE vOut CHAR(36);
    DECLARE vIn CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION
    BEGIN
        ROLLBACK;
        RESIGNAL;
    END;
    IF vFrom = vTo THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Stock cannot be transferred to the same branch.';
    END IF;
    IF (SELECT COUNT(*) FROM Branch WHERE GUID IN (vFrom, vTo) AND IsActive = 1) < 2 THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown branch.';
    END IF;
    IF n = 0 THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Nothing to transfer.';
    END IF;
    START TRANSACTION;
    CALL StockTransactionAdd('Transfer', vRef, NULL, vFrom, vUser, vOut);
    CALL StockTransactionAdd('Transfer', vRef, NULL, vTo, vUser, vIn);
    WHILE i <= n DO
        SET vSku = ExtractValue(xmlDoc, CONCAT('/Transfer/Item[', i, ']/@ProductSKUGUID'));
        SET vQty = COALESCE(NULLIF(ExtractValue(xmlDoc, CONCAT('/Transfer/Item[', i, ']/@Quantity')), ''), 0);
        IF vQty <= 0 THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Transfer quantities must be positive.';
        END IF;
        IF COALESCE((SELECT QtyAtHand FROM StockOnHand WHERE ProductSKUGUID = vSku AND BranchGUID = vFrom), 0) < vQty THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Not enough stock at the source branch.';
        END IF;
        CALL StockTransactionLine(vOut, vSku, -vQty, NULL, NULL, NULL);
        CALL StockTransactionLine(vIn, vSku, vQty, NULL, NULL, NULL);
        SET i = i + 1;
    END WHILE;
    COMMIT;
    SELECT * FROM StockTransactions WHERE ReferenceGUID = vRef ORDER BY `Index`;
END //

DELIMITER ;
