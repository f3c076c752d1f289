-- Stock movements, shared by every area that moves stock (receive, sale, refund, return to
-- vendor, transfer, adjustment, cancel). A movement is one StockTransactions row with its
-- DetailStockTrans lines; each line changes the stock on hand of a product SKU at the movement's
-- branch.
DELIMITER //

-- Starts a movement of the given TransactionType (by Description) and returns its GUID.
CREATE OR REPLACE PROCEDURE StockTransactionAdd(IN transactionType VARCHAR(50), IN referenceGUID CHAR(36),
                                                IN referenceNumber VARCHAR(100), IN branchGUID CHAR(36),
                                                IN userGUID CHAR(36), OUT transactionGUID CHAR(36))
BEGIN
    SET transactionGUID = UUID();
    INSERT INTO StockTransactions (GUID, TransactionTypeGUID, ReferenceGUID, ReferenceNumber, BranchGUID, UserGUID, CreatedBy)
    SELECT transactionGUID, t.GUID, referenceGUID, referenceNumber, branchGUID, userGUID, userGUID
    FROM TransactionType t WHERE t.Description = transactionType;
    IF ROW_COUNT() = 0 THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown stock transaction type.';
    END IF;
END //

-- Adds one line to a movement: quantity is positive for stock in, negative for stock out.
CREATE OR REPLACE PROCEDURE StockTransactionLine(IN transactionGUID CHAR(36), IN productSKUGUID CHAR(36),
                                                 IN quantity DECIMAL(18,2), IN price DECIMAL(18,2),
                                                 IN expiryDate DATETIME, IN batchNumber VARCHAR(50))
BEGIN
    DECLARE vBranch CHAR(36);
    DECLARE vProduct CHAR(36);
    DECLARE vSku CHAR(36);
    DECLARE vUser CHAR(36);
    SELECT BranchGUID, UserGUID INTO vBranch, vUser FROM StockTransactions WHERE GUID = transactionGUID;
    SELECT ProductGUID, SKUGUID INTO vProduct, vSku FROM ProductSKU WHERE GUID = productSKUGUID;
    IF vProduct IS NULL THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Unknown product SKU.';
    END IF;
    INSERT INTO DetailStockTrans (StockTransactionsGUID, ProductSKUGUID, ProductGUID, SKUGUID, QuantityIn, QuantityOut,
                                  Price, ExpiryDate, BatchNumber, CreatedBy)
    VALUES (transactionGUID, productSKUGUID, vProduct, vSku, GREATEST(quantity, 0), GREATEST(-quantity, 0),
            COALESCE(price, 0), expiryDate, batchNumber, vUser);
    INSERT INTO StockOnHand (ProductSKUGUID, BranchGUID, ProductGUID, SKUGUID, QtyAtHand)
    VALUES (productSKUGUID, vBranch, vProduct, vSku, quantity)
    ON DUPLICATE KEY UPDATE QtyAtHand = QtyAtHand + quantity;
END //

DELIMITER ;
