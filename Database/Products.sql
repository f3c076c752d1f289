-- Products, SKUs, barcodes (with sp_GetBarcodePrice), stock and the product reports. SKUs
-- themselves: Lookups.sql.
DELIMITER //

-- The SKU rows of a product as sp_InsertProduct/sp_UpdateProduct return them.
CREATE OR REPLACE PROCEDURE ProductSkuRows(IN productGUID CHAR(36))
BEGIN
    SELECT ps.GUID AS ProductSKUGUID, ps.ProductGUID, ps.SKUGUID, s.Description AS SkuName,
           (SELECT MIN(b.Barcode) FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.IsActive = 1) AS Barcode,
           ps.UnitPrice, ps.PurchasePrice, ps.MRP, ps.ReorderLevel, ps.OrderLevelGUID
    FROM ProductSKU ps JOIN SKU s ON s.GUID = ps.SKUGUID
    WHERE ps.ProductGUID = productGUID AND ps.IsActive = 1
    ORDER BY ps.`Index`;
END //

-- Writes the SKU elements of a product document (see sp_InsertProduct) for product vProduct:
-- a SKU already on the product keeps its ProductSKU row (prices updated), a new one gets a row;
-- SKUs not sent are set inactive. Each SKU's barcode replaces its barcodes. A barcode that another
-- product SKU uses fails.
CREATE OR REPLACE PROCEDURE ProductSkuSave(IN xmlProduct TEXT, IN vProduct CHAR(36), IN vUser CHAR(36))
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(xmlProduct, 'count(/Product/SKU)');
    DECLARE vSku CHAR(36);
    DECLARE vProductSku CHAR(36);
    DECLARE vBarcode VARCHAR(100);
    DECLARE vPath VARCHAR(50);
    UPDATE ProductSKU SET IsActive = 0, IsSynced = 0, ModifiedBy = vUser WHERE ProductGUID = vProduct;
    WHILE i <= n DO
        SET vPath = CONCAT('/Product/SKU[', i, ']/@');
        SET vSku = ExtractValue(xmlProduct, CONCAT(vPath, 'SKUGUID'));
        SET vBarcode = TRIM(ExtractValue(xmlProduct, CONCAT(vPath, 'Barcode')));
        IF NOT EXISTS (SELECT 1 FROM SKU WHERE GUID = vSku) THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown SKU.';
        END IF;
        SET vProductSku = (SELECT GUID FROM ProductSKU WHERE ProductGUID = vProduct AND SKUGUID = vSku
                           ORDER BY IsActive DESC, `Index` LIMIT 1);
        IF vProductSku IS NULL THEN
            SET vProductSku = UUID();
            INSERT INTO ProductSKU (GUID, ProductGUID, SKUGUID, CreatedBy) VALUES (vProductSku, vProduct, vSku, vUser);
        END IF;
        UPDATE ProductSKU SET
            UnitPrice = COALESCE(NULLIF(ExtractValue(xmlProduct, CONCAT(vPath, 'UnitPrice')), ''), 0),
            PurchasePrice = COALESCE(NULLIF(ExtractValue(xmlProduct, CONCAT(vPath, 'PurchasePrice')), ''), 0),
            MRP = COALESCE(NULLIF(ExtractValue(xmlProduct, CONCAT(vPath, 'MRP')), ''), 0),
            ReorderLevel = COALESCE(NULLIF(ExtractValue(xmlProduct, CONCAT(vPath, 'ReorderLevel')), ''), 0),
            OrderLevelGUID = NULLIF(ExtractValue(xmlProduct, CONCAT(vPath, 'OrderLevelGUID')), ''),
            IsActive = 1, IsSynced = 0, ModifiedBy = vUser
        WHERE GUID = vProductSku;
        IF vBarcode <> '' AND EXISTS (SELECT 1 FROM ProductBarcode WHERE Barcode = vBarcode AND IsActive = 1
                                      AND ProductSKUGUID <> vProductSku) THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The barcode is already in use.';
        END IF;
        UPDATE ProductBarcode SET IsActive = 0, IsSynced = 0, ModifiedBy = vUser
        WHERE ProductSKUGUID = vProductSku AND Barcode <> vBarcode;
        IF vBarcode <> '' AND NOT EXISTS (SELECT 1 FROM ProductBarcode WHERE ProductSKUGUID = vProductSku
                                          AND Barcode = vBarcode AND IsActive = 1) THEN
            INSERT INTO ProductBarcode (ProductGUID, SKUGUID, ProductSKUGUID, Barcode, CreatedBy)
            VALUES (vProduct, vSku, vProductSku, vBarcode, vUser);
        END IF;
        SET i = i + 1;
    END WHILE;
    UPDATE ProductBarcode b JOIN ProductSKU ps ON ps.GUID = b.ProductSKUGUID
    SET b.IsActive = 0, b.IsSynced = 0, b.ModifiedBy = vUser
    WHERE ps.ProductGUID = vProduct AND ps.IsActive = 0 AND b.IsActive = 1;
