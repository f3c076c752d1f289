-- Point of sale: sales and bills, till searches, end of day / cash register,
-- the point rules read at the till. Every stock movement goes through Stock.sql.
DELIMITER //

-- The next bill number: one more than the highest numeric bill number (1 for the first).
CREATE OR REPLACE FUNCTION NextBillNumber() RETURNS VARCHAR(50)
READS SQL DATA
BEGIN
    RETURN (SELECT CAST(COALESCE(MAX(CAST(BillNumber AS UNSIGNED)), 0) + 1 AS CHAR)
            FROM SaleMaster WHERE BillNumber REGEXP '^[0-9]+$');
END //

-- Puts back in stock what is still out of a bill (Quantity - ReturnedQuantity of each line), as one
-- movement of the given type ('Cancel') at the bill's branch.
CREATE OR REPLACE PROCEDURE BillStockBack(IN pSale CHAR(36), IN pUser CHAR(36), IN pType VARCHAR(50))
BEGIN
    DECLARE vTrans CHAR(36);
    DECLARE vItem CHAR(36);
    DECLARE vQty DECIMAL(18,2);
    DECLARE vPrice DECIMAL(18,2);
    DECLARE vDone INT DEFAULT 0;
    DECLARE vBill VARCHAR(50);
    DECLARE vBranch CHAR(36);
    DECLARE cur CURSOR FOR
        SELECT ProductSKUGUID, Quantity - ReturnedQuantity, UnitPrice FROM SaleDetail
        WHERE SaleMasterGUID = pSale AND IsActive = 1 AND Quantity > ReturnedQuantity;
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET vDone = 1;
    SELECT BillNumber, BranchGUID INTO vBill, vBranch FROM SaleMaster WHERE GUID = pSale;
    OPEN cur;
    saleLines: LOOP
        FETCH cur INTO vItem, vQty, vPrice;
        IF vDone = 1 THEN LEAVE saleLines; END IF;
        IF vTrans IS NULL THEN
            CALL StockTransactionAdd(pType, pSale, vBill, vBranch, pUser, vTrans);
        END IF;
        CALL StockTransactionLine(vTrans, vItem, vQty, vPrice, NULL, NULL);
    END LOOP;
    CLOSE cur;
END //

