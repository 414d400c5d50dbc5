-- Stands in for Tally: the demo company that the Tally stand-in serves (HTTP XML and ODBC).
-- Loaded by start.sh on every start, so each start is a clean demo company.
-- Sign convention as in Tally: negative amounts are debit (Dr), positive are credit (Cr).
DROP DATABASE IF EXISTS TallyUser;
CREATE DATABASE TallyUser CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE TallyUser;

-- Switches a test may flip: IsEducationalMode Yes/No, licence flags.
CREATE TABLE settings (name VARCHAR(40) PRIMARY KEY, value VARCHAR(200) NOT NULL);
INSERT INTO settings VALUES ('IsEducationalMode','No'),('IsLicensedMode','Yes'),('IsSilver','Yes'),('IsGold','No'),('ModuleName','hoststub.exe');

CREATE TABLE mst_company (
  number INT PRIMARY KEY, name VARCHAR(100) NOT NULL, formal_name VARCHAR(100) NOT NULL DEFAULT '', guid VARCHAR(64) NOT NULL,
  gstin VARCHAR(20) NOT NULL DEFAULT '', cin VARCHAR(30) NOT NULL DEFAULT '',
  address1 VARCHAR(100) NOT NULL DEFAULT '', address2 VARCHAR(100) NOT NULL DEFAULT '', address3 VARCHAR(100) NOT NULL DEFAULT '',
  address4 VARCHAR(100) NOT NULL DEFAULT '', address5 VARCHAR(100) NOT NULL DEFAULT '',
  pincode VARCHAR(10) NOT NULL DEFAULT '', state VARCHAR(50) NOT NULL DEFAULT '', country VARCHAR(50) NOT NULL DEFAULT '',
  email VARCHAR(100) NOT NULL DEFAULT '', website VARCHAR(100) NOT NULL DEFAULT '', phone VARCHAR(30) NOT NULL DEFAULT '', mobile VARCHAR(30) NOT NULL DEFAULT '',
  currency VARCHAR(10) NOT NULL DEFAULT 'INR', currency_name VARCHAR(50) NOT NULL DEFAULT 'Indian Rupees',
  books_from DATE NOT NULL, books_to DATE NOT NULL, starting_from DATE NOT NULL,
  inventory_on VARCHAR(3) NOT NULL DEFAULT 'Yes', billwise_on VARCHAR(3) NOT NULL DEFAULT 'Yes', stockcategory_on VARCHAR(3) NOT NULL DEFAULT 'Yes',
  multigodown_on VARCHAR(3) NOT NULL DEFAULT 'Yes', payroll_on VARCHAR(3) NOT NULL DEFAULT 'No', salesorders_on VARCHAR(3) NOT NULL DEFAULT 'Yes',
  purcorders_on VARCHAR(3) NOT NULL DEFAULT 'Yes', pricelevels_on VARCHAR(3) NOT NULL DEFAULT 'No', gst_on VARCHAR(3) NOT NULL DEFAULT 'Yes',
  is_open TINYINT NOT NULL DEFAULT 1);
INSERT INTO mst_company (number,name,formal_name,guid,gstin,address1,address2,pincode,state,country,email,mobile,books_from,books_to,starting_from)
VALUES (10000,'Demo Co','Demo Co Pvt Ltd','6f1d2c3b-1111-2222-3333-444455556666','29ABCDE1234F1Z5','1 Main Road','Bengaluru','560001',
        'Karnataka','India','owner@demo.example','9999999999','2023-04-01','2024-03-31','2023-04-01');