END //

-- xmlProduct (contracts.md):
--   <Product ProductName="" Description="" ProductCode="" CompanyBrandGUID="" GreenRainCodeGUID=""
--            ProductTypeGUID="" ProductGenericGUID="" TaxSchemeGUID="" UserGUID="">
--     <SKU SKUGUID="" Barcode="" UnitPrice="" PurchasePrice="" MRP="" ReorderLevel="" OrderLevelGUID=""/>…
--   </Product>
-- Missing or empty attributes are NULL (amounts 0). image: the product's picture (NULL for none).
-- Result: the Product row; then its SKU rows (ProductSKUGUID, ProductGUID, SKUGUID, SkuName, Barcode,
-- UnitPrice, PurchasePrice, MRP, ReorderLevel, OrderLevelGUID).
CREATE OR REPLACE PROCEDURE sp_InsertProduct(IN xmlProduct TEXT, IN image LONGBLOB)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT UUID();
    DECLARE vUser CHAR(36) DEFAULT NULLIF(ExtractValue(xmlProduct, '/Product/@UserGUID'), '');
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF TRIM(ExtractValue(xmlProduct, '/Product/@ProductName')) = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A product needs a name.';
    END IF;
    START TRANSACTION;
    INSERT INTO Product (GUID, ProductName, Description, ProductCode, CompanyBrandGUID, GreenRainCodeGUID,
                         ProductTypeGUID, ProductGenericGUID, TaxSchemeGUID, Image, CreatedBy)
    VALUES (vGuid, TRIM(ExtractValue(xmlProduct, '/Product/@ProductName')),
            NULLIF(ExtractValue(xmlProduct, '/Product/@Description'), ''),
            NULLIF(ExtractValue(xmlProduct, '/Product/@ProductCode'), ''),
            NULLIF(ExtractValue(xmlProduct, '/Product/@CompanyBrandGUID'), ''),
            NULLIF(ExtractValue(xmlProduct, '/Product/@GreenRainCodeGUID'), ''),
            NULLIF(ExtractValue(xmlProduct, '/Product/@ProductTypeGUID'), ''),
            NULLIF(ExtractValue(xmlProduct, '/Product/@ProductGenericGUID'), ''),
            NULLIF(ExtractValue(xmlProduct, '/Product/@TaxSchemeGUID'), ''),
            image, vUser);
    CALL ProductSkuSave(xmlProduct, vGuid, vUser);
    COMMIT;
    SELECT * FROM Product WHERE GUID = vGuid;
    CALL ProductSkuRows(vGuid);
END //

