-- Back end database (MariaDB). Every table, one section per module; loaded again it keeps what is there.

-- ===== System: accounts, users, login records =====
CREATE TABLE IF NOT EXISTS TP_MST_Account (
  AccountID INT AUTO_INCREMENT PRIMARY KEY,
  AccountCode VARCHAR(20) NOT NULL UNIQUE,
  AccountName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1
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
  WorkCode VARCHAR(20) NULL,
  PLCID INT NULL,
  UNIQUE KEY (AccountID, UserCode),
  UNIQUE KEY (AccountID, WorkCode)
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
  JobsPriceType INT NULL,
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
  MaterialCode VARCHAR(50) NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  PlatelitNum INT NULL,
  SeatCoverCode VARCHAR(50) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Procedure (
  ProcedureID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ProcedureCode VARCHAR(20) NOT NULL,
  ProcedureName VARCHAR(50) NOT NULL,
  DisplayNo INT NOT NULL DEFAULT 0,
  ProductionLineID INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  ModelType TINYINT NOT NULL DEFAULT 0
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
-- 代码所读的参数，各账套一行（新账套由 SaveAccountData 建）；值未设时按代码的缺省
INSERT IGNORE INTO TP_MST_SystemSetting (AccountID, SettingCode, SettingType, SettingName) VALUES (1, 'S_MST_SettlementDay', 'MST', '每月结算日'),
  (1, 'S_PM_011', 'PM', '成品装车设置1'), (1, 'S_PM_012', 'PM', '成品装车设置2'), (1, 'S_PM_013', 'PM', '成品装车设置3'), (1, 'S_PM_SemiCheck', 'PM', '半成品检验功能状态');

-- Production lines and the grouting lines (灌浆线) with their mould positions
CREATE TABLE IF NOT EXISTS TP_PC_ProductionLine (
  ProductionLineID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ProductionLineCode VARCHAR(20) NOT NULL,
  ProductionLineName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  ProductionFlag TINYINT NOT NULL DEFAULT 1,
  ReadyFlag TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS TP_PC_GroutingLine (
  GroutingLineID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GroutingLineCode VARCHAR(20) NOT NULL,
  GroutingLineName VARCHAR(50) NOT NULL,
  GMouldTypeID INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  OPTimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Mould positions of a grouting line (成型线模具配模明细); DetailStatus: 1 running, 2 stopped, 3 under repair, 4 being changed, 5 unloaded
CREATE TABLE IF NOT EXISTS TP_PC_GroutingLineDetail (
  GroutingLineDetailID INT AUTO_INCREMENT PRIMARY KEY,
  GroutingLineID INT NOT NULL,
  GroutingMouldCode VARCHAR(20) NOT NULL,
  MouldID INT NULL,
  GoodsID INT NULL,
  MouldOutputNo INT NOT NULL DEFAULT 1,
  StandardGroutingCount INT NOT NULL DEFAULT 0,
  GroutingCount INT NOT NULL DEFAULT 0,
  DetailStatus TINYINT NOT NULL DEFAULT 1,
  OPTimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Remarks VARCHAR(200) NULL,
  MouldCode VARCHAR(50) NULL
);

-- Moulds (模具); MouldStatus: 1 in stock, 3 issued / in use, 4 scrapped; UserID: 制模工号
CREATE TABLE IF NOT EXISTS TP_PC_Mould (
  MouldID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  MouldCode VARCHAR(50) NOT NULL,
  MouldBarcode VARCHAR(50) NOT NULL,
  GoodsID INT NULL,
  GMouldTypeID INT NULL,
  MouldStatus TINYINT NOT NULL DEFAULT 1,
  ProductionDate DATE NULL,
  MouldOutputNo INT NOT NULL DEFAULT 1,
  GroutingCount INT NOT NULL DEFAULT 0,
  UserID INT NULL,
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
  TecDepID INT NULL,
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
-- Staff deployed (布署) under a user: for the user's job UJobsID the staff member works as SJobsID
CREATE TABLE IF NOT EXISTS TP_MST_UserDeployStaff (
  UserID INT NOT NULL,
  UJobsID INT NOT NULL,
  StaffID INT NOT NULL,
  SJobsID INT NULL,
  PRIMARY KEY (UserID, UJobsID, StaffID)
);

-- ===== System module: rights =====
-- Data rights (用户权限): PurviewType is the kind of data, PurviewID the row of that kind
CREATE TABLE IF NOT EXISTS TP_MST_UserPurview (
  UserID INT NOT NULL,
  PurviewType INT NOT NULL,
  PurviewID INT NOT NULL,
  PRIMARY KEY (UserID, PurviewType, PurviewID)
);

-- Function rights (功能权限) on the functions of host/FunctionRight.txt; RightType 1 client, 2 handheld;
-- LicenseType as the client sent it
CREATE TABLE IF NOT EXISTS TP_MST_UserFunctionRight (
  UserID INT NOT NULL,
  RightType TINYINT NOT NULL,
  FunctionCode VARCHAR(20) NOT NULL,
  LicenseType INT NOT NULL,
  PRIMARY KEY (UserID, RightType, FunctionCode)
);

-- ===== System module: organisations, jobs and posts =====
-- 内部组织（员工所在的见 TP_HR_Staff.TecDepID）
CREATE TABLE IF NOT EXISTS TP_MST_TecDep (
  TecDepID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  TecDepCode VARCHAR(20) NOT NULL,
  TecDepName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- 内部组织调动：员工调入 TecDepID
CREATE TABLE IF NOT EXISTS TP_MST_Transfer (
  PTID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  TransferDate DATE NOT NULL,
  TecDepID INT NOT NULL,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- 调动的员工和他调出的内部组织
CREATE TABLE IF NOT EXISTS TP_MST_TransferDetail (
  PTID INT NOT NULL,
  StaffID INT NOT NULL,
  FromTecDepID INT NULL,
  PRIMARY KEY (PTID, StaffID)
);

-- 系统固定列表，ListType: ProcessModelType 流程模式类型, AuditStatus 审核状态, JobsPriceType 职位计价类型
CREATE TABLE IF NOT EXISTS TP_SYS_ListItem (
  ListType VARCHAR(20) NOT NULL,
  ItemValue INT NOT NULL,
  ItemName VARCHAR(50) NOT NULL,
  DisplayNo INT NOT NULL DEFAULT 0,
  PRIMARY KEY (ListType, ItemValue)
);
INSERT IGNORE INTO TP_SYS_ListItem (ListType, ItemValue, ItemName) VALUES ('AuditStatus', 0, '待审核'), ('AuditStatus', 1, '审核通过'),
  ('AuditStatus', 2, '审核不通过'), ('ProcessModelType', 0, '普通'), ('ProcessModelType', 1, '装窑车'), ('ProcessModelType', 2, '卸窑车'),
  ('ProcessModelType', 3, '成品');

-- ===== System module: settings and report definitions =====

-- ===== System module: goods and mould types =====
-- Goods grades; GoodsLevelTypeID is the grade type that production data records
CREATE TABLE IF NOT EXISTS TP_MST_GoodsLevel (
  GoodsLevelID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GoodsLevelCode VARCHAR(20) NOT NULL,
  GoodsLevelName VARCHAR(50) NOT NULL,
  GoodsLevelTypeID INT NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- Files of a goods (paths of uploaded files)
CREATE TABLE IF NOT EXISTS TP_MST_GoodsImage (
  GoodsImageID INT AUTO_INCREMENT PRIMARY KEY,
  GoodsID INT NOT NULL,
  FileName VARCHAR(200) NULL,
  FilePath VARCHAR(500) NULL,
  KEY (GoodsID)
);

CREATE TABLE IF NOT EXISTS TP_MST_GoodsAttachment (
  GoodsAttachmentID INT AUTO_INCREMENT PRIMARY KEY,
  GoodsID INT NOT NULL,
  FileName VARCHAR(200) NULL,
  FilePath VARCHAR(500) NULL,
  KEY (GoodsID)
);

-- SAP material master; a goods names its material by TP_MST_Goods.MaterialCode
CREATE TABLE IF NOT EXISTS TP_MST_SAPMaterial (
  AccountID INT NOT NULL,
  MaterialCode VARCHAR(50) NOT NULL,
  MaterialName VARCHAR(100) NOT NULL,
  PRIMARY KEY (AccountID, MaterialCode)
);

-- ===== System module: kilns =====
CREATE TABLE IF NOT EXISTS TP_MST_Thermometer (
  ThermometerID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ThermometerCode VARCHAR(20) NOT NULL,
  ThermometerName VARCHAR(50) NOT NULL,
  KilnID INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- ===== System module: defects =====
CREATE TABLE IF NOT EXISTS TP_MST_DefectType (
  DefectTypeID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DefectTypeCode VARCHAR(20) NOT NULL,
  DefectTypeName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- 缺陷罚分 (penalty) and 缺陷扣分 (deduction from the product's score)
CREATE TABLE IF NOT EXISTS TP_MST_DefectFine (
  DefectFineID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DefectFineCode VARCHAR(20) NOT NULL,
  DefectFineValue VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_DefectDeduction (
  DefectDeductionID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DefectDeductionCode VARCHAR(20) NOT NULL,
  DefectDeductionNum DECIMAL(10,2) NOT NULL DEFAULT 0,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- 关联组: which fine / deduction a defect (at a position; NULL = any position) carries
CREATE TABLE IF NOT EXISTS TP_MST_DefectFineRelation (
  DefectFineRelationID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DefectFineID INT NOT NULL,
  DefectID INT NOT NULL,
  DefectPositionID INT NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_DefectDeductionRelation (
  DefectDeductionRelationID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DefectDeductionID INT NOT NULL,
  DefectID INT NOT NULL,
  DefectPositionID INT NULL
);

-- 半成品检验: check types (system codes, no account), its defects and defect positions
CREATE TABLE IF NOT EXISTS TP_SYS_SemiCheckType (
  SemiCheckTypeID INT AUTO_INCREMENT PRIMARY KEY,
  SemiCheckTypeName VARCHAR(50) NOT NULL,
  DisplayNo INT NOT NULL DEFAULT 0
);
INSERT IGNORE INTO TP_SYS_SemiCheckType (SemiCheckTypeID, SemiCheckTypeName) VALUES (1, '检验'), (2, '复检');

CREATE TABLE IF NOT EXISTS TP_MST_SemiCheckDefect (
  SemiCheckDefectID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  SemiCheckTypeID INT NULL,
  DefectCode VARCHAR(20) NOT NULL,
  DefectName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_ScDefectPosition (
  ScDefectPositionID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DefectPositionCode VARCHAR(20) NOT NULL,
  DefectPositionName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- ===== System module: label printing =====
-- Label templates: barcode printing (InvoiceLayout) and mould labels (MouldLableLayout) share one structure.
-- LayoutData holds the designed template; the print count of a code is the number of its rows in the log.
CREATE TABLE IF NOT EXISTS TP_MST_BarCodePrintLayout (
  LayoutID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  LayoutName VARCHAR(50) NOT NULL,
  LayoutData LONGTEXT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  UpdateUserID INT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE IF NOT EXISTS TP_MST_MouldLablePrintLayout LIKE TP_MST_BarCodePrintLayout;

CREATE TABLE IF NOT EXISTS TP_MST_BarCodePrintLog (
  PrintLogID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  LayoutID INT NULL,
  BarCode VARCHAR(50) NOT NULL,
  UserID INT NOT NULL,
  PrintTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (AccountID, BarCode)
);
CREATE TABLE IF NOT EXISTS TP_MST_MouldLablePrintLog LIKE TP_MST_BarCodePrintLog;

-- Worker groups (班组)
CREATE TABLE IF NOT EXISTS TP_MST_WorkerGroup (
  WorkerGroupID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  WorkerGroupCode VARCHAR(20) NOT NULL,
  WorkerGroupName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  UNIQUE KEY (AccountID, WorkerGroupCode)
);

-- Scrap reasons (报废原因); the key is spelt as the scanner sends it back (ScrapRreasonID)
CREATE TABLE IF NOT EXISTS TP_MST_ScrapReason (
  ScrapRreasonID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ScrapReasonCode VARCHAR(20) NOT NULL,
  ScrapReasonName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- ===== Common module =====
-- Barcode printers (MST0412) and PLCs (MST0413)
CREATE TABLE IF NOT EXISTS TP_MST_BarcodePrinter (
  BarcodePrinterID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  Code VARCHAR(20) NOT NULL,
  Name VARCHAR(50) NOT NULL,
  IP VARCHAR(50) NULL,
  Port INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_PLC (
  PLCID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  Code VARCHAR(20) NOT NULL,
  Name VARCHAR(50) NOT NULL,
  IP VARCHAR(50) NULL,
  Port INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- Mould material suppliers (MST0414)
CREATE TABLE IF NOT EXISTS TP_MST_MouldMaterialSupplier (
  SupplierID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  SupplierCode VARCHAR(20) NOT NULL,
  SupplierName VARCHAR(100) NOT NULL,
  Contact VARCHAR(50) NULL,
  Telephone VARCHAR(30) NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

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
-- Pay plans (工资方案); a job type (TP_MST_Jobs) is paid by one plan, which pays its wage types
CREATE TABLE IF NOT EXISTS TP_PAM_PayPlan (
  PayPlanID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  PayPlanName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_PAM_JobsPayPlan (
  JobsID INT PRIMARY KEY,
  PayPlanID INT NOT NULL
);

CREATE TABLE IF NOT EXISTS TP_PAM_WagesType (
  WagesTypeID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  WagesTypeName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS TP_PAM_JobsWagesType (
  PayPlanID INT NOT NULL,
  WagesTypeID INT NOT NULL,
  PRIMARY KEY (PayPlanID, WagesTypeID)
);

-- Piece price of a goods at a procedure under a wage type (工序工资类型)
CREATE TABLE IF NOT EXISTS TP_PAM_GoodsWagesType (
  GoodsWagesTypeID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  WagesTypeID INT NOT NULL,
  GoodsID INT NOT NULL,
  ProcedureID INT NOT NULL,
  UnitPrice DECIMAL(12,4) NOT NULL DEFAULT 0
);

-- Piecework rules (计件制度): the procedures at which a plan counts pieces
CREATE TABLE IF NOT EXISTS TP_PAM_PieceTactics (
  PieceTacticsID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  PieceTacticsName VARCHAR(50) NOT NULL,
  PayPlanID INT NOT NULL,
  ProcedureID INT NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- Quality audits (品质稽核): UnitAmount per counted piece whose barcode reached the base procedure
CREATE TABLE IF NOT EXISTS TP_PAM_QualityASSTactics (
  QualityASSTacticsID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  QualityTacticsName VARCHAR(50) NOT NULL,
  PayPlanID INT NOT NULL,
  QualityBaseProcedureID INT NOT NULL,
  UnitAmount DECIMAL(12,4) NOT NULL DEFAULT 0,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- Administrative audits (行政稽核): a staff member's reward (+) or fine (-); AuditStatus 0 open, 1 approved, 2 rejected
CREATE TABLE IF NOT EXISTS TP_PAM_AdminEXA (
  AdminEXAID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  StaffID INT NOT NULL,
  EXADate DATE NOT NULL,
  Amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  AuditStatus TINYINT NOT NULL DEFAULT 0,
  AuditUserID INT NULL,
  CreateUserID INT NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  OPTimeStamp DATETIME(6) NOT NULL DEFAULT CURRENT_TIMESTAMP(6)
);

-- Payroll (工资表) of a month (YYYYMM) for the period StartDate..EndDate
CREATE TABLE IF NOT EXISTS TP_PAM_Payroll (
  PayrollID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  YYYYMM CHAR(6) NOT NULL,
  StaffID INT NOT NULL,
  StartDate DATE NOT NULL,
  EndDate DATE NOT NULL,
  PieceWages DECIMAL(12,2) NOT NULL DEFAULT 0,
  QualityWages DECIMAL(12,2) NOT NULL DEFAULT 0,
  AdminAmount DECIMAL(12,2) NOT NULL DEFAULT 0,
  ChangeAmount DECIMAL(12,2) NOT NULL DEFAULT 0,
  TotalWages DECIMAL(12,2) AS (PieceWages + QualityWages + AdminAmount + ChangeAmount) VIRTUAL,
  AuditStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  UNIQUE KEY (AccountID, YYYYMM, StaffID)
);

-- ===== Payroll documents (TAT) =====
-- Document headers: the same columns in each, only the key differs. DocumentStatus: 0 new (may be edited, audited), 1 audited, 2 stopped (终止).
-- Detail rows are replaced as a whole while the document is new.
CREATE TABLE IF NOT EXISTS TP_TAT_DefectFine (
  DefectFineID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DocumentCode VARCHAR(50) NULL,
  DocumentDate DATE NOT NULL,
  DocumentStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_TAT_BasicSalary (
  BasicSalaryID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DocumentCode VARCHAR(50) NULL,
  DocumentDate DATE NOT NULL,
  DocumentStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_TAT_Attendance (
  AttendanceID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DocumentCode VARCHAR(50) NULL,
  DocumentDate DATE NOT NULL,
  DocumentStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_TAT_Wages (
  WagesID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DocumentCode VARCHAR(50) NULL,
  DocumentDate DATE NOT NULL,
  DocumentStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_TAT_Quality (
  QualityID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DocumentCode VARCHAR(50) NULL,
  DocumentDate DATE NOT NULL,
  DocumentStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_TAT_Progress (
  ProgressID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DocumentCode VARCHAR(50) NULL,
  DocumentDate DATE NOT NULL,
  DocumentStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_TAT_Administration (
  AdministrationID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DocumentCode VARCHAR(50) NULL,
  DocumentDate DATE NOT NULL,
  DocumentStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_TAT_ManagerSalary (
  ManagerSalaryID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DocumentCode VARCHAR(50) NULL,
  DocumentDate DATE NOT NULL,
  DocumentStatus TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_TAT_DefectFineDetail (
  DefectFineDetailID INT AUTO_INCREMENT PRIMARY KEY,
  DefectFineID INT NOT NULL,
  StaffID INT NOT NULL,
  DefectID INT NULL,
  Amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_TAT_BasicSalaryDetail (
  BasicSalaryDetailID INT AUTO_INCREMENT PRIMARY KEY,
  BasicSalaryID INT NOT NULL,
  StaffID INT NOT NULL,
  JobsID INT NULL,
  Amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL
);

-- Amount: reward > 0, penalty < 0 (also for Progress and Administration)
CREATE TABLE IF NOT EXISTS TP_TAT_QualityDetail (
  QualityDetailID INT AUTO_INCREMENT PRIMARY KEY,
  QualityID INT NOT NULL,
  StaffID INT NOT NULL,
  GoodsID INT NULL,
  DefectID INT NULL,
  Amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_TAT_ProgressDetail (
  ProgressDetailID INT AUTO_INCREMENT PRIMARY KEY,
  ProgressID INT NOT NULL,
  StaffID INT NOT NULL,
  ProcedureID INT NULL,
  Amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_TAT_AdministrationDetail (
  AdministrationDetailID INT AUTO_INCREMENT PRIMARY KEY,
  AdministrationID INT NOT NULL,
  StaffID INT NOT NULL,
  Amount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL
);

-- Attendance fine rules per job (工种): fine per absent day and per late arrival
CREATE TABLE IF NOT EXISTS TP_TAT_AttFinesRules (
  AttFinesRulesID INT AUTO_INCREMENT PRIMARY KEY,
  AttendanceID INT NOT NULL,
  JobsID INT NOT NULL,
  AbsentFine DECIMAL(12,2) NOT NULL DEFAULT 0,
  LateFine DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  UNIQUE KEY (AttendanceID, JobsID)
);

CREATE TABLE IF NOT EXISTS TP_TAT_AttendanceDetail (
  AttendanceDetailID INT AUTO_INCREMENT PRIMARY KEY,
  AttendanceID INT NOT NULL,
  JobsID INT NOT NULL,
  StaffID INT NOT NULL,
  WorkDays DECIMAL(5,1) NOT NULL DEFAULT 0,
  AbsentDays DECIMAL(5,1) NOT NULL DEFAULT 0,
  LateTimes INT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL
);

-- Piece-rate categories (工序类别) of a wages document: the procedure whose production rows they are paid for
CREATE TABLE IF NOT EXISTS TP_TAT_WagesDetail (
  WagesDetailID INT AUTO_INCREMENT PRIMARY KEY,
  WagesID INT NOT NULL,
  JobsID INT NOT NULL,
  ProcedureID INT NOT NULL,
  Remarks VARCHAR(200) NULL,
  UNIQUE KEY (WagesID, JobsID)
);

CREATE TABLE IF NOT EXISTS TP_TAT_WagesGoodsDetail (
  WagesGoodsDetailID INT AUTO_INCREMENT PRIMARY KEY,
  WagesID INT NOT NULL,
  JobsID INT NOT NULL,
  GoodsID INT NOT NULL,
  UnitPrice DECIMAL(12,4) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL
);

-- Managers (管理人) of a manager bonus and their group members
CREATE TABLE IF NOT EXISTS TP_TAT_Managers (
  ManagersID INT AUTO_INCREMENT PRIMARY KEY,
  ManagerSalaryID INT NOT NULL,
  StaffID INT NOT NULL,
  BonusAmount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_TAT_Members (
  MembersID INT AUTO_INCREMENT PRIMARY KEY,
  ManagerSalaryID INT NOT NULL,
  ManagersID INT NOT NULL,
  StaffID INT NOT NULL,
  Remarks VARCHAR(200) NULL
);

-- Salary strategies (工资策略), valid from BeginDate to EndDate (open when null)
CREATE TABLE IF NOT EXISTS TP_TAT_SalaryStrategy (
  SalaryStrategyID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  StrategyCode VARCHAR(20) NOT NULL,
  StrategyName VARCHAR(50) NOT NULL,
  BeginDate DATE NOT NULL,
  EndDate DATE NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- ===== Production planning (PP) =====
-- Named sequences (Seq): the last number handed out
CREATE TABLE IF NOT EXISTS TP_PP_Sequence (
  SeqName VARCHAR(50) PRIMARY KEY,
  SeqValue INT NOT NULL
);

CREATE TABLE IF NOT EXISTS TP_PP_PlanType (
  PlanTypeID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  PlanTypeCode VARCHAR(20) NOT NULL,
  PlanTypeName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- Yearly, monthly (PlanMonth: its first day) and daily plans: versions (PlanVer, numbered per plan type) for a period,
-- each with its goods lines
CREATE TABLE IF NOT EXISTS TP_PP_PlanYear (
  PlanID INT AUTO_INCREMENT PRIMARY KEY,
  PlanTypeID INT NOT NULL,
  PlanVer INT NOT NULL,
  PlanYear INT NOT NULL,
  PlanCode VARCHAR(50) NULL,
  Remarks VARCHAR(200) NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_PP_PlanYearGoods (
  PlanGoodsID INT AUTO_INCREMENT PRIMARY KEY,
  PlanID INT NOT NULL,
  GoodsID INT NOT NULL,
  PlanNum INT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  UNIQUE KEY (PlanID, GoodsID)
);

CREATE TABLE IF NOT EXISTS TP_PP_PlanMonth (
  PlanID INT AUTO_INCREMENT PRIMARY KEY,
  PlanTypeID INT NOT NULL,
  PlanVer INT NOT NULL,
  PlanMonth DATE NOT NULL,
  PlanCode VARCHAR(50) NULL,
  Remarks VARCHAR(200) NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_PP_PlanMonthGoods (
  PlanGoodsID INT AUTO_INCREMENT PRIMARY KEY,
  PlanID INT NOT NULL,
  GoodsID INT NOT NULL,
  PlanNum INT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  UNIQUE KEY (PlanID, GoodsID)
);

CREATE TABLE IF NOT EXISTS TP_PP_PlanDay (
  PlanID INT AUTO_INCREMENT PRIMARY KEY,
  PlanTypeID INT NOT NULL,
  PlanVer INT NOT NULL,
  PlanDate DATE NOT NULL,
  PlanCode VARCHAR(50) NULL,
  Remarks VARCHAR(200) NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_PP_PlanDayGoods (
  PlanGoodsID INT AUTO_INCREMENT PRIMARY KEY,
  PlanID INT NOT NULL,
  GoodsID INT NOT NULL,
  PlanNum INT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  UNIQUE KEY (PlanID, GoodsID)
);

-- ===== Production control (PC) =====
-- PCModuleServiceNew
-- 班组（FPC0402）及组员
CREATE TABLE IF NOT EXISTS TP_PC_Team (
  TeamID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  TeamCode VARCHAR(20) NOT NULL,
  TeamName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_PC_TeamDetail (
  TeamID INT NOT NULL,
  StaffID INT NOT NULL,
  JobsID INT NULL,
  PRIMARY KEY (TeamID, StaffID)
);

-- 人员指定工段（FPC0602）：用户负责的成型线
CREATE TABLE IF NOT EXISTS TP_PC_UserGroutingLine (
  UserID INT NOT NULL,
  GroutingLineID INT NOT NULL,
  PRIMARY KEY (UserID, GroutingLineID)
);

-- 模具履历；MouldOperationType: 1 登记, 2 报损, 3 撤销报损, 4 领用, 5 回收, -1 变更型号, 6 成型线报损, 7 条码变更
CREATE TABLE IF NOT EXISTS TP_PC_MouldRecord (
  MouldRecordID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  MouldID INT NOT NULL,
  MouldOperationType INT NOT NULL,
  MouldBarcode VARCHAR(50) NULL,
  NewMouldBarcode VARCHAR(50) NULL,
  GoodsID INT NULL,
  ScrapReason INT NULL,
  ScrapResponsibility VARCHAR(50) NULL,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (MouldID)
);

-- 模具盘点（FPC1101）；明细在建单时取当时的模具，CheckedFlag 1 为已盘到
CREATE TABLE IF NOT EXISTS TP_PC_MouldChecked (
  CheckedID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  CheckedName VARCHAR(50) NOT NULL,
  CheckedDate DATE NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_PC_MouldCheckedDetail (
  CheckedID INT NOT NULL,
  MouldID INT NOT NULL,
  CheckedFlag TINYINT NOT NULL DEFAULT 0,
  CheckedUserID INT NULL,
  CheckedTime DATETIME NULL,
  PRIMARY KEY (CheckedID, MouldID)
);

-- 插件（FPC1201-1204）；PluginStatus: 0 未入库, 1 在库, 2 出库
CREATE TABLE IF NOT EXISTS TP_PC_Plugin (
  PluginID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  PluginCode VARCHAR(50) NOT NULL,
  PluginName VARCHAR(50) NOT NULL,
  GoodsID INT NULL,
  PluginStatus TINYINT NOT NULL DEFAULT 0,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

-- 插件履历；RecordType: 1 入库, 2 出库, 3 维护
CREATE TABLE IF NOT EXISTS TP_PC_PluginRecord (
  PluginRecordID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  PluginID INT NOT NULL,
  RecordType TINYINT NOT NULL,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (PluginID)
);

INSERT IGNORE INTO TP_SYS_ListItem (ListType, ItemValue, ItemName) VALUES ('MouldStatus', 1, '在库'), ('MouldStatus', 3, '在用'),
  ('MouldStatus', 4, '报损'), ('PluginStatus', 0, '未入库'), ('PluginStatus', 1, '在库'), ('PluginStatus', 2, '出库');

-- ProductionLine 加列: ProductionFlag 0 投产 1 停产, ReadyFlag 准备生产; GroutingLine.OPTimeStamp 线的并发戳 (LineOPTimeStamp);
-- GroutingLineDetail.MouldCode 模位上的模具编码 (无登记模具时手填)
CREATE TABLE IF NOT EXISTS TP_PC_GroutingLineUser (
  GroutingLineID INT NOT NULL,
  UserID INT NOT NULL,
  PRIMARY KEY (GroutingLineID, UserID)
);

-- 模位动作记录; GMouldRecordType: 1 停产 2 告修 3 换模 4 换订单 5 整线变更 6 卸模; EndTime 为空 = 进行中
CREATE TABLE IF NOT EXISTS TP_PC_GMouldRecord (
  GMouldRecordID INT AUTO_INCREMENT PRIMARY KEY,
  GroutingLineID INT NOT NULL,
  GroutingLineDetailID INT NOT NULL,
  GMouldRecordType TINYINT NOT NULL,
  MouldID INT NULL,
  MouldCode VARCHAR(50) NULL,
  BeginTime DATETIME NOT NULL,
  EndTime DATETIME NULL,
  Rreason VARCHAR(200) NULL,
  Remarks VARCHAR(200) NULL,
  MouldStatus TINYINT NULL,
  ScrapReason INT NULL,
  ScrapResponsibility VARCHAR(200) NULL,
  CreateUserID INT NULL,
  KEY (GroutingLineDetailID)
);

-- 配模历史: 模位上的模具与品名及其期间
CREATE TABLE IF NOT EXISTS TP_PC_GMouldHistory (
  GMouldHistoryID INT AUTO_INCREMENT PRIMARY KEY,
  GroutingLineID INT NOT NULL,
  GroutingLineDetailID INT NOT NULL,
  MouldID INT NULL,
  MouldCode VARCHAR(50) NULL,
  GoodsID INT NULL,
  BeginTime DATETIME NOT NULL,
  EndTime DATETIME NULL,
  Remarks VARCHAR(200) NULL,
  KEY (GroutingLineDetailID)
);

-- 整线变更的工单: 自 BeginTime 起生效
CREATE TABLE IF NOT EXISTS TP_PC_GroutingLineOrder (
  LineOrderID INT AUTO_INCREMENT PRIMARY KEY,
  GroutingLineID INT NOT NULL,
  BeginTime DATETIME NOT NULL,
  Rreason VARCHAR(200) NULL,
  CreateUserID INT NULL
);

-- 班次设定与其人员 (工种)
CREATE TABLE IF NOT EXISTS TP_PC_ClassesSetting (
  ClassesSettingID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ClassesSettingCode VARCHAR(20) NOT NULL,
  ClassesSettingName VARCHAR(50) NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_PC_ClassesDetail (
  ClassesDetailID INT AUTO_INCREMENT PRIMARY KEY,
  ClassesSettingID INT NOT NULL,
  UserID INT NOT NULL,
  JobsID INT NULL,
  Remarks VARCHAR(200) NULL
);

-- 工序操作人 (工序明细为 TP_MST_GoodsProcedure)
CREATE TABLE IF NOT EXISTS TP_PC_ProcedureUser (
  ProcedureID INT NOT NULL,
  UserID INT NOT NULL,
  PRIMARY KEY (ProcedureID, UserID)
);

-- 注浆日报与明细 (一件一行); 标志为文本 '0'/'1'
CREATE TABLE IF NOT EXISTS TP_PM_GroutingDaily (
  GroutingDailyID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GroutingLineID INT NOT NULL,
  GroutingDate DATE NOT NULL,
  GroutingUserID INT NULL,
  GroutingUserCode VARCHAR(20) NULL,
  Remarks VARCHAR(200) NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_PM_GroutingDailyDetail (
  GroutingDailyDetailID INT AUTO_INCREMENT PRIMARY KEY,
  GroutingDailyID INT NOT NULL,
  GroutingLineDetailID INT NULL,
  GroutingMouldCode VARCHAR(20) NULL,
  MouldCode VARCHAR(50) NULL,
  GoodsID INT NULL,
  BarCode VARCHAR(50) NULL,
  GroutingUserID INT NULL,
  GroutingUserCode VARCHAR(20) NULL,
  GroutingNum INT NOT NULL DEFAULT 1,
  GroutingFlag VARCHAR(1) NOT NULL DEFAULT '0',
  DeliverFlag VARCHAR(1) NOT NULL DEFAULT '0',
  ScrapFlag VARCHAR(1) NOT NULL DEFAULT '0',
  ScrapType INT NULL,
  ScrapDate DATETIME NULL,
  KEY (GroutingDailyID),
  KEY (BarCode)
);

-- ===== Production management =====
-- One row per barcode per procedure passed (生产数据); ProductionType: 0 normal, 1 half-repair, 2 dry-repair, 3 substandard, 4 refine, 5 recycling
CREATE TABLE IF NOT EXISTS TP_PM_ProductionData (
  ProductionDataID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  ProcedureID INT NOT NULL,
  UserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  GroutingDailyDetailID INT NULL,
  GoodsLevelID INT NULL,
  KilnID INT NULL,
  KilnCarID INT NULL,
  LogoID INT NULL,
  ProductionType TINYINT NOT NULL DEFAULT 0,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  KEY (BarCode)
);

-- Work in process (在产品): one row per live barcode, with the last procedure it completed
CREATE TABLE IF NOT EXISTS TP_PM_InProduction (
  InProductionID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  GroutingDailyDetailID INT NULL,
  ProcedureID INT NULL,
  ProductionDataID INT NULL,
  GoodsLevelID INT NULL,
  KilnCarID INT NULL,
  LogoID INT NULL,
  SpecialRepairFlag TINYINT NOT NULL DEFAULT 0,
  RecyclingFlag TINYINT NOT NULL DEFAULT 0,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (AccountID, BarCode)
);

-- Defects recorded against a production row (检验不良), with the responsible procedure and worker
CREATE TABLE IF NOT EXISTS TP_PM_ProductionDefect (
  ProductionDefectID INT AUTO_INCREMENT PRIMARY KEY,
  ProductionDataID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  DefectID INT NOT NULL,
  DefectPositionID INT NULL,
  DutyProcedureID INT NULL,
  DutyUserID INT NULL,
  DutyJobsID INT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  SpecialDefect VARCHAR(20) NULL,
  MissedUserID INT NULL,
  DefectRemarks VARCHAR(200) NULL
);

-- Finished products (成品) and their handover to an order (成品交接)
CREATE TABLE IF NOT EXISTS TP_PM_FinishedProduct (
  FinishedProductID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  GoodsLevelID INT NULL,
  ProductionDataID INT NULL,
  LogoID INT NULL,
  OrderID INT NULL,
  HandoverFlag TINYINT NOT NULL DEFAULT 0,
  HandoverUserID INT NULL,
  HandoverTime DATETIME NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (AccountID, BarCode)
);

-- ===== Production management: grouting daily reports, barcodes, temperatures =====
-- 窑炉温度记录：每个记录时间每支温度计 (TP_MST_Thermometer) 一行
CREATE TABLE IF NOT EXISTS TP_PM_CelsiusRecord (
  RecordID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  RecordTime DATETIME NOT NULL,
  ThermometerID INT NOT NULL,
  Celsius DECIMAL(8,2) NOT NULL,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (AccountID, RecordTime)
);

-- 缺少注浆记录的条码 (在工序上出现而日报中没有) 与补填的成型工号
CREATE TABLE IF NOT EXISTS TP_PM_BarCodeMissing (
  MissingID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  ProcedureID INT NULL,
  GroutingUserID INT NULL,
  GroutingUserCode VARCHAR(20) NULL,
  UpdateUserID INT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- ===== Production management: scrap, undo, WIP clearance =====
-- 报废品：报废时在产品的快照（取消报废时据此放回在产品）；AuditStatus 0 未审核、1 已审核；ValueFlag 0 已取消
CREATE TABLE IF NOT EXISTS TP_PM_ScrapProduct (
  SPId INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  GroutingDailyDetailID INT NULL,
  ProcedureID INT NULL,
  ProductionDataID INT NULL,
  KilnCarID INT NULL,
  UserID INT NOT NULL,
  ScrapDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  AuditStatus TINYINT NOT NULL DEFAULT 0,
  AuditUserID INT NULL,
  AuditTime DATETIME NULL,
  Remarks VARCHAR(200) NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  KEY (BarCode),
  KEY (ProductionDataID)
);

-- 报废的责任工序（ProductionDataID：该条码在此工序最后的生产数据）与责任人
CREATE TABLE IF NOT EXISTS TP_PM_ResponProcedure (
  ResponProcedureID INT AUTO_INCREMENT PRIMARY KEY,
  SPId INT NOT NULL,
  ProcedureID INT NOT NULL,
  ProductionDataID INT NULL,
  KEY (SPId)
);

CREATE TABLE IF NOT EXISTS TP_PM_ScrapResponsible (
  ScrapResponsibleID INT AUTO_INCREMENT PRIMARY KEY,
  SPId INT NOT NULL,
  ResponProcedureID INT NULL,
  StaffID INT NOT NULL,
  UserID INT NULL,
  UJobsID INT NULL,
  SJobsID INT NULL,
  KEY (SPId)
);

-- 在产品清除记录；ClearType 1 在产品（PM2108）、2 在产品消耗（PM2110）、3 未完成产品（PM2112）
CREATE TABLE IF NOT EXISTS TP_PM_WIPClearLog (
  ClearLogID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ClearType TINYINT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NULL,
  ProcedureID INT NULL,
  ProductionDataID INT NULL,
  UserID INT NULL,
  ClearTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (AccountID, BarCode)
);

-- ===== Production management: station scanning, inspection, kiln cars =====
-- 工序流转按 TP_MST_Procedure.DisplayNo 向后; ModelType 0 普通, 1 装窑车, 2 卸窑车, 3 成品 (出在产品, 入成品)
-- 工序的缺陷 (在该工序产生, 可为责任工序)
CREATE TABLE IF NOT EXISTS TP_PM_ProcedureDefect (
  ProcedureID INT NOT NULL,
  DefectID INT NOT NULL,
  PRIMARY KEY (ProcedureID, DefectID)
);

-- 返工工序: 在 ProcedureID 检出缺陷的产品可回到 ReworkProcedureID
CREATE TABLE IF NOT EXISTS TP_PM_ReworkProcedure (
  ProcedureID INT NOT NULL,
  ReworkProcedureID INT NOT NULL,
  PRIMARY KEY (ProcedureID, ReworkProcedureID)
);

-- ===== Production management: queries, fettling sheets, semi-inspection =====
-- 刷坯不良统计单: 工号在工序、期间内的刷坯数与责任不良数; ApprovalState 0 待审, 1 通过, 2 驳回; ValueFlag 1 已计算
CREATE TABLE IF NOT EXISTS TP_PM_ProgressRAP (
  RAPID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  RAPDate DATE NOT NULL,
  UserID INT NOT NULL,
  ProcedureID INT NOT NULL,
  BeginDate DATE NOT NULL,
  EndDate DATE NOT NULL,
  ProductionNum INT NOT NULL DEFAULT 0,
  DefectNum INT NOT NULL DEFAULT 0,
  DefectRate DECIMAL(7,4) NOT NULL DEFAULT 0,
  RAPAmount DECIMAL(12,2) NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  ApprovalState TINYINT NOT NULL DEFAULT 0,
  ApprovalUserID INT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 0,
  CreateUserID INT NOT NULL,
  OPTimeStamp DATETIME(6) NOT NULL DEFAULT CURRENT_TIMESTAMP(6)
);

-- 半检单与明细 (一件一行, DefectID 空为合格); AuditStatus 0 待审, 1 通过, 2 不通过; ValueFlag 0 已删除
CREATE TABLE IF NOT EXISTS TP_PM_SemiTest (
  SemiTestID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  SemiTestDate DATE NOT NULL,
  ProcedureID INT NULL,
  TestNum INT NOT NULL DEFAULT 0,
  OKNum INT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  AuditStatus TINYINT NOT NULL DEFAULT 0,
  AuditUserID INT NULL,
  AuditTime DATETIME NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  OPTimeStamp DATETIME(6) NOT NULL DEFAULT CURRENT_TIMESTAMP(6)
);

CREATE TABLE IF NOT EXISTS TP_PM_SemiTestDetail (
  SemiTestDetailID INT AUTO_INCREMENT PRIMARY KEY,
  SemiTestID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  DefectID INT NULL,
  DutyUserID INT NULL,
  Remarks VARCHAR(200) NULL,
  KEY (SemiTestID)
);


-- ===== Production management: semi-finished check, stocktake, orders and handover =====
-- 半成品检验: SemiCheckType 1 检验 2 复检; SemiCheckValue 1 合格 2 不合格; ValueFlag 0 已撤销
CREATE TABLE IF NOT EXISTS TP_PM_SemiCheck (
  SemiCheckID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  ProcedureID INT NULL,
  SemiCheckType TINYINT NOT NULL DEFAULT 1,
  SemiCheckValue TINYINT NOT NULL DEFAULT 1,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (BarCode)
);

-- 半成品检验的缺陷 (SemiCheckDefectID: TP_MST_SemiCheckDefect), 责任工序与责任人
CREATE TABLE IF NOT EXISTS TP_PM_SemiCheckDefect (
  SCDefectID INT AUTO_INCREMENT PRIMARY KEY,
  SemiCheckID INT NOT NULL,
  SemiCheckDefectID INT NOT NULL,
  ScDefectPositionID INT NULL,
  DefectProcedureID INT NULL,
  DefectUserID INT NULL,
  DefectStaffID INT NULL,
  KEY (SemiCheckID)
);

-- 在检 (盘点): ValueFlag 0 作废; 明细为建立时的在产品, CheckedFlag 已确认, ClearFlag 已清除 (移出在产品)
CREATE TABLE IF NOT EXISTS TP_PM_InChecked (
  InCheckedID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_PM_InCheckedDetail (
  InCheckedDetailID INT AUTO_INCREMENT PRIMARY KEY,
  InCheckedID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  ProcedureID INT NULL,
  InProductionTime DATETIME NULL,
  CheckedFlag TINYINT NOT NULL DEFAULT 0,
  CheckedUserID INT NULL,
  CheckedTime DATETIME NULL,
  ClearFlag TINYINT NOT NULL DEFAULT 0,
  ClearUserID INT NULL,
  ClearTime DATETIME NULL,
  KEY (InCheckedID, BarCode)
);

-- 订单 (成品交接到订单); OrderFlag 0 未完结 1 完结
CREATE TABLE IF NOT EXISTS TP_PM_Order (
  OrderID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  OrderNo VARCHAR(50) NOT NULL,
  OrderDate DATE NULL,
  OrderFlag TINYINT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY (AccountID, OrderNo)
);

-- 条码与开柜 LOGO 的关系 (历史, 最新一行有效)
CREATE TABLE IF NOT EXISTS TP_PM_BarCodeLogo (
  BarCodeLogoID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  LogoID INT NOT NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (BarCode)
);

-- ===== Production management: new screens (PMModuleServiceNew) =====
-- 饼干上下玻璃板（FPM0101）：OffTime 为空时仍在板上
CREATE TABLE IF NOT EXISTS TP_PM_GlassPlate (
  GlassPlateID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GlassPlateCode VARCHAR(50) NOT NULL,
  GoodsID INT NULL,
  OnUserID INT NULL,
  OnTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  OffUserID INT NULL,
  OffTime DATETIME NULL,
  Remarks VARCHAR(200) NULL
);

-- 生坯/背板上线（FPM0201）；NewBarCode 为换上的条码
CREATE TABLE IF NOT EXISTS TP_PM_LineOn (
  LineOnID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GroutingDailyDetailID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  NewBarCode VARCHAR(50) NULL,
  GoodsID INT NULL,
  GroutingUserCode VARCHAR(20) NULL,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- 生坯盘点（GBChecked）；明细在建单时取已注浆、未交坯、未报损的生坯，CheckedFlag 1 为已盘到
CREATE TABLE IF NOT EXISTS TP_PM_GBChecked (
  CheckedID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  CheckedName VARCHAR(50) NOT NULL,
  CheckedDate DATE NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS TP_PM_GBCheckedDetail (
  CheckedID INT NOT NULL,
  GroutingDailyDetailID INT NOT NULL,
  CheckedFlag TINYINT NOT NULL DEFAULT 0,
  CheckedUserID INT NULL,
  CheckedTime DATETIME NULL,
  PRIMARY KEY (CheckedID, GroutingDailyDetailID)
);

-- 注浆报损；AuditStatus 0 待审、1 通过、2 不通过；ValueFlag 0 为已撤销；ScrapKm 报损科目
CREATE TABLE IF NOT EXISTS TP_PM_GroutingScrapProduct (
  GroutingScrapProductID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  GroutingDailyDetailID INT NOT NULL,
  BarCode VARCHAR(50) NULL,
  ScrapType INT NULL,
  ScrapDate DATETIME NOT NULL,
  ScrapRreasonID INT NULL,
  ResponUserID INT NULL,
  ResponUserCode VARCHAR(20) NULL,
  Remarks VARCHAR(200) NULL,
  AuditStatus TINYINT NOT NULL DEFAULT 0,
  AuditUserID INT NULL,
  AuditTime DATETIME NULL,
  ScrapKm VARCHAR(50) NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ReverseUserID INT NULL,
  ReverseTime DATETIME NULL,
  KEY (BarCode)
);

-- 注浆报损的责任员工（明细表）
CREATE TABLE IF NOT EXISTS TP_PM_GroutingScrapResponsible (
  GroutingScrapProductID INT NOT NULL,
  StaffID INT NOT NULL,
  PRIMARY KEY (GroutingScrapProductID, StaffID)
);

-- 产品挂起：生坯在工序 SuspendProcedureID 挂起
CREATE TABLE IF NOT EXISTS TP_PM_ProductSuspend (
  AccountID INT NOT NULL,
  GroutingDailyDetailID INT NOT NULL,
  SuspendProcedureID INT NOT NULL,
  Remarks VARCHAR(200) NULL,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (GroutingDailyDetailID, SuspendProcedureID)
);

-- QA 修边抽检；CheckFlag 1 合格、0 不合格
CREATE TABLE IF NOT EXISTS TP_PM_QASpotCheck (
  QASpotCheckID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  ProcedureID INT NULL,
  CheckFlag TINYINT NOT NULL DEFAULT 1,
  CheckTime DATETIME NOT NULL,
  CheckUserID INT NOT NULL,
  Remarks VARCHAR(200) NULL
);

-- ===== Reports =====

-- ===== Reports: production =====
-- 数码报表 01040501 画面的录入值：每日每项一个值
CREATE TABLE IF NOT EXISTS TP_RPT_01040501 (
  AccountID INT NOT NULL,
  RptDate DATE NOT NULL,
  ItemCode VARCHAR(50) NOT NULL,
  ItemValue DECIMAL(14,2) NULL,
  Remarks VARCHAR(200) NULL,
  UpdateUserID INT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP ON UPDATE CURRENT_TIMESTAMP,
  PRIMARY KEY (AccountID, RptDate, ItemCode)
);

-- ===== Reports: body and drying kiln =====
-- 坯体表录入 (R04011201)：每日每产品的录入数量，R040112 与产量并列
CREATE TABLE IF NOT EXISTS TP_RPT_04011201 (
  AccountID INT NOT NULL,
  RptDate DATE NOT NULL,
  GoodsID INT NOT NULL,
  InputNum INT NOT NULL DEFAULT 0,
  Remarks VARCHAR(200) NULL,
  UpdateUserID INT NOT NULL,
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (AccountID, RptDate, GoodsID)
);

-- ===== Reports: finished products, kilns, look-ups =====

-- ===== SAP data exchange =====
-- 工作数据的数据代码 (10-60) 取哪些工序的生产数据
CREATE TABLE IF NOT EXISTS TP_SAP_DataProcedure (
  AccountID INT NOT NULL,
  DataCode VARCHAR(10) NOT NULL,
  ProcedureID INT NOT NULL,
  PRIMARY KEY (AccountID, DataCode, ProcedureID)
);

-- 传送日志：每次传送一行；ERP 按 LogID 读取下面两表
CREATE TABLE IF NOT EXISTS TP_SAP_DataLog (
  LogID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  DataCode VARCHAR(10) NOT NULL,
  DataDate DATE NOT NULL,
  UserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (DataCode, DataDate)
);

-- 工作数据 (10-60)：当日各 SAP 物料的数量
CREATE TABLE IF NOT EXISTS TP_SAP_WorkData (
  WorkDataID INT AUTO_INCREMENT PRIMARY KEY,
  LogID INT NOT NULL,
  MaterialCode VARCHAR(50) NOT NULL,
  Quantity DECIMAL(18,3) NOT NULL,
  KEY (LogID)
);

-- 成品数据：FP6001 当日入库，FP6002 当日交接到订单 (OrderNo)
CREATE TABLE IF NOT EXISTS TP_SAP_FinishedProduct (
  SAPFinishedProductID INT AUTO_INCREMENT PRIMARY KEY,
  LogID INT NOT NULL,
  MaterialCode VARCHAR(50) NOT NULL,
  OrderNo VARCHAR(50) NULL,
  Quantity INT NOT NULL,
  KEY (LogID)
);

-- ===== Handheld scanner (PDA) =====
-- 检验缺陷的责任人：员工，用户所在职位 UJobsID、员工职位 SJobsID；MissedFlag 1 为漏检责任人
CREATE TABLE IF NOT EXISTS TP_PM_DefectResponsible (
  DefectResponsibleID INT AUTO_INCREMENT PRIMARY KEY,
  ProductionDefectID INT NOT NULL,
  StaffID INT NOT NULL,
  UJobsID INT NULL,
  SJobsID INT NULL,
  MissedFlag TINYINT NOT NULL DEFAULT 0,
  KEY (ProductionDefectID)
);

-- 检验缺陷的图片（文件路径）
CREATE TABLE IF NOT EXISTS TP_PM_DefectImage (
  DefectImageID INT AUTO_INCREMENT PRIMARY KEY,
  ProductionDefectID INT NOT NULL,
  Thumbnailpath VARCHAR(500) NULL,
  Imagepath VARCHAR(500) NOT NULL,
  KEY (ProductionDefectID)
);

-- ===== Handheld scanner: actions (DoAction, DoActionGet) =====
-- TP_MST_User.PLCID: 用户的 PLC (TP_MST_PLC)，扫描件的盖板标识码 (TP_MST_Goods.SeatCoverCode) 或条码经 TCP 发往其 IP:Port
-- 成型线模位状态权限: TP_MST_UserPurview 的 PurviewType 9, PurviewID 为用户可设的模位状态 (DetailStatus)
INSERT IGNORE INTO TP_SYS_ListItem (ListType, ItemValue, ItemName) VALUES ('GMouldStatus', 1, '投产'), ('GMouldStatus', 2, '停产'),
  ('GMouldStatus', 3, '告修'), ('GMouldStatus', 4, '变更中'), ('GMouldStatus', 5, '卸模');

-- 半检返修: 在产品回到返修工序 ReworkProcedureID; ValueFlag 0 为已撤销
CREATE TABLE IF NOT EXISTS TP_PM_SemiRework (
  SemiReworkID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  BarCode VARCHAR(50) NOT NULL,
  GoodsID INT NOT NULL,
  ProcedureID INT NULL,
  ReworkProcedureID INT NOT NULL,
  Remarks VARCHAR(200) NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  CreateUserID INT NOT NULL,
  CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdateUserID INT NULL,
  UpdateTime DATETIME NULL,
  KEY (BarCode)
);

-- 返修的缺陷: 责任工序的生产数据 DefectProductionDataID、工序、工号; ScrapResponFlag 是否计报废责任
CREATE TABLE IF NOT EXISTS TP_PM_SemiReworkDefect (
  SemiReworkDefectID INT AUTO_INCREMENT PRIMARY KEY,
  SemiReworkID INT NOT NULL,
  DefectID INT NOT NULL,
  DefectPositionID INT NOT NULL,
  ScrapResponFlag VARCHAR(1) NOT NULL DEFAULT '0',
  DefectProductionDataID INT NULL,
  DefectProcedureID INT NULL,
  DefectUserID INT NOT NULL,
  Remarks VARCHAR(200) NULL,
  ValueFlag TINYINT NOT NULL DEFAULT 1,
  KEY (SemiReworkID)
);

-- 缺陷的责任员工 (用户 UserID 的职务 UJobsID 下布署的员工, 其职务 SJobsID)
CREATE TABLE IF NOT EXISTS TP_PM_SemiReworkRPS (
  SemiReworkDefectID INT NOT NULL,
  SemiReworkID INT NOT NULL,
  StaffID INT NOT NULL,
  UserID INT NOT NULL,
  UJobsID INT NOT NULL DEFAULT 0,
  SJobsID INT NOT NULL DEFAULT 0,
  PRIMARY KEY (SemiReworkDefectID, StaffID)
);