-- strXML (contracts.md):
--   <Sale BillNumber="" UserGUID="" BranchGUID="" TerminalNo="" CustomerGUID="" CreditCustomerGUID=""
--         SubTotal="" Discount="" TotalAmount="" AmountPaid="">
--     <Item ProductSKUGUID="" Quantity="" UnitPrice="" Discount=""/>…
--     <Payment PaymentMethodGUID="" Amount="" ReferenceNumber="" VoucherGUID=""/>…
--   </Sale>
-- An empty BillNumber takes the next one; a bill number in use is refused. Empty amounts are worked
-- out from the lines (SubTotal = sum of lines, TotalAmount = SubTotal - Discount). The quantities
-- leave stock at BranchGUID ('Sale' movement); the sale joins the user's open cash register; a
-- CreditCustomerGUID adds a CreditCustomer_Bills row (Amount = TotalAmount, PaidAmount = what was
-- paid by methods other than Credit). A Voucher payment spends its amount from the voucher named by
-- VoucherGUID (refused unless active, not redeemed and its Balance covers it); at Balance 0 the
-- voucher is redeemed by this sale. Result: the SaleMaster row.
CREATE OR REPLACE PROCEDURE sp_RegisterSale(IN strXML TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    DECLARE vBill VARCHAR(50) DEFAULT TRIM(ExtractValue(strXML, '/Sale/@BillNumber'));
    DECLARE vUser CHAR(36) DEFAULT NULLIF(ExtractValue(strXML, '/Sale/@UserGUID'), '');
    DECLARE vBranch CHAR(36) DEFAULT NULLIF(ExtractValue(strXML, '/Sale/@BranchGUID'), '');
    DECLARE vCredit CHAR(36) DEFAULT NULLIF(ExtractValue(strXML, '/Sale/@CreditCustomerGUID'), '');
    DECLARE n INT DEFAULT ExtractValue(strXML, 'count(/Sale/Item)');
    DECLARE m INT DEFAULT ExtractValue(strXML, 'count(/Sale/Payment)');
    DECLARE i INT DEFAULT 1;
    DECLARE vItem CHAR(36);
    DECLARE vQty DECIMAL(18,2);
    DECLARE vPrice DECIMAL(18,2);
    DECLARE vDisc DECIMAL(18,2);
    DECLARE vTrans CHAR(36);
    DECLARE vSubTotal DECIMAL(18,2);
    DECLARE vTotal DECIMAL(18,2);
    DECLARE vPaid DECIMAL(18,2);
    DECLARE vMethod CHAR(36);
    DECLARE vVoucher CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF n = 0 THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A sale needs at least one item.';
    END IF;
    IF NOT EXISTS (SELECT 1 FROM Branch WHERE GUID = vBranch) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown branch.';
    END IF;
    START TRANSACTION;
    IF vBill = '' THEN
        SET vBill = NextBillNumber();
    ELSEIF EXISTS (SELECT 1 FROM SaleMaster WHERE BillNumber = vBill) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The bill number is in use.';
    END IF;
    INSERT INTO SaleMaster (GUID, BillNumber, UserGUID, BranchGUID, TerminalNo, CashRegisterOpenCloseGUID,
                            CustomerGUID, CreditCustomerGUID, Discount, CreatedBy)
    VALUES (vGuid, vBill, vUser, vBranch, NULLIF(ExtractValue(strXML, '/Sale/@TerminalNo'), ''),
            (SELECT c.GUID FROM CashRegisterOpenClose c WHERE c.UserGUID = vUser AND c.IsClosed = 0 AND c.IsActive = 1
             ORDER BY c.OpeningDate DESC, c.`Index` DESC LIMIT 1),
            NULLIF(ExtractValue(strXML, '/Sale/@CustomerGUID'), ''), vCredit,
            COALESCE(NULLIF(ExtractValue(strXML, '/Sale/@Discount'), ''), 0), vUser);
    CALL StockTransactionAdd('Sale', vGuid, vBill, vBranch, vUser, vTrans);
    WHILE i <= n DO
        SET vItem = ExtractValue(strXML, CONCAT('/Sale/Item[', i, ']/@ProductSKUGUID'));
        SET vQty = COALESCE(NULLIF(ExtractValue(strXML, CONCAT('/Sale/Item[', i, ']/@Quantity')), ''), 0);
        SET vPrice = COALESCE(NULLIF(ExtractValue(strXML, CONCAT('/Sale/Item[', i, ']/@UnitPrice')), ''), 0);
        SET vDisc = COALESCE(NULLIF(ExtractValue(strXML, CONCAT('/Sale/Item[', i, ']/@Discount')), ''), 0);
        IF vQty <= 0 THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A sale quantity must be above zero.';
        END IF;
        CALL StockTransactionLine(vTrans, vItem, -vQty, vPrice, NULL, NULL);
        INSERT INTO SaleDetail (SaleMasterGUID, ProductSKUGUID, ProductGUID, SKUGUID, Barcode, Quantity, UnitPrice,
                                Discount, SubTotal, CreatedBy)
        SELECT vGuid, ps.GUID, ps.ProductGUID, ps.SKUGUID,
               (SELECT MIN(b.Barcode) FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.IsActive = 1),
               vQty, vPrice, vDisc, vQty * vPrice - vDisc, vUser
        FROM ProductSKU ps WHERE ps.GUID = vItem;
        SET i = i + 1;
    END WHILE;
    SET i = 1;
    WHILE i <= m DO
        SET vPaid = COALESCE(NULLIF(ExtractValue(strXML, CONCAT('/Sale/Payment[', i, ']/@Amount')), ''), 0);
        SET vMethod = ExtractValue(strXML, CONCAT('/Sale/Payment[', i, ']/@PaymentMethodGUID'));
        SET vVoucher = NULL;
        IF vMethod = '33000000-0000-0000-0000-000000000005' THEN
            SET vVoucher = ExtractValue(strXML, CONCAT('/Sale/Payment[', i, ']/@VoucherGUID'));
            UPDATE Voucher SET IsRedeemed = (Balance = vPaid), RedeemedSaleMasterGUID = IF(Balance = vPaid, vGuid, NULL),
                               Balance = Balance - vPaid, ModifiedBy = vUser, IsSynced = 0
            WHERE GUID = vVoucher AND IsActive = 1 AND IsRedeemed = 0 AND Balance >= vPaid;
            IF ROW_COUNT() = 0 THEN
                SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The voucher cannot pay this amount.';
            END IF;
        END IF;
        INSERT INTO SalePaymentDetails (SaleMasterGUID, PaymentMethodGUID, Amount, ReferenceNumber, VoucherGUID, CreatedBy)
        VALUES (vGuid, vMethod, vPaid,
                NULLIF(ExtractValue(strXML, CONCAT('/Sale/Payment[', i, ']/@ReferenceNumber')), ''), vVoucher, vUser);
        SET i = i + 1;
    END WHILE;
    SET vSubTotal = COALESCE(NULLIF(ExtractValue(strXML, '/Sale/@SubTotal'), ''),
                             (SELECT SUM(SubTotal) FROM SaleDetail WHERE SaleMasterGUID = vGuid));
    SET vTotal = COALESCE(NULLIF(ExtractValue(strXML, '/Sale/@TotalAmount'), ''),
                          vSubTotal - (SELECT Discount FROM SaleMaster WHERE GUID = vGuid));
    SET vPaid = COALESCE(NULLIF(ExtractValue(strXML, '/Sale/@AmountPaid'), ''),
                         (SELECT COALESCE(SUM(Amount), 0) FROM SalePaymentDetails WHERE SaleMasterGUID = vGuid));
    UPDATE SaleMaster SET SubTotal = vSubTotal, TotalAmount = vTotal, AmountPaid = vPaid,
                          ChangeAmount = GREATEST(vPaid - vTotal, 0)
    WHERE GUID = vGuid;
    IF vCredit IS NOT NULL THEN
        IF NOT EXISTS (SELECT 1 FROM CreditCustomer WHERE GUID = vCredit) THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown credit customer.';
        END IF;
        INSERT INTO CreditCustomer_Bills (CreditCustomerGUID, SaleMasterGUID, BillNumber, Amount, PaidAmount, IsPaid, CreatedBy)
        SELECT vCredit, vGuid, vBill, vTotal, LEAST(p.Paid, vTotal), p.Paid >= vTotal, vUser
        FROM (SELECT COALESCE(SUM(Amount), 0) AS Paid FROM SalePaymentDetails
              WHERE SaleMasterGUID = vGuid AND PaymentMethodGUID <> '33000000-0000-0000-0000-000000000004') p;
    END IF;
    COMMIT;
    SELECT * FROM SaleMaster WHERE GUID = vGuid;
END //

-- Gives each voucher payment of a bill back to its voucher (Balance up, not redeemed).
CREATE OR REPLACE PROCEDURE BillVouchersBack(IN pSale CHAR(36), IN pUser CHAR(36))
BEGIN
    UPDATE Voucher v
    JOIN (SELECT VoucherGUID, SUM(Amount) AS Amount FROM SalePaymentDetails
          WHERE SaleMasterGUID = pSale AND IsActive = 1 AND VoucherGUID IS NOT NULL GROUP BY VoucherGUID) p
      ON p.VoucherGUID = v.GUID
    SET v.Balance = v.Balance + p.Amount, v.IsRedeemed = 0, v.RedeemedSaleMasterGUID = NULL, v.ModifiedBy = pUser,
        v.IsSynced = 0;
END //

-- One procedure for sp_deleteBill (POS: bill number, user, branch) and sp_DeleteBill (bills list:
-- the bill's GUID; user and branch NULL). Puts back in stock what is still out of the bill ('Cancel')
-- and gives its voucher payments back, unless it was cancelled already, and marks the bill, its
-- lines, payments and credit bill deleted (IsActive 0, so the deletion syncs). Result: the SaleMaster row.
CREATE OR REPLACE PROCEDURE sp_DeleteBill(IN pBill VARCHAR(50), IN pUser CHAR(36), IN pBranch CHAR(36))
BEGIN
    DECLARE vSale CHAR(36);
    DECLARE vCancelled TINYINT(1);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    SELECT GUID, IsCancelled INTO vSale, vCancelled FROM SaleMaster
    WHERE IsActive = 1 AND (GUID = pBill OR (BillNumber = pBill AND (pBranch IS NULL OR BranchGUID = pBranch)))
    ORDER BY `Index` DESC LIMIT 1;
    IF vSale IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Bill not found.';
    END IF;
    START TRANSACTION;
    IF vCancelled = 0 THEN
        CALL BillStockBack(vSale, pUser, 'Cancel');
        CALL BillVouchersBack(vSale, pUser);
    END IF;
    UPDATE SaleDetail SET IsActive = 0, IsSynced = 0, ModifiedBy = pUser WHERE SaleMasterGUID = vSale;
    UPDATE SalePaymentDetails SET IsActive = 0, IsSynced = 0, ModifiedBy = pUser WHERE SaleMasterGUID = vSale;
    UPDATE CreditCustomer_Bills SET IsActive = 0, IsSynced = 0, ModifiedBy = pUser WHERE SaleMasterGUID = vSale;
    UPDATE SaleMaster SET IsActive = 0, IsSynced = 0, ModifiedBy = pUser WHERE GUID = vSale;
    COMMIT;
    SELECT * FROM SaleMaster WHERE GUID = vSale;
END //

-- The next bill number and the next customer number (Customer.CustomerNo).
CREATE OR REPLACE PROCEDURE sp_getMaxBillAndCustomerIDs(IN pUser CHAR(36))
BEGIN
    SELECT NextBillNumber() AS BillNumber,
           (SELECT CAST(COALESCE(MAX(CAST(CustomerNo AS UNSIGNED)), 0) + 1 AS CHAR)
            FROM Customer WHERE CustomerNo REGEXP '^[0-9]+$') AS CustomerNo;
END //

-- A bill by number: its SaleMaster row; its lines (with ProductName, SkuName); its payments (with
-- PaymentMethod). Deleted bills are not found.
CREATE OR REPLACE PROCEDURE sp_loadBillByBillNo(IN pBill VARCHAR(50))
BEGIN
    DECLARE vSale CHAR(36);
    SELECT GUID INTO vSale FROM SaleMaster WHERE BillNumber = pBill AND IsActive = 1 ORDER BY `Index` DESC LIMIT 1;
    SELECT * FROM SaleMaster WHERE GUID = vSale;
    SELECT d.*, p.ProductName, s.Description AS SkuName, d.Quantity - d.ReturnedQuantity AS RemainingQuantity
    FROM SaleDetail d JOIN Product p ON p.GUID = d.ProductGUID JOIN SKU s ON s.GUID = d.SKUGUID
    WHERE d.SaleMasterGUID = vSale AND d.IsActive = 1 ORDER BY d.`Index`;
    SELECT sp.*, pm.Description AS PaymentMethod
    FROM SalePaymentDetails sp JOIN PaymentMethod pm ON pm.GUID = sp.PaymentMethodGUID
    WHERE sp.SaleMasterGUID = vSale AND sp.IsActive = 1 ORDER BY sp.`Index`;
END //

-- Bills whose number contains pBill (every bill when NULL or empty), newest first.
CREATE OR REPLACE PROCEDURE sp_getAllPreviousBills(IN pBill VARCHAR(50))
BEGIN
    SELECT * FROM SaleMaster
    WHERE IsActive = 1 AND (pBill IS NULL OR pBill = '' OR BillNumber LIKE CONCAT('%', pBill, '%'))
    ORDER BY BillDate DESC, `Index` DESC;
END //

-- The point rule in force (the latest active PointSystem row).
CREATE OR REPLACE PROCEDURE sp_getPointSystemRules()
BEGIN
    SELECT * FROM PointSystem WHERE IsActive = 1 ORDER BY `Index` DESC LIMIT 1;
END //

-- Till searches: one row per active product SKU (ProductSKUGUID, ProductGUID, ProductName, SKUGUID,
-- SkuName, Barcode, UnitPrice, PurchasePrice, MRP, ProductTypeGUID, QtyAtHand over all branches).
CREATE OR REPLACE PROCEDURE PosProductRows(IN pBarcode VARCHAR(100), IN pSku VARCHAR(100), IN pType CHAR(36))
BEGIN
    SELECT ps.GUID AS ProductSKUGUID, p.GUID AS ProductGUID, p.ProductName, ps.SKUGUID, s.Description AS SkuName,
           COALESCE(pb.Barcode, (SELECT MIN(b.Barcode) FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.IsActive = 1)) AS Barcode,
           ps.UnitPrice, ps.PurchasePrice, ps.MRP, p.ProductTypeGUID,
           COALESCE((SELECT SUM(h.QtyAtHand) FROM StockOnHand h WHERE h.ProductSKUGUID = ps.GUID), 0.00) AS QtyAtHand
    FROM ProductSKU ps
    JOIN Product p ON p.GUID = ps.ProductGUID AND p.IsActive = 1
    JOIN SKU s ON s.GUID = ps.SKUGUID
    LEFT JOIN ProductBarcode pb ON pBarcode IS NOT NULL AND pb.ProductSKUGUID = ps.GUID AND pb.Barcode = pBarcode AND pb.IsActive = 1
    WHERE ps.IsActive = 1
      AND (pBarcode IS NULL OR pb.GUID IS NOT NULL)
      AND (pSku IS NULL OR pSku = '' OR s.Description = pSku)
      AND (pType IS NULL OR p.ProductTypeGUID = pType)
    ORDER BY p.ProductName, s.Description;
END //

-- The product SKU(s) with this barcode (PosProductRows' columns); none for an unknown barcode.
CREATE OR REPLACE PROCEDURE sp_SearchProduct(IN pBarcode VARCHAR(100))
BEGIN
    CALL PosProductRows(COALESCE(pBarcode, ''), NULL, NULL);
END //

-- As sp_SearchProduct, kept to the SKU whose description is skuDescription (any when empty).
CREATE OR REPLACE PROCEDURE sp_SearchProductSKU(IN pBarcode VARCHAR(100), IN pSku VARCHAR(100))
BEGIN
    CALL PosProductRows(COALESCE(pBarcode, ''), pSku, NULL);
END //

-- Every active product SKU for the till's search box: ProductSKUGUID, Barcode, ProductName, SkuName,
-- UnitPrice and DisplayName ("product - sku").
CREATE OR REPLACE PROCEDURE sp_SearchProductAutoFill()
BEGIN
    SELECT ps.GUID AS ProductSKUGUID,
           (SELECT MIN(b.Barcode) FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.IsActive = 1) AS Barcode,
           p.ProductName, s.Description AS SkuName, ps.UnitPrice, CONCAT(p.ProductName, ' - ', s.Description) AS DisplayName
    FROM ProductSKU ps JOIN Product p ON p.GUID = ps.ProductGUID AND p.IsActive = 1 JOIN SKU s ON s.GUID = ps.SKUGUID
    WHERE ps.IsActive = 1 ORDER BY p.ProductName, s.Description;
END //

-- Every active product SKU for the till's search grid (PosProductRows' columns).
CREATE OR REPLACE PROCEDURE sp_SearchProductAutoFillGrid()
BEGIN
    CALL PosProductRows(NULL, NULL, NULL);
END //

-- The product types the till shows as category buttons.
CREATE OR REPLACE PROCEDURE getProductCategories()
BEGIN
    SELECT GUID, Description FROM ProductType WHERE IsActive = 1 ORDER BY Description;
END //

-- The product SKUs of one product type, for the till's product buttons (PosProductRows' columns).
CREATE OR REPLACE PROCEDURE getProductButtons(IN pType CHAR(36))
BEGIN
    CALL PosProductRows(NULL, NULL, COALESCE(pType, ''));
END //

-- Received batches of a product SKU, soonest expiry first: the 'Receive' lines with an ExpiryDate,
-- one row per expiry date and batch (ProductSKUGUID, ExpiryDate, BatchNumber, Quantity received net
-- of receipts undone, Price, first ReceivedDate); batches netting to nothing are left out.
CREATE OR REPLACE PROCEDURE getProductExpiryDateFIFO(IN pProductSKU CHAR(36))
BEGIN
    SELECT d.ProductSKUGUID, d.ExpiryDate, d.BatchNumber, SUM(d.QuantityIn - d.QuantityOut) AS Quantity, MAX(d.Price) AS Price,
           MIN(t.TransactionDate) AS ReceivedDate
    FROM DetailStockTrans d
    JOIN StockTransactions t ON t.GUID = d.StockTransactionsGUID
    JOIN TransactionType tt ON tt.GUID = t.TransactionTypeGUID AND tt.Description = 'Receive'
    WHERE d.ProductSKUGUID = pProductSKU AND d.ExpiryDate IS NOT NULL AND d.IsActive = 1 AND t.IsActive = 1
    GROUP BY d.ProductSKUGUID, d.ExpiryDate, d.BatchNumber
    HAVING SUM(d.QuantityIn - d.QuantityOut) > 0
    ORDER BY d.ExpiryDate, MIN(t.TransactionDate);
END //

-- The number of active product SKUs (an INT scalar).
CREATE OR REPLACE PROCEDURE countSKUs()
BEGIN
    DECLARE vCount INT;
    SELECT COUNT(*) INTO vCount FROM ProductSKU ps JOIN Product p ON p.GUID = ps.ProductGUID AND p.IsActive = 1
    WHERE ps.IsActive = 1;
    SELECT vCount AS SKUCount;
END //

-- Active credit customers for the till's customer box (GUID, CreditCustomerNo, CustomerName,
-- PhoneNumber, Limit).
CREATE OR REPLACE PROCEDURE sp_SearchCustomerAutoFill()
BEGIN
    SELECT GUID, CreditCustomerNo, CustomerName, PhoneNumber, `Limit`
    FROM CreditCustomer WHERE IsActive = 1 ORDER BY CustomerName;