-- xml: <Stock BranchGUID="" UserGUID=""><Item ProductSKUGUID="" Quantity=""/>…</Stock> (contracts.md).
-- Sets the stock on hand of each item at the branch to Quantity: one 'Adjustment' movement carries
-- the differences. Result: that StockTransactions row (no rows when no quantity changed).
CREATE OR REPLACE PROCEDURE sp_UpdateStock(IN XMLUpdateStock TEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(XMLUpdateStock, 'count(/Stock/Item)');
    DECLARE vBranch CHAR(36) DEFAULT ExtractValue(XMLUpdateStock, '/Stock/@BranchGUID');
    DECLARE vUser CHAR(36) DEFAULT NULLIF(ExtractValue(XMLUpdateStock, '/Stock/@UserGUID'), '');
    DECLARE vItem CHAR(36);
    DECLARE vQty DECIMAL(18,2);
    DECLARE vTrans CHAR(36);
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF NOT EXISTS (SELECT 1 FROM Branch WHERE GUID = vBranch) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown branch.';
    END IF;
    START TRANSACTION;
    WHILE i <= n DO
        SET vItem = ExtractValue(XMLUpdateStock, CONCAT('/Stock/Item[', i, ']/@ProductSKUGUID'));
        SET vQty = COALESCE(NULLIF(ExtractValue(XMLUpdateStock, CONCAT('/Stock/Item[', i, ']/@Quantity')), ''), 0);
        IF vQty < 0 THEN
            SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Stock on hand cannot be set below zero.';
        END IF;
        SET vQty = vQty - COALESCE((SELECT QtyAtHand FROM StockOnHand WHERE ProductSKUGUID = vItem AND BranchGUID = vBranch), 0);
        IF vQty <> 0 THEN
            IF vTrans IS NULL THEN
                CALL StockTransactionAdd('Adjustment', NULL, NULL, vBranch, vUser, vTrans);
            END IF;
            CALL StockTransactionLine(vTrans, vItem, vQty, NULL, NULL, NULL);
        END IF;
        SET i = i + 1;
    END WHILE;
    COMMIT;
    SELECT * FROM StockTransactions WHERE GUID = vTrans;
END //

-- The product SKUs with their stock on hand: ProductSKUGUID, ProductGUID, ProductName, SKUGUID,
-- SkuName, Barcode, QtyAtHand (at branchGUID; summed over the branches when it is NULL; 0 where
-- none). searchText (NULL for all) is part of the product name, or its code or a barcode.
CREATE OR REPLACE PROCEDURE ProductsForStock(IN searchText VARCHAR(200), IN branchGUID CHAR(36))
BEGIN
    SELECT ps.GUID AS ProductSKUGUID, p.GUID AS ProductGUID, p.ProductName, ps.SKUGUID, s.Description AS SkuName,
           (SELECT MIN(b.Barcode) FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.IsActive = 1) AS Barcode,
           COALESCE((SELECT SUM(soh.QtyAtHand) FROM StockOnHand soh
                     WHERE soh.ProductSKUGUID = ps.GUID AND (branchGUID IS NULL OR soh.BranchGUID = branchGUID)), 0) AS QtyAtHand
    FROM ProductSKU ps
    JOIN Product p ON p.GUID = ps.ProductGUID AND p.IsActive = 1
    JOIN SKU s ON s.GUID = ps.SKUGUID
    WHERE ps.IsActive = 1
      AND (searchText IS NULL OR p.ProductName LIKE CONCAT('%', searchText, '%') OR p.ProductCode = searchText
           OR EXISTS (SELECT 1 FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.Barcode = searchText AND b.IsActive = 1))
    ORDER BY p.ProductName, s.Description;
END //

-- One row per product SKU at branchGUID (see ProductsForStock).
CREATE OR REPLACE PROCEDURE sp_GetAllProductsForStockByBranch(IN branchGUID CHAR(36))
BEGIN
    CALL ProductsForStock(NULL, branchGUID);
END //

-- One row per product SKU, QtyAtHand summed over the branches (see ProductsForStock).
CREATE OR REPLACE PROCEDURE sp_GetAllProductsForStock()
BEGIN
    CALL ProductsForStock(NULL, NULL);
END //

-- SearchXML: <Search Text="" BranchGUID=""/>. Text: part of the product name, or its code or a
-- barcode (empty: all); BranchGUID empty: stock summed over the branches. Rows as ProductsForStock.
CREATE OR REPLACE PROCEDURE sp_GetProductsForStock(IN SearchXML TEXT)
BEGIN
    CALL ProductsForStock(NULLIF(TRIM(ExtractValue(SearchXML, '/Search/@Text')), ''),
                          NULLIF(ExtractValue(SearchXML, '/Search/@BranchGUID'), ''));
END //

-- Product SKUs with prices: ProductSKUGUID, ProductGUID, ProductName, ProductCode, Description,
-- SKUGUID, SkuName, Barcode, UnitPrice, PurchasePrice, MRP, QtyAtHand (all branches). Each filter
-- is skipped when NULL: searchText (part of the name, or the code or a barcode), barcode (exact;
-- the row then shows it), productGUID, skuGUID.
CREATE OR REPLACE PROCEDURE ProductSkuFind(IN searchText VARCHAR(200), IN barcode VARCHAR(100),
                                           IN productGUID CHAR(36), IN skuGUID CHAR(36))
BEGIN
    SELECT ps.GUID AS ProductSKUGUID, p.GUID AS ProductGUID, p.ProductName, p.ProductCode, p.Description,
           ps.SKUGUID, s.Description AS SkuName,
           COALESCE(barcode, (SELECT MIN(b.Barcode) FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.IsActive = 1)) AS Barcode,
           ps.UnitPrice, ps.PurchasePrice, ps.MRP,
           COALESCE((SELECT SUM(soh.QtyAtHand) FROM StockOnHand soh WHERE soh.ProductSKUGUID = ps.GUID), 0) AS QtyAtHand
    FROM ProductSKU ps
    JOIN Product p ON p.GUID = ps.ProductGUID AND p.IsActive = 1
    JOIN SKU s ON s.GUID = ps.SKUGUID
    WHERE ps.IsActive = 1
      AND (productGUID IS NULL OR ps.ProductGUID = productGUID)
      AND (skuGUID IS NULL OR ps.SKUGUID = skuGUID)
      AND (barcode IS NULL OR EXISTS (SELECT 1 FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID
                                      AND b.Barcode = barcode AND b.IsActive = 1))
      AND (searchText IS NULL OR p.ProductName LIKE CONCAT('%', searchText, '%') OR p.ProductCode = searchText
           OR EXISTS (SELECT 1 FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.Barcode = searchText AND b.IsActive = 1))
    ORDER BY p.ProductName, s.Description;
END //

-- SearchXML: <Search Text=""/>: part of the product name, or its code or a barcode (empty: all).
-- Rows as ProductSkuFind.
CREATE OR REPLACE PROCEDURE sp_GetSearchProducts(IN SearchXML TEXT)
BEGIN
    CALL ProductSkuFind(NULLIF(TRIM(ExtractValue(SearchXML, '/Search/@Text')), ''), NULL, NULL, NULL);
END //

-- The product SKU(s) with that barcode; SKUID narrows to one SKU unless NULL or the empty GUID.
-- Rows as ProductSkuFind.
CREATE OR REPLACE PROCEDURE sp_getProductWithBarcode(IN Barcode VARCHAR(100), IN SKUID CHAR(36))
BEGIN
    IF COALESCE(TRIM(Barcode), '') = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A barcode is required.';
    END IF;
    CALL ProductSkuFind(NULL, TRIM(Barcode), NULL, NULLIF(SKUID, '00000000-0000-0000-0000-000000000000'));
END //

-- The prices of a product SKU found by its barcode, or (empty barcode) by product and SKU; the empty
-- GUID leaves a GUID out. Rows as ProductSkuFind.
CREATE OR REPLACE PROCEDURE sp_GetBarcodePrice(IN ProductGUID CHAR(36), IN SKUGUID CHAR(36), IN Barcode VARCHAR(100))
BEGIN
    DECLARE vProduct CHAR(36) DEFAULT NULLIF(ProductGUID, '00000000-0000-0000-0000-000000000000');
    DECLARE vBarcode VARCHAR(100) DEFAULT NULLIF(TRIM(Barcode), '');
    IF vProduct IS NULL AND vBarcode IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A barcode or a product is required.';
    END IF;
    CALL ProductSkuFind(NULL, vBarcode, vProduct, NULLIF(SKUGUID, '00000000-0000-0000-0000-000000000000'));
END //

-- The lists a product form needs: brands, green rain codes, product types, generics, SKUs, order
-- levels, tax schemes (one result set each, in that order).
CREATE OR REPLACE PROCEDURE sp_initializeProducts()
BEGIN
    CALL sp_GetAllCompanyBrands();
    CALL sp_GetAllGreenRainCode();
    CALL sp_GetAllProductTypes();
    CALL sp_GetAllProductGeneric();
    CALL sp_GetAllSKU();
    CALL sp_GetAllOrderLevel();
    SELECT * FROM TaxScheme WHERE IsActive = 1 ORDER BY Description;
END //

-- Active products: ProductGUID, ProductName, Description, ProductCode.
CREATE OR REPLACE PROCEDURE sp_GetAllProducts()
BEGIN
    SELECT GUID AS ProductGUID, ProductName, Description, ProductCode FROM Product
    WHERE IsActive = 1 ORDER BY ProductName;
END //

-- Active products with the names of their brand, green rain code, type and generic.
CREATE OR REPLACE PROCEDURE sp_GetProductList()
BEGIN
    SELECT p.GUID AS ProductGUID, p.ProductName, p.Description, p.ProductCode,
           p.CompanyBrandGUID, cb.Description AS BrandName, p.GreenRainCodeGUID, g.Description AS RainCodeDescription,
           p.ProductTypeGUID, t.Description AS TypeName, p.ProductGenericGUID, pg.Description AS GenericName,
           p.TaxSchemeGUID, p.CreatedDate, p.ModifiedDate
    FROM Product p
    LEFT JOIN CompanyBrand cb ON cb.GUID = p.CompanyBrandGUID
    LEFT JOIN GreenRainCode g ON g.GUID = p.GreenRainCodeGUID
    LEFT JOIN ProductType t ON t.GUID = p.ProductTypeGUID
    LEFT JOIN ProductGeneric pg ON pg.GUID = p.ProductGenericGUID
    WHERE p.IsActive = 1
    ORDER BY p.ProductName;
END //

-- Result: the Product row (with its image); its SKU rows (as ProductSkuRows).
CREATE OR REPLACE PROCEDURE sp_GetProductWIthGUID(IN ProductGUID CHAR(36))
BEGIN
    SELECT * FROM Product p WHERE p.GUID = ProductGUID;
    CALL ProductSkuRows(ProductGUID);
END //

-- xmlUpdateProduct: as sp_InsertProduct, with GUID on <Product>. Replaces the product's fields and
-- image (m_byteArr; NULL removes it) and its SKUs with the ones sent (see ProductSkuSave).
-- Result as sp_InsertProduct.
CREATE OR REPLACE PROCEDURE sp_UpdateProduct(IN xmlUpdateProduct TEXT, IN m_byteArr LONGBLOB)
BEGIN
    DECLARE vGuid CHAR(36) DEFAULT ExtractValue(xmlUpdateProduct, '/Product/@GUID');
    DECLARE vUser CHAR(36) DEFAULT NULLIF(ExtractValue(xmlUpdateProduct, '/Product/@UserGUID'), '');
    DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
    IF NOT EXISTS (SELECT 1 FROM Product WHERE GUID = vGuid AND IsActive = 1) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown product.';
    END IF;
    IF TRIM(ExtractValue(xmlUpdateProduct, '/Product/@ProductName')) = '' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'A product needs a name.';
    END IF;
    START TRANSACTION;
    UPDATE Product SET
        ProductName = TRIM(ExtractValue(xmlUpdateProduct, '/Product/@ProductName')),
        Description = NULLIF(ExtractValue(xmlUpdateProduct, '/Product/@Description'), ''),
        ProductCode = NULLIF(ExtractValue(xmlUpdateProduct, '/Product/@ProductCode'), ''),
        CompanyBrandGUID = NULLIF(ExtractValue(xmlUpdateProduct, '/Product/@CompanyBrandGUID'), ''),
        GreenRainCodeGUID = NULLIF(ExtractValue(xmlUpdateProduct, '/Product/@GreenRainCodeGUID'), ''),
        ProductTypeGUID = NULLIF(ExtractValue(xmlUpdateProduct, '/Product/@ProductTypeGUID'), ''),
        ProductGenericGUID = NULLIF(ExtractValue(xmlUpdateProduct, '/Product/@ProductGenericGUID'), ''),
        TaxSchemeGUID = NULLIF(ExtractValue(xmlUpdateProduct, '/Product/@TaxSchemeGUID'), ''),
        Image = m_byteArr, ModifiedBy = vUser, IsSynced = 0
    WHERE GUID = vGuid;
    CALL ProductSkuSave(xmlUpdateProduct, vGuid, vUser);
    COMMIT;
    SELECT * FROM Product WHERE GUID = vGuid;
    CALL ProductSkuRows(vGuid);
END //

-- The active SKUs of a product (as ProductSkuRows).
CREATE OR REPLACE PROCEDURE sp_GetProductSKUList(IN ProductGUID CHAR(36))
BEGIN
    CALL ProductSkuRows(ProductGUID);
END //

-- The active barcodes of a product SKU: GUID, Barcode, ProductGUID, SKUGUID, ProductSKUGUID.
CREATE OR REPLACE PROCEDURE sp_GetSKUBarcode(IN SKUGUID CHAR(36), IN ProductGuid CHAR(36))
BEGIN
    SELECT b.GUID, b.Barcode, b.ProductGUID, b.SKUGUID, b.ProductSKUGUID FROM ProductBarcode b
    WHERE b.SKUGUID = SKUGUID AND b.ProductGUID = ProductGuid AND b.IsActive = 1
    ORDER BY b.`Index`;
END //

-- Sets the product, its SKUs and barcodes inactive, so it leaves the lists (its history stays).
-- Result: GUID, ProductName, IsActive of the product.
CREATE OR REPLACE PROCEDURE sp_DeleteProduct(IN ProductGUID CHAR(36))
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Product p WHERE p.GUID = ProductGUID AND p.IsActive = 1) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown product.';
    END IF;
    UPDATE ProductBarcode b SET b.IsActive = 0, b.IsSynced = 0 WHERE b.ProductGUID = ProductGUID;
    UPDATE ProductSKU ps SET ps.IsActive = 0, ps.IsSynced = 0 WHERE ps.ProductGUID = ProductGUID;
    UPDATE Product p SET p.IsActive = 0, p.IsSynced = 0 WHERE p.GUID = ProductGUID;
    SELECT p.GUID, p.ProductName, p.IsActive FROM Product p WHERE p.GUID = ProductGUID;
