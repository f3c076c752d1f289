-- Sales and stock reports and the dashboard.
-- Date ranges are whole days: from the start of fromDate's day to the end of toDate's day.
-- Filter strings (product GUID, payment method GUID, user GUID, branch GUID) that are NULL or
-- empty mean "all". Cancelled or deleted bills are not sales.
DELIMITER //

-- One row per sale line in the range, with the bill, its payment modes, user and branch.
CREATE OR REPLACE PROCEDURE sp_GetSalesReport(IN fromDate DATETIME, IN toDate DATETIME, IN productGUID VARCHAR(100),
                                              IN paymentMode VARCHAR(100), IN userGUID VARCHAR(100),
                                              IN branchGUID VARCHAR(100))
BEGIN
    SELECT sm.GUID AS SaleMasterGUID, sm.BillNumber, sm.BillDate, sm.UserGUID, u.Username, sm.BranchGUID, b.BranchName,
           sm.TerminalNo, sd.ProductGUID, p.ProductName, sd.ProductSKUGUID, sd.SKUGUID, s.Description AS SkuName,
           sd.Barcode, sd.Quantity, sd.UnitPrice, sd.Discount, sd.SubTotal,
           (SELECT GROUP_CONCAT(pm.Description ORDER BY pm.`Index` SEPARATOR ', ')
            FROM SalePaymentDetails pd JOIN PaymentMethod pm ON pm.GUID = pd.PaymentMethodGUID
            WHERE pd.SaleMasterGUID = sm.GUID) AS PaymentMode
    FROM SaleMaster sm
    JOIN SaleDetail sd ON sd.SaleMasterGUID = sm.GUID
    LEFT JOIN Product p ON p.GUID = sd.ProductGUID
    LEFT JOIN SKU s ON s.GUID = sd.SKUGUID
    LEFT JOIN `User` u ON u.GUID = sm.UserGUID
    LEFT JOIN Branch b ON b.GUID = sm.BranchGUID
    WHERE sm.BillDate >= DATE(fromDate) AND sm.BillDate < DATE(toDate) + INTERVAL 1 DAY
      AND sm.IsCancelled = 0 AND sm.IsActive = 1
      AND (NULLIF(productGUID, '') IS NULL OR sd.ProductGUID = productGUID)
      AND (NULLIF(userGUID, '') IS NULL OR sm.UserGUID = userGUID)
      AND (NULLIF(branchGUID, '') IS NULL OR sm.BranchGUID = branchGUID)
      AND (NULLIF(paymentMode, '') IS NULL OR EXISTS
           (SELECT 1 FROM SalePaymentDetails pd WHERE pd.SaleMasterGUID = sm.GUID AND pd.PaymentMethodGUID = paymentMode))
    ORDER BY sm.BillDate, sm.`Index`, sd.`Index`;
END //

-- Quantity on hand per product SKU (all branches) at the end of ToDate's day, from the stock movements.
CREATE OR REPLACE PROCEDURE sp_GetStockStatus(IN ToDate DATETIME, IN productGUID VARCHAR(100))
BEGIN
    SELECT ps.ProductGUID, p.ProductName, ps.GUID AS ProductSKUGUID, ps.SKUGUID, s.Description AS SkuName,
           COALESCE(SUM(d.QuantityIn - d.QuantityOut), 0) AS QtyAtHand
    FROM ProductSKU ps
    JOIN Product p ON p.GUID = ps.ProductGUID
    LEFT JOIN SKU s ON s.GUID = ps.SKUGUID
    LEFT JOIN (DetailStockTrans d JOIN StockTransactions t ON t.GUID = d.StockTransactionsGUID
                                  AND t.TransactionDate < DATE(ToDate) + INTERVAL 1 DAY)
           ON d.ProductSKUGUID = ps.GUID
    WHERE p.IsActive = 1 AND (NULLIF(productGUID, '') IS NULL OR ps.ProductGUID = productGUID)
    GROUP BY ps.GUID, ps.ProductGUID, p.ProductName, ps.SKUGUID, s.Description
    ORDER BY p.ProductName, s.Description;
END //

