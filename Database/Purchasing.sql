-- Purchasing (with GetVendorsWithProducts and the purchase order reports): purchase orders,
-- receiving, order payments, returns to vendor.
-- The save procedures are called by raw ADO with named parameters (xmlDoc, UserID, Guid OUT,
-- Exception OUT, DocumentNumber OUT) and read the XML of the BL ConvertToXml methods. Values come
-- as the invariant culture writes them: dates "12/31/2026" or "12/31/2026 13:05:00", numbers
-- "12.5", Guid.Empty for no reference. In these procedures the parameters Guid and DocumentNumber
-- hide the columns of the same name, so columns are always written with their table's alias.
-- The filter XML of GetPurchaseOrder (list), GetPurchaseOrderListView and GetPurchaseOrderReport:
--   <Filter VendorGUID="" StatusGUID="" FromDate="" ToDate="" DocumentNumber=""/>
-- an empty or missing attribute (or a NULL filter) does not filter; FromDate/ToDate ("12/31/2026")
-- take in the whole days on the order date.
DELIMITER //

-- '' and Guid.Empty are no reference.
CREATE OR REPLACE FUNCTION PurchasingGuid(txt VARCHAR(100)) RETURNS CHAR(36) DETERMINISTIC
RETURN NULLIF(NULLIF(txt, ''), '00000000-0000-0000-0000-000000000000') //

-- A date with or without time; '' is now.
CREATE OR REPLACE FUNCTION PurchasingDate(txt VARCHAR(100)) RETURNS DATETIME
RETURN COALESCE(STR_TO_DATE(NULLIF(txt, ''), '%m/%d/%Y %H:%i:%s'), NOW()) //

CREATE OR REPLACE FUNCTION PurchasingAmount(txt VARCHAR(100)) RETURNS DECIMAL(18,2) DETERMINISTIC
RETURN COALESCE(NULLIF(txt, ''), 0) //

-- Whether an order passes the filter XML described at the top of this file.
CREATE OR REPLACE FUNCTION PurchasingFilter(filterXml TEXT, vendorGuid CHAR(36), statusGuid CHAR(36),
                                            orderDate DATETIME, documentNumber VARCHAR(100)) RETURNS TINYINT(1)
BEGIN
    DECLARE vVendor VARCHAR(36) DEFAULT COALESCE(ExtractValue(filterXml, '/Filter/@VendorGUID'), '');
    DECLARE vStatus VARCHAR(36) DEFAULT COALESCE(ExtractValue(filterXml, '/Filter/@StatusGUID'), '');
    DECLARE vFrom VARCHAR(30) DEFAULT COALESCE(ExtractValue(filterXml, '/Filter/@FromDate'), '');
    DECLARE vTo VARCHAR(30) DEFAULT COALESCE(ExtractValue(filterXml, '/Filter/@ToDate'), '');
    DECLARE vNumber VARCHAR(100) DEFAULT COALESCE(ExtractValue(filterXml, '/Filter/@DocumentNumber'), '');
    RETURN (vVendor = '' OR vendorGuid = vVendor)
       AND (vStatus = '' OR statusGuid = vStatus)
       AND (vFrom = '' OR orderDate >= DATE(PurchasingDate(vFrom)))
       AND (vTo = '' OR orderDate < DATE(PurchasingDate(vTo)) + INTERVAL 1 DAY)
       AND (vNumber = '' OR documentNumber = vNumber);
END //