END //

-- The selection list of product SKUs: ProductGUID, SkuGUID, ProductSKUGUID, ProductName, ProductDesc,
-- SkuName, BrandName, RainCodeDescription, TypeName, QtyAtHand (all branches), UnitPrice.
CREATE OR REPLACE PROCEDURE GetProductSkuList()
BEGIN
    SELECT p.GUID AS ProductGUID, ps.SKUGUID AS SkuGUID, ps.GUID AS ProductSKUGUID, p.ProductName,
           p.Description AS ProductDesc, s.Description AS SkuName, cb.Description AS BrandName,
           g.Description AS RainCodeDescription, t.Description AS TypeName,
           COALESCE((SELECT SUM(soh.QtyAtHand) FROM StockOnHand soh WHERE soh.ProductSKUGUID = ps.GUID), 0) AS QtyAtHand,
           ps.UnitPrice
    FROM ProductSKU ps
    JOIN Product p ON p.GUID = ps.ProductGUID AND p.IsActive = 1
    JOIN SKU s ON s.GUID = ps.SKUGUID
    LEFT JOIN CompanyBrand cb ON cb.GUID = p.CompanyBrandGUID
    LEFT JOIN GreenRainCode g ON g.GUID = p.GreenRainCodeGUID
    LEFT JOIN ProductType t ON t.GUID = p.ProductTypeGUID
    WHERE ps.IsActive = 1
    ORDER BY p.ProductName, s.Description;
