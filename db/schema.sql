-- Back end database (MariaDB). Every table, one section per module; loaded again it keeps what is there.

-- ===== System: accounts, users, login records =====
CREATE TABLE IF NOT EXISTS TP_MST_Account (
  AccountID INT AUTO_INCREMENT PRIMARY KEY,
  AccountCode VARCHAR(20) NOT NULL UNIQUE,
  AccountName VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_User (
  UserID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  UserCode VARCHAR(20) NOT NULL,
  UserName VARCHAR(50) NOT NULL,
  Password VARCHAR(50) NOT NULL,
  SessionKey VARCHAR(40) NULL,
  UNIQUE KEY (AccountID, UserCode)
);

-- LoginType: 0 login, 1 logout, 3 refresh
CREATE TABLE IF NOT EXISTS TP_SYS_LoginLog (
  LoginLogID INT AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  LoginType VARCHAR(2) NOT NULL,
  SessionKey VARCHAR(40) NULL,
  LoginTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

INSERT IGNORE INTO TP_MST_Account (AccountID, AccountCode, AccountName) VALUES (1, 'IBOSS', 'IBOSS');
INSERT IGNORE INTO TP_MST_User (UserID, AccountID, UserCode, UserName, Password) VALUES (1, 1, 'admin', 'Administrator', 'admin');

-- ===== Master data: goods, procedures, report procedures =====
CREATE TABLE IF NOT EXISTS TP_MST_Goods (
  GoodsID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GoodsCode VARCHAR(50) NOT NULL,
  GoodsName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Procedure (
  ProcedureID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ProcedureCode VARCHAR(20) NOT NULL,
  ProcedureName VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_RptProcedure (
  RptProcedureID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  RptProcedureCode VARCHAR(20) NOT NULL,
  RptProcedureName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS TP_MST_RptSourceProcedure (
  RptProcedureID INT NOT NULL,
  ProcedureID INT NOT NULL,
  PRIMARY KEY (RptProcedureID, ProcedureID)
);

-- ===== Production management =====
CREATE TABLE IF NOT EXISTS TP_PM_ProductionData (
  ProductionDataID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  ProcedureID INT NOT NULL,
  UserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