-- Copies the rows of tbl whose keyColumn is keyValue into tblHistory (the same columns, with the
-- copied row's GUID as SourceGUID). Identifiers come from the schema, the value through USING.
CREATE OR REPLACE PROCEDURE PurchasingHistory(IN tbl VARCHAR(64), IN keyColumn VARCHAR(64), IN keyValue CHAR(36))
BEGIN
    DECLARE vColumns TEXT;
    SELECT GROUP_CONCAT(CONCAT('`', c.COLUMN_NAME, '`') ORDER BY c.ORDINAL_POSITION) INTO vColumns
    FROM information_schema.COLUMNS c
    WHERE c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = tbl AND c.COLUMN_NAME NOT IN ('Index', 'GUID');
    SET @purchasingHistorySql = CONCAT('INSERT INTO `', tbl, 'History` (SourceGUID, ', vColumns, ') SELECT GUID, ',
                                       vColumns, ' FROM `', tbl, '` WHERE `', keyColumn, '` = ?');
    PREPARE stmt FROM @purchasingHistorySql;
    EXECUTE stmt USING keyValue;
    DEALLOCATE PREPARE stmt;
END //

-- ---------------------------------------------------------------------------------------------
-- Purchase orders
-- ---------------------------------------------------------------------------------------------

-- xmlDoc: BLPurchaseOrder.ConvertToXml (Document/Head, Document/Detail/DetailRow). A new order
-- (Head GUID empty or unknown) is made at the user's branch, Open unless a Status is sent, and
-- numbered PO000001… unless a DocumentNumber is sent; a known GUID updates the order. Lines are
-- keyed by Product+Sku: lines sent are updated or added (their received quantity kept), lines not
-- sent are set inactive. Each save records the vendor's products in VendorProduct and copies the
-- order into the History tables.
CREATE OR REPLACE PROCEDURE SavePurchaseOrder(IN xmlDoc MEDIUMTEXT, IN UserID CHAR(36), OUT Guid CHAR(36),
                                              OUT Exception VARCHAR(4000), OUT DocumentNumber VARCHAR(100))
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@GUID'));
    DECLARE vNumber VARCHAR(100) DEFAULT NULLIF(ExtractValue(xmlDoc, '/Document/Head/@DocumentNumber'), '');
    DECLARE vStatus CHAR(36) DEFAULT PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@Status'));
    DECLARE vVendor CHAR(36) DEFAULT PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@Vendor'));
    DECLARE n INT DEFAULT ExtractValue(xmlDoc, 'count(/Document/Detail/DetailRow)');
    DECLARE i INT DEFAULT 1;
    DECLARE vRow VARCHAR(50);
    DECLARE vProduct CHAR(36);
    DECLARE vSku CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF n = 0 THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A purchase order needs at least one line.';
    END IF;
    START TRANSACTION;
    IF vGuid IS NULL OR NOT EXISTS (SELECT 1 FROM PurchaseOrderHeader h WHERE h.GUID = vGuid) THEN
        SET vGuid = COALESCE(vGuid, UUID());
        INSERT INTO PurchaseOrderHeader (GUID, BranchGUID, OrderStatusGUID, CreatedBy)
        VALUES (vGuid, (SELECT u.BranchID FROM `User` u WHERE u.GUID = UserID),
                COALESCE(vStatus, '34000000-0000-0000-0000-000000000001'), UserID);
        UPDATE PurchaseOrderHeader h SET h.DocumentNumber = COALESCE(vNumber, CONCAT('PO', LPAD(h.`Index`, 6, '0')))
        WHERE h.GUID = vGuid;
    END IF;
    UPDATE PurchaseOrderHeader h SET
        h.DocumentNumber = COALESCE(vNumber, h.DocumentNumber),
        h.VendorGUID = vVendor,
        h.ContactPerson = ExtractValue(xmlDoc, '/Document/Head/@Contact'),
        h.Phone = ExtractValue(xmlDoc, '/Document/Head/@Phone'),
        h.Address = ExtractValue(xmlDoc, '/Document/Head/@Address'),
        h.VOrderNumber = ExtractValue(xmlDoc, '/Document/Head/@VOrderNumber'),
        h.VMiscCost = ExtractValue(xmlDoc, '/Document/Head/@MISCCost'),
        h.OrderDate = PurchasingDate(ExtractValue(xmlDoc, '/Document/Head/@OrderDate')),
        h.ShipDate = PurchasingDate(ExtractValue(xmlDoc, '/Document/Detail/@ShipDate')),
        h.OrderStatusGUID = COALESCE(vStatus, h.OrderStatusGUID),
        h.PaymentTermGUID = PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@PaymentTerm')),
        h.CarrierGUID = PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@CarrierGUID')),
        h.TaxSchemeGUID = PurchasingGuid(ExtractValue(xmlDoc, '/Document/Detail/@TaxScheme')),
        h.TaxDisplay = ExtractValue(xmlDoc, '/Document/Detail/@TaxDisplay'),
        h.SubTotal = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@SubTotal')),
        h.TaxAmount = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@Tax')),
        h.Freight = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@Freight')),
        h.Total = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@Total')),
        h.Remarks = ExtractValue(xmlDoc, '/Document/Detail/@Remarks'),
        h.IsActive = ExtractValue(xmlDoc, '/Document/Head/@IsActive') <> 'False',
        h.IsDeleted = ExtractValue(xmlDoc, '/Document/Head/@IsDeleted') = 'True',
        h.ModifiedBy = UserID, h.IsSynced = 0
    WHERE h.GUID = vGuid;
    UPDATE PurchaseOrderDetail d SET d.IsActive = 0, d.ModifiedBy = UserID, d.IsSynced = 0
    WHERE d.PurchaseOrderHeaderGUID = vGuid;
    WHILE i <= n DO
        SET vRow = CONCAT('/Document/Detail/DetailRow[', i, ']');
        SET vProduct = ExtractValue(xmlDoc, CONCAT(vRow, '/@Product'));
        SET vSku = ExtractValue(xmlDoc, CONCAT(vRow, '/@Sku'));
        IF NOT EXISTS (SELECT 1 FROM PurchaseOrderDetail d
                       WHERE d.PurchaseOrderHeaderGUID = vGuid AND d.ProductGUID = vProduct AND d.SKUGUID = vSku) THEN
            INSERT INTO PurchaseOrderDetail (PurchaseOrderHeaderGUID, ProductGUID, SKUGUID, CreatedBy)
            VALUES (vGuid, vProduct, vSku, UserID);
        END IF;
        UPDATE PurchaseOrderDetail d SET
            d.Quantity = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@Quantity'))),
            d.UnitPrice = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@UnitPrice'))),
            d.Discount = ExtractValue(xmlDoc, CONCAT(vRow, '/@Discount')),
            d.SubTotal = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@SubTotal'))),
            d.DiscountDisplay = ExtractValue(xmlDoc, CONCAT(vRow, '/@DiscountDisplay')),
            d.IsActive = 1, d.ModifiedBy = UserID, d.IsSynced = 0
        WHERE d.PurchaseOrderHeaderGUID = vGuid AND d.ProductGUID = vProduct AND d.SKUGUID = vSku;
        IF vVendor IS NOT NULL AND NOT EXISTS (SELECT 1 FROM VendorProduct vp
                WHERE vp.VendorGUID = vVendor AND vp.ProductGUID = vProduct AND vp.SKUGUID = vSku) THEN
            INSERT INTO VendorProduct (VendorGUID, ProductGUID, SKUGUID, CreatedBy) VALUES (vVendor, vProduct, vSku, UserID);
        END IF;
        SET i = i + 1;
    END WHILE;
    CALL PurchasingHistory('PurchaseOrderHeader', 'GUID', vGuid);
    CALL PurchasingHistory('PurchaseOrderDetail', 'PurchaseOrderHeaderGUID', vGuid);
    COMMIT;
    SET Guid = vGuid;
    SET DocumentNumber = (SELECT h.DocumentNumber FROM PurchaseOrderHeader h WHERE h.GUID = vGuid);
    SET Exception = '';
END //

-- param: a purchase order's GUID gives that order (Tables[0], StatusGUID = OrderStatusGUID) and
-- its active lines (Tables[1]); NULL or a filter XML gives the orders that are not deleted and
-- pass the filter, and all their active lines (with PurchaseOrderHeaderGUID).
CREATE OR REPLACE PROCEDURE GetPurchaseOrder(IN param TEXT)
BEGIN
    IF param REGEXP '^[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}$' THEN
        SELECT h.*, h.OrderStatusGUID AS StatusGUID, v.VendorName
        FROM PurchaseOrderHeader h LEFT JOIN Vendor v ON v.GUID = h.VendorGUID
        WHERE h.GUID = param;
        SELECT d.* FROM PurchaseOrderDetail d
        WHERE d.PurchaseOrderHeaderGUID = param AND d.IsActive = 1 ORDER BY d.`Index`;
    ELSE
        SELECT h.*, h.OrderStatusGUID AS StatusGUID, v.VendorName
        FROM PurchaseOrderHeader h LEFT JOIN Vendor v ON v.GUID = h.VendorGUID
        WHERE h.IsDeleted = 0 AND PurchasingFilter(param, h.VendorGUID, h.OrderStatusGUID, h.OrderDate, h.DocumentNumber)
        ORDER BY h.`Index`;
        SELECT d.* FROM PurchaseOrderDetail d JOIN PurchaseOrderHeader h ON h.GUID = d.PurchaseOrderHeaderGUID
        WHERE d.IsActive = 1 AND h.IsDeleted = 0
          AND PurchasingFilter(param, h.VendorGUID, h.OrderStatusGUID, h.OrderDate, h.DocumentNumber)
        ORDER BY d.`Index`;
    END IF;
END //

-- paramXml: the filter XML (top of this file). One row per order that is not deleted, with its
-- vendor's name and its status.
CREATE OR REPLACE PROCEDURE GetPurchaseOrderListView(IN paramXml TEXT)
BEGIN
    SELECT h.*, v.VendorName, s.Description AS Status
    FROM PurchaseOrderHeader h
    LEFT JOIN Vendor v ON v.GUID = h.VendorGUID
    LEFT JOIN OrderStatus s ON s.GUID = h.OrderStatusGUID
    WHERE h.IsDeleted = 0 AND PurchasingFilter(paramXml, h.VendorGUID, h.OrderStatusGUID, h.OrderDate, h.DocumentNumber)
    ORDER BY h.`Index` DESC;
END //

-- Tables[0]: the order with the names of its vendor, status, payment term, carrier and tax scheme;
-- Tables[1]: its active lines with product and SKU names.
CREATE OR REPLACE PROCEDURE GetPurchaseOrderDetailForPrint(IN poGuid CHAR(36))
BEGIN
    SELECT h.*, v.VendorName, v.AddressLine1 AS VendorAddressLine1, v.AddressLine2 AS VendorAddressLine2,
           v.Phone AS VendorPhone, v.Email AS VendorEmail, s.Description AS Status,
           pt.Description AS PaymentTerm, c.Description AS Carrier, t.Description AS TaxScheme
    FROM PurchaseOrderHeader h
    LEFT JOIN Vendor v ON v.GUID = h.VendorGUID
    LEFT JOIN OrderStatus s ON s.GUID = h.OrderStatusGUID
    LEFT JOIN PaymentTerm pt ON pt.GUID = h.PaymentTermGUID
    LEFT JOIN Carrier c ON c.GUID = h.CarrierGUID
    LEFT JOIN TaxScheme t ON t.GUID = h.TaxSchemeGUID
    WHERE h.GUID = poGuid;
    SELECT d.*, p.ProductName, p.ProductCode, k.Description AS SkuName
    FROM PurchaseOrderDetail d
    LEFT JOIN Product p ON p.GUID = d.ProductGUID
    LEFT JOIN SKU k ON k.GUID = d.SKUGUID
    WHERE d.PurchaseOrderHeaderGUID = poGuid AND d.IsActive = 1
    ORDER BY d.`Index`;
END //

-- searchXml: the filter XML (top of this file). One row per order that is not deleted: its
-- columns, vendor name and status.
CREATE OR REPLACE PROCEDURE GetPurchaseOrderReport(IN searchXml TEXT)
BEGIN
    SELECT h.*, v.VendorName, s.Description AS Status
    FROM PurchaseOrderHeader h
    LEFT JOIN Vendor v ON v.GUID = h.VendorGUID
    LEFT JOIN OrderStatus s ON s.GUID = h.OrderStatusGUID
    WHERE h.IsDeleted = 0 AND PurchasingFilter(searchXml, h.VendorGUID, h.OrderStatusGUID, h.OrderDate, h.DocumentNumber)
    ORDER BY h.OrderDate, h.`Index`;
END //

-- The choices of the report's filter: Tables[0] vendors, Tables[1] order statuses.
CREATE OR REPLACE PROCEDURE GetPurchaseOrderListReportFilters()
BEGIN
    SELECT GUID, VendorName FROM Vendor ORDER BY VendorName;
    SELECT GUID, Description FROM OrderStatus ORDER BY `Index`;
END //

-- paramList: NULL lists every vendor; otherwise a comma-separated list of vendor GUIDs. One row per
-- vendor and product SKU it has been ordered from (VendorProduct, filled by SavePurchaseOrder).
CREATE OR REPLACE PROCEDURE GetVendorsWithProducts(IN paramList TEXT)
BEGIN
    SELECT v.GUID AS VendorGuid, v.VendorName, p.GUID AS ProductGUID, p.ProductName,
           k.GUID AS SKUGUID, k.Description AS SKU
    FROM VendorProduct vp
    JOIN Vendor v ON v.GUID = vp.VendorGUID
    JOIN Product p ON p.GUID = vp.ProductGUID
    LEFT JOIN SKU k ON k.GUID = vp.SKUGUID
    WHERE vp.IsActive = 1 AND (paramList IS NULL OR FIND_IN_SET(v.GUID, paramList) > 0)
    ORDER BY v.VendorName, p.ProductName, k.Description;
END //

-- ---------------------------------------------------------------------------------------------
-- Receiving
-- ---------------------------------------------------------------------------------------------

-- A purchase order has one receipt (not deleted) that grows as goods arrive: its lines, keyed by
-- Product+Sku, hold the quantity received so far. xmlDoc: BLReceiveOrder.ConvertToXml; Head
-- PurchaseOrderGUID names the order (its receipt is updated, or a new one numbered RC000001… is
-- made at the user's branch); each DetailRow's Quantity is the line's quantity received so far.
-- The difference from what the line held goes into stock at the receipt's branch ('Receive'),
-- the order's lines take the received quantities, and the receipt and order are marked fully
-- received (status Fully Received) when every line of the order is, else Partially Received.
CREATE OR REPLACE PROCEDURE SaveReceiveOrder(IN xmlDoc MEDIUMTEXT, IN UserID CHAR(36), OUT Guid CHAR(36),
                                             OUT Exception VARCHAR(4000), OUT DocumentNumber VARCHAR(15))
BEGIN
    DECLARE vPO CHAR(36) DEFAULT PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@PurchaseOrderGUID'));
    DECLARE vNumber VARCHAR(15) DEFAULT NULLIF(ExtractValue(xmlDoc, '/Document/Head/@DocumentNumber'), '');
    DECLARE vBranch CHAR(36) DEFAULT (SELECT u.BranchID FROM `User` u WHERE u.GUID = UserID);
    DECLARE n INT DEFAULT ExtractValue(xmlDoc, 'count(/Document/Detail/DetailRow)');
    DECLARE i INT DEFAULT 1;
    DECLARE vGuid CHAR(36);
    DECLARE vRow VARCHAR(50);
    DECLARE vProduct CHAR(36);
    DECLARE vSku CHAR(36);
    DECLARE vProductSku CHAR(36);
    DECLARE vLine CHAR(36);
    DECLARE vQty DECIMAL(18,2);
    DECLARE vOld DECIMAL(18,2);
    DECLARE vPrice DECIMAL(18,2);
    DECLARE vExpiry DATETIME;
    DECLARE vTrans CHAR(36);
    DECLARE vFull TINYINT(1);
    DECLARE vReceived DECIMAL(18,2);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF NOT EXISTS (SELECT 1 FROM PurchaseOrderHeader h WHERE h.GUID = vPO) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown purchase order.';
    END IF;
    START TRANSACTION;
    SET vGuid = (SELECT r.GUID FROM ReceiveOrderHeader r
                 WHERE r.PurchaseOrderHeaderGUID = vPO AND r.IsDeleted = 0 ORDER BY r.`Index` LIMIT 1);
    IF vGuid IS NULL THEN
        IF vBranch IS NULL THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown user.';
        END IF;
        SET vGuid = UUID();
        INSERT INTO ReceiveOrderHeader (GUID, BranchGUID, PurchaseOrderHeaderGUID, CreatedBy)
        VALUES (vGuid, vBranch, vPO, UserID);
        UPDATE ReceiveOrderHeader r SET r.DocumentNumber = COALESCE(vNumber, CONCAT('RC', LPAD(r.`Index`, 6, '0')))
        WHERE r.GUID = vGuid;
    END IF;
    SELECT r.BranchGUID, r.DocumentNumber INTO vBranch, vNumber FROM ReceiveOrderHeader r WHERE r.GUID = vGuid;
    WHILE i <= n DO
        SET vRow = CONCAT('/Document/Detail/DetailRow[', i, ']');
        SET vProduct = ExtractValue(xmlDoc, CONCAT(vRow, '/@Product'));
        SET vSku = ExtractValue(xmlDoc, CONCAT(vRow, '/@Sku'));
        SET vQty = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@Quantity')));
        SET vPrice = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@PurPrice')));
        SET vExpiry = PurchasingDate(ExtractValue(xmlDoc, CONCAT(vRow, '/@ReceiveDateExp')));
        SET vProductSku = (SELECT ps.GUID FROM ProductSKU ps WHERE ps.ProductGUID = vProduct AND ps.SKUGUID = vSku LIMIT 1);
        IF vProductSku IS NULL THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown product SKU on a receipt line.';
        END IF;
        SET vLine = NULL;
        SET vOld = 0;
        SELECT d.GUID, d.ReceiveQuantity INTO vLine, vOld FROM ReceiveOrderDetail d
        WHERE d.ReceiveOrderHeaderGUID = vGuid AND d.ProductGUID = vProduct AND d.SKUGUID = vSku LIMIT 1;
        IF vLine IS NULL THEN
            SET vLine = UUID();
            SET vOld = 0;
            INSERT INTO ReceiveOrderDetail (GUID, ReceiveOrderHeaderGUID, ProductGUID, SKUGUID, ProductSKUGUID, CreatedBy)
            VALUES (vLine, vGuid, vProduct, vSku, vProductSku, UserID);
        END IF;
        UPDATE ReceiveOrderDetail d SET
            d.ProductSKUGUID = vProductSku,
            d.OrderQuantity = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@OrderQty'))),
            d.ReceiveQuantity = vQty,
            d.ReceiveDate = PurchasingDate(ExtractValue(xmlDoc, CONCAT(vRow, '/@ReceiveDate'))),
            d.ExpiryDate = vExpiry,
            d.PurPrice = vPrice,
            d.MRP = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@MRP'))),
            d.ModifiedBy = UserID, d.IsSynced = 0
        WHERE d.GUID = vLine;
        IF vQty <> vOld THEN
            IF vTrans IS NULL THEN
                CALL StockTransactionAdd('Receive', vGuid, vNumber, vBranch, UserID, vTrans);
            END IF;
            CALL StockTransactionLine(vTrans, vProductSku, vQty - vOld, vPrice, vExpiry, NULL);
        END IF;
        UPDATE PurchaseOrderDetail pd SET pd.ReceivedQuantity = vQty, pd.ModifiedBy = UserID, pd.IsSynced = 0
        WHERE pd.PurchaseOrderHeaderGUID = vPO AND pd.ProductGUID = vProduct AND pd.SKUGUID = vSku;
        SET i = i + 1;
    END WHILE;
    SELECT COALESCE(MIN(pd.ReceivedQuantity >= pd.Quantity), 0), COALESCE(SUM(pd.ReceivedQuantity), 0) INTO vFull, vReceived
    FROM PurchaseOrderDetail pd WHERE pd.PurchaseOrderHeaderGUID = vPO AND pd.IsActive = 1;
    UPDATE ReceiveOrderHeader r SET
        r.IsFullyReceived = vFull,
        r.TotalQuantityOrdered = (SELECT COALESCE(SUM(pd.Quantity), 0) FROM PurchaseOrderDetail pd
                                  WHERE pd.PurchaseOrderHeaderGUID = vPO AND pd.IsActive = 1),
        r.TotalQuantityReceived = (SELECT COALESCE(SUM(d.ReceiveQuantity), 0) FROM ReceiveOrderDetail d
                                   WHERE d.ReceiveOrderHeaderGUID = vGuid),
        r.ReceiveDate = NOW(),
        r.Remarks = ExtractValue(xmlDoc, '/Document/Detail/@Remarks'),
        r.ModifiedBy = UserID, r.IsSynced = 0
    WHERE r.GUID = vGuid;
    UPDATE PurchaseOrderHeader h SET
        h.OrderStatusGUID = CASE WHEN vFull THEN '34000000-0000-0000-0000-000000000003'
                                 WHEN vReceived > 0 THEN '34000000-0000-0000-0000-000000000002'
                                 ELSE '34000000-0000-0000-0000-000000000001' END,
        h.ModifiedBy = UserID, h.IsSynced = 0
    WHERE h.GUID = vPO;
    CALL PurchasingHistory('ReceiveOrderHeader', 'GUID', vGuid);
    CALL PurchasingHistory('ReceiveOrderDetail', 'ReceiveOrderHeaderGUID', vGuid);
    COMMIT;
    SET Guid = vGuid;
    SET DocumentNumber = vNumber;
    SET Exception = '';
END //

-- purchaseOrderGuid: a purchase order's GUID. Tables[0]: its receipt (not deleted; no row when it
-- has none); Tables[1]: the receipt's lines.
CREATE OR REPLACE PROCEDURE GetReceiveOrder(IN purchaseOrderGuid CHAR(36))
BEGIN
    SELECT r.* FROM ReceiveOrderHeader r
    WHERE r.PurchaseOrderHeaderGUID = purchaseOrderGuid AND r.IsDeleted = 0;
    SELECT d.* FROM ReceiveOrderDetail d JOIN ReceiveOrderHeader r ON r.GUID = d.ReceiveOrderHeaderGUID
    WHERE r.PurchaseOrderHeaderGUID = purchaseOrderGuid AND r.IsDeleted = 0
    ORDER BY d.`Index`;
END //

-- poGuid: a purchase order's GUID. Takes what its receipts brought into stock back out, marks the
-- receipts deleted, and sets the order's received quantities to 0 and its status to Open, so it
-- can be received again. Returns the order's row.
CREATE OR REPLACE PROCEDURE ResetPOReceive(IN poGuid CHAR(36))
BEGIN
    DECLARE vTrans CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF NOT EXISTS (SELECT 1 FROM PurchaseOrderHeader h WHERE h.GUID = poGuid) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown purchase order.';
    END IF;
    START TRANSACTION;
    FOR r IN (SELECT GUID AS ReceiptGUID, DocumentNumber AS ReceiptNumber, BranchGUID AS ReceiptBranch,
                     COALESCE(ModifiedBy, CreatedBy) AS ReceiptUser
              FROM ReceiveOrderHeader WHERE PurchaseOrderHeaderGUID = poGuid AND IsDeleted = 0) DO
        SET vTrans = NULL;
        FOR d IN (SELECT ProductSKUGUID AS LineSku, ReceiveQuantity AS LineQty, PurPrice AS LinePrice,
                         ExpiryDate AS LineExpiry, BatchNumber AS LineBatch
                  FROM ReceiveOrderDetail WHERE ReceiveOrderHeaderGUID = r.ReceiptGUID AND ReceiveQuantity <> 0) DO
            IF vTrans IS NULL THEN
                CALL StockTransactionAdd('Receive', r.ReceiptGUID, r.ReceiptNumber, r.ReceiptBranch, r.ReceiptUser, vTrans);
            END IF;
            CALL StockTransactionLine(vTrans, d.LineSku, -d.LineQty, d.LinePrice, d.LineExpiry, d.LineBatch);
        END FOR;
        UPDATE ReceiveOrderHeader h SET h.IsDeleted = 1, h.IsSynced = 0 WHERE h.GUID = r.ReceiptGUID;
        CALL PurchasingHistory('ReceiveOrderHeader', 'GUID', r.ReceiptGUID);
    END FOR;
    UPDATE PurchaseOrderDetail d SET d.ReceivedQuantity = 0, d.IsSynced = 0 WHERE d.PurchaseOrderHeaderGUID = poGuid;
    UPDATE PurchaseOrderHeader h SET h.OrderStatusGUID = '34000000-0000-0000-0000-000000000001', h.IsSynced = 0
    WHERE h.GUID = poGuid;
    COMMIT;
    SELECT h.* FROM PurchaseOrderHeader h WHERE h.GUID = poGuid;
END //

-- docGuid: a receipt's GUID, or a purchase order's (its receipt that is not deleted). Tables[0]: the
-- receipt with its order's number and vendor; Tables[1]: its lines with product and SKU names.
CREATE OR REPLACE PROCEDURE GetReceiveOrderDetailForPrint(IN docGuid CHAR(36))
BEGIN
    SELECT r.*, h.DocumentNumber AS PurchaseOrderNumber, h.OrderDate, v.VendorName
    FROM ReceiveOrderHeader r
    JOIN PurchaseOrderHeader h ON h.GUID = r.PurchaseOrderHeaderGUID
    LEFT JOIN Vendor v ON v.GUID = h.VendorGUID
    WHERE r.GUID = docGuid OR (r.PurchaseOrderHeaderGUID = docGuid AND r.IsDeleted = 0);
    SELECT d.*, p.ProductName, p.ProductCode, k.Description AS SkuName
    FROM ReceiveOrderDetail d
    JOIN ReceiveOrderHeader r ON r.GUID = d.ReceiveOrderHeaderGUID
    LEFT JOIN Product p ON p.GUID = d.ProductGUID
    LEFT JOIN SKU k ON k.GUID = d.SKUGUID
    WHERE r.GUID = docGuid OR (r.PurchaseOrderHeaderGUID = docGuid AND r.IsDeleted = 0)
    ORDER BY d.`Index`;
END //

-- ---------------------------------------------------------------------------------------------
-- Order payments
-- ---------------------------------------------------------------------------------------------

-- A purchase order has one payment record (PaymentMaster, not deleted) holding all its payments.
-- xmlDoc: BLOrderPayment.ConvertToXml (Document/Head, Document/DetailRow). The DetailRows sent are
-- the order's payments: they replace the ones held (those are set inactive). Total is taken from
-- the Head; Paid is the sum of the payments and Balance is Total - Paid.
CREATE OR REPLACE PROCEDURE SaveOrderPayment(IN xmlDoc MEDIUMTEXT, IN UserID CHAR(36), OUT Guid CHAR(36),
                                             OUT Exception VARCHAR(4000))
BEGIN
    DECLARE vPO CHAR(36) DEFAULT PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@PurchaseOrderHeaderGUID'));
    DECLARE n INT DEFAULT ExtractValue(xmlDoc, 'count(/Document/DetailRow)');
    DECLARE i INT DEFAULT 1;
    DECLARE vGuid CHAR(36);
    DECLARE vRow VARCHAR(50);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF NOT EXISTS (SELECT 1 FROM PurchaseOrderHeader h WHERE h.GUID = vPO) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown purchase order.';
    END IF;
    START TRANSACTION;
    SET vGuid = (SELECT m.GUID FROM PaymentMaster m
                 WHERE m.PurchaseOrderHeaderGUID = vPO AND m.IsDeleted = 0 ORDER BY m.`Index` LIMIT 1);
    IF vGuid IS NULL THEN
        SET vGuid = UUID();
        INSERT INTO PaymentMaster (GUID, PurchaseOrderHeaderGUID, CreatedBy) VALUES (vGuid, vPO, UserID);
    END IF;
    UPDATE PaymentDetail d SET d.IsActive = 0, d.ModifiedBy = UserID, d.IsSynced = 0
    WHERE d.PaymentMasterGUID = vGuid AND d.IsActive = 1;
    WHILE i <= n DO
        SET vRow = CONCAT('/Document/DetailRow[', i, ']');
        INSERT INTO PaymentDetail (PaymentMasterGUID, Amount, PaymentDate, PaymentMethodGUID, ReferenceNumber, Remarks, CreatedBy)
        VALUES (vGuid, PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@Amount'))),
                PurchasingDate(ExtractValue(xmlDoc, CONCAT(vRow, '/@PaymentDate'))),
                PurchasingGuid(ExtractValue(xmlDoc, CONCAT(vRow, '/@PaymentMethodGUID'))),
                ExtractValue(xmlDoc, CONCAT(vRow, '/@ReferenceNumber')),
                ExtractValue(xmlDoc, CONCAT(vRow, '/@Remarks')), UserID);
        SET i = i + 1;
    END WHILE;
    UPDATE PaymentMaster m SET
        m.Total = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Head/@Total')),
        m.Paid = (SELECT COALESCE(SUM(d.Amount), 0) FROM PaymentDetail d WHERE d.PaymentMasterGUID = vGuid AND d.IsActive = 1),
        m.Balance = m.Total - m.Paid,
        m.Remarks = ExtractValue(xmlDoc, '/Document/Head/@Remarks'),
        m.IsActive = ExtractValue(xmlDoc, '/Document/Head/@IsActive') <> 'False',
        m.ModifiedBy = UserID, m.IsSynced = 0
    WHERE m.GUID = vGuid;
    CALL PurchasingHistory('PaymentMaster', 'GUID', vGuid);
    CALL PurchasingHistory('PaymentDetail', 'PaymentMasterGUID', vGuid);
    COMMIT;
    SET Guid = vGuid;
    SET Exception = '';
END //

-- purchaseOrderGuid: a purchase order's GUID. Tables[0]: its payment record (no row when it has
-- none); Tables[1]: its active payments.
CREATE OR REPLACE PROCEDURE GetOrderPayment(IN purchaseOrderGuid CHAR(36))
BEGIN
    SELECT m.* FROM PaymentMaster m WHERE m.PurchaseOrderHeaderGUID = purchaseOrderGuid AND m.IsDeleted = 0;
    SELECT d.* FROM PaymentDetail d JOIN PaymentMaster m ON m.GUID = d.PaymentMasterGUID
    WHERE m.PurchaseOrderHeaderGUID = purchaseOrderGuid AND m.IsDeleted = 0 AND d.IsActive = 1
    ORDER BY d.`Index`;