END //

-- ---------------------------------------------------------------------------------------------
-- Product reports
-- ---------------------------------------------------------------------------------------------
-- The choices of the product list report: brands, product types, generics, green rain codes.
CREATE OR REPLACE PROCEDURE GetProductListReportFilters()
BEGIN
    SELECT GUID, Description FROM CompanyBrand WHERE IsActive = 1 ORDER BY Description;
    SELECT GUID, Description FROM ProductType WHERE IsActive = 1 ORDER BY Description;
    SELECT GUID, Description FROM ProductGeneric WHERE IsActive = 1 ORDER BY Description;
    SELECT GUID, Description FROM GreenRainCode WHERE IsActive = 1 ORDER BY Description;
END //

-- searchXml: <Search ProductName="" CompanyBrandGUID="" ProductTypeGUID="" ProductGenericGUID=""
-- GreenRainCodeGUID=""/>; an empty attribute does not filter; ProductName matches a part of the name.
-- One row per active product SKU: ProductGUID, ProductName, ProductCode, Description, BrandName,
-- TypeName, GenericName, RainCodeDescription, ProductSKUGUID, SKUGUID, SkuName, Barcode, UnitPrice,
-- PurchasePrice, MRP, QtyAtHand (all branches).
CREATE OR REPLACE PROCEDURE rpt_GetSearchProducts(IN searchXml TEXT)
BEGIN
    DECLARE vName VARCHAR(200) DEFAULT TRIM(ExtractValue(searchXml, '/Search/@ProductName'));
    DECLARE vBrand CHAR(36) DEFAULT ExtractValue(searchXml, '/Search/@CompanyBrandGUID');
    DECLARE vType CHAR(36) DEFAULT ExtractValue(searchXml, '/Search/@ProductTypeGUID');
    DECLARE vGeneric CHAR(36) DEFAULT ExtractValue(searchXml, '/Search/@ProductGenericGUID');
    DECLARE vRainCode CHAR(36) DEFAULT ExtractValue(searchXml, '/Search/@GreenRainCodeGUID');
    SELECT p.GUID AS ProductGUID, p.ProductName, p.ProductCode, p.Description, cb.Description AS BrandName,
           t.Description AS TypeName, pg.Description AS GenericName, g.Description AS RainCodeDescription,
           ps.GUID AS ProductSKUGUID, ps.SKUGUID, s.Description AS SkuName,
           (SELECT MIN(b.Barcode) FROM ProductBarcode b WHERE b.ProductSKUGUID = ps.GUID AND b.IsActive = 1) AS Barcode,
           ps.UnitPrice, ps.PurchasePrice, ps.MRP,
           COALESCE((SELECT SUM(soh.QtyAtHand) FROM StockOnHand soh WHERE soh.ProductSKUGUID = ps.GUID), 0) AS QtyAtHand
    FROM Product p
    JOIN ProductSKU ps ON ps.ProductGUID = p.GUID AND ps.IsActive = 1
    JOIN SKU s ON s.GUID = ps.SKUGUID
    LEFT JOIN CompanyBrand cb ON cb.GUID = p.CompanyBrandGUID
    LEFT JOIN GreenRainCode g ON g.GUID = p.GreenRainCodeGUID
    LEFT JOIN ProductType t ON t.GUID = p.ProductTypeGUID
    LEFT JOIN ProductGeneric pg ON pg.GUID = p.ProductGenericGUID
    WHERE p.IsActive = 1
      AND (vName = '' OR p.ProductName LIKE CONCAT('%', vName, '%'))
      AND (vBrand = '' OR p.CompanyBrandGUID = vBrand)
      AND (vType = '' OR p.ProductTypeGUID = vType)
      AND (vGeneric = '' OR p.ProductGenericGUID = vGeneric)
      AND (vRainCode = '' OR p.GreenRainCodeGUID = vRainCode)
    ORDER BY p.ProductName, s.Description;