-- searchXml: <Search FromDate="" ToDate="" UserGUID=""/>, dates as the invariant culture writes
-- them (12/31/2026, a time after the date is ignored); an empty or missing value leaves that
-- side open. getRefundReport and getExchangeReport take the same form.
-- Returns the cash registers closed in the range (by that user, where given).
CREATE OR REPLACE PROCEDURE getClosingReport(IN searchXml TEXT)
BEGIN
    DECLARE vFrom DATE DEFAULT STR_TO_DATE(SUBSTRING_INDEX(NULLIF(ExtractValue(searchXml, '/Search/@FromDate'), ''), ' ', 1), '%m/%d/%Y');
    DECLARE vTo DATE DEFAULT STR_TO_DATE(SUBSTRING_INDEX(NULLIF(ExtractValue(searchXml, '/Search/@ToDate'), ''), ' ', 1), '%m/%d/%Y');
    DECLARE vUser VARCHAR(100) DEFAULT NULLIF(ExtractValue(searchXml, '/Search/@UserGUID'), '');
    SELECT c.GUID, c.UserGUID, u.Username, c.BranchGUID, b.BranchName, c.TerminalNo, c.OpeningAmount, c.ClosingAmount,
           c.OpeningDate, c.ClosingDate, c.Remarks
    FROM CashRegisterOpenClose c
    LEFT JOIN `User` u ON u.GUID = c.UserGUID
    LEFT JOIN Branch b ON b.GUID = c.BranchGUID
    WHERE c.IsClosed = 1 AND c.IsActive = 1
      AND (vFrom IS NULL OR c.ClosingDate >= vFrom)
      AND (vTo IS NULL OR c.ClosingDate < vTo + INTERVAL 1 DAY)
      AND (vUser IS NULL OR c.UserGUID = vUser)
    ORDER BY c.ClosingDate;
END //

-- searchXml: as getClosingReport. Returns the refunds made in the range (by that user, where given).
CREATE OR REPLACE PROCEDURE getRefundReport(IN searchXml TEXT)
BEGIN
    DECLARE vFrom DATE DEFAULT STR_TO_DATE(SUBSTRING_INDEX(NULLIF(ExtractValue(searchXml, '/Search/@FromDate'), ''), ' ', 1), '%m/%d/%Y');
    DECLARE vTo DATE DEFAULT STR_TO_DATE(SUBSTRING_INDEX(NULLIF(ExtractValue(searchXml, '/Search/@ToDate'), ''), ' ', 1), '%m/%d/%Y');
    DECLARE vUser VARCHAR(100) DEFAULT NULLIF(ExtractValue(searchXml, '/Search/@UserGUID'), '');
    SELECT r.GUID, r.RefundNumber, r.RefundDate, r.SaleMasterGUID, r.BillNumber, r.UserGUID, u.Username,
           r.BranchGUID, b.BranchName, r.TotalAmount, r.Remarks
    FROM SaleRefund r
    LEFT JOIN `User` u ON u.GUID = r.UserGUID
    LEFT JOIN Branch b ON b.GUID = r.BranchGUID
    WHERE r.IsActive = 1
      AND (vFrom IS NULL OR r.RefundDate >= vFrom)
      AND (vTo IS NULL OR r.RefundDate < vTo + INTERVAL 1 DAY)
      AND (vUser IS NULL OR r.UserGUID = vUser)
    ORDER BY r.RefundDate, r.`Index`;
END //

-- searchXml: as getClosingReport. Returns the vouchers issued in the range (by that user, where given).
CREATE OR REPLACE PROCEDURE getExchangeReport(IN searchXml TEXT)
BEGIN
    DECLARE vFrom DATE DEFAULT STR_TO_DATE(SUBSTRING_INDEX(NULLIF(ExtractValue(searchXml, '/Search/@FromDate'), ''), ' ', 1), '%m/%d/%Y');
    DECLARE vTo DATE DEFAULT STR_TO_DATE(SUBSTRING_INDEX(NULLIF(ExtractValue(searchXml, '/Search/@ToDate'), ''), ' ', 1), '%m/%d/%Y');
    DECLARE vUser VARCHAR(100) DEFAULT NULLIF(ExtractValue(searchXml, '/Search/@UserGUID'), '');
    SELECT v.GUID, v.VoucherNumber, vt.Description AS VoucherType, v.VoucherDate, v.SaleMasterGUID, v.BillNumber,
           v.UserGUID, u.Username, v.BranchGUID, b.BranchName, v.Amount, v.Balance, v.IsRedeemed, v.Remarks
    FROM Voucher v
    LEFT JOIN VoucherType vt ON vt.GUID = v.VoucherTypeGUID
    LEFT JOIN `User` u ON u.GUID = v.UserGUID
    LEFT JOIN Branch b ON b.GUID = v.BranchGUID
    WHERE v.IsActive = 1
      AND (vFrom IS NULL OR v.VoucherDate >= vFrom)
      AND (vTo IS NULL OR v.VoucherDate < vTo + INTERVAL 1 DAY)
      AND (vUser IS NULL OR v.UserGUID = vUser)
    ORDER BY v.VoucherDate, v.`Index`;
END //