END //

-- ---------------------------------------------------------------------------------------------
-- Returns to vendor
-- ---------------------------------------------------------------------------------------------

-- xmlDoc: BLReturnOrder.ConvertToXml (Document/Head, Document/Detail/DetailRow). A new return
-- (Head GUID empty or unknown) is made at the user's branch for the vendor of the purchase order
-- named (PurchaseOrderGUID may be Guid.Empty) and numbered RT000001… unless a DocumentNumber is
-- sent; a known GUID updates it. Lines are keyed by Product+Sku; the difference from what a line
-- held goes out of stock at the return's branch ('ReturnToVendor').
CREATE OR REPLACE PROCEDURE SaveReturnOrder(IN xmlDoc MEDIUMTEXT, IN UserID CHAR(36), OUT Guid CHAR(36),
                                            OUT Exception VARCHAR(4000), OUT DocumentNumber VARCHAR(50))
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@GUID'));
    DECLARE vPO CHAR(36) DEFAULT PurchasingGuid(ExtractValue(xmlDoc, '/Document/Head/@PurchaseOrderGUID'));
    DECLARE vNumber VARCHAR(50) DEFAULT NULLIF(ExtractValue(xmlDoc, '/Document/Head/@DocumentNumber'), '');
    DECLARE vBranch CHAR(36) DEFAULT (SELECT u.BranchID FROM `User` u WHERE u.GUID = UserID);
    DECLARE n INT DEFAULT ExtractValue(xmlDoc, 'count(/Document/Detail/DetailRow)');
    DECLARE i INT DEFAULT 1;
    DECLARE vRow VARCHAR(50);
    DECLARE vProduct CHAR(36);
    DECLARE vSku CHAR(36);
    DECLARE vProductSku CHAR(36);
    DECLARE vLine CHAR(36);
    DECLARE vQty DECIMAL(18,2);
    DECLARE vOld DECIMAL(18,2);
    DECLARE vPrice DECIMAL(18,2);
    DECLARE vTrans CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF vPO IS NOT NULL AND NOT EXISTS (SELECT 1 FROM PurchaseOrderHeader h WHERE h.GUID = vPO) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown purchase order.';
    END IF;
    START TRANSACTION;
    IF vGuid IS NULL OR NOT EXISTS (SELECT 1 FROM ReturnOrderHeader r WHERE r.GUID = vGuid) THEN
        IF vBranch IS NULL THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown user.';
        END IF;
        SET vGuid = COALESCE(vGuid, UUID());
        INSERT INTO ReturnOrderHeader (GUID, BranchGUID, CreatedBy) VALUES (vGuid, vBranch, UserID);
        UPDATE ReturnOrderHeader r SET r.DocumentNumber = COALESCE(vNumber, CONCAT('RT', LPAD(r.`Index`, 6, '0')))
        WHERE r.GUID = vGuid;
    END IF;
    UPDATE ReturnOrderHeader r SET
        r.DocumentNumber = COALESCE(vNumber, r.DocumentNumber),
        r.PurchaseOrderHeaderGUID = vPO,
        r.VendorGUID = (SELECT h.VendorGUID FROM PurchaseOrderHeader h WHERE h.GUID = vPO),
        r.ReturnDate = PurchasingDate(ExtractValue(xmlDoc, '/Document/Head/@ReturnDate')),
        r.SubTotal = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@SubTotal')),
        r.Total = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@Total')),
        r.Fee = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@Fee')),
        r.Refunded = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@Refunded')),
        r.Credit = PurchasingAmount(ExtractValue(xmlDoc, '/Document/Detail/@Credit')),
        r.Remarks = ExtractValue(xmlDoc, '/Document/Detail/@Remarks'),
        r.IsActive = ExtractValue(xmlDoc, '/Document/Head/@IsActive') <> 'False',
        r.IsDeleted = ExtractValue(xmlDoc, '/Document/Head/@IsDeleted') = 'True',
        r.ModifiedBy = UserID, r.IsSynced = 0
    WHERE r.GUID = vGuid;
    SELECT r.BranchGUID, r.DocumentNumber INTO vBranch, vNumber FROM ReturnOrderHeader r WHERE r.GUID = vGuid;
    WHILE i <= n DO
        SET vRow = CONCAT('/Document/Detail/DetailRow[', i, ']');
        SET vProduct = ExtractValue(xmlDoc, CONCAT(vRow, '/@Product'));
        SET vSku = ExtractValue(xmlDoc, CONCAT(vRow, '/@Sku'));
        SET vQty = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@Quantity')));
        SET vPrice = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@UnitPrice')));
        SET vProductSku = (SELECT ps.GUID FROM ProductSKU ps WHERE ps.ProductGUID = vProduct AND ps.SKUGUID = vSku LIMIT 1);
        IF vProductSku IS NULL THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown product SKU on a return line.';
        END IF;
        SET vLine = NULL;
        SET vOld = 0;
        SELECT d.GUID, d.Quantity INTO vLine, vOld FROM ReturnOrderDetail d
        WHERE d.ReturnOrderHeaderGUID = vGuid AND d.ProductGUID = vProduct AND d.SKUGUID = vSku LIMIT 1;
        IF vLine IS NULL THEN
            SET vLine = UUID();
            SET vOld = 0;
            INSERT INTO ReturnOrderDetail (GUID, ReturnOrderHeaderGUID, ProductGUID, SKUGUID, CreatedBy)
            VALUES (vLine, vGuid, vProduct, vSku, UserID);
        END IF;
        UPDATE ReturnOrderDetail d SET
            d.Quantity = vQty,
            d.UnitPrice = vPrice,
            d.Discount = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@Discount'))),
            d.SubTotal = PurchasingAmount(ExtractValue(xmlDoc, CONCAT(vRow, '/@SubTotal'))),
            d.ModifiedBy = UserID, d.IsSynced = 0
        WHERE d.GUID = vLine;
        IF vQty <> vOld THEN
            IF vTrans IS NULL THEN
                CALL StockTransactionAdd('ReturnToVendor', vGuid, vNumber, vBranch, UserID, vTrans);
            END IF;
            CALL StockTransactionLine(vTrans, vProductSku, vOld - vQty, vPrice, NULL, NULL);
        END IF;
        SET i = i + 1;
    END WHILE;
    CALL PurchasingHistory('ReturnOrderHeader', 'GUID', vGuid);
    CALL PurchasingHistory('ReturnOrderDetail', 'ReturnOrderHeaderGUID', vGuid);
    COMMIT;
    SET Guid = vGuid;
    SET DocumentNumber = vNumber;
    SET Exception = '';
END //

DELIMITER ;