END //

-- The choices of the product trace report: products (GUID, ProductName), branches (GUID,
-- BranchName), stock transaction types (GUID, Description).
CREATE OR REPLACE PROCEDURE GetProductTraceReportFilters()
BEGIN
    SELECT GUID, ProductName FROM Product WHERE IsActive = 1 ORDER BY ProductName;
    SELECT GUID, BranchName FROM Branch WHERE IsActive = 1 ORDER BY BranchName;
    SELECT GUID, Description FROM TransactionType WHERE IsActive = 1 ORDER BY `Index`;
END //

-- paramXml: <Trace ProductGUID="" BranchGUID="" TransactionTypeGUID="" FromDate="" ToDate=""/>;
-- an empty attribute does not filter; dates as the invariant culture writes them (MM/dd/yyyy, a
-- time after it is ignored), both days included. One row per stock movement line: TransactionDate,
-- TransactionType, ReferenceNumber, BranchGUID, BranchName, ProductGUID, ProductName, ProductSKUGUID,
-- SKUGUID, SkuName, QuantityIn, QuantityOut, Price, Username.
CREATE OR REPLACE PROCEDURE rpt_ProductTrace(IN paramXml TEXT)
BEGIN
    DECLARE vProduct CHAR(36) DEFAULT ExtractValue(paramXml, '/Trace/@ProductGUID');
    DECLARE vBranch CHAR(36) DEFAULT ExtractValue(paramXml, '/Trace/@BranchGUID');
    DECLARE vType CHAR(36) DEFAULT ExtractValue(paramXml, '/Trace/@TransactionTypeGUID');
    DECLARE vFrom DATE DEFAULT STR_TO_DATE(NULLIF(SUBSTRING_INDEX(TRIM(ExtractValue(paramXml, '/Trace/@FromDate')), ' ', 1), ''), '%m/%d/%Y');
    DECLARE vTo DATE DEFAULT STR_TO_DATE(NULLIF(SUBSTRING_INDEX(TRIM(ExtractValue(paramXml, '/Trace/@ToDate')), ' ', 1), ''), '%m/%d/%Y');
    SELECT st.TransactionDate, tt.Description AS TransactionType, st.ReferenceNumber, st.BranchGUID, br.BranchName,
           d.ProductGUID, p.ProductName, d.ProductSKUGUID, d.SKUGUID, s.Description AS SkuName,
           d.QuantityIn, d.QuantityOut, d.Price, u.Username
    FROM DetailStockTrans d
    JOIN StockTransactions st ON st.GUID = d.StockTransactionsGUID
    JOIN TransactionType tt ON tt.GUID = st.TransactionTypeGUID
    LEFT JOIN Branch br ON br.GUID = st.BranchGUID
    LEFT JOIN Product p ON p.GUID = d.ProductGUID
    LEFT JOIN SKU s ON s.GUID = d.SKUGUID
    LEFT JOIN `User` u ON u.GUID = st.UserGUID
    WHERE (vProduct = '' OR d.ProductGUID = vProduct)
      AND (vBranch = '' OR st.BranchGUID = vBranch)
      AND (vType = '' OR st.TransactionTypeGUID = vType)
      AND (vFrom IS NULL OR st.TransactionDate >= vFrom)
      AND (vTo IS NULL OR st.TransactionDate < vTo + INTERVAL 1 DAY)
    ORDER BY st.TransactionDate, st.`Index`, d.`Index`;
END //

DELIMITER ;
