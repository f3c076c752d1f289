-- Sync between the shop's database (ralrovo_local) and the central one (ralrovo_live). The caller
-- reads the candidates on the source side, turns one candidates table into XML with
-- DataSet.GetXml() and hands it to the matching sp_Sync… on the other side, which upserts the rows
-- by GUID through SyncUpsert.
DELIMITER //

-- Last sync date per key (BLCommon keeps it for a user).
CREATE OR REPLACE PROCEDURE sp_getLastSyncDate(IN userGUID CHAR(36))
BEGIN
    SELECT SyncKey, LastSyncDate FROM SyncLog WHERE SyncKey = userGUID;
END //

CREATE OR REPLACE PROCEDURE sp_UpdateLastSyncDate(IN userGUID CHAR(36))
BEGIN
    INSERT INTO SyncLog (SyncKey, LastSyncDate) VALUES (userGUID, NOW())
    ON DUPLICATE KEY UPDATE LastSyncDate = NOW();
    SELECT SyncKey, LastSyncDate FROM SyncLog WHERE SyncKey = userGUID;
END //

-- Runs on the source side (the DAL opens local for isLocalToLive true, live for false) and returns
-- one result set per synced table: the rows changed after the latest sync date kept in this
-- database for the key (a branch) or for any user of that branch, or all rows when none is kept.
-- Result sets (Table, Table1 … Table58), in the order of the Sync methods in BLCommon:
--   Branch, Carrier, City, CompanyBrand, Country, CreditCustomer, Currency, Customer, Day,
--   DiscountType, Feedback, FeedbackType, GreenRainCode, OrderStatus, PaymentDetail,
--   PaymentDetailHistory, PaymentMaster, PaymentMasterHistory, PaymentMethod, PaymentTerm,
--   PointSystem, Product, ProductBarcode, ProductGeneric, ProductSKU, ProductType,
--   PurchaseOrderDetail, PurchaseOrderDetailHistory, PurchaseOrderHeader,
--   PurchaseOrderHeaderHistory, ReceiveOrderDetail, ReceiveOrderDetailHistory, ReceiveOrderHeader,
--   ReceiveOrderHeaderHistory, SaleDetail, DetailStockTrans, SaleMaster, SalePaymentDetails,
--   SaleRefund, SaleRefundDetail, SKU, State, StockTransactions, TaxScheme, TransactionType, User,
--   Vendor, Vendor_VisitingDay, VendorProduct, Voucher, VoucherDetail, VoucherType,
--   CashRegisterOpenClose, CreditCustomer_Bills, ReturnOrderDetail, ReturnOrderDetailHistory,
--   ReturnOrderHeader, ReturnOrderHeaderHistory, UserMenu.
CREATE OR REPLACE PROCEDURE sp_getAllSyncCandidateRecords(IN isLocalToLive TINYINT(1), IN branchGUID CHAR(36))
BEGIN
    DECLARE since DATETIME DEFAULT (SELECT MAX(LastSyncDate) FROM SyncLog
                                    WHERE SyncKey = branchGUID OR SyncKey IN (SELECT GUID FROM `User` WHERE BranchID = branchGUID));
    SELECT * FROM Branch WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Carrier WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM City WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM CompanyBrand WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Country WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM CreditCustomer WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Currency WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Customer WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM `Day` WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM DiscountType WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Feedback WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM FeedbackType WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM GreenRainCode WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM OrderStatus WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PaymentDetail WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PaymentDetailHistory WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PaymentMaster WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PaymentMasterHistory WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PaymentMethod WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PaymentTerm WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PointSystem WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Product WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ProductBarcode WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ProductGeneric WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ProductSKU WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ProductType WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PurchaseOrderDetail WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PurchaseOrderDetailHistory WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PurchaseOrderHeader WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM PurchaseOrderHeaderHistory WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ReceiveOrderDetail WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ReceiveOrderDetailHistory WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ReceiveOrderHeader WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ReceiveOrderHeaderHistory WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM SaleDetail WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM DetailStockTrans WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM SaleMaster WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM SalePaymentDetails WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM SaleRefund WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM SaleRefundDetail WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM SKU WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM State WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM StockTransactions WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM TaxScheme WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM TransactionType WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM `User` WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Vendor WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Vendor_VisitingDay WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM VendorProduct WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM Voucher WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM VoucherDetail WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM VoucherType WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM CashRegisterOpenClose WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM CreditCustomer_Bills WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ReturnOrderDetail WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ReturnOrderDetailHistory WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ReturnOrderHeader WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM ReturnOrderHeaderHistory WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
    SELECT * FROM UserMenu WHERE since IS NULL OR COALESCE(ModifiedDate, CreatedDate) > since;
END //