END //

-- A credit customer by CreditCustomerNo (or GUID): the CreditCustomer row with its Balance (what its
-- bills still owe); then its bills (CreditCustomer_Bills), newest first.
CREATE OR REPLACE PROCEDURE sp_LoadCustomerInformation(IN pCustomer VARCHAR(50))
BEGIN
    DECLARE vCustomer CHAR(36);
    SELECT GUID INTO vCustomer FROM CreditCustomer
    WHERE CreditCustomerNo = pCustomer OR GUID = pCustomer ORDER BY `Index` LIMIT 1;
    SELECT c.*, COALESCE((SELECT SUM(b.Amount - b.PaidAmount) FROM CreditCustomer_Bills b
                          WHERE b.CreditCustomerGUID = c.GUID AND b.IsActive = 1), 0.00) AS Balance
    FROM CreditCustomer c WHERE c.GUID = vCustomer;
    SELECT * FROM CreditCustomer_Bills WHERE CreditCustomerGUID = vCustomer AND IsActive = 1
    ORDER BY BillDate DESC, `Index` DESC;
END //

-- Vouchers given against a bill (by number).
CREATE OR REPLACE PROCEDURE sp_findVouchersAgainstBill(IN pBill VARCHAR(50))
BEGIN
    SELECT * FROM Voucher WHERE BillNumber = pBill AND IsActive = 1 ORDER BY `Index`;