-- parent '' means the group sits under Primary; revenue groups feed the Profit and Loss report;
-- reserved_name is set on the built-in groups (a ledger's _PRIMARYGROUP is the nearest of them).
CREATE TABLE mst_group (master_id INT PRIMARY KEY, alter_id INT NOT NULL, name VARCHAR(100) NOT NULL UNIQUE, parent VARCHAR(100) NOT NULL DEFAULT '',
  deemed_positive VARCHAR(3) NOT NULL DEFAULT 'No', revenue TINYINT NOT NULL DEFAULT 0, reserved_name VARCHAR(100) NOT NULL DEFAULT '');
INSERT INTO mst_group (master_id,alter_id,name,parent,deemed_positive,revenue) VALUES
 (1,1,'Capital Account','','No',0),(2,2,'Current Assets','','Yes',0),(3,3,'Current Liabilities','','No',0),
 (4,4,'Sales Accounts','','No',1),(5,5,'Purchase Accounts','','Yes',1),(6,6,'Direct Expenses','','Yes',1),
 (7,7,'Indirect Expenses','','Yes',1),(8,8,'Indirect Incomes','','No',1),
 (20,9,'Sundry Debtors','Current Assets','Yes',0),(21,10,'Sundry Creditors','Current Liabilities','No',0),
 (22,11,'Cash-in-Hand','Current Assets','Yes',0),(23,12,'Bank Accounts','Current Assets','Yes',0),
 (24,13,'Duties & Taxes','Current Liabilities','No',0);
UPDATE mst_group SET reserved_name = name;

CREATE TABLE mst_ledger (master_id INT PRIMARY KEY, alter_id INT NOT NULL, name VARCHAR(100) NOT NULL UNIQUE, alias VARCHAR(100) NOT NULL DEFAULT '',
  parent VARCHAR(100) NOT NULL,
  address1 VARCHAR(100) NOT NULL DEFAULT '', address2 VARCHAR(100) NOT NULL DEFAULT '', address3 VARCHAR(100) NOT NULL DEFAULT '',
  address4 VARCHAR(100) NOT NULL DEFAULT '', address5 VARCHAR(100) NOT NULL DEFAULT '',
  state VARCHAR(50) NOT NULL DEFAULT '', country VARCHAR(50) NOT NULL DEFAULT '', pincode VARCHAR(10) NOT NULL DEFAULT '',
  gstin VARCHAR(20) NOT NULL DEFAULT '', pan VARCHAR(20) NOT NULL DEFAULT '', email VARCHAR(100) NOT NULL DEFAULT '', email_cc VARCHAR(100) NOT NULL DEFAULT '',
  mobile VARCHAR(30) NOT NULL DEFAULT '', phone VARCHAR(30) NOT NULL DEFAULT '', contact VARCHAR(100) NOT NULL DEFAULT '', price_level VARCHAR(50) NOT NULL DEFAULT '',
  credit_period VARCHAR(20) NOT NULL DEFAULT '', credit_limit DECIMAL(15,2) NULL, opening DECIMAL(15,2) NOT NULL DEFAULT 0,
  billwise VARCHAR(3) NOT NULL DEFAULT 'No', tax_type VARCHAR(20) NOT NULL DEFAULT 'Others', duty_head VARCHAR(30) NOT NULL DEFAULT '',
  tax_rate DECIMAL(6,2) NULL, supply_type VARCHAR(20) NOT NULL DEFAULT '', latitude VARCHAR(20) NOT NULL DEFAULT '', longitude VARCHAR(20) NOT NULL DEFAULT '');
INSERT INTO mst_ledger (master_id,alter_id,name,parent,address1,address2,state,country,pincode,gstin,mobile,contact,credit_period,credit_limit,opening,billwise)
VALUES (101,14,'ABC Traders','Sundry Debtors','12 Market St','Mysuru','Karnataka','India','570001','29AAAAA0000A1Z5','9888888888','Ravi','30 Days',50000,-5000,'Yes'),
       (102,15,'Sharma Stores','Sundry Debtors','4 Station Road','Pune','Maharashtra','India','411001','27BBBBB1111B1Z6','9777777777','Anil','30 Days',NULL,-2500,'Yes'),
       (105,16,'XYZ Suppliers','Sundry Creditors','7 Industrial Area','Hubballi','Karnataka','India','580030','29CCCCC2222C1Z7','9666666666','Meena','45 Days',NULL,8000,'Yes');
INSERT INTO mst_ledger (master_id,alter_id,name,parent,opening,supply_type) VALUES
 (110,17,'Sales Account','Sales Accounts',0,'Goods'),(111,18,'Purchase Account','Purchase Accounts',0,'Goods'),
 (115,19,'Freight Charges','Direct Expenses',0,'Services'),(116,20,'Rent','Indirect Expenses',0,'Services'),
 (120,21,'Cash','Cash-in-Hand',-20000,''),(121,22,'State Bank','Bank Accounts',-50000,''),(125,23,'Owner Capital','Capital Account',69500,'');
INSERT INTO mst_ledger (master_id,alter_id,name,parent,tax_type,duty_head,tax_rate) VALUES
 (130,24,'IGST','Duties & Taxes','GST','Integrated Tax',18),(131,25,'CGST','Duties & Taxes','GST','Central Tax',9),
 (132,26,'SGST','Duties & Taxes','GST','State Tax',9);

-- Opening bills of bill-wise ledgers (their sum may differ from the opening balance: the rest is on account).
CREATE TABLE mst_bill (ledger_id INT NOT NULL, name VARCHAR(50) NOT NULL, bill_date DATE NOT NULL, amount DECIMAL(15,2) NOT NULL, credit_period VARCHAR(20) NOT NULL DEFAULT '');
INSERT INTO mst_bill VALUES (101,'OB-1','2023-03-20',-5000,'30 Days'),(102,'OB-2','2023-03-25',-2000,'30 Days'),(105,'OB-P1','2023-03-15',8000,'45 Days');

CREATE TABLE mst_godown (master_id INT PRIMARY KEY, alter_id INT NOT NULL, name VARCHAR(100) NOT NULL UNIQUE, parent VARCHAR(100) NOT NULL DEFAULT '');
INSERT INTO mst_godown VALUES (201,27,'Main Location',''),(202,28,'Warehouse','');

CREATE TABLE mst_stockgroup (master_id INT PRIMARY KEY, alter_id INT NOT NULL, name VARCHAR(100) NOT NULL UNIQUE, parent VARCHAR(100) NOT NULL DEFAULT '');
INSERT INTO mst_stockgroup VALUES (250,29,'Finished Goods',''),(251,30,'Raw Materials','');

CREATE TABLE mst_stockcategory (master_id INT PRIMARY KEY, alter_id INT NOT NULL, name VARCHAR(100) NOT NULL UNIQUE, parent VARCHAR(100) NOT NULL DEFAULT '');
INSERT INTO mst_stockcategory VALUES (260,31,'General',''),(261,32,'Electronics','General');

CREATE TABLE mst_stockitem (master_id INT PRIMARY KEY, alter_id INT NOT NULL, name VARCHAR(100) NOT NULL UNIQUE, alias VARCHAR(100) NOT NULL DEFAULT '',
  parent VARCHAR(100) NOT NULL DEFAULT '', category VARCHAR(100) NOT NULL DEFAULT '', part_no VARCHAR(50) NOT NULL DEFAULT '',
  base_units VARCHAR(20) NOT NULL DEFAULT 'Nos', additional_units VARCHAR(20) NOT NULL DEFAULT '',
  opening_qty DECIMAL(15,3) NOT NULL DEFAULT 0, opening_rate DECIMAL(15,2) NOT NULL DEFAULT 0, opening_godown VARCHAR(100) NOT NULL DEFAULT 'Main Location',
  opening_batch VARCHAR(50) NOT NULL DEFAULT 'Primary Batch', mfd_on DATE NULL, expiry_period VARCHAR(20) NOT NULL DEFAULT '',
  standard_cost DECIMAL(15,2) NULL, standard_price DECIMAL(15,2) NULL, supply_type VARCHAR(20) NOT NULL DEFAULT 'Goods', mrp DECIMAL(15,2) NULL);
INSERT INTO mst_stockitem (master_id,alter_id,name,parent,category,part_no,opening_qty,opening_rate,opening_godown,mfd_on,expiry_period,standard_cost,standard_price,mrp) VALUES
 (301,33,'Widget','Finished Goods','Electronics','WG-01',50,60,'Main Location','2023-03-01','2 Years',60,100,120),
 (302,34,'Gadget','Finished Goods','Electronics','GD-01',20,150,'Warehouse',NULL,'',150,250,299),
 (303,35,'Bolt','Raw Materials','General','BT-08',500,2,'Main Location',NULL,'',2,NULL,NULL);

-- GST rates of company, stock groups, items: CGST and SGST are half the IGST rate.
CREATE TABLE mst_gst (kind VARCHAR(20) NOT NULL, master_id INT NOT NULL, applicable_from DATE NOT NULL, hsn_code VARCHAR(20) NOT NULL DEFAULT '',
  hsn_desc VARCHAR(100) NOT NULL DEFAULT '', taxability VARCHAR(20) NOT NULL DEFAULT 'Taxable', igst_rate DECIMAL(6,2) NOT NULL DEFAULT 0);
INSERT INTO mst_gst VALUES ('company',10000,'2023-04-01','','','Taxable',18),('stockgroup',250,'2023-04-01','8471','Data processing machines','Taxable',18),
 ('stockitem',301,'2023-04-01','8471','Widgets','Taxable',18),('stockitem',302,'2023-04-01','8517','Gadgets','Taxable',18),
 ('stockitem',303,'2023-04-01','7318','Bolts','Taxable',18);

-- reserved_name is set on the built-in types; a type made by import keeps '' and belongs to its parent.
CREATE TABLE mst_vouchertype (master_id INT PRIMARY KEY, alter_id INT NOT NULL, name VARCHAR(100) NOT NULL UNIQUE, parent VARCHAR(100) NOT NULL,
  reserved_name VARCHAR(50) NOT NULL DEFAULT '', prefix VARCHAR(20) NOT NULL DEFAULT '', sort_position INT NOT NULL DEFAULT 0);
INSERT INTO mst_vouchertype VALUES
 (401,36,'Sales','Sales','Sales','',1),(402,37,'Purchase','Purchase','Purchase','',2),(403,38,'Receipt','Receipt','Receipt','',3),
 (404,39,'Payment','Payment','Payment','',4),(405,40,'Contra','Contra','Contra','',5),(406,41,'Journal','Journal','Journal','',6),
 (407,42,'Credit Note','Credit Note','Credit Note','',7),(408,43,'Debit Note','Debit Note','Debit Note','',8),
 (409,44,'Sales Order','Sales Order','Sales Order','',9),(410,45,'Purchase Order','Purchase Order','Purchase Order','',10),
 (411,46,'Delivery Note','Delivery Note','Delivery Note','',11),(412,47,'Receipt Note','Receipt Note','Receipt Note','',12);

CREATE TABLE vch (master_id INT PRIMARY KEY, alter_id INT NOT NULL, vchtype VARCHAR(100) NOT NULL, vch_no VARCHAR(50) NOT NULL, vch_date DATE NOT NULL,
  reference VARCHAR(50) NOT NULL DEFAULT '', reference_date DATE NULL, party VARCHAR(100) NOT NULL DEFAULT '', narration VARCHAR(500) NOT NULL DEFAULT '',
  is_optional VARCHAR(3) NOT NULL DEFAULT 'No', is_cancelled VARCHAR(3) NOT NULL DEFAULT 'No', is_postdated VARCHAR(3) NOT NULL DEFAULT 'No',
  is_delivered VARCHAR(3) NOT NULL DEFAULT 'No', buyer_address VARCHAR(500) NOT NULL DEFAULT '', party_gstin VARCHAR(20) NOT NULL DEFAULT '',
  state VARCHAR(50) NOT NULL DEFAULT '', country VARCHAR(50) NOT NULL DEFAULT '', place_of_supply VARCHAR(50) NOT NULL DEFAULT '',
  consignee_name VARCHAR(100) NOT NULL DEFAULT '', consignee_gstin VARCHAR(20) NOT NULL DEFAULT '', consignee_state VARCHAR(50) NOT NULL DEFAULT '',
  consignee_address VARCHAR(500) NOT NULL DEFAULT '', order_ref VARCHAR(100) NOT NULL DEFAULT '', due_payment VARCHAR(50) NOT NULL DEFAULT '',
  terms VARCHAR(500) NOT NULL DEFAULT '', doc_no VARCHAR(50) NOT NULL DEFAULT '', despatched_by VARCHAR(100) NOT NULL DEFAULT '',
  destination VARCHAR(100) NOT NULL DEFAULT '', bl_no VARCHAR(50) NOT NULL DEFAULT '', vehicle_no VARCHAR(50) NOT NULL DEFAULT '');
-- Ledger lines; item_id set means an accounting allocation of that inventory line.
CREATE TABLE vch_ledger (id INT AUTO_INCREMENT PRIMARY KEY, vch_id INT NOT NULL, item_id INT NULL, ledger VARCHAR(100) NOT NULL, amount DECIMAL(15,2) NOT NULL);
CREATE TABLE vch_bill (id INT AUTO_INCREMENT PRIMARY KEY, line_id INT NOT NULL, name VARCHAR(50) NOT NULL, bill_type VARCHAR(20) NOT NULL,
  amount DECIMAL(15,2) NOT NULL, credit_period VARCHAR(20) NOT NULL DEFAULT '');
-- inward = 1 when the line brings stock in (purchase, receipt note, credit note).
CREATE TABLE vch_item (id INT AUTO_INCREMENT PRIMARY KEY, vch_id INT NOT NULL, item VARCHAR(100) NOT NULL, qty DECIMAL(15,3) NOT NULL,
  actual_qty DECIMAL(15,3) NOT NULL, rate DECIMAL(15,2) NOT NULL, discount DECIMAL(6,2) NOT NULL DEFAULT 0, amount DECIMAL(15,2) NOT NULL,
  inward TINYINT NOT NULL, description VARCHAR(500) NOT NULL DEFAULT '');
-- order_no links order lines with the lines that fill them; tracking_no links delivery/receipt notes with their invoices.
CREATE TABLE vch_batch (id INT AUTO_INCREMENT PRIMARY KEY, item_id INT NOT NULL, godown VARCHAR(100) NOT NULL, dest_godown VARCHAR(100) NOT NULL DEFAULT '',
  batch VARCHAR(50) NOT NULL DEFAULT 'Primary Batch', qty DECIMAL(15,3) NOT NULL, actual_qty DECIMAL(15,3) NOT NULL, amount DECIMAL(15,2) NOT NULL,
  order_no VARCHAR(50) NOT NULL DEFAULT '', tracking_no VARCHAR(50) NOT NULL DEFAULT '', due_date VARCHAR(30) NOT NULL DEFAULT '');

INSERT INTO vch (master_id,alter_id,vchtype,vch_no,vch_date,reference,reference_date,party,narration,party_gstin,state,country,place_of_supply,buyer_address) VALUES
 (501,101,'Sales','1','2023-04-10','INV-1','2023-04-10','ABC Traders','Widgets sold','29AAAAA0000A1Z5','Karnataka','India','Karnataka','12 Market St|Mysuru'),
 (502,102,'Sales','2','2023-05-05','INV-2','2023-05-05','Sharma Stores','Part of order SO-1','27BBBBB1111B1Z6','Maharashtra','India','Maharashtra','4 Station Road|Pune'),
 (503,103,'Sales','3','2023-06-20','INV-3','2023-06-20','ABC Traders','Against delivery note DN-1','29AAAAA0000A1Z5','Karnataka','India','Karnataka','12 Market St|Mysuru'),
 (504,104,'Purchase','1','2023-04-15','P-101','2023-04-15','XYZ Suppliers','Stock purchase','29CCCCC2222C1Z7','Karnataka','India','Karnataka','7 Industrial Area|Hubballi'),
 (505,105,'Purchase','2','2023-07-10','P-102','2023-07-10','XYZ Suppliers','Against receipt note RN-1','29CCCCC2222C1Z7','Karnataka','India','Karnataka','7 Industrial Area|Hubballi'),
 (506,106,'Receipt','1','2023-04-30','',NULL,'ABC Traders','Opening bill settled','','','','',''),
 (507,107,'Payment','1','2023-05-31','',NULL,'XYZ Suppliers','Bill P-101 paid','','','','',''),
 (508,108,'Payment','2','2023-06-01','',NULL,'Cash','June rent','','','','',''),
 (509,109,'Contra','1','2023-06-05','',NULL,'State Bank','Cash deposited','','','','',''),
 (510,110,'Journal','1','2023-09-30','',NULL,'XYZ Suppliers','Freight payable','','','','',''),
 (511,111,'Credit Note','1','2023-10-15','CN-1','2023-10-15','ABC Traders','Widget returned','29AAAAA0000A1Z5','Karnataka','India','Karnataka','12 Market St|Mysuru'),
 (512,112,'Sales Order','1','2023-05-01','SO-1','2023-05-01','Sharma Stores','Order for gadgets','27BBBBB1111B1Z6','Maharashtra','India','Maharashtra','4 Station Road|Pune'),
 (513,113,'Purchase Order','1','2023-07-01','PO-1','2023-07-01','XYZ Suppliers','Order for bolts','29CCCCC2222C1Z7','Karnataka','India','Karnataka','7 Industrial Area|Hubballi'),
 (514,114,'Delivery Note','1','2023-06-15','DN-1','2023-06-15','ABC Traders','Widgets sent','29AAAAA0000A1Z5','Karnataka','India','Karnataka','12 Market St|Mysuru'),
 (515,115,'Receipt Note','1','2023-07-05','RN-1','2023-07-05','XYZ Suppliers','Gadgets received','29CCCCC2222C1Z7','Karnataka','India','Karnataka','7 Industrial Area|Hubballi');

INSERT INTO vch_item (id,vch_id,item,qty,actual_qty,rate,amount,inward) VALUES
 (1,501,'Widget',10,10,100,1000,0),
 (2,502,'Gadget',4,4,250,1000,0),(3,502,'Widget',5,5,100,500,0),
 (4,503,'Widget',6,6,100,600,0),
 (5,504,'Widget',40,40,60,-2400,1),(6,504,'Bolt',200,200,2,-400,1),
 (7,505,'Gadget',5,5,150,-750,1),
 (8,511,'Widget',1,1,100,-100,1),
 (9,512,'Gadget',10,10,250,2500,0),
 (10,513,'Bolt',1000,1000,2,-2000,1),
 (11,514,'Widget',8,8,100,800,0),
 (12,515,'Gadget',10,10,150,-1500,1);
-- one line sold at a discount
UPDATE vch_item SET discount = 10 WHERE id = 2;

INSERT INTO vch_batch (item_id,godown,qty,actual_qty,amount,order_no,tracking_no,due_date) VALUES
 (1,'Main Location',10,10,1000,'','',''),
 (2,'Warehouse',4,4,1000,'SO-1','',''),(3,'Main Location',5,5,500,'','',''),
 (4,'Main Location',6,6,600,'','DN-1',''),
 (5,'Main Location',40,40,-2400,'','',''),(6,'Main Location',200,200,-400,'','',''),
 (7,'Warehouse',5,5,-750,'','RN-1',''),
 (8,'Main Location',1,1,-100,'','',''),
 (9,'Warehouse',10,10,2500,'SO-1','','31-May-2023'),
 (10,'Main Location',1000,1000,-2000,'PO-1','','31-Jul-2023'),
 (11,'Main Location',8,8,800,'','DN-1',''),
 (12,'Warehouse',10,10,-1500,'','RN-1','');

INSERT INTO vch_ledger (id,vch_id,item_id,ledger,amount) VALUES
 (1,501,NULL,'ABC Traders',-1180),(2,501,NULL,'CGST',90),(3,501,NULL,'SGST',90),(4,501,1,'Sales Account',1000),
 (5,502,NULL,'Sharma Stores',-1770),(6,502,NULL,'IGST',270),(7,502,2,'Sales Account',1000),(8,502,3,'Sales Account',500),
 (9,503,NULL,'ABC Traders',-708),(10,503,NULL,'CGST',54),(11,503,NULL,'SGST',54),(12,503,4,'Sales Account',600),
 (13,504,NULL,'XYZ Suppliers',3304),(14,504,NULL,'CGST',-252),(15,504,NULL,'SGST',-252),(16,504,5,'Purchase Account',-2400),(17,504,6,'Purchase Account',-400),
 (18,505,NULL,'XYZ Suppliers',885),(19,505,NULL,'CGST',-67.50),(20,505,NULL,'SGST',-67.50),(21,505,7,'Purchase Account',-750),
 (22,506,NULL,'ABC Traders',5000),(23,506,NULL,'State Bank',-5000),
 (24,507,NULL,'XYZ Suppliers',-3304),(25,507,NULL,'State Bank',3304),
 (26,508,NULL,'Rent',-2000),(27,508,NULL,'Cash',2000),
 (28,509,NULL,'State Bank',-10000),(29,509,NULL,'Cash',10000),
 (30,510,NULL,'Freight Charges',-500),(31,510,NULL,'XYZ Suppliers',500),
 (32,511,NULL,'ABC Traders',118),(33,511,NULL,'CGST',-9),(34,511,NULL,'SGST',-9),(35,511,8,'Sales Account',-100),
 (36,512,NULL,'Sharma Stores',-2950),(37,512,NULL,'IGST',450),(38,512,9,'Sales Account',2500),
 (39,513,NULL,'XYZ Suppliers',2360),(40,513,NULL,'CGST',-180),(41,513,NULL,'SGST',-180),(42,513,10,'Purchase Account',-2000),
 (43,514,NULL,'ABC Traders',-800),(44,514,11,'Sales Account',800),
 (45,515,NULL,'XYZ Suppliers',1500),(46,515,12,'Purchase Account',-1500);

INSERT INTO vch_bill (line_id,name,bill_type,amount,credit_period) VALUES
 (1,'INV-1','New Ref',-1180,'30 Days'),(5,'INV-2','New Ref',-1770,'30 Days'),(9,'INV-3','New Ref',-708,'30 Days'),
 (13,'P-101','New Ref',3304,'45 Days'),(18,'P-102','New Ref',885,'45 Days'),
 (22,'OB-1','Agst Ref',5000,''),(24,'P-101','Agst Ref',-3304,''),(31,'JV-1','New Ref',500,'15 Days'),(32,'INV-1','Agst Ref',118,'');

-- ODBC collections, queried by the program as SELECT $Name ... FROM <Collection>.
CREATE VIEW Company AS SELECT name AS $Name, guid AS $GUID, number AS $CompanyNumber, formal_name AS $BasicCompanyFormalName,
  books_from AS $BooksFrom, starting_from AS $StartingFrom FROM mst_company WHERE is_open = 1;
CREATE VIEW Ledger AS SELECT name AS $Name, alias AS $OnlyAlias, parent AS $Parent, address1 AS $_Address1, address2 AS $_Address2,
  address3 AS $_Address3, address4 AS $_Address4, address5 AS $_Address5, state AS $LedStateName, country AS $CountryName,
  gstin AS $PartyGSTIN, master_id AS $MasterId, alter_id AS $AlterId FROM mst_ledger;
CREATE VIEW StockItem AS SELECT name AS $Name, alias AS $OnlyAlias, parent AS $Parent, base_units AS $BaseUnits, base_units AS $VatBaseUnit,
  master_id AS $MasterId, alter_id AS $AlterId FROM mst_stockitem;
CREATE VIEW VoucherType AS SELECT name AS $Name, parent AS $Parent, reserved_name AS $ReservedName, master_id AS $MasterId, alter_id AS $AlterId FROM mst_vouchertype;
CREATE VIEW Godown AS SELECT name AS $Name, parent AS $Parent, master_id AS $MasterId, alter_id AS $AlterId FROM mst_godown;