-- The upsert behind every sp_Sync…: tableName names a synced table; xmlDoc is DataSet.GetXml() of
-- one candidates table: <NewDataSet><Table…><Column>value</Column>…</Table…>…</NewDataSet>, one
-- element per row (named after the DataTable, so read as /*/*[i]) and one child per column. Each
-- column the table has (but `Index`, which each database numbers itself) is taken from the row:
-- text with &amp; &lt; &gt; &quot; &apos; decoded, numbers as written, true/false flags, ISO dates
-- (the offset GetXml adds is dropped, the time kept as written), byte columns from base64. A column
-- the row leaves out (GetXml leaves out DBNull) becomes NULL. The row with that GUID is inserted or
-- updated, marked synced, and keeps the source's ModifiedDate; an existing row changed later than
-- the incoming one (by COALESCE(ModifiedDate, CreatedDate)) stays as it is.
CREATE OR REPLACE PROCEDURE SyncUpsert(IN tableName VARCHAR(64), IN xmlDoc LONGTEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT COALESCE(ExtractValue(xmlDoc, 'count(/*/*)'), 0);
    DECLARE cols, vals, upd TEXT;
    DECLARE newer TEXT DEFAULT 'COALESCE(`ModifiedDate`, `CreatedDate`) > COALESCE(VALUES(`ModifiedDate`), VALUES(`CreatedDate`))';
    -- Column names come from the schema. The statement reads the values from @syncXml at the row
    -- path @syncRow (/*/*[i]/); {v} stands for the column's text in that row. Each update keeps the
    -- existing value where the existing row is newer.
    SELECT GROUP_CONCAT(CONCAT('`', c, '`') ORDER BY pos),
           GROUP_CONCAT(CONCAT('IF(ExtractValue(@syncXml, CONCAT(''count('', @syncRow, ''', c, ')'')) = 0, NULL, ',
                               REPLACE(tpl, '{v}', CONCAT('ExtractValue(@syncXml, CONCAT(@syncRow, ''', c, '''))')), ')')
                        ORDER BY pos SEPARATOR ', '),
           GROUP_CONCAT(CONCAT('`', c, '` = IF(', newer, ', `', c, '`, VALUES(`', c, '`))') ORDER BY pos)
    INTO cols, vals, upd
    FROM (SELECT COLUMN_NAME AS c, ORDINAL_POSITION AS pos,
                 CASE
                     WHEN DATA_TYPE = 'tinyint' THEN 'CASE {v} WHEN ''true'' THEN 1 WHEN ''false'' THEN 0 ELSE {v} END'
                     WHEN DATA_TYPE IN ('datetime', 'date', 'timestamp')
                         THEN 'CAST(REGEXP_REPLACE({v}, ''([+-][0-9][0-9]:[0-9][0-9]|Z)$'', '''') AS DATETIME(6))'
                     WHEN DATA_TYPE LIKE '%blob' OR DATA_TYPE LIKE '%binary' THEN 'FROM_BASE64({v})'
                     WHEN DATA_TYPE LIKE '%char' OR DATA_TYPE LIKE '%text'
                         THEN 'REPLACE(REPLACE(REPLACE(REPLACE(REPLACE({v}, ''&lt;'', ''<''), ''&gt;'', ''>''), ''&quot;'', ''"''), ''&apos;'', ''''''''), ''&amp;'', ''&'')'
                     ELSE '{v}'
                 END AS tpl
          FROM information_schema.COLUMNS
          WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = tableName AND COLUMN_NAME NOT IN ('Index', 'IsSynced')) s;
    IF cols IS NULL OR cols NOT LIKE '%`GUID`%' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown sync table.';
    END IF;
    PREPARE syncRow FROM CONCAT('INSERT INTO `', tableName, '` (', cols, ', IsSynced) VALUES (', vals,
                                ', 1) ON DUPLICATE KEY UPDATE ', upd, ', IsSynced = IF(', newer, ', IsSynced, 1)');
    SET @syncXml = xmlDoc;
    WHILE i <= n DO
        SET @syncRow = CONCAT('/*/*[', i, ']/');
        EXECUTE syncRow;
        SET i = i + 1;
    END WHILE;
    DEALLOCATE PREPARE syncRow;
    SET @syncXml = NULL, @syncRow = NULL;
END //

-- One per synced table; strXML: DataSet.GetXml() of its candidates table.
CREATE OR REPLACE PROCEDURE sp_SyncBranch(IN strXML LONGTEXT) CALL SyncUpsert('Branch', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCarrier(IN strXML LONGTEXT) CALL SyncUpsert('Carrier', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCashRegisterOpenClose(IN strXML LONGTEXT) CALL SyncUpsert('CashRegisterOpenClose', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCity(IN strXML LONGTEXT) CALL SyncUpsert('City', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCompanyBrand(IN strXML LONGTEXT) CALL SyncUpsert('CompanyBrand', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCountry(IN strXML LONGTEXT) CALL SyncUpsert('Country', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCreditCustomer(IN strXML LONGTEXT) CALL SyncUpsert('CreditCustomer', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCreditCustomer_Bills(IN strXML LONGTEXT) CALL SyncUpsert('CreditCustomer_Bills', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCurrency(IN strXML LONGTEXT) CALL SyncUpsert('Currency', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncCustomer(IN strXML LONGTEXT) CALL SyncUpsert('Customer', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncDay(IN strXML LONGTEXT) CALL SyncUpsert('Day', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncDetailStockTrans(IN strXML LONGTEXT) CALL SyncUpsert('DetailStockTrans', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncDiscountType(IN strXML LONGTEXT) CALL SyncUpsert('DiscountType', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncFeedback(IN strXML LONGTEXT) CALL SyncUpsert('Feedback', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncFeedbackType(IN strXML LONGTEXT) CALL SyncUpsert('FeedbackType', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncGreenRainCode(IN strXML LONGTEXT) CALL SyncUpsert('GreenRainCode', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncOrderStatus(IN strXML LONGTEXT) CALL SyncUpsert('OrderStatus', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPaymentDetail(IN strXML LONGTEXT) CALL SyncUpsert('PaymentDetail', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPaymentDetailHistory(IN strXML LONGTEXT) CALL SyncUpsert('PaymentDetailHistory', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPaymentMaster(IN strXML LONGTEXT) CALL SyncUpsert('PaymentMaster', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPaymentMasterHistory(IN strXML LONGTEXT) CALL SyncUpsert('PaymentMasterHistory', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPaymentMethod(IN strXML LONGTEXT) CALL SyncUpsert('PaymentMethod', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPaymentTerm(IN strXML LONGTEXT) CALL SyncUpsert('PaymentTerm', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPointSystem(IN strXML LONGTEXT) CALL SyncUpsert('PointSystem', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncProduct(IN strXML LONGTEXT) CALL SyncUpsert('Product', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncProductBarcode(IN strXML LONGTEXT) CALL SyncUpsert('ProductBarcode', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncProductGeneric(IN strXML LONGTEXT) CALL SyncUpsert('ProductGeneric', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncProductSKU(IN strXML LONGTEXT) CALL SyncUpsert('ProductSKU', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncProductType(IN strXML LONGTEXT) CALL SyncUpsert('ProductType', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPurchaseOrderDetail(IN strXML LONGTEXT) CALL SyncUpsert('PurchaseOrderDetail', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPurchaseOrderDetailHistory(IN strXML LONGTEXT) CALL SyncUpsert('PurchaseOrderDetailHistory', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPurchaseOrderHeader(IN strXML LONGTEXT) CALL SyncUpsert('PurchaseOrderHeader', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncPurchaseOrderHeaderHistory(IN strXML LONGTEXT) CALL SyncUpsert('PurchaseOrderHeaderHistory', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncReceiveOrderDetail(IN strXML LONGTEXT) CALL SyncUpsert('ReceiveOrderDetail', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncReceiveOrderDetailHistory(IN strXML LONGTEXT) CALL SyncUpsert('ReceiveOrderDetailHistory', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncReceiveOrderHeader(IN strXML LONGTEXT) CALL SyncUpsert('ReceiveOrderHeader', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncReceiveOrderHeaderHistory(IN strXML LONGTEXT) CALL SyncUpsert('ReceiveOrderHeaderHistory', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncReturnOrderDetail(IN strXML LONGTEXT) CALL SyncUpsert('ReturnOrderDetail', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncReturnOrderDetailHistory(IN strXML LONGTEXT) CALL SyncUpsert('ReturnOrderDetailHistory', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncReturnOrderHeader(IN strXML LONGTEXT) CALL SyncUpsert('ReturnOrderHeader', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncReturnOrderHeaderHistory(IN strXML LONGTEXT) CALL SyncUpsert('ReturnOrderHeaderHistory', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncSaleDetail(IN strXML LONGTEXT) CALL SyncUpsert('SaleDetail', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncSaleMaster(IN strXML LONGTEXT) CALL SyncUpsert('SaleMaster', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncSalePaymentDetails(IN strXML LONGTEXT) CALL SyncUpsert('SalePaymentDetails', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncSaleRefund(IN strXML LONGTEXT) CALL SyncUpsert('SaleRefund', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncSaleRefundDetail(IN strXML LONGTEXT) CALL SyncUpsert('SaleRefundDetail', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncSKU(IN strXML LONGTEXT) CALL SyncUpsert('SKU', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncState(IN strXML LONGTEXT) CALL SyncUpsert('State', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncStockTransactions(IN strXML LONGTEXT) CALL SyncUpsert('StockTransactions', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncTaxScheme(IN strXML LONGTEXT) CALL SyncUpsert('TaxScheme', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncTransactionType(IN strXML LONGTEXT) CALL SyncUpsert('TransactionType', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncUser(IN strXML LONGTEXT) CALL SyncUpsert('User', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncUserMenu(IN strXML LONGTEXT) CALL SyncUpsert('UserMenu', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncVendor(IN strXML LONGTEXT) CALL SyncUpsert('Vendor', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncVendor_VisitingDay(IN strXML LONGTEXT) CALL SyncUpsert('Vendor_VisitingDay', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncVendorProduct(IN strXML LONGTEXT) CALL SyncUpsert('VendorProduct', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncVoucher(IN strXML LONGTEXT) CALL SyncUpsert('Voucher', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncVoucherDetail(IN strXML LONGTEXT) CALL SyncUpsert('VoucherDetail', strXML) //
CREATE OR REPLACE PROCEDURE sp_SyncVoucherType(IN strXML LONGTEXT) CALL SyncUpsert('VoucherType', strXML) //

DELIMITER ;