-- The sales report's filter lists, in its parameters' order: products, payment modes, users, branches.
CREATE OR REPLACE PROCEDURE GetSaleReportFilters()
BEGIN
    SELECT GUID AS ProductGUID, ProductName FROM Product WHERE IsActive = 1 ORDER BY ProductName;
    SELECT GUID, Description FROM PaymentMethod WHERE IsActive = 1 ORDER BY `Index`;
    SELECT GUID, Username, FirstName, LastName FROM `User` WHERE IsActive = 1 ORDER BY Username;
    SELECT GUID, BranchName FROM Branch WHERE IsActive = 1 ORDER BY BranchName;
END //

-- At most five products by quantity sold in the range.
CREATE OR REPLACE PROCEDURE db_Top5Products(IN fromDate DATETIME, IN toDate DATETIME, IN productGUID VARCHAR(100),
                                            IN paymentMode VARCHAR(100))
BEGIN
    SELECT sd.ProductGUID, p.ProductName, SUM(sd.Quantity) AS Quantity, SUM(sd.SubTotal) AS Amount
    FROM SaleMaster sm
    JOIN SaleDetail sd ON sd.SaleMasterGUID = sm.GUID
    LEFT JOIN Product p ON p.GUID = sd.ProductGUID
    WHERE sm.BillDate >= DATE(fromDate) AND sm.BillDate < DATE(toDate) + INTERVAL 1 DAY
      AND sm.IsCancelled = 0 AND sm.IsActive = 1
      AND (NULLIF(productGUID, '') IS NULL OR sd.ProductGUID = productGUID)
      AND (NULLIF(paymentMode, '') IS NULL OR EXISTS
           (SELECT 1 FROM SalePaymentDetails pd WHERE pd.SaleMasterGUID = sm.GUID AND pd.PaymentMethodGUID = paymentMode))
    GROUP BY sd.ProductGUID, p.ProductName
    ORDER BY Quantity DESC, Amount DESC
    LIMIT 5;
END //

-- Sales per day in the range (days with sales only).
CREATE OR REPLACE PROCEDURE db_TotalSales(IN fromDate DATETIME, IN toDate DATETIME)
BEGIN
    SELECT CAST(DATE(sm.BillDate) AS DATETIME) AS SaleDate, SUM(sm.TotalAmount) AS TotalSales, COUNT(*) AS Bills
    FROM SaleMaster sm
    WHERE sm.BillDate >= DATE(fromDate) AND sm.BillDate < DATE(toDate) + INTERVAL 1 DAY
      AND sm.IsCancelled = 0 AND sm.IsActive = 1
    GROUP BY DATE(sm.BillDate)
    ORDER BY SaleDate;
END //

-- Stock movement lines in the range, newest first.
CREATE OR REPLACE PROCEDURE db_StockTransaction(IN fromDate DATETIME, IN toDate DATETIME)
BEGIN
    SELECT t.GUID AS StockTransactionsGUID, t.TransactionDate, tt.Description AS TransactionType, t.ReferenceNumber,
           t.BranchGUID, b.BranchName, d.ProductSKUGUID, d.ProductGUID, p.ProductName, d.SKUGUID, s.Description AS SkuName,
           d.QuantityIn, d.QuantityOut, d.Price, t.UserGUID, u.Username
    FROM StockTransactions t
    JOIN DetailStockTrans d ON d.StockTransactionsGUID = t.GUID
    LEFT JOIN TransactionType tt ON tt.GUID = t.TransactionTypeGUID
    LEFT JOIN Branch b ON b.GUID = t.BranchGUID
    LEFT JOIN Product p ON p.GUID = d.ProductGUID
    LEFT JOIN SKU s ON s.GUID = d.SKUGUID
    LEFT JOIN `User` u ON u.GUID = t.UserGUID
    WHERE t.TransactionDate >= DATE(fromDate) AND t.TransactionDate < DATE(toDate) + INTERVAL 1 DAY
    ORDER BY t.TransactionDate DESC, d.`Index` DESC;
END //

-- At most five purchase orders of the range, largest total first.
CREATE OR REPLACE PROCEDURE db_Top5Purchase(IN fromDate DATETIME, IN toDate DATETIME)
BEGIN
    SELECT h.GUID, h.DocumentNumber, h.OrderDate, h.VendorGUID, v.VendorName, os.Description AS Status, h.Total
    FROM PurchaseOrderHeader h
    LEFT JOIN Vendor v ON v.GUID = h.VendorGUID
    LEFT JOIN OrderStatus os ON os.GUID = h.OrderStatusGUID
    WHERE h.IsDeleted = 0 AND h.IsActive = 1
      AND h.OrderDate >= DATE(fromDate) AND h.OrderDate < DATE(toDate) + INTERVAL 1 DAY
    ORDER BY h.Total DESC, h.OrderDate DESC
    LIMIT 5;
END //

DELIMITER ;
