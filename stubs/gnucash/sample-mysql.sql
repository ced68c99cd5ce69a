/*M!999999\- enable the sandbox mode */ 

/*!40101 SET @OLD_CHARACTER_SET_CLIENT=@@CHARACTER_SET_CLIENT */;
/*!40101 SET @OLD_CHARACTER_SET_RESULTS=@@CHARACTER_SET_RESULTS */;
/*!40101 SET @OLD_COLLATION_CONNECTION=@@COLLATION_CONNECTION */;
/*!40101 SET NAMES utf8mb4 */;
/*!40103 SET @OLD_TIME_ZONE=@@TIME_ZONE */;
/*!40103 SET TIME_ZONE='+00:00' */;
/*!40014 SET @OLD_UNIQUE_CHECKS=@@UNIQUE_CHECKS, UNIQUE_CHECKS=0 */;
/*!40014 SET @OLD_FOREIGN_KEY_CHECKS=@@FOREIGN_KEY_CHECKS, FOREIGN_KEY_CHECKS=0 */;
/*!40101 SET @OLD_SQL_MODE=@@SQL_MODE, SQL_MODE='NO_AUTO_VALUE_ON_ZERO' */;
/*!40111 SET @OLD_SQL_NOTES=@@SQL_NOTES, SQL_NOTES=0 */;
DROP TABLE IF EXISTS `accounts`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `accounts` (
  `guid` varchar(32) NOT NULL,
  `name` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `account_type` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `commodity_guid` varchar(32) DEFAULT NULL,
  `commodity_scu` int(11) NOT NULL,
  `non_std_scu` int(11) NOT NULL,
  `parent_guid` varchar(32) DEFAULT NULL,
  `code` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `description` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `hidden` int(11) DEFAULT NULL,
  `placeholder` int(11) DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `accounts` WRITE;
/*!40000 ALTER TABLE `accounts` DISABLE KEYS */;
INSERT INTO `accounts` VALUES
('2a64992db4d54bd28fcbe6b0c3ca5ac4','Root Account','ROOT',NULL,0,0,NULL,'','',0,0),
('314d1366093d4606b89d86aa6051cfdb','Income','INCOME','2377cd48985f4c15acc99258c87ccc0c',100,0,'2a64992db4d54bd28fcbe6b0c3ca5ac4','8000','',0,0),
('4b44f649783a42b28b5b9896ff8c0608','Assets','ASSET','2377cd48985f4c15acc99258c87ccc0c',100,0,'2a64992db4d54bd28fcbe6b0c3ca5ac4','1000','',0,0),
('746d3a8298f945fb93031634dd4b235c','VAT 0','LIABILITY','2377cd48985f4c15acc99258c87ccc0c',100,0,'a9c5db79014441b49c0d56b5fdbe44ea','3800','',0,0),
('9146668f9973472fbd40e95fe01f9a9c','Office','EXPENSE','2377cd48985f4c15acc99258c87ccc0c',100,0,'c4b50b1f225f4ae2bdbfa3d4215994de','4930','',0,0),
('9c89fa4b069748b6a274c44933561f6f','VAT 7','LIABILITY','2377cd48985f4c15acc99258c87ccc0c',100,0,'a9c5db79014441b49c0d56b5fdbe44ea','3801','',0,0),
('9f0b626a262e406493b098dd485e7d31','Sales','INCOME','2377cd48985f4c15acc99258c87ccc0c',100,0,'314d1366093d4606b89d86aa6051cfdb','8400','',0,0),
('a24d2dd556a74b2cb799b4878d778d8e','Bank','BANK','2377cd48985f4c15acc99258c87ccc0c',100,0,'4b44f649783a42b28b5b9896ff8c0608','1200','',0,0),
('a9c5db79014441b49c0d56b5fdbe44ea','Liabilities','LIABILITY','2377cd48985f4c15acc99258c87ccc0c',100,0,'2a64992db4d54bd28fcbe6b0c3ca5ac4','3000','',0,0),
('b549777d81164c7f9b639195baf91206','VAT 19','LIABILITY','2377cd48985f4c15acc99258c87ccc0c',100,0,'a9c5db79014441b49c0d56b5fdbe44ea','3806','',0,0),
('bf56b446b298493cab714ce9c0f705ee','Equity','EQUITY','2377cd48985f4c15acc99258c87ccc0c',100,0,'2a64992db4d54bd28fcbe6b0c3ca5ac4','0800','',0,0),
('c4b50b1f225f4ae2bdbfa3d4215994de','Expenses','EXPENSE','2377cd48985f4c15acc99258c87ccc0c',100,0,'2a64992db4d54bd28fcbe6b0c3ca5ac4','4000','',0,0),
('cca350063daa49b3a6b67c93835dc942','Accounts Receivable','RECEIVABLE','2377cd48985f4c15acc99258c87ccc0c',100,0,'4b44f649783a42b28b5b9896ff8c0608','1400','',0,0),
('e4c5b37fbeb047fdb0823250944888d7','Opening Balances','EQUITY','2377cd48985f4c15acc99258c87ccc0c',100,0,'bf56b446b298493cab714ce9c0f705ee','0860','',0,0);
/*!40000 ALTER TABLE `accounts` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `billterms`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `billterms` (
  `guid` varchar(32) NOT NULL,
  `name` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `description` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `refcount` int(11) NOT NULL,
  `invisible` int(11) NOT NULL,
  `parent` varchar(32) DEFAULT NULL,
  `type` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `duedays` int(11) DEFAULT NULL,
  `discountdays` int(11) DEFAULT NULL,
  `discount_num` bigint(20) DEFAULT NULL,
  `discount_denom` bigint(20) DEFAULT NULL,
  `cutoff` int(11) DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `billterms` WRITE;
/*!40000 ALTER TABLE `billterms` DISABLE KEYS */;
INSERT INTO `billterms` VALUES
('c5dee863ec034f01adaa24de602283bd','14 days','Payable within 14 days without deduction',4,0,NULL,'GNC_TERM_TYPE_DAYS',14,0,0,1,0),
('c995c8df921f4139a888d3944a039ea8','14 days','Payable within 14 days without deduction',0,1,'c5dee863ec034f01adaa24de602283bd','GNC_TERM_TYPE_DAYS',14,0,0,1,0);
/*!40000 ALTER TABLE `billterms` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `books`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `books` (
  `guid` varchar(32) NOT NULL,
  `root_account_guid` varchar(32) NOT NULL,
  `root_template_guid` varchar(32) NOT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `books` WRITE;
/*!40000 ALTER TABLE `books` DISABLE KEYS */;
INSERT INTO `books` VALUES
('1e4d19d788f3421ca1791c9f3c2389dd','2a64992db4d54bd28fcbe6b0c3ca5ac4','7cb75640c954431cbc57bab4035a51bf');
/*!40000 ALTER TABLE `books` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `budget_amounts`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `budget_amounts` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `budget_guid` varchar(32) NOT NULL,
  `account_guid` varchar(32) NOT NULL,
  `period_num` int(11) NOT NULL,
  `amount_num` bigint(20) NOT NULL,
  `amount_denom` bigint(20) NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `budget_amounts` WRITE;
/*!40000 ALTER TABLE `budget_amounts` DISABLE KEYS */;
/*!40000 ALTER TABLE `budget_amounts` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `budgets`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `budgets` (
  `guid` varchar(32) NOT NULL,
  `name` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `description` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `num_periods` int(11) NOT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `budgets` WRITE;
/*!40000 ALTER TABLE `budgets` DISABLE KEYS */;
/*!40000 ALTER TABLE `budgets` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `commodities`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `commodities` (
  `guid` varchar(32) NOT NULL,
  `namespace` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `mnemonic` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `fullname` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `cusip` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `fraction` int(11) NOT NULL,
  `quote_flag` int(11) NOT NULL,
  `quote_source` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `quote_tz` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `commodities` WRITE;
/*!40000 ALTER TABLE `commodities` DISABLE KEYS */;
INSERT INTO `commodities` VALUES
('2377cd48985f4c15acc99258c87ccc0c','CURRENCY','EUR','Euro','978',100,1,'currency','');
/*!40000 ALTER TABLE `commodities` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `customers`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `customers` (
  `guid` varchar(32) NOT NULL,
  `name` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `id` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `notes` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `active` int(11) NOT NULL,
  `discount_num` bigint(20) NOT NULL,
  `discount_denom` bigint(20) NOT NULL,
  `credit_num` bigint(20) NOT NULL,
  `credit_denom` bigint(20) NOT NULL,
  `currency` varchar(32) NOT NULL,
  `tax_override` int(11) NOT NULL,
  `addr_name` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr1` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr2` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr3` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr4` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_phone` varchar(128) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_fax` varchar(128) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_email` varchar(256) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `shipaddr_name` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `shipaddr_addr1` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `shipaddr_addr2` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `shipaddr_addr3` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `shipaddr_addr4` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `shipaddr_phone` varchar(128) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `shipaddr_fax` varchar(128) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `shipaddr_email` varchar(256) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `terms` varchar(32) DEFAULT NULL,
  `tax_included` int(11) DEFAULT NULL,
  `taxtable` varchar(32) DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `customers` WRITE;
/*!40000 ALTER TABLE `customers` DISABLE KEYS */;
INSERT INTO `customers` VALUES
('810f3a6cd36d488d918582dfb313e5ae','Muster GmbH','C001','vat:=DE987654321\nbuyerRef:=04011000-12345-34\nCulture:=de-DE\ntaxCategory:=AE',1,0,1,0,1,'2377cd48985f4c15acc99258c87ccc0c',0,'Erika Mustermann','Hauptstraße 5','10115 Berlin','Germany','','+49 30 123456','','einkauf@muster.example','','','','','','','','','c5dee863ec034f01adaa24de602283bd',3,'df1552e0509d413487b1e2b6b1a96db1'),
('8667b36a0d444c19ab36b50c9e2877cb','Albion Trading Ltd','C002','vat:=GB123456789\nbuyerRef:=ALB-PO-77',1,0,1,0,1,'2377cd48985f4c15acc99258c87ccc0c',0,'John Smith','10 Fleet Street','London EC4Y 1AA','UK','','+44 20 7946 0000','','accounts@albion.example','','','','','','','','','c5dee863ec034f01adaa24de602283bd',3,'df1552e0509d413487b1e2b6b1a96db1'),
('922cdc75186b439e8c9e657bd874c0a7','Acme Inc.','C003','buyerRef:=ACME-2026',1,0,1,0,1,'2377cd48985f4c15acc99258c87ccc0c',0,'Jane Doe','1600 Market Street','Springfield, IL 62701','USA','','+1 217 555 0100','','ap@acme.example','','','','','','','','','c5dee863ec034f01adaa24de602283bd',3,'df1552e0509d413487b1e2b6b1a96db1');
/*!40000 ALTER TABLE `customers` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `employees`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `employees` (
  `guid` varchar(32) NOT NULL,
  `username` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `id` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `language` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `acl` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `active` int(11) NOT NULL,
  `currency` varchar(32) NOT NULL,
  `ccard_guid` varchar(32) DEFAULT NULL,
  `workday_num` bigint(20) NOT NULL,
  `workday_denom` bigint(20) NOT NULL,
  `rate_num` bigint(20) NOT NULL,
  `rate_denom` bigint(20) NOT NULL,
  `addr_name` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr1` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr2` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr3` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr4` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_phone` varchar(128) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_fax` varchar(128) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_email` varchar(256) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `employees` WRITE;
/*!40000 ALTER TABLE `employees` DISABLE KEYS */;
/*!40000 ALTER TABLE `employees` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `entries`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `entries` (
  `guid` varchar(32) NOT NULL,
  `date` datetime NOT NULL DEFAULT '1970-01-01 00:00:00',
  `date_entered` datetime DEFAULT '1970-01-01 00:00:00',
  `description` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `action` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `notes` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `quantity_num` bigint(20) DEFAULT NULL,
  `quantity_denom` bigint(20) DEFAULT NULL,
  `i_acct` varchar(32) DEFAULT NULL,
  `i_price_num` bigint(20) DEFAULT NULL,
  `i_price_denom` bigint(20) DEFAULT NULL,
  `i_discount_num` bigint(20) DEFAULT NULL,
  `i_discount_denom` bigint(20) DEFAULT NULL,
  `invoice` varchar(32) DEFAULT NULL,
  `i_disc_type` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `i_disc_how` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `i_taxable` int(11) DEFAULT NULL,
  `i_taxincluded` int(11) DEFAULT NULL,
  `i_taxtable` varchar(32) DEFAULT NULL,
  `b_acct` varchar(32) DEFAULT NULL,
  `b_price_num` bigint(20) DEFAULT NULL,
  `b_price_denom` bigint(20) DEFAULT NULL,
  `bill` varchar(32) DEFAULT NULL,
  `b_taxable` int(11) DEFAULT NULL,
  `b_taxincluded` int(11) DEFAULT NULL,
  `b_taxtable` varchar(32) DEFAULT NULL,
  `b_paytype` int(11) DEFAULT NULL,
  `billable` int(11) DEFAULT NULL,
  `billto_type` int(11) DEFAULT NULL,
  `billto_guid` varchar(32) DEFAULT NULL,
  `order_guid` varchar(32) DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `entries` WRITE;
/*!40000 ALTER TABLE `entries` DISABLE KEYS */;
INSERT INTO `entries` VALUES
('22d28daf9a4746aeaf24149f0175c244','2026-11-16 10:59:00','1970-01-01 00:00:00','Support','Hours','',500,100,'9f0b626a262e406493b098dd485e7d31',10000,100,0,1,'4c688c832e9b425cb1e7c62e1a988c0e','PERCENT','PRETAX',1,0,'e504f757f23143a289adb115dca2c09e',NULL,0,1,NULL,1,0,NULL,1,0,NULL,NULL,NULL),
('4545bec0bdfb4917b203c6ec946cc887','2026-11-02 10:59:00','1970-01-01 00:00:00','Travel expenses','Material','',100,100,'9f0b626a262e406493b098dd485e7d31',4990,100,0,1,'30e4e8f9023d4fb1b9a9a3f159269abc','PERCENT','PRETAX',1,0,'e504f757f23143a289adb115dca2c09e',NULL,0,1,NULL,1,0,NULL,1,0,NULL,NULL,NULL),
('53bf239338524fe6b0e00c9cc7ed59a8','2026-11-12 10:59:00','1970-01-01 00:00:00','Travel expenses refund','Material','',-100,100,'9f0b626a262e406493b098dd485e7d31',4990,100,0,1,'698d82e66eac4bffb1d750525a1af721','PERCENT','PRETAX',1,0,'e504f757f23143a289adb115dca2c09e',NULL,0,1,NULL,1,0,NULL,1,0,NULL,NULL,NULL),
('80b25323915a42deb15143d7cb77f7f4','2026-11-01 10:59:00','1970-01-01 00:00:00','Consulting','Hours','',1000,100,'9f0b626a262e406493b098dd485e7d31',9500,100,1000,100,'30e4e8f9023d4fb1b9a9a3f159269abc','PERCENT','PRETAX',1,0,'e504f757f23143a289adb115dca2c09e',NULL,0,1,NULL,1,0,NULL,1,0,NULL,NULL,NULL),
('be33fdaa615e4595aa32b131ac3243d2','2026-11-04 10:59:00','1970-01-01 00:00:00','Books','Hours','',300,100,'9f0b626a262e406493b098dd485e7d31',2000,100,0,1,'704bc4fb147c4edeb9d8079ab91204d1','PERCENT','PRETAX',1,0,'d24cdcd97a264321829377a8888ebc65',NULL,0,1,NULL,1,0,NULL,1,0,NULL,NULL,NULL),
('d3f32bad6476423a985adb8acffb3108','2026-11-09 10:59:00','1970-01-01 00:00:00','Engineering services','Hours','',800,100,'9f0b626a262e406493b098dd485e7d31',12000,100,0,1,'fb49535fd2794d19b9fd299a5b6596ba','PERCENT','PRETAX',1,0,'3890241ae08c4f5390b9648813d2b212',NULL,0,1,NULL,1,0,NULL,1,0,NULL,NULL,NULL),
('d5b1ef5d14c345bdae2e8e9440e658e5','2026-11-05 10:59:00','1970-01-01 00:00:00','Software licence','Material','',100,100,'9f0b626a262e406493b098dd485e7d31',11900,100,0,1,'704bc4fb147c4edeb9d8079ab91204d1','PERCENT','PRETAX',1,1,'e504f757f23143a289adb115dca2c09e',NULL,0,1,NULL,1,0,NULL,1,0,NULL,NULL,NULL),
('e411bb313d044ce683f708769cb07476','2026-11-25 10:59:00','1970-01-01 00:00:00','Draft work','Hours','',200,100,'9f0b626a262e406493b098dd485e7d31',8000,100,0,1,'753a82d2fba546bf8bb67c3d1503e8e4','PERCENT','PRETAX',1,0,'df1552e0509d413487b1e2b6b1a96db1',NULL,0,1,NULL,1,0,NULL,1,0,NULL,NULL,NULL);
/*!40000 ALTER TABLE `entries` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `gnclock`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `gnclock` (
  `Hostname` varchar(255) DEFAULT NULL,
  `PID` int(11) DEFAULT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `gnclock` WRITE;
/*!40000 ALTER TABLE `gnclock` DISABLE KEYS */;
/*!40000 ALTER TABLE `gnclock` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `invoices`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `invoices` (
  `guid` varchar(32) NOT NULL,
  `id` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `date_opened` datetime DEFAULT '1970-01-01 00:00:00',
  `date_posted` datetime DEFAULT '1970-01-01 00:00:00',
  `notes` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `active` int(11) NOT NULL,
  `currency` varchar(32) NOT NULL,
  `owner_type` int(11) DEFAULT NULL,
  `owner_guid` varchar(32) DEFAULT NULL,
  `terms` varchar(32) DEFAULT NULL,
  `billing_id` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `post_txn` varchar(32) DEFAULT NULL,
  `post_lot` varchar(32) DEFAULT NULL,
  `post_acc` varchar(32) DEFAULT NULL,
  `billto_type` int(11) DEFAULT NULL,
  `billto_guid` varchar(32) DEFAULT NULL,
  `charge_amt_num` bigint(20) DEFAULT NULL,
  `charge_amt_denom` bigint(20) DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `invoices` WRITE;
/*!40000 ALTER TABLE `invoices` DISABLE KEYS */;
INSERT INTO `invoices` VALUES
('30e4e8f9023d4fb1b9a9a3f159269abc','000001','2026-11-02 10:59:00','2026-11-03 10:59:00','deliveryDate:=2026-10-31',1,'2377cd48985f4c15acc99258c87ccc0c',2,'810f3a6cd36d488d918582dfb313e5ae','c995c8df921f4139a888d3944a039ea8','','3ec7215f216e4224b8629fd5ed4246b2','e84b0121c81d40ebb028cfb456a0e35f','cca350063daa49b3a6b67c93835dc942',NULL,NULL,0,1),
('4c688c832e9b425cb1e7c62e1a988c0e','000005','2026-11-16 10:59:00','2026-11-17 10:59:00','',1,'2377cd48985f4c15acc99258c87ccc0c',2,'922cdc75186b439e8c9e657bd874c0a7','c995c8df921f4139a888d3944a039ea8','','90559bcddb444cfe8194590271979a1a','f54513343e8545fdbc5c7970d7fc203c','cca350063daa49b3a6b67c93835dc942',NULL,NULL,0,1),
('698d82e66eac4bffb1d750525a1af721','000004','2026-11-12 10:59:00','2026-11-13 10:59:00','Refund for invoice 000001',1,'2377cd48985f4c15acc99258c87ccc0c',2,'810f3a6cd36d488d918582dfb313e5ae','c995c8df921f4139a888d3944a039ea8','','a0c18f3a836b4df78ac39b6362ef8964','b27de7ce9d3a4f359ceeb131955041a6','cca350063daa49b3a6b67c93835dc942',NULL,NULL,0,1),
('704bc4fb147c4edeb9d8079ab91204d1','000002','2026-11-05 10:59:00','2026-11-06 10:59:00','projectRef:=PRJ-42\ncontractRef:=CT-2026-1',1,'2377cd48985f4c15acc99258c87ccc0c',3,'7d26a33956e04baf883e06b64646b775','c995c8df921f4139a888d3944a039ea8','','779bc6745a0f4e75b8da190eb9a612a7','cc3f064207644fb4918a5134bd72b910','cca350063daa49b3a6b67c93835dc942',NULL,NULL,0,1),
('753a82d2fba546bf8bb67c3d1503e8e4','000006','2026-11-25 10:59:00',NULL,'',1,'2377cd48985f4c15acc99258c87ccc0c',2,'922cdc75186b439e8c9e657bd874c0a7','c5dee863ec034f01adaa24de602283bd','',NULL,NULL,NULL,NULL,NULL,0,1),
('fb49535fd2794d19b9fd299a5b6596ba','000003','2026-11-09 10:59:00','2026-11-10 10:59:00','taxCategory:=AE',1,'2377cd48985f4c15acc99258c87ccc0c',2,'8667b36a0d444c19ab36b50c9e2877cb','c995c8df921f4139a888d3944a039ea8','','185509925e12409788e8842de1f1e5e1','781016c4ecd44e83b309284c9a1bd676','cca350063daa49b3a6b67c93835dc942',NULL,NULL,0,1);
/*!40000 ALTER TABLE `invoices` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `jobs`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `jobs` (
  `guid` varchar(32) NOT NULL,
  `id` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `name` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `reference` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `active` int(11) NOT NULL,
  `owner_type` int(11) DEFAULT NULL,
  `owner_guid` varchar(32) DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `jobs` WRITE;
/*!40000 ALTER TABLE `jobs` DISABLE KEYS */;
INSERT INTO `jobs` VALUES
('7d26a33956e04baf883e06b64646b775','J001','Website relaunch','PO-4711',1,2,'810f3a6cd36d488d918582dfb313e5ae');
/*!40000 ALTER TABLE `jobs` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `lots`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `lots` (
  `guid` varchar(32) NOT NULL,
  `account_guid` varchar(32) DEFAULT NULL,
  `is_closed` int(11) NOT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `lots` WRITE;
/*!40000 ALTER TABLE `lots` DISABLE KEYS */;
INSERT INTO `lots` VALUES
('781016c4ecd44e83b309284c9a1bd676','cca350063daa49b3a6b67c93835dc942',-1),
('b27de7ce9d3a4f359ceeb131955041a6','cca350063daa49b3a6b67c93835dc942',-1),
('cc3f064207644fb4918a5134bd72b910','cca350063daa49b3a6b67c93835dc942',-1),
('e84b0121c81d40ebb028cfb456a0e35f','cca350063daa49b3a6b67c93835dc942',-1),
('ef4c764885a845609332cd40d22bfe1b','cca350063daa49b3a6b67c93835dc942',-1),
('f54513343e8545fdbc5c7970d7fc203c','cca350063daa49b3a6b67c93835dc942',-1);
/*!40000 ALTER TABLE `lots` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `orders`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `orders` (
  `guid` varchar(32) NOT NULL,
  `id` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `notes` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `reference` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `active` int(11) NOT NULL,
  `date_opened` datetime NOT NULL DEFAULT '1970-01-01 00:00:00',
  `date_closed` datetime NOT NULL DEFAULT '1970-01-01 00:00:00',
  `owner_type` int(11) NOT NULL,
  `owner_guid` varchar(32) NOT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `orders` WRITE;
/*!40000 ALTER TABLE `orders` DISABLE KEYS */;
/*!40000 ALTER TABLE `orders` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `prices`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `prices` (
  `guid` varchar(32) NOT NULL,
  `commodity_guid` varchar(32) NOT NULL,
  `currency_guid` varchar(32) NOT NULL,
  `date` datetime NOT NULL DEFAULT '1970-01-01 00:00:00',
  `source` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `type` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `value_num` bigint(20) NOT NULL,
  `value_denom` bigint(20) NOT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `prices` WRITE;
/*!40000 ALTER TABLE `prices` DISABLE KEYS */;
/*!40000 ALTER TABLE `prices` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `recurrences`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `recurrences` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `obj_guid` varchar(32) NOT NULL,
  `recurrence_mult` int(11) NOT NULL,
  `recurrence_period_type` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `recurrence_period_start` date NOT NULL,
  `recurrence_weekend_adjust` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `recurrences` WRITE;
/*!40000 ALTER TABLE `recurrences` DISABLE KEYS */;
/*!40000 ALTER TABLE `recurrences` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `schedxactions`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `schedxactions` (
  `guid` varchar(32) NOT NULL,
  `name` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `enabled` int(11) NOT NULL,
  `start_date` date DEFAULT NULL,
  `end_date` date DEFAULT NULL,
  `last_occur` date DEFAULT NULL,
  `num_occur` int(11) NOT NULL,
  `rem_occur` int(11) NOT NULL,
  `auto_create` int(11) NOT NULL,
  `auto_notify` int(11) NOT NULL,
  `adv_creation` int(11) NOT NULL,
  `adv_notify` int(11) NOT NULL,
  `instance_count` int(11) NOT NULL,
  `template_act_guid` varchar(32) NOT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `schedxactions` WRITE;
/*!40000 ALTER TABLE `schedxactions` DISABLE KEYS */;
/*!40000 ALTER TABLE `schedxactions` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `slots`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `slots` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `obj_guid` varchar(32) NOT NULL,
  `name` varchar(4096) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `slot_type` int(11) NOT NULL,
  `int64_val` bigint(20) DEFAULT NULL,
  `string_val` varchar(4096) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `double_val` double DEFAULT NULL,
  `timespec_val` datetime DEFAULT '1970-01-01 00:00:00',
  `guid_val` varchar(32) DEFAULT NULL,
  `numeric_val_num` bigint(20) DEFAULT NULL,
  `numeric_val_denom` bigint(20) DEFAULT NULL,
  `gdate_val` date DEFAULT NULL,
  PRIMARY KEY (`id`),
  KEY `slots_guid_index` (`obj_guid`)
) ENGINE=InnoDB AUTO_INCREMENT=105 DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `slots` WRITE;
/*!40000 ALTER TABLE `slots` DISABLE KEYS */;
INSERT INTO `slots` VALUES
(6,'3ec7215f216e4224b8629fd5ed4246b2','date-posted',10,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,'2026-11-03'),
(7,'3ec7215f216e4224b8629fd5ed4246b2','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','132de61680274cb1a5fb476816ff6a42',0,1,NULL),
(8,'132de61680274cb1a5fb476816ff6a42','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','30e4e8f9023d4fb1b9a9a3f159269abc',0,1,NULL),
(9,'3ec7215f216e4224b8629fd5ed4246b2','trans-date-due',6,0,NULL,NULL,'2026-11-17 10:59:00',NULL,0,1,NULL),
(10,'3ec7215f216e4224b8629fd5ed4246b2','trans-read-only',4,0,'Generated from an invoice. Try unposting the invoice.',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(11,'3ec7215f216e4224b8629fd5ed4246b2','trans-txn-type',4,0,'I',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(12,'e84b0121c81d40ebb028cfb456a0e35f','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','106db9b0c1354375ac067be56c098680',0,1,NULL),
(13,'106db9b0c1354375ac067be56c098680','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','30e4e8f9023d4fb1b9a9a3f159269abc',0,1,NULL),
(14,'e84b0121c81d40ebb028cfb456a0e35f','title',4,0,'Invoice 000001',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(15,'30e4e8f9023d4fb1b9a9a3f159269abc','credit-note',1,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(21,'779bc6745a0f4e75b8da190eb9a612a7','date-posted',10,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,'2026-11-06'),
(22,'779bc6745a0f4e75b8da190eb9a612a7','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','a0bc2a5f0df84af894194af2e3e884d4',0,1,NULL),
(23,'a0bc2a5f0df84af894194af2e3e884d4','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','704bc4fb147c4edeb9d8079ab91204d1',0,1,NULL),
(24,'779bc6745a0f4e75b8da190eb9a612a7','trans-date-due',6,0,NULL,NULL,'2026-11-20 10:59:00',NULL,0,1,NULL),
(25,'779bc6745a0f4e75b8da190eb9a612a7','trans-read-only',4,0,'Generated from an invoice. Try unposting the invoice.',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(26,'779bc6745a0f4e75b8da190eb9a612a7','trans-txn-type',4,0,'I',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(27,'cc3f064207644fb4918a5134bd72b910','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','18f888e07f934d749f2c8795930b61c2',0,1,NULL),
(28,'18f888e07f934d749f2c8795930b61c2','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','704bc4fb147c4edeb9d8079ab91204d1',0,1,NULL),
(29,'cc3f064207644fb4918a5134bd72b910','title',4,0,'Invoice 000002',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(30,'704bc4fb147c4edeb9d8079ab91204d1','credit-note',1,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(35,'185509925e12409788e8842de1f1e5e1','date-posted',10,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,'2026-11-10'),
(36,'185509925e12409788e8842de1f1e5e1','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','bcad470d45194f0eb16f0b84e3d63972',0,1,NULL),
(37,'bcad470d45194f0eb16f0b84e3d63972','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','fb49535fd2794d19b9fd299a5b6596ba',0,1,NULL),
(38,'185509925e12409788e8842de1f1e5e1','trans-date-due',6,0,NULL,NULL,'2026-11-24 10:59:00',NULL,0,1,NULL),
(39,'185509925e12409788e8842de1f1e5e1','trans-read-only',4,0,'Generated from an invoice. Try unposting the invoice.',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(40,'185509925e12409788e8842de1f1e5e1','trans-txn-type',4,0,'I',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(41,'781016c4ecd44e83b309284c9a1bd676','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','420ef255142242fa95c66a6201e37f7c',0,1,NULL),
(42,'420ef255142242fa95c66a6201e37f7c','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','fb49535fd2794d19b9fd299a5b6596ba',0,1,NULL),
(43,'781016c4ecd44e83b309284c9a1bd676','title',4,0,'Invoice 000003',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(44,'fb49535fd2794d19b9fd299a5b6596ba','credit-note',1,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(45,'1e4d19d788f3421ca1791c9f3c2389dd','features',9,0,NULL,NULL,'1970-01-01 00:00:00','4fc0a21636ff46598c67d969b8ec0764',0,1,NULL),
(46,'4fc0a21636ff46598c67d969b8ec0764','features/Credit Notes',4,0,'Customer and vendor credit notes (requires at least GnuCash 2.5.0)',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(51,'a0c18f3a836b4df78ac39b6362ef8964','date-posted',10,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,'2026-11-13'),
(52,'a0c18f3a836b4df78ac39b6362ef8964','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','aa8f471c54a64d56a50f9c3f34cdd867',0,1,NULL),
(53,'aa8f471c54a64d56a50f9c3f34cdd867','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','698d82e66eac4bffb1d750525a1af721',0,1,NULL),
(54,'a0c18f3a836b4df78ac39b6362ef8964','trans-date-due',6,0,NULL,NULL,'2026-11-27 10:59:00',NULL,0,1,NULL),
(55,'a0c18f3a836b4df78ac39b6362ef8964','trans-read-only',4,0,'Generated from an invoice. Try unposting the invoice.',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(56,'a0c18f3a836b4df78ac39b6362ef8964','trans-txn-type',4,0,'I',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(57,'b27de7ce9d3a4f359ceeb131955041a6','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','f5cb044a515448dcb8f052e40cef20f4',0,1,NULL),
(58,'f5cb044a515448dcb8f052e40cef20f4','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','698d82e66eac4bffb1d750525a1af721',0,1,NULL),
(59,'b27de7ce9d3a4f359ceeb131955041a6','title',4,0,'Credit Note 000004',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(60,'698d82e66eac4bffb1d750525a1af721','credit-note',1,1,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(65,'90559bcddb444cfe8194590271979a1a','date-posted',10,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,'2026-11-17'),
(66,'90559bcddb444cfe8194590271979a1a','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','71e5d0e3fd7a4d6ea4a36c0be1a2126a',0,1,NULL),
(67,'71e5d0e3fd7a4d6ea4a36c0be1a2126a','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','4c688c832e9b425cb1e7c62e1a988c0e',0,1,NULL),
(68,'90559bcddb444cfe8194590271979a1a','trans-date-due',6,0,NULL,NULL,'2026-12-01 10:59:00',NULL,0,1,NULL),
(69,'90559bcddb444cfe8194590271979a1a','trans-read-only',4,0,'Generated from an invoice. Try unposting the invoice.',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(70,'90559bcddb444cfe8194590271979a1a','trans-txn-type',4,0,'I',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(74,'4c688c832e9b425cb1e7c62e1a988c0e','credit-note',1,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(81,'74fbba14742648479d0ba5aa3173cf31','trans-txn-type',4,0,'P',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(82,'ef4c764885a845609332cd40d22bfe1b','gncOwner',9,0,NULL,NULL,'1970-01-01 00:00:00','ad79079c5106432b9418a342291f62a5',0,1,NULL),
(83,'ad79079c5106432b9418a342291f62a5','gncOwner/owner-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','922cdc75186b439e8c9e657bd874c0a7',0,1,NULL),
(84,'ad79079c5106432b9418a342291f62a5','gncOwner/owner-type',1,2,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(85,'f54513343e8545fdbc5c7970d7fc203c','gncInvoice',9,0,NULL,NULL,'1970-01-01 00:00:00','2f5874cf0250477e987454c72c5053c7',0,1,NULL),
(86,'2f5874cf0250477e987454c72c5053c7','gncInvoice/invoice-guid',5,0,NULL,NULL,'1970-01-01 00:00:00','4c688c832e9b425cb1e7c62e1a988c0e',0,1,NULL),
(87,'f54513343e8545fdbc5c7970d7fc203c','title',4,0,'Invoice 000005',NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(89,'753a82d2fba546bf8bb67c3d1503e8e4','credit-note',1,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,NULL),
(90,'95474f5cd5b843ba83461701727baa3d','date-posted',10,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,'2026-11-01'),
(91,'1aa2f76ae83444ad91d5e62ec37b924b','date-posted',10,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,'2026-11-04'),
(92,'b1e46a919788468aaa4dff0f5b536d75','date-posted',10,0,NULL,NULL,'1970-01-01 00:00:00',NULL,0,1,'2026-11-18'),
(93,'1e4d19d788f3421ca1791c9f3c2389dd','options',9,0,NULL,0,NULL,'8c0978a433a949deb105a74d8bce3971',0,1,NULL),
(94,'8c0978a433a949deb105a74d8bce3971','options/Business',9,0,NULL,0,NULL,'87510d88873a4d5f894a648e98887eef',0,1,NULL),
(95,'87510d88873a4d5f894a648e98887eef','options/Business/Company Name',4,0,'Beispiel Software GmbH',0,NULL,NULL,0,1,NULL),
(96,'87510d88873a4d5f894a648e98887eef','options/Business/Company Address',4,0,'Beispielweg 1\n80331 München\nGermany',0,NULL,NULL,0,1,NULL),
(97,'87510d88873a4d5f894a648e98887eef','options/Business/Company Contact Person',4,0,'Max Beispiel',0,NULL,NULL,0,1,NULL),
(98,'87510d88873a4d5f894a648e98887eef','options/Business/Company Email Address',4,0,'rechnung@beispiel.example',0,NULL,NULL,0,1,NULL),
(99,'87510d88873a4d5f894a648e98887eef','options/Business/Company Phone Number',4,0,'+49 89 1234567',0,NULL,NULL,0,1,NULL),
(100,'87510d88873a4d5f894a648e98887eef','options/Business/Company Fax Number',4,0,'+49 89 1234568',0,NULL,NULL,0,1,NULL),
(101,'87510d88873a4d5f894a648e98887eef','options/Business/Company Website URL',4,0,'https://beispiel.example',0,NULL,NULL,0,1,NULL),
(102,'87510d88873a4d5f894a648e98887eef','options/Business/Company ID',4,0,'DE123456789',0,NULL,NULL,0,1,NULL),
(103,'8c0978a433a949deb105a74d8bce3971','options/Tax',9,0,NULL,0,NULL,'78850ce0f6dc4ad286eb5269204fa8ba',0,1,NULL),
(104,'78850ce0f6dc4ad286eb5269204fa8ba','options/Tax/Tax Number',4,0,'143/123/45678',0,NULL,NULL,0,1,NULL);
/*!40000 ALTER TABLE `slots` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `splits`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `splits` (
  `guid` varchar(32) NOT NULL,
  `tx_guid` varchar(32) NOT NULL,
  `account_guid` varchar(32) NOT NULL,
  `memo` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `action` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `reconcile_state` varchar(1) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `reconcile_date` datetime DEFAULT '1970-01-01 00:00:00',
  `value_num` bigint(20) NOT NULL,
  `value_denom` bigint(20) NOT NULL,
  `quantity_num` bigint(20) NOT NULL,
  `quantity_denom` bigint(20) NOT NULL,
  `lot_guid` varchar(32) DEFAULT NULL,
  PRIMARY KEY (`guid`),
  KEY `splits_tx_guid_index` (`tx_guid`),
  KEY `splits_account_guid_index` (`account_guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `splits` WRITE;
/*!40000 ALTER TABLE `splits` DISABLE KEYS */;
INSERT INTO `splits` VALUES
('15e789a1f15642998103a0b8af6d7742','b1e46a919788468aaa4dff0f5b536d75','a24d2dd556a74b2cb799b4878d778d8e','','','n','1970-01-01 00:00:00',-80000,100,-80000,100,NULL),
('18f60f746b164782a605362054cdbf77','185509925e12409788e8842de1f1e5e1','746d3a8298f945fb93031634dd4b235c','Invoice','Invoice','n','1970-01-01 00:00:00',0,100,0,100,NULL),
('27fecce03261453baa79f16cfc89ab34','a0c18f3a836b4df78ac39b6362ef8964','cca350063daa49b3a6b67c93835dc942','Invoice','Credit Note','n','1970-01-01 00:00:00',-5938,100,-5938,100,'b27de7ce9d3a4f359ceeb131955041a6'),
('32990544809040949e9020f69dbe4111','74fbba14742648479d0ba5aa3173cf31','a24d2dd556a74b2cb799b4878d778d8e','Payment 000005','Payment','n','1970-01-01 00:00:00',59500,100,59500,100,NULL),
('37b37b5c23914d729e1b7fd0515372be','b1e46a919788468aaa4dff0f5b536d75','9146668f9973472fbd40e95fe01f9a9c','','','n','1970-01-01 00:00:00',80000,100,80000,100,NULL),
('39f2dc07dd7f4ded823bd29b12980bc5','90559bcddb444cfe8194590271979a1a','b549777d81164c7f9b639195baf91206','Invoice','Invoice','n','1970-01-01 00:00:00',-9500,100,-9500,100,NULL),
('3e4570a7921f48338671d693d0cde7f9','779bc6745a0f4e75b8da190eb9a612a7','9c89fa4b069748b6a274c44933561f6f','Invoice','Invoice','n','1970-01-01 00:00:00',-420,100,-420,100,NULL),
('401ad08a0e364f0c9a9551e0d5c3b7a8','3ec7215f216e4224b8629fd5ed4246b2','9f0b626a262e406493b098dd485e7d31','Consulting','Invoice','n','1970-01-01 00:00:00',-85500,100,-85500,100,NULL),
('41641b745c324ee0bc66c2b1595a2775','779bc6745a0f4e75b8da190eb9a612a7','b549777d81164c7f9b639195baf91206','Invoice','Invoice','n','1970-01-01 00:00:00',-1900,100,-1900,100,NULL),
('5f1c3ce0bee044ddbbf201ed7fb97d9b','a0c18f3a836b4df78ac39b6362ef8964','9f0b626a262e406493b098dd485e7d31','Travel expenses refund','Credit Note','n','1970-01-01 00:00:00',4990,100,4990,100,NULL),
('6fc71475c98f4ebd950e5d7477ea64f5','3ec7215f216e4224b8629fd5ed4246b2','cca350063daa49b3a6b67c93835dc942','Invoice','Invoice','n','1970-01-01 00:00:00',107683,100,107683,100,'e84b0121c81d40ebb028cfb456a0e35f'),
('71b8e30031ed4b7e8b4785a4452bdddd','185509925e12409788e8842de1f1e5e1','9f0b626a262e406493b098dd485e7d31','Engineering services','Invoice','n','1970-01-01 00:00:00',-96000,100,-96000,100,NULL),
('7be23a2a2b6441f4b445528aa3710b2e','a0c18f3a836b4df78ac39b6362ef8964','b549777d81164c7f9b639195baf91206','Invoice','Credit Note','n','1970-01-01 00:00:00',948,100,948,100,NULL),
('9ced0a88d0a9433f90e4f28d95d1f79c','95474f5cd5b843ba83461701727baa3d','a24d2dd556a74b2cb799b4878d778d8e','','','n','1970-01-01 00:00:00',1000000,100,1000000,100,NULL),
('a232133ea57943eabb1c560c00450cd8','3ec7215f216e4224b8629fd5ed4246b2','9f0b626a262e406493b098dd485e7d31','Travel expenses','Invoice','n','1970-01-01 00:00:00',-4990,100,-4990,100,NULL),
('a9e9861ff35d49869843241674f64862','90559bcddb444cfe8194590271979a1a','cca350063daa49b3a6b67c93835dc942','Invoice','Invoice','n','1970-01-01 00:00:00',59500,100,59500,100,'f54513343e8545fdbc5c7970d7fc203c'),
('aba544bafcfb426199333aef105177ac','185509925e12409788e8842de1f1e5e1','cca350063daa49b3a6b67c93835dc942','Invoice','Invoice','n','1970-01-01 00:00:00',96000,100,96000,100,'781016c4ecd44e83b309284c9a1bd676'),
('aec2c764e03640c3a12bde4e4ca1e93e','779bc6745a0f4e75b8da190eb9a612a7','9f0b626a262e406493b098dd485e7d31','Software licence','Invoice','n','1970-01-01 00:00:00',-10000,100,-10000,100,NULL),
('aefcb18dff2e4d39a566a9edafbc6808','779bc6745a0f4e75b8da190eb9a612a7','9f0b626a262e406493b098dd485e7d31','Books','Invoice','n','1970-01-01 00:00:00',-6000,100,-6000,100,NULL),
('b373dc6eebc74894849da77f974e2451','1aa2f76ae83444ad91d5e62ec37b924b','9146668f9973472fbd40e95fe01f9a9c','','','n','1970-01-01 00:00:00',2380,100,2380,100,NULL),
('b7d48663a0434141992f877888f95f39','3ec7215f216e4224b8629fd5ed4246b2','b549777d81164c7f9b639195baf91206','Invoice','Invoice','n','1970-01-01 00:00:00',-17193,100,-17193,100,NULL),
('c00b4eb6321f4a05a03358b852ddc499','1aa2f76ae83444ad91d5e62ec37b924b','a24d2dd556a74b2cb799b4878d778d8e','','','n','1970-01-01 00:00:00',-2380,100,-2380,100,NULL),
('cd55426d62184f52a46b7bc8012c9dca','779bc6745a0f4e75b8da190eb9a612a7','cca350063daa49b3a6b67c93835dc942','Invoice','Invoice','n','1970-01-01 00:00:00',18320,100,18320,100,'cc3f064207644fb4918a5134bd72b910'),
('d768fbe092f244ccac56df60ef2ed34c','90559bcddb444cfe8194590271979a1a','9f0b626a262e406493b098dd485e7d31','Support','Invoice','n','1970-01-01 00:00:00',-50000,100,-50000,100,NULL),
('de0bd0b69d664a098425291b4995a360','74fbba14742648479d0ba5aa3173cf31','cca350063daa49b3a6b67c93835dc942','Payment 000005','Payment','n','1970-01-01 00:00:00',-59500,100,-59500,100,'f54513343e8545fdbc5c7970d7fc203c'),
('f3548b184ba548c7ba1fcc880d407179','95474f5cd5b843ba83461701727baa3d','e4c5b37fbeb047fdb0823250944888d7','','','n','1970-01-01 00:00:00',-1000000,100,-1000000,100,NULL);
/*!40000 ALTER TABLE `splits` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `taxtable_entries`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `taxtable_entries` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `taxtable` varchar(32) NOT NULL,
  `account` varchar(32) NOT NULL,
  `amount_num` bigint(20) NOT NULL,
  `amount_denom` bigint(20) NOT NULL,
  `type` int(11) NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB AUTO_INCREMENT=31 DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `taxtable_entries` WRITE;
/*!40000 ALTER TABLE `taxtable_entries` DISABLE KEYS */;
INSERT INTO `taxtable_entries` VALUES
(11,'e504f757f23143a289adb115dca2c09e','b549777d81164c7f9b639195baf91206',19,1,2),
(18,'d24cdcd97a264321829377a8888ebc65','9c89fa4b069748b6a274c44933561f6f',7,1,2),
(19,'bb675282d9e84bd4be71dc7054d841f1','9c89fa4b069748b6a274c44933561f6f',7,1,2),
(24,'3890241ae08c4f5390b9648813d2b212','746d3a8298f945fb93031634dd4b235c',0,1,2),
(25,'e0ed86769187417e9979ce2a6d9fcded','746d3a8298f945fb93031634dd4b235c',0,1,2),
(30,'df1552e0509d413487b1e2b6b1a96db1','b549777d81164c7f9b639195baf91206',19,1,2);
/*!40000 ALTER TABLE `taxtable_entries` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `taxtables`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `taxtables` (
  `guid` varchar(32) NOT NULL,
  `name` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `refcount` bigint(20) NOT NULL,
  `invisible` int(11) NOT NULL,
  `parent` varchar(32) DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `taxtables` WRITE;
/*!40000 ALTER TABLE `taxtables` DISABLE KEYS */;
INSERT INTO `taxtables` VALUES
('3890241ae08c4f5390b9648813d2b212','Reverse Charge',0,1,'e0ed86769187417e9979ce2a6d9fcded'),
('bb675282d9e84bd4be71dc7054d841f1','VAT 7%',0,0,NULL),
('d24cdcd97a264321829377a8888ebc65','VAT 7%',0,1,'bb675282d9e84bd4be71dc7054d841f1'),
('df1552e0509d413487b1e2b6b1a96db1','VAT 19%',4,0,NULL),
('e0ed86769187417e9979ce2a6d9fcded','Reverse Charge',0,0,NULL),
('e504f757f23143a289adb115dca2c09e','VAT 19%',0,1,'df1552e0509d413487b1e2b6b1a96db1');
/*!40000 ALTER TABLE `taxtables` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `transactions`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `transactions` (
  `guid` varchar(32) NOT NULL,
  `currency_guid` varchar(32) NOT NULL,
  `num` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `post_date` datetime DEFAULT '1970-01-01 00:00:00',
  `enter_date` datetime DEFAULT '1970-01-01 00:00:00',
  `description` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  PRIMARY KEY (`guid`),
  KEY `tx_post_date_index` (`post_date`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `transactions` WRITE;
/*!40000 ALTER TABLE `transactions` DISABLE KEYS */;
INSERT INTO `transactions` VALUES
('185509925e12409788e8842de1f1e5e1','2377cd48985f4c15acc99258c87ccc0c','000003','2026-11-10 10:59:00','2026-12-13 12:36:08','Albion Trading Ltd'),
('1aa2f76ae83444ad91d5e62ec37b924b','2377cd48985f4c15acc99258c87ccc0c','','2026-11-04 10:59:00','2026-12-13 12:36:08','Printer paper'),
('3ec7215f216e4224b8629fd5ed4246b2','2377cd48985f4c15acc99258c87ccc0c','000001','2026-11-03 10:59:00','2026-12-13 12:36:08','Muster GmbH'),
('74fbba14742648479d0ba5aa3173cf31','2377cd48985f4c15acc99258c87ccc0c','PAY-1','2026-11-20 10:59:00','2026-12-13 12:36:08','Acme Inc.'),
('779bc6745a0f4e75b8da190eb9a612a7','2377cd48985f4c15acc99258c87ccc0c','000002','2026-11-06 10:59:00','2026-12-13 12:36:08','Muster GmbH'),
('90559bcddb444cfe8194590271979a1a','2377cd48985f4c15acc99258c87ccc0c','000005','2026-11-17 10:59:00','2026-12-13 12:36:08','Acme Inc.'),
('95474f5cd5b843ba83461701727baa3d','2377cd48985f4c15acc99258c87ccc0c','','2026-11-01 10:59:00','2026-12-13 12:36:08','Opening balance'),
('a0c18f3a836b4df78ac39b6362ef8964','2377cd48985f4c15acc99258c87ccc0c','000004','2026-11-13 10:59:00','2026-12-13 12:36:08','Muster GmbH'),
('b1e46a919788468aaa4dff0f5b536d75','2377cd48985f4c15acc99258c87ccc0c','','2026-11-18 10:59:00','2026-12-13 12:36:08','Office rent');
/*!40000 ALTER TABLE `transactions` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `vendors`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `vendors` (
  `guid` varchar(32) NOT NULL,
  `name` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `id` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `notes` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `currency` varchar(32) NOT NULL,
  `active` int(11) NOT NULL,
  `tax_override` int(11) NOT NULL,
  `addr_name` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr1` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr2` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr3` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_addr4` varchar(1024) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_phone` varchar(128) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_fax` varchar(128) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `addr_email` varchar(256) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `terms` varchar(32) DEFAULT NULL,
  `tax_inc` varchar(2048) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci DEFAULT NULL,
  `tax_table` varchar(32) DEFAULT NULL,
  PRIMARY KEY (`guid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `vendors` WRITE;
/*!40000 ALTER TABLE `vendors` DISABLE KEYS */;
/*!40000 ALTER TABLE `vendors` ENABLE KEYS */;
UNLOCK TABLES;
DROP TABLE IF EXISTS `versions`;
/*!40101 SET @saved_cs_client     = @@character_set_client */;
/*!40101 SET character_set_client = utf8mb4 */;
CREATE TABLE `versions` (
  `table_name` varchar(50) CHARACTER SET utf8mb3 COLLATE utf8mb3_general_ci NOT NULL,
  `table_version` int(11) NOT NULL,
  PRIMARY KEY (`table_name`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_general_ci;
/*!40101 SET character_set_client = @saved_cs_client */;

LOCK TABLES `versions` WRITE;
/*!40000 ALTER TABLE `versions` DISABLE KEYS */;
INSERT INTO `versions` VALUES
('accounts',1),
('billterms',2),
('books',1),
('budgets',1),
('budget_amounts',1),
('commodities',1),
('customers',2),
('employees',2),
('entries',4),
('Gnucash',4000013),
('Gnucash-Resave',19920),
('invoices',4),
('jobs',1),
('lots',2),
('orders',1),
('prices',3),
('recurrences',2),
('schedxactions',1),
('slots',4),
('splits',5),
('taxtables',2),
('taxtable_entries',3),
('transactions',4),
('vendors',1);
/*!40000 ALTER TABLE `versions` ENABLE KEYS */;
UNLOCK TABLES;
/*!40103 SET TIME_ZONE=@OLD_TIME_ZONE */;

/*!40101 SET SQL_MODE=@OLD_SQL_MODE */;
/*!40014 SET FOREIGN_KEY_CHECKS=@OLD_FOREIGN_KEY_CHECKS */;
/*!40014 SET UNIQUE_CHECKS=@OLD_UNIQUE_CHECKS */;
/*!40101 SET CHARACTER_SET_CLIENT=@OLD_CHARACTER_SET_CLIENT */;
/*!40101 SET CHARACTER_SET_RESULTS=@OLD_CHARACTER_SET_RESULTS */;
/*!40101 SET COLLATION_CONNECTION=@OLD_COLLATION_CONNECTION */;
/*!40111 SET SQL_NOTES=@OLD_SQL_NOTES */;