END //

-- Exchange vouchers not yet redeemed, for the till's voucher box.
CREATE OR REPLACE PROCEDURE sp_getAllExchangeVouchers()
BEGIN
    SELECT v.GUID, v.VoucherNumber, v.VoucherDate, v.BillNumber, v.Amount, v.Balance
    FROM Voucher v JOIN VoucherType t ON t.GUID = v.VoucherTypeGUID AND t.Description = 'Exchange'
    WHERE v.IsActive = 1 AND v.IsRedeemed = 0 ORDER BY v.`Index`;
END //

-- End of day. pXml: <POSOpening UserGUID="" BranchGUID="" TerminalNo="" OpeningAmount="" Remarks=""/>
-- Opens a cash register for the user (refused while the user's register is open). Result: the
-- CashRegisterOpenClose row.
CREATE OR REPLACE PROCEDURE sp_InsertPOSOpeningEntry(IN pXml TEXT)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    DECLARE vUser CHAR(36) DEFAULT NULLIF(ExtractValue(pXml, '/POSOpening/@UserGUID'), '');
    IF vUser IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'An opening entry needs a user.';
    END IF;
    IF EXISTS (SELECT 1 FROM CashRegisterOpenClose WHERE UserGUID = vUser AND IsClosed = 0 AND IsActive = 1) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The user''s cash register is open already.';
    END IF;
    INSERT INTO CashRegisterOpenClose (GUID, UserGUID, BranchGUID, TerminalNo, OpeningAmount, Remarks, CreatedBy)
    VALUES (vGuid, vUser, NULLIF(ExtractValue(pXml, '/POSOpening/@BranchGUID'), ''),
            NULLIF(ExtractValue(pXml, '/POSOpening/@TerminalNo'), ''),
            COALESCE(NULLIF(ExtractValue(pXml, '/POSOpening/@OpeningAmount'), ''), 0),
            NULLIF(ExtractValue(pXml, '/POSOpening/@Remarks'), ''), vUser);
    SELECT * FROM CashRegisterOpenClose WHERE GUID = vGuid;
END //

-- The user's open register (the latest opening not closed), NULL when none.
CREATE OR REPLACE FUNCTION OpenRegister(pUser CHAR(36)) RETURNS CHAR(36)
READS SQL DATA
BEGIN
    RETURN (SELECT GUID FROM CashRegisterOpenClose WHERE UserGUID = pUser AND IsClosed = 0 AND IsActive = 1
            ORDER BY OpeningDate DESC, `Index` DESC LIMIT 1);
END //

-- The opening of a register: GUID, UserGUID, TerminalNo, OpeningDate, OpeningAmount, IsClosed.
CREATE OR REPLACE PROCEDURE getCashOpeningAmtByGUID(IN pGuid CHAR(36))
BEGIN
    SELECT GUID, UserGUID, TerminalNo, OpeningDate, OpeningAmount, IsClosed FROM CashRegisterOpenClose WHERE GUID = pGuid;
END //

-- As getCashOpeningAmtByGUID, for the user's open register.
CREATE OR REPLACE PROCEDURE getCashOpeningAmt(IN pUser CHAR(36))
BEGIN
    CALL getCashOpeningAmtByGUID(OpenRegister(pUser));
END //

-- What a register should hold at closing: GUID, OpeningAmount, CashSales (cash payments of its
-- bills, less the change given), TotalSales (its bills' totals), ClosingAmount (= OpeningAmount +
-- CashSales). Cancelled and deleted bills do not count.
CREATE OR REPLACE PROCEDURE getClosingAmtByGUID(IN pGuid CHAR(36))
BEGIN
    SELECT c.GUID, c.OpeningAmount, x.CashSales, x.TotalSales, c.OpeningAmount + x.CashSales AS ClosingAmount
    FROM CashRegisterOpenClose c,
         (SELECT COALESCE(SUM((SELECT COALESCE(SUM(p.Amount), 0) FROM SalePaymentDetails p
                               WHERE p.SaleMasterGUID = s.GUID AND p.IsActive = 1
                                 AND p.PaymentMethodGUID = '33000000-0000-0000-0000-000000000001') - s.ChangeAmount), 0.00) AS CashSales,
                 COALESCE(SUM(s.TotalAmount), 0.00) AS TotalSales
          FROM SaleMaster s WHERE s.CashRegisterOpenCloseGUID = pGuid AND s.IsActive = 1 AND s.IsCancelled = 0) x
    WHERE c.GUID = pGuid;
END //

-- As getClosingAmtByGUID, for the user's open register.
CREATE OR REPLACE PROCEDURE getClosingAmt(IN pUser CHAR(36))
BEGIN
    CALL getClosingAmtByGUID(OpenRegister(pUser));
END //

-- Whether the user's latest opening is closed (no row when the user never opened one: false).
CREATE OR REPLACE PROCEDURE IsEODClosed(IN pUser CHAR(36))
BEGIN
    SELECT IsClosed FROM CashRegisterOpenClose WHERE UserGUID = pUser AND IsActive = 1
    ORDER BY OpeningDate DESC, `Index` DESC LIMIT 1;
END //

-- Closes the user's register pOpening with the counted amount. Result: the closed row.
CREATE OR REPLACE PROCEDURE updateEndOfDayForUser(IN pUser CHAR(36), IN pRemarks VARCHAR(500), IN pAmount DECIMAL(18,2),
                                                  IN pTerminal VARCHAR(50), IN pOpening CHAR(36))
BEGIN
    UPDATE CashRegisterOpenClose
    SET ClosingAmount = COALESCE(pAmount, 0), ClosingDate = NOW(), IsClosed = 1, Remarks = COALESCE(pRemarks, Remarks),
        TerminalNo = COALESCE(NULLIF(pTerminal, ''), TerminalNo), ModifiedBy = pUser, IsSynced = 0
    WHERE GUID = pOpening AND UserGUID = pUser AND IsClosed = 0;
    IF ROW_COUNT() = 0 THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'No open cash register of this user with that opening.';
    END IF;
    SELECT * FROM CashRegisterOpenClose WHERE GUID = pOpening;
END //

-- The user's registers (openings and closings), newest first.
CREATE OR REPLACE PROCEDURE getAllEODOfUser(IN pUser CHAR(36))
BEGIN
    SELECT * FROM CashRegisterOpenClose WHERE UserGUID = pUser AND IsActive = 1 ORDER BY OpeningDate DESC, `Index` DESC;
END //

-- A register's day by payment method: PaymentMethodGUID, PaymentMethod, Bills, Amount (payments of
-- its bills not cancelled or deleted; Cash less the change given, as getClosingAmtByGUID counts it).
CREATE OR REPLACE PROCEDURE getEndOfDateShortReport(IN pOpening CHAR(36))
BEGIN
    SELECT pm.GUID AS PaymentMethodGUID, pm.Description AS PaymentMethod,
           CAST(COUNT(*) AS INT) AS Bills, SUM(x.Amount) AS Amount
    FROM (SELECT p.PaymentMethodGUID,
                 SUM(p.Amount) - IF(p.PaymentMethodGUID = '33000000-0000-0000-0000-000000000001', s.ChangeAmount, 0) AS Amount
          FROM SaleMaster s
          JOIN SalePaymentDetails p ON p.SaleMasterGUID = s.GUID AND p.IsActive = 1
          WHERE s.CashRegisterOpenCloseGUID = pOpening AND s.IsActive = 1 AND s.IsCancelled = 0
          GROUP BY s.GUID, s.ChangeAmount, p.PaymentMethodGUID) x
    JOIN PaymentMethod pm ON pm.GUID = x.PaymentMethodGUID
    GROUP BY pm.GUID, pm.Description, pm.`Index`
    ORDER BY pm.`Index`;
END //

DELIMITER ;
