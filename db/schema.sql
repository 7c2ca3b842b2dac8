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
  OrganizationID INT NULL,
  IsWorker TINYINT NOT NULL DEFAULT 0,
  IsLocked TINYINT NOT NULL DEFAULT 0,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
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

-- ===== Master data shared by the modules: organisations, jobs, posts, goods, procedures, moulds =====
-- Trees (organisations, goods types) keep the parent's code as the prefix of the child's code.
CREATE TABLE IF NOT EXISTS TP_MST_Organization (
  OrganizationID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  OrganizationCode VARCHAR(50) NOT NULL,
  OrganizationName VARCHAR(100) NOT NULL,
  LeafFlag TINYINT NOT NULL DEFAULT 1,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Jobs (
  JobsID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  JobsCode VARCHAR(20) NOT NULL,
  JobsName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Post (
  PostID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  PostCode VARCHAR(20) NOT NULL,
  PostName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_GoodsType (
  GoodsTypeID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GoodsTypeCode VARCHAR(50) NOT NULL,
  GoodsTypeName VARCHAR(100) NOT NULL,
  LeafFlag TINYINT NOT NULL DEFAULT 1,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Goods (
  GoodsID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GoodsCode VARCHAR(50) NOT NULL,
  GoodsName VARCHAR(100) NOT NULL,
  GoodsTypeID INT NULL,
  GoodsSpecification VARCHAR(100) NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Procedure (
  ProcedureID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ProcedureCode VARCHAR(20) NOT NULL,
  ProcedureName VARCHAR(50) NOT NULL,
  DisplayNo INT NOT NULL DEFAULT 0,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- Goods that may pass a procedure
CREATE TABLE IF NOT EXISTS TP_MST_GoodsProcedure (
  ProcedureID INT NOT NULL,
  GoodsID INT NOT NULL,
  PRIMARY KEY (ProcedureID, GoodsID)
);

CREATE TABLE IF NOT EXISTS TP_MST_GMouldType (
  GMouldTypeID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GMouldTypeCode VARCHAR(20) NOT NULL,
  GMouldTypeName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Kiln (
  KilnID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  KilnCode VARCHAR(20) NOT NULL,
  KilnName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_KilnCar (
  KilnCarID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  KilnID INT NOT NULL,
  KilnCarCode VARCHAR(20) NOT NULL,
  KilnCarName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Defect (
  DefectID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DefectCode VARCHAR(20) NOT NULL,
  DefectName VARCHAR(50) NOT NULL,
  DefectTypeID INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_DefectPosition (
  DefectPositionID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DefectPositionCode VARCHAR(20) NOT NULL,
  DefectPositionName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Logo (
  LogoID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  LogoCode VARCHAR(20) NOT NULL,
  LogoName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_DataDictionary (
  DictionaryID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DictionaryType VARCHAR(20) NOT NULL,
  DictionaryValue VARCHAR(100) NOT NULL,
  DisplayNo INT NOT NULL DEFAULT 0,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- System settings (系统参数), e.g. S_PM_011
CREATE TABLE IF NOT EXISTS TP_MST_SystemSetting (
  AccountID INT NOT NULL,
  SettingCode VARCHAR(20) NOT NULL,
  SettingType VARCHAR(20) NOT NULL,
  SettingName VARCHAR(50) NOT NULL,
  SettingValue VARCHAR(200) NULL,
  PRIMARY KEY (AccountID, SettingCode)
);

-- Production lines and the grouting lines (灌浆线) with their mould positions
CREATE TABLE IF NOT EXISTS TP_PC_ProductionLine (
  ProductionLineID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ProductionLineCode VARCHAR(20) NOT NULL,
  ProductionLineName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_PC_GroutingLine (
  GroutingLineID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GroutingLineCode VARCHAR(20) NOT NULL,
  GroutingLineName VARCHAR(50) NOT NULL,
  GMouldTypeID INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- Staff (员工) and the staff a user acts for
CREATE TABLE IF NOT EXISTS TP_HR_Staff (
  StaffID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  StaffCode VARCHAR(20) NOT NULL,
  StaffName VARCHAR(50) NOT NULL,
  OrganizationID INT NULL,
  JobsID INT NULL,
  PostID INT NULL,
  StaffStatus TINYINT NOT NULL DEFAULT 1,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  SuperiorID INT NULL,
  BasicSalary DECIMAL(12,2) NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS TP_MST_UserStaff (
  UserID INT NOT NULL,
  StaffID INT NOT NULL,
  PRIMARY KEY (UserID, StaffID)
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

-- ===== System module: users =====

-- ===== System module: rights =====

-- ===== System module: organisations, jobs and posts =====

-- ===== System module: settings and report definitions =====

-- ===== System module: goods and mould types =====

-- ===== System module: kilns =====

-- ===== System module: defects =====

-- ===== System module: label printing =====

-- ===== Common module =====

-- ===== HR =====
-- TP_HR_Staff: StaffStatus 1 试用, 2 正式, 3 离职; ValueFlag 账号状态; SuperiorID 上级员工
CREATE TABLE IF NOT EXISTS TP_HR_StaffPhoto (
  PhotoID INT AUTO_INCREMENT PRIMARY KEY,
  StaffID INT NOT NULL,
  Photo LONGBLOB NOT NULL
);

-- 异动: RecordType 0 一般, 1 工种, 2 岗位, 3 部门, 4 离职, 5 转正; OldID 原工种/岗位/部门（离职、转正为原状态）
-- ApprovalState 0 待审, 1 通过, 2 驳回; ValueFlag 1 审核完成
CREATE TABLE IF NOT EXISTS TP_HR_StaffRecord (
  StaffRecordID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  StaffID INT NOT NULL,
  RecordType TINYINT NOT NULL,
  OldID INT NULL,
  TargetID INT NULL,
  RecordDate DATE NULL,
  Remarks VARCHAR(200) NULL,
  ApprovalState TINYINT NOT NULL DEFAULT 0,
  ApprovalUserID INT NULL,
  ApprovalMemo VARCHAR(200) NULL,
  ApprovalTime DATETIME NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 0,
  CreateUserID INT NOT NULL,
  OPTimeStamp DATETIME(6) NOT NULL DEFAULT CURRENT_TIMESTAMP(6)
);

CREATE TABLE IF NOT EXISTS TP_HR_StaffAttendance (
  AttendanceID INT AUTO_INCREMENT PRIMARY KEY,
  StaffID INT NOT NULL,
  AttendanceDate DATE NOT NULL,
  WorkHours DECIMAL(6,2) NOT NULL DEFAULT 0,
  OvertimeHours DECIMAL(6,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  UNIQUE KEY (StaffID, AttendanceDate)
);

-- 行政记录（奖惩）: Amount 奖为正、罚为负; ApprovalState、ValueFlag 同异动
CREATE TABLE IF NOT EXISTS TP_HR_StaffAdminRAP (
  RAPID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  StaffID INT NOT NULL,
  RAPDate DATE NOT NULL,
  RAPContent VARCHAR(200) NULL,
  Amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  ApprovalState TINYINT NOT NULL DEFAULT 0,
  ApprovalUserID INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 0,
  CreateUserID INT NOT NULL,
  OPTimeStamp DATETIME(6) NOT NULL DEFAULT CURRENT_TIMESTAMP(6)
);

CREATE TABLE IF NOT EXISTS TP_HR_StaffDailyMeal (
  MealID INT AUTO_INCREMENT PRIMARY KEY,
  StaffID INT NOT NULL,
  MealDate DATE NOT NULL,
  MealCount INT NOT NULL DEFAULT 0,
  MealAmount DECIMAL(12,2) NOT NULL DEFAULT 0,
  UNIQUE KEY (StaffID, MealDate)
);

CREATE TABLE IF NOT EXISTS TP_HR_SalaryMain (
  MainId INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BeginDate DATE NOT NULL,
  EndDate DATE NOT NULL,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_HR_StaffSalary (
  StaffSalaryID INT AUTO_INCREMENT PRIMARY KEY,
  MainId INT NOT NULL,
  StaffID INT NOT NULL,
  BasicSalary DECIMAL(12,2) NOT NULL DEFAULT 0,
  WorkDays INT NOT NULL DEFAULT 0,
  MealAmount DECIMAL(12,2) NOT NULL DEFAULT 0,
  RAPAmount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Salary DECIMAL(12,2) AS (BasicSalary + RAPAmount - MealAmount) PERSISTENT,
  AuditFlag TINYINT NOT NULL DEFAULT 0,
  AuditUserID INT NULL
);

-- 工资明细（结算时的基础数据: 奖惩等）
CREATE TABLE IF NOT EXISTS TP_HR_StaffSalaryItem (
  StaffSalaryID INT NOT NULL,
  ItemName VARCHAR(200) NULL,
  Amount DECIMAL(12,2) NOT NULL DEFAULT 0
);

-- ===== Piecework and payroll (PAM) =====

-- ===== Payroll documents (TAT) =====

-- ===== Production planning (PP) =====

-- ===== Production control (PC) =====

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

-- ===== Reports =====

-- ===== SAP data exchange =====

-- ===== Handheld scanner (PDA) =====
