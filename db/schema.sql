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
  Remarks VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TP_MST_Procedure (
  ProcedureID INT AUTO_INCREMENT PRIMARY KEY,
  AccountID INT NOT NULL,
  ProcedureCode VARCHAR(20) NOT NULL,
  ProcedureName VARCHAR(50) NOT NULL,
  DisplayNo INT NOT NULL DEFAULT 0,
  ProductionLineID INT NULL,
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

-- Moulds (模具); MouldStatus: 1 in stock, 3 issued / in use, 4 scrapped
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
  Remarks VARCHAR(200) NULL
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

-- ===== Piecework and payroll (PAM) =====

-- ===== Payroll documents (TAT) =====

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
