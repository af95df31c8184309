-- 示例订单的表与数据
DROP TABLE IF EXISTS DemoOrderLine, DemoOrder, DemoProduct, DemoCustomer;
CREATE TABLE DemoCustomer (ID varchar(20) PRIMARY KEY, Name varchar(50));
CREATE TABLE DemoProduct (ID varchar(20) PRIMARY KEY, Name varchar(50));
CREATE TABLE DemoOrder (ID varchar(20) PRIMARY KEY, Code varchar(20), CustomerID varchar(20), OrderDate datetime,
    Kind varchar(10), IsPaid tinyint(1));
CREATE TABLE DemoOrderLine (ID int PRIMARY KEY, OrderID varchar(20), ProductID varchar(20), Qty decimal(18,2),
    Price decimal(18,2), Amount decimal(18,2));
INSERT INTO DemoCustomer VALUES ('C001', '华南贸易有限公司'), ('C002', '东方五金商行');
INSERT INTO DemoProduct VALUES ('P001', '六角螺丝 M6'), ('P002', '平垫片 6mm'), ('P003', '弹簧垫圈 6mm');
INSERT INTO DemoOrder VALUES ('O1', 'SO-0001', 'C001', '2026-12-01', 'U', 0);
INSERT INTO DemoOrderLine VALUES (1, 'O1', 'P001', 100, 0.35, NULL), (2, 'O1', 'P002', 100, 0.08, NULL),
    (3, 'O1', 'P003', 50, 0.12, NULL);
