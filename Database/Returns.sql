-- Refunds, bills list, cancelling bills, exchange vouchers. Deleting a bill
-- (sp_DeleteBill, shared with the till's sp_deleteBill) is in POS.sql. Stock moves through Stock.sql.
DELIMITER //

-- Takes items of a bill back (a refund, or an exchange for a voucher): checks each line against what
-- is still out of the bill, raises its ReturnedQuantity, puts it back in stock at pBranch as one
-- movement of pType, and writes the lines into SaleRefundDetail (pKind 'Refund') or VoucherDetail
-- (pKind 'Voucher') under pDoc. Items: <Item SaleDetailGUID="" Quantity=""/> under the root element.
-- Returns the total amount (each line at its sold price, less its share of the line's discount).
CREATE OR REPLACE PROCEDURE BillItemsBack(IN pXml TEXT, IN pSale CHAR(36), IN pDoc CHAR(36), IN pDocNumber VARCHAR(50),
                                          IN pKind VARCHAR(10), IN pType VARCHAR(50), IN pBranch CHAR(36),
                                          IN pUser CHAR(36), OUT pTotal DECIMAL(18,2))
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(pXml, 'count(/*/Item)');
    DECLARE vLine CHAR(36);
    DECLARE vItem CHAR(36);
    DECLARE vQty DECIMAL(18,2);
    DECLARE vPrice DECIMAL(18,2);
    DECLARE vAmount DECIMAL(18,2);
    DECLARE vTrans CHAR(36);
    IF n = 0 THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Nothing to take back.';
    END IF;
    SET pTotal = 0;
    CALL StockTransactionAdd(pType, pDoc, pDocNumber, pBranch, pUser, vTrans);
    WHILE i <= n DO
        SET vLine = ExtractValue(pXml, CONCAT('/*/Item[', i, ']/@SaleDetailGUID'));
        SET vQty = COALESCE(NULLIF(ExtractValue(pXml, CONCAT('/*/Item[', i, ']/@Quantity')), ''), 0);
        SET vItem = NULL;
        SELECT ProductSKUGUID, UnitPrice, ROUND(SubTotal / Quantity * vQty, 2) INTO vItem, vPrice, vAmount
        FROM SaleDetail
        WHERE GUID = vLine AND SaleMasterGUID = pSale AND IsActive = 1 AND vQty > 0 AND vQty <= Quantity - ReturnedQuantity;
        IF vItem IS NULL THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The quantity is not on the bill or was taken back already.';
        END IF;
        UPDATE SaleDetail SET ReturnedQuantity = ReturnedQuantity + vQty, ModifiedBy = pUser, IsSynced = 0 WHERE GUID = vLine;
        CALL StockTransactionLine(vTrans, vItem, vQty, vPrice, NULL, NULL);
        IF pKind = 'Refund' THEN
            INSERT INTO SaleRefundDetail (SaleRefundGUID, SaleDetailGUID, ProductSKUGUID, ProductGUID, SKUGUID, Quantity, UnitPrice, Amount, CreatedBy)
            SELECT pDoc, GUID, ProductSKUGUID, ProductGUID, SKUGUID, vQty, vPrice, vAmount, pUser FROM SaleDetail WHERE GUID = vLine;
        ELSE
            INSERT INTO VoucherDetail (VoucherGUID, SaleDetailGUID, ProductSKUGUID, ProductGUID, SKUGUID, Quantity, UnitPrice, Amount, CreatedBy)
            SELECT pDoc, GUID, ProductSKUGUID, ProductGUID, SKUGUID, vQty, vPrice, vAmount, pUser FROM SaleDetail WHERE GUID = vLine;
        END IF;
        SET pTotal = pTotal + vAmount;
        SET i = i + 1;
    END WHILE;
END //

-- Undoes BillItemsBack for the lines (SaleDetailGUID, ProductSKUGUID, Quantity, UnitPrice) of a
-- refund or voucher being deleted: lowers the bill lines' ReturnedQuantity and takes the items out
-- of stock again at pBranch ('Cancel' movement).
CREATE OR REPLACE PROCEDURE BillItemsOut(IN pDoc CHAR(36), IN pDocNumber VARCHAR(50), IN pKind VARCHAR(10),
                                         IN pBranch CHAR(36), IN pUser CHAR(36))
BEGIN
    DECLARE vTrans CHAR(36);
    DECLARE vLine CHAR(36);
    DECLARE vItem CHAR(36);
    DECLARE vQty DECIMAL(18,2);
    DECLARE vPrice DECIMAL(18,2);
    DECLARE vDone INT DEFAULT 0;
    DECLARE cur CURSOR FOR
        SELECT SaleDetailGUID, ProductSKUGUID, Quantity, UnitPrice FROM SaleRefundDetail
        WHERE pKind = 'Refund' AND SaleRefundGUID = pDoc AND IsActive = 1
        UNION ALL
        SELECT SaleDetailGUID, ProductSKUGUID, Quantity, UnitPrice FROM VoucherDetail
        WHERE pKind = 'Voucher' AND VoucherGUID = pDoc AND IsActive = 1;
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET vDone = 1;
    OPEN cur;
    docLines: LOOP
        FETCH cur INTO vLine, vItem, vQty, vPrice;
        IF vDone = 1 THEN LEAVE docLines; END IF;
        IF vTrans IS NULL THEN
            CALL StockTransactionAdd('Cancel', pDoc, pDocNumber, pBranch, pUser, vTrans);
        END IF;
        UPDATE SaleDetail SET ReturnedQuantity = GREATEST(ReturnedQuantity - vQty, 0), ModifiedBy = pUser, IsSynced = 0
        WHERE GUID = vLine;
        CALL StockTransactionLine(vTrans, vItem, -vQty, vPrice, NULL, NULL);
    END LOOP;
    CLOSE cur;
END //

-- strRefund: <Refund BillNumber="" UserGUID="" BranchGUID="" Remarks="">
--              <Item SaleDetailGUID="" Quantity=""/>…
--            </Refund>
-- Refunds items of a bill (not cancelled): they go back in stock at BranchGUID (the bill's branch
-- when empty) as a 'Refund' movement. The refund takes the next RefundNumber. Result: the SaleRefund
-- row; its SaleRefundDetail rows.
CREATE OR REPLACE PROCEDURE sp_CreateRefund(IN strRefund TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    DECLARE vUser CHAR(36) DEFAULT NULLIF(ExtractValue(strRefund, '/Refund/@UserGUID'), '');
    DECLARE vBranch CHAR(36) DEFAULT NULLIF(ExtractValue(strRefund, '/Refund/@BranchGUID'), '');
    DECLARE vSale CHAR(36);
    DECLARE vBill VARCHAR(50);
    DECLARE vNumber VARCHAR(50);
    DECLARE vTotal DECIMAL(18,2);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    SELECT GUID, BillNumber, COALESCE(vBranch, BranchGUID) INTO vSale, vBill, vBranch FROM SaleMaster
    WHERE BillNumber = ExtractValue(strRefund, '/Refund/@BillNumber') AND IsActive = 1 AND IsCancelled = 0
    ORDER BY `Index` DESC LIMIT 1;
    IF vSale IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Bill not found.';
    END IF;
    START TRANSACTION;
    SELECT CAST(COALESCE(MAX(CAST(RefundNumber AS UNSIGNED)), 0) + 1 AS CHAR) INTO vNumber
    FROM SaleRefund WHERE RefundNumber REGEXP '^[0-9]+$';
    INSERT INTO SaleRefund (GUID, RefundNumber, SaleMasterGUID, BillNumber, UserGUID, BranchGUID, Remarks, CreatedBy)
    VALUES (vGuid, vNumber, vSale, vBill, vUser, vBranch, NULLIF(ExtractValue(strRefund, '/Refund/@Remarks'), ''), vUser);
    CALL BillItemsBack(strRefund, vSale, vGuid, vNumber, 'Refund', 'Refund', vBranch, vUser, vTotal);
    UPDATE SaleRefund SET TotalAmount = vTotal WHERE GUID = vGuid;
    COMMIT;
    SELECT * FROM SaleRefund WHERE GUID = vGuid;
    SELECT * FROM SaleRefundDetail WHERE SaleRefundGUID = vGuid ORDER BY `Index`;
END //

-- Refunds dated fromDate to toDate (whole days), or, when RefundNumber is given, that refund.
CREATE OR REPLACE PROCEDURE sp_GetAllRefunds(IN pFrom DATETIME, IN pTo DATETIME, IN pNumber VARCHAR(50))
BEGIN
    SELECT * FROM SaleRefund
    WHERE IsActive = 1
      AND (CASE WHEN pNumber IS NULL OR pNumber = '' THEN DATE(RefundDate) BETWEEN DATE(pFrom) AND DATE(pTo)
                ELSE RefundNumber = pNumber END)
    ORDER BY RefundDate DESC, `Index` DESC;
END //

-- Deletes a refund: its items leave stock again ('Cancel') and count as sold again on the bill; the
-- refund and its lines are marked deleted. Result: the SaleRefund row.
CREATE OR REPLACE PROCEDURE sp_DeleteRefunds(IN pRefund CHAR(36))
BEGIN
    DECLARE vNumber VARCHAR(50);
    DECLARE vBranch CHAR(36);
    DECLARE vUser CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    SELECT RefundNumber, BranchGUID, UserGUID INTO vNumber, vBranch, vUser FROM SaleRefund WHERE GUID = pRefund AND IsActive = 1;
    IF vNumber IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Refund not found.';
    END IF;
    START TRANSACTION;
    CALL BillItemsOut(pRefund, vNumber, 'Refund', vBranch, vUser);
    UPDATE SaleRefundDetail SET IsActive = 0, IsSynced = 0 WHERE SaleRefundGUID = pRefund;
    UPDATE SaleRefund SET IsActive = 0, IsSynced = 0 WHERE GUID = pRefund;
    COMMIT;
    SELECT * FROM SaleRefund WHERE GUID = pRefund;
END //

-- Cancels a bill by number: what is still out of it goes back in stock ('Cancel'); the bill stays
-- listed with IsCancelled 1, its credit bill is dropped and its voucher payments go back to their
-- vouchers. Result: the SaleMaster row.
CREATE OR REPLACE PROCEDURE sp_CancelBill(IN pBill VARCHAR(50))
BEGIN
    DECLARE vSale CHAR(36);
    DECLARE vUser CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    SELECT GUID, UserGUID INTO vSale, vUser FROM SaleMaster WHERE BillNumber = pBill AND IsActive = 1 AND IsCancelled = 0
    ORDER BY `Index` DESC LIMIT 1;
    IF vSale IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'No bill with this number to cancel.';
    END IF;
    START TRANSACTION;
    CALL BillStockBack(vSale, vUser, 'Cancel');
    CALL BillVouchersBack(vSale, vUser);
    UPDATE CreditCustomer_Bills SET IsActive = 0, IsSynced = 0 WHERE SaleMasterGUID = vSale;
    UPDATE SaleMaster SET IsCancelled = 1, IsSynced = 0 WHERE GUID = vSale;
    COMMIT;
    SELECT * FROM SaleMaster WHERE GUID = vSale;
END //

-- Bills dated fromDate to toDate (whole days), or, when BillNumber is given, that bill.
CREATE OR REPLACE PROCEDURE sp_GetAllBills(IN pFrom DATETIME, IN pTo DATETIME, IN pNumber VARCHAR(50))
BEGIN
    SELECT * FROM SaleMaster
    WHERE IsActive = 1
      AND (CASE WHEN pNumber IS NULL OR pNumber = '' THEN DATE(BillDate) BETWEEN DATE(pFrom) AND DATE(pTo)
                ELSE BillNumber = pNumber END)
    ORDER BY BillDate DESC, `Index` DESC;
END //

-- A bill for exchange (not cancelled): its SaleMaster row; its lines with ProductName, SkuName and
-- RemainingQuantity (what can still be taken back). pUser is the acting user (not a filter).
CREATE OR REPLACE PROCEDURE sp_LoadBillForExchange(IN pBill VARCHAR(50), IN pUser CHAR(36))
BEGIN
    DECLARE vSale CHAR(36);
    SELECT GUID INTO vSale FROM SaleMaster WHERE BillNumber = pBill AND IsActive = 1 AND IsCancelled = 0
    ORDER BY `Index` DESC LIMIT 1;
    SELECT * FROM SaleMaster WHERE GUID = vSale;
    SELECT d.*, p.ProductName, s.Description AS SkuName, d.Quantity - d.ReturnedQuantity AS RemainingQuantity
    FROM SaleDetail d JOIN Product p ON p.GUID = d.ProductGUID JOIN SKU s ON s.GUID = d.SKUGUID
    WHERE d.SaleMasterGUID = vSale AND d.IsActive = 1 ORDER BY d.`Index`;
END //

-- strVoucher: <Voucher BillNumber="" UserGUID="" BranchGUID="" Remarks="">
--               <Item SaleDetailGUID="" Quantity=""/>…
--             </Voucher>
-- Takes items of a bill back in exchange for a voucher worth them: they go back in stock at
-- BranchGUID (the bill's branch when empty) as an 'Exchange' movement. The voucher (type Exchange)
-- takes the next VoucherNumber; Balance = Amount. Result: the Voucher row; its VoucherDetail rows.
CREATE OR REPLACE PROCEDURE sp_CreateExchangeVoucher(IN strVoucher TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    DECLARE vUser CHAR(36) DEFAULT NULLIF(ExtractValue(strVoucher, '/Voucher/@UserGUID'), '');
    DECLARE vBranch CHAR(36) DEFAULT NULLIF(ExtractValue(strVoucher, '/Voucher/@BranchGUID'), '');
    DECLARE vSale CHAR(36);
    DECLARE vBill VARCHAR(50);
    DECLARE vNumber VARCHAR(50);
    DECLARE vTotal DECIMAL(18,2);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    SELECT GUID, BillNumber, COALESCE(vBranch, BranchGUID) INTO vSale, vBill, vBranch FROM SaleMaster
    WHERE BillNumber = ExtractValue(strVoucher, '/Voucher/@BillNumber') AND IsActive = 1 AND IsCancelled = 0
    ORDER BY `Index` DESC LIMIT 1;
    IF vSale IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Bill not found.';
    END IF;
    START TRANSACTION;
    SELECT CAST(COALESCE(MAX(CAST(VoucherNumber AS UNSIGNED)), 0) + 1 AS CHAR) INTO vNumber
    FROM Voucher WHERE VoucherNumber REGEXP '^[0-9]+$';
    INSERT INTO Voucher (GUID, VoucherNumber, VoucherTypeGUID, SaleMasterGUID, BillNumber, UserGUID, BranchGUID, Remarks, CreatedBy)
    SELECT vGuid, vNumber, t.GUID, vSale, vBill, vUser, vBranch, NULLIF(ExtractValue(strVoucher, '/Voucher/@Remarks'), ''), vUser
    FROM VoucherType t WHERE t.Description = 'Exchange';
    CALL BillItemsBack(strVoucher, vSale, vGuid, vNumber, 'Voucher', 'Exchange', vBranch, vUser, vTotal);
    UPDATE Voucher SET Amount = vTotal, Balance = vTotal WHERE GUID = vGuid;
    COMMIT;
    SELECT * FROM Voucher WHERE GUID = vGuid;
    SELECT * FROM VoucherDetail WHERE VoucherGUID = vGuid ORDER BY `Index`;
END //

-- Vouchers dated fromDate to toDate (whole days), or, when VoucherNumber is given, that voucher.
CREATE OR REPLACE PROCEDURE sp_GetAllVouchers(IN pFrom DATETIME, IN pTo DATETIME, IN pNumber VARCHAR(50))
BEGIN
    SELECT * FROM Voucher
    WHERE IsActive = 1
      AND (CASE WHEN pNumber IS NULL OR pNumber = '' THEN DATE(VoucherDate) BETWEEN DATE(pFrom) AND DATE(pTo)
                ELSE VoucherNumber = pNumber END)
    ORDER BY VoucherDate DESC, `Index` DESC;
END //

-- Deletes a voucher not redeemed: its items leave stock again ('Cancel') and count as sold again on
-- the bill; the voucher and its lines are marked deleted. Result: the Voucher row.
CREATE OR REPLACE PROCEDURE sp_DeleteVouchers(IN pVoucher CHAR(36))
BEGIN
    DECLARE vNumber VARCHAR(50);
    DECLARE vBranch CHAR(36);
    DECLARE vUser CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    SELECT VoucherNumber, BranchGUID, UserGUID INTO vNumber, vBranch, vUser FROM Voucher
    WHERE GUID = pVoucher AND IsActive = 1 AND IsRedeemed = 0;
    IF vNumber IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'No voucher to delete (unknown, deleted or redeemed).';
    END IF;
    START TRANSACTION;
    CALL BillItemsOut(pVoucher, vNumber, 'Voucher', vBranch, vUser);
    UPDATE VoucherDetail SET IsActive = 0, IsSynced = 0 WHERE VoucherGUID = pVoucher;
    UPDATE Voucher SET IsActive = 0, IsSynced = 0 WHERE GUID = pVoucher;
    COMMIT;
    SELECT * FROM Voucher WHERE GUID = pVoucher;
END //

DELIMITER ;
