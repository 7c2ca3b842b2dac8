/*
 * Serves the handheld terminal by reading production, defect, moulding and grouting-line data with
 * raw SQL through DbHelper, and by passing other requests unchanged to the PM, HR and SYS logic
 * classes and to PMDAL. Every SQL statement uses positional ? placeholders, so the argument list
 * must follow the order in which the ? marks appear in the joined text. Several methods wrap their
 * result in a ServiceResultEntity: ActionData puts the whole DataSet in Data, and ActionFound
 * returns NoResult with OtherStatus -1 and a message when the first table is empty. SaveDefectData
 * passes its insert and level updates through DbHelper.InTransaction. The class keeps no state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using HR = Brisalin.IBOSS.PRD.Service.HRModuleLogic.HRModuleLogic;
using PM = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogic;
using PMDAL = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogicDAL;
using SYS = Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic;

namespace Brisalin.IBOSS.PRD.Service.PDAModuleLogic
{
    /// <summary>
    /// 手持终端逻辑
    /// </summary>
    public static class PDAModuleLogic
    {
        // 缺陷（x）的罚分或扣分：关联组中该缺陷在此位置的（无位置的通用）一条
        private static string TypedRelation(string kind)
        {
            // Returns a correlated subquery that reads the outer alias x, so it only works inside
            // a query that names TP_PM_ProductionDefect as x. kind is joined straight into the
            // table and column names, and the callers pass "Fine" or "Deduction". A relation row
            // matches if its position equals the defect's position or if its position is null.
            // MySQL sorts nulls last in descending order, so a position-specific row is chosen
            // over the generic one. For example, with rows for position null and position 5, a
            // defect at position 5 gets the position-5 row, and a defect at position 7 gets the
            // null row.
            return "(select r.Defect" + kind + "ID from TP_MST_Defect" + kind + "Relation r where r.DefectID = x.DefectID and " +
                "(r.DefectPositionID is null or r.DefectPositionID = x.DefectPositionID) order by r.DefectPositionID desc limit 1)";
        }

        // 生产数据 ? 的缺陷的责任人（{0} 为 0）或漏检责任人（1）
        private const string TypedResponsible = "select r.ProductionDefectID, r.StaffID, s.StaffCode, s.StaffName, s.StaffStatus, r.UJobsID, r.SJobsID " +
            "from TP_PM_DefectResponsible r join TP_HR_Staff s on s.StaffID = r.StaffID join TP_PM_ProductionDefect x on x.ProductionDefectID = r.ProductionDefectID " +
            "where x.ProductionDataID = ? and r.MissedFlag = {0} order by r.DefectResponsibleID; ";

        /// <summary>
        /// 一条出炉信息：表 0 生产数据（DefectFlagID 有缺陷为 1；ReworkProcedureID 其后去的返工工序；IsReFire 此前已过同一工序；
        /// CheckTime 检出缺陷的时间），表 1 缺陷，表 2 责任人，表 3 缺陷图片，表 4 漏检责任人
        /// </summary>
        public static DataSet GetProductionDataByID(int productionDataID)
        {
            // Five statements run as one batch and give tables 0 to 4 in this order. Each
            // statement has exactly one ?, and the TypedRelation text adds none, so
            // productionDataID is passed five times. ReworkProcedureID looks at the first later
            // valid record of the same barcode whose procedure is listed as a rework procedure of
            // this record's procedure. DefectProductionDataID is the latest valid record at the
            // duty procedure up to this record. The kiln comes from pd.KilnID, or from the kiln
            // car's kiln when pd.KilnID is null.
            return DbHelper.GetDataSet("select pd.ProductionDataID, pd.BarCode, pd.GoodsID, g.GoodsCode, g.GoodsName, " +
                "exists (select 1 from TP_PM_ProductionDefect x where x.ProductionDataID = pd.ProductionDataID) DefectFlagID, " +
                "(select r.ReworkProcedureID from TP_PM_ReworkProcedure r join TP_PM_ProductionData n on n.ProcedureID = r.ReworkProcedureID " +
                "where r.ProcedureID = pd.ProcedureID and n.AccountID = pd.AccountID and n.BarCode = pd.BarCode and n.ProductionDataID > pd.ProductionDataID " +
                "and n.ValueFlag = 1 order by n.ProductionDataID limit 1) ReworkProcedureID, pd.Remarks, pd.UserID, gl.GoodsLevelTypeID, u.UserCode, u.UserName, " +
                "coalesce(i.SpecialRepairFlag, 0) SpecialRepairflag, exists (select 1 from TP_PM_ProductionData o where o.AccountID = pd.AccountID " +
                "and o.BarCode = pd.BarCode and o.ProcedureID = pd.ProcedureID and o.ProductionDataID < pd.ProductionDataID and o.ValueFlag = 1) IsReFire, " +
                "kc.KilnCarCode, k.KilnCode, pd.LogoID logoid, l.LogoCode, l.LogoName, pd.CreateTime, " +
                "(select max(x.CreateTime) from TP_PM_ProductionDefect x where x.ProductionDataID = pd.ProductionDataID) CheckTime " +
                "from TP_PM_ProductionData pd left join TP_MST_Goods g on g.GoodsID = pd.GoodsID left join TP_MST_GoodsLevel gl on gl.GoodsLevelID = pd.GoodsLevelID " +
                "left join TP_MST_User u on u.UserID = pd.UserID left join TP_PM_InProduction i on i.AccountID = pd.AccountID and i.BarCode = pd.BarCode " +
                "left join TP_MST_KilnCar kc on kc.KilnCarID = pd.KilnCarID left join TP_MST_Kiln k on k.KilnID = coalesce(pd.KilnID, kc.KilnID) " +
                "left join TP_MST_Logo l on l.LogoID = pd.LogoID where pd.ProductionDataID = ?; " +
                "select x.ProductionDefectID, x.ProductionDataID, x.BarCode, x.DefectID, f.DefectCode, f.DefectName, x.DefectPositionID, dp.DefectPositionCode, " +
                "dp.DefectPositionName, x.DutyProcedureID DefectProcedureID, p.ProcedureCode DefectProcedureCode, p.ProcedureName DefectProcedureName, " +
                "(select max(o.ProductionDataID) from TP_PM_ProductionData o where o.AccountID = h.AccountID and o.BarCode = x.BarCode and o.ProcedureID = x.DutyProcedureID " +
                "and o.ProductionDataID <= x.ProductionDataID and o.ValueFlag = 1) DefectProductionDataID, x.DutyUserID DefectUserID, du.UserCode DefectUserCode, " +
                "du.UserName DefectUserName, x.DutyJobsID Jobs, j.JobsName JobsText, x.MissedUserID, mu.UserCode MissedUserCode, mu.UserName MissedUserName, " +
                "x.SpecialDefect, x.DefectRemarks, fi.DefectFineID, fi.DefectFineValue, coalesce(de.DefectDeductionNum, 0) DefectDeductionNum, x.CreateTime CheckTime " +
                "from TP_PM_ProductionDefect x join TP_PM_ProductionData h on h.ProductionDataID = x.ProductionDataID left join TP_MST_Defect f on f.DefectID = x.DefectID " +
                "left join TP_MST_DefectPosition dp on dp.DefectPositionID = x.DefectPositionID left join TP_MST_Procedure p on p.ProcedureID = x.DutyProcedureID " +
                "left join TP_MST_User du on du.UserID = x.DutyUserID left join TP_MST_Jobs j on j.JobsID = x.DutyJobsID left join TP_MST_User mu on mu.UserID = x.MissedUserID " +
                "left join TP_MST_DefectFine fi on fi.DefectFineID = " + TypedRelation("Fine") + " left join TP_MST_DefectDeduction de on de.DefectDeductionID = " +
                TypedRelation("Deduction") + " where x.ProductionDataID = ? order by x.ProductionDefectID; " +
                string.Format(TypedResponsible, 0) +
                "select m.ProductionDefectID, m.Thumbnailpath, m.Imagepath from TP_PM_DefectImage m join TP_PM_ProductionDefect x on x.ProductionDefectID = m.ProductionDefectID " +
                "where x.ProductionDataID = ? order by m.DefectImageID; " + string.Format(TypedResponsible, 1),
                productionDataID, productionDataID, productionDataID, productionDataID, productionDataID);
        }

        /// <summary>
        /// 缺陷图片文件（相对路径以程序目录为准）
        /// </summary>
        public static Stream BindDefectImage(string imagePath)
        {
            // A relative imagePath is resolved under the application base directory. If imagePath
            // is rooted, Path.Combine returns it alone. File.OpenRead throws when the file does
            // not exist. The caller owns the returned stream and must dispose it.
            return File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, imagePath));
        }

        /// <summary>
        /// This and the following one-line members forward their arguments unchanged to the PM, HR
        /// and SYS logic classes or to PMDAL, and return their results as they are.
        /// </summary>
        public static DataSet GetDutyStaffByUserJobsID(int jobs, SUserInfo sUserInfo, int userid) => PM.GetDutyStaffByUserJobsID(jobs, sUserInfo, userid);

        public static string ScrapProductChack(string barCode, SUserInfo sUserInfo) => PM.ScrapProductChack(barCode, sUserInfo);

        public static DataSet GetInProductionAndProductionData(string barCode, SUserInfo sUserInfo) => PM.GetInProductionAndProductionData(barCode, sUserInfo);

        public static DataSet SearchHrStaffInfo(int userId, SUserInfo sUserInfo) => HR.SearchHrStaffInfo(userId, sUserInfo);

        /// <summary>
        /// The array is copied into a List because PMDAL takes a list. A null SResponsibleList
        /// makes the List constructor throw ArgumentNullException.
        /// </summary>
        public static int AddScrapProduct(ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, ScrapResponsibleEntity[] SResponsibleList, SUserInfo sUserInfo)
            => PMDAL.AddScrapProduct(SProductEntity, RProcedureEntity, new List<ScrapResponsibleEntity>(SResponsibleList), sUserInfo);

        public static DataSet GetGroutingProducttByBarCode(string barcode) => PM.GetGroutingProducttByBarCode(barcode);

        public static DataSet GetAllJobsByUserID(int UserID, SUserInfo sUserInfo) => SYS.GetAllJobsByUserID(UserID, sUserInfo);

        public static DataSet GetDutyStaffByUserID(int jobs, SUserInfo sUserInfo) => PM.GetDutyStaffByUserID(jobs, sUserInfo);

        public static DataSet GetMissedStaffByUserID(int userid, SUserInfo sUserInfo) => PM.GetMissedStaffByUserID(userid, sUserInfo);

        public static DataSet SearchUserData(SUserEntity requestEntity, SUserInfo sUserInfo) => SYS.SearchUserData(requestEntity, sUserInfo);

        public static DataSet GetDictionaryData(byte Pvalue, string dictionaryType, SUserInfo sUserInfo) => SYS.GetDictionaryData(Pvalue, dictionaryType, sUserInfo);

        public static DataSet SerachGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity) => SYS.SerachGoods(sUserInfo, goodsEntity);

        /// <summary>
        /// Unlike the neighbouring members, this returns a bare DataTable with no
        /// ServiceResultEntity wrapper.
        /// </summary>
        public static DataTable GetProductionData(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo) => PM.GetProductionData(searchEntity, sUserInfo);

        // 用户在 month 起一个月内注浆的件
        private const string ActionSettleSql = "select g.GoodsCode, g.GoodsName, h.GroutingDate, d.BarCode, l.GroutingLineCode, d.GroutingMouldCode, d.GroutingNum, " +
            "d.DeliverFlag, d.ScrapFlag from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID " +
            "join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID join TP_MST_Goods g on g.GoodsID = d.GoodsID " +
            "where h.AccountID = ? and d.GroutingUserID = ? and d.GroutingFlag = '1' and h.GroutingDate >= ? and h.GroutingDate < ? + interval 1 month";

        // 条码最近的一条生产数据及其产品、工序
        private const string ActionPieceSql = "select d.ProductionDataID, d.BarCode, d.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsSpecification, d.ProcedureID, " +
            "p.ProcedureName, d.GoodsLevelID from TP_PM_ProductionData d join TP_MST_Goods g on g.GoodsID = d.GoodsID left join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID " +
            "where d.AccountID = ? and d.BarCode = ? and d.ValueFlag = 1 order by d.ProductionDataID desc limit 1";

        /// <summary>
        /// Data holds the DataSet, and Status, Result and Message keep their defaults. The
        /// settlement summary that uses this groups by goods and date WITH ROLLUP. This gives one
        /// row per goods per day and a subtotal row per goods with a null date, which shows as 合计.
        /// It also gives a grand-total row with a null GoodsCode, which is filtered out.
        /// ActionSettleSql takes month twice, so the range runs from that day up to, but not
        /// including, one month later.
        /// </summary>
        private static ServiceResultEntity ActionData(string sql, params object[] values) => new ServiceResultEntity { Data = DbHelper.GetDataSet(sql, values) };

        /// <summary>
        /// Only the first result table is kept, so the SQL passed here must return at least one
        /// result set.
        /// </summary>
        private static DataTable ActionTable(string sql, params object[] values) => DbHelper.GetDataSet(sql, values).Tables[0];

        // 表0 有行时成功（Data 为 ds，Result 为 result），否则 OtherStatus -1
        private static ServiceResultEntity ActionFound(DataSet ds, object result, string message)
            => ds.Tables[0].Rows.Count > 0 ? new ServiceResultEntity { Data = ds, Result = result }
                : new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, OtherStatus = -1, Message = message };

        /// <summary>注浆结算：用户当月（month 为月初）各产品每日的注浆数、报损数，每个产品一行合计（DetailDate 为“合计”）</summary>
        public static ServiceResultEntity GetGroutingSettlementInfo(SUserInfo user, DateTime month)
            => ActionData("select * from (select t.GoodsCode, max(t.GoodsName) GoodsName, coalesce(date_format(t.GroutingDate, '%Y-%m-%d'), '合计') DetailDate, " +
                "sum(t.GroutingNum) GroutingNum, sum(if(t.ScrapFlag = '1', t.GroutingNum, 0)) ScrapNum from (" + ActionSettleSql + ") t " +
                "group by t.GoodsCode, t.GroutingDate with rollup) r where r.GoodsCode is not null order by r.GoodsCode, r.DetailDate",
                user.AccountID, user.UserID, month, month);

        /// <summary>注浆结算明细：用户当月产品 goodsCode 在 detailDate（null 为整月）注浆的件</summary>
        public static ServiceResultEntity GetGroutingSettlementDetail(SUserInfo user, DateTime month, string goodsCode, DateTime? detailDate)
            => ActionData(ActionSettleSql + " and g.GoodsCode = ? and (? is null or h.GroutingDate = ?) order by h.GroutingDate, d.BarCode",
                user.AccountID, user.UserID, month, month, goodsCode, detailDate, detailDate);

        /// <summary>生产（制模）工号：账套中有效的、为作业员的用户</summary>
        public static DataTable GetUserCodeOnMould(SUserInfo user, string userCode)
            => ActionTable("select UserID, UserCode, UserName from TP_MST_User where AccountID = ? and UserCode = ? and ValueFlag = 1 and IsWorker = 1",
                user.AccountID, userCode);

        /// <summary>修改模具用：条码的有效模具及其产品、制模工号</summary>
        public static DataTable GetMouldEditInfo(SUserInfo user, string mouldBarcode)
            => ActionTable("select m.MouldID, m.MouldCode, m.MouldBarcode, m.GoodsID, g.GoodsCode, g.GoodsName, m.GMouldTypeID, m.MouldStatus, m.ProductionDate, " +
                "m.MouldOutputNo, m.UserID, u.UserCode, u.UserName, m.Remarks from TP_PC_Mould m left join TP_MST_Goods g on g.GoodsID = m.GoodsID " +
                "left join TP_MST_User u on u.UserID = m.UserID where m.AccountID = ? and m.MouldBarcode = ? and m.ValueFlag = 1", user.AccountID, mouldBarcode);

        /// <summary>用户可设的模位状态（数据权限 PurviewType 9）</summary>
        public static DataTable GetGMouldStatusRight(SUserInfo user)
            => ActionTable("select p.PurviewID GMouldStatus, l.ItemName GMouldStatusName from TP_MST_UserPurview p join TP_MST_User u on u.UserID = p.UserID " +
                "left join TP_SYS_ListItem l on l.ListType = 'GMouldStatus' and l.ItemValue = p.PurviewID where p.UserID = ? and u.AccountID = ? and p.PurviewType = 9 " +
                "order by p.PurviewID", user.UserID, user.AccountID);

        /// <summary>有效的成型线（按 ID，否则按编码；表0，LineOPTimeStamp 为并发戳）及其模位（表1，列名同扫描端送回的键）；没有时 null</summary>
        public static DataSet GetGroutingLineMould(SUserInfo user, string groutingLineCode, int? groutingLineID)
        {
            // When groutingLineID is null, "GroutingLineID = null" is never true, so only the code
            // can match. When both are given, either one may match and limit 1 keeps a single row.
            // Only lines with ValueFlag 1 in the user's account count. The code treats a null id
            // as "no line found".
            object id = DbHelper.ExecuteScalar("select GroutingLineID from TP_PC_GroutingLine where AccountID = ? and ValueFlag = 1 and (GroutingLineID = ? or GroutingLineCode = ?) limit 1",
                user.AccountID, groutingLineID, groutingLineCode);
            // The resolved id is passed twice, once for the line table and once for its detail
            // table. MouldSource is '1' when the mould position is linked to a mould record and
            // '0' when it is not. Detail rows are ordered by mould position code.
            return id == null ? null : DbHelper.GetDataSet("select GroutingLineID, GroutingLineCode, GroutingLineName, GMouldTypeID, OPTimeStamp LineOPTimeStamp " +
                "from TP_PC_GroutingLine where GroutingLineID = ?; select d.GroutingLineDetailID GLineDetailID, d.GroutingMouldCode GLineDetailCode, d.MouldID, d.MouldCode, " +
                "if(d.MouldID is null, '0', '1') MouldSource, d.GoodsID, g.GoodsCode, g.GoodsName, d.MouldOutputNo, d.StandardGroutingCount, d.GroutingCount, d.DetailStatus, " +
                "l.ItemName DetailStatusName, d.OPTimeStamp, d.Remarks DetailRemarks from TP_PC_GroutingLineDetail d left join TP_MST_Goods g on g.GoodsID = d.GoodsID " +
                "left join TP_SYS_ListItem l on l.ListType = 'GMouldStatus' and l.ItemValue = d.DetailStatus where d.GroutingLineID = ? order by d.GroutingMouldCode", id, id);
        }

        /// <summary>系统参数中类型为 settingType 的（settingcode, settingvalue）</summary>
        public static DataTable GetGroutingMouldOperationInit(SUserInfo user, int settingType)
            => ActionTable("select SettingCode settingcode, SettingValue settingvalue from TP_MST_SystemSetting where AccountID = ? and SettingType = ? order by SettingCode",
                user.AccountID, settingType.ToString());

        /// <summary>整修：条码最近的生产数据（表0）及其全部缺陷（表1）；Result 为此 DataSet</summary>
        public static ServiceResultEntity GetDefectData(string barcode, SUserInfo user)
        {
            // ActionPieceSql takes (account, barcode) and the defect query takes them again, so
            // four arguments are passed. Table 0 is at most one row, the latest valid record.
            // Table 1 holds defects from every production record of the barcode in the account,
            // not only the latest one. The inner join on TP_MST_Defect drops any defect whose
            // master row is missing.
            DataSet ds = DbHelper.GetDataSet(ActionPieceSql + "; select f.ProductionDefectID, f.ProductionDataID, f.DefectID, x.DefectCode, x.DefectName, f.DefectPositionID, " +
                "dp.DefectPositionName, f.DutyProcedureID, p.ProcedureName DutyProcedureName, f.DutyUserID, u.UserCode DutyUserCode, u.UserName DutyUserName " +
                "from TP_PM_ProductionDefect f join TP_PM_ProductionData d on d.ProductionDataID = f.ProductionDataID join TP_MST_Defect x on x.DefectID = f.DefectID " +
                "left join TP_MST_DefectPosition dp on dp.DefectPositionID = f.DefectPositionID left join TP_MST_Procedure p on p.ProcedureID = f.DutyProcedureID " +
                "left join TP_MST_User u on u.UserID = f.DutyUserID where d.AccountID = ? and f.BarCode = ? order by f.ProductionDefectID",
                user.AccountID, barcode, user.AccountID, barcode);
            // Data and Result both refer to the same DataSet. An unknown barcode gives NoResult.
            return ActionFound(ds, ds, "条码【" + barcode + "】不存在");
        }

        /// <summary>
        /// 整修保存：在条码最近的生产数据后记一条（工序 ProcedureID，0 为原工序；GoodsLevelID、ProductionType、Remarks；用户为操作者），
        /// 给了 GoodsLevelID 时在产品、成品的等级随之改。Result 为新的 ProductionDataID
        /// </summary>
        public static ServiceResultEntity SaveDefectData(ProductionDataEntity entity, SUserInfo user)
        {
            // The insert and the level updates run inside one DbHelper.InTransaction call, and the
            // lambda's return value becomes the method's result, including the not-found result.
            return DbHelper.InTransaction(() =>
            {
                // The new row is copied from the latest valid record of the barcode through INSERT
                // ... SELECT. nullif(?, 0) turns a ProcedureID of 0 into null, so coalesce keeps
                // the old procedure. For example, 0 on a record at procedure 12 gives 12. A null
                // GoodsLevelID also keeps the old level. The seven arguments follow the ? order.
                // When no source row exists, row_count() is 0 and the trailing select returns null
                // instead of a stale last_insert_id.
                object id = DbHelper.ExecuteScalar("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, GoodsLevelID, KilnCarID, LogoID, " +
                    "GroutingDailyDetailID, ProductionType, Remarks) select AccountID, BarCode, GoodsID, coalesce(nullif(?, 0), ProcedureID), ?, coalesce(?, GoodsLevelID), KilnCarID, " +
                    "LogoID, GroutingDailyDetailID, ?, ? from TP_PM_ProductionData where AccountID = ? and BarCode = ? and ValueFlag = 1 order by ProductionDataID desc limit 1; " +
                    "select if(row_count() > 0, last_insert_id(), null)", entity.ProcedureID, user.UserID, entity.GoodsLevelID, entity.ProductionType, entity.Remarks,
                    user.AccountID, entity.BarCode);
                // A null id means no record was copied because the barcode has no valid production
                // data in this account.
                if (id == null)
                    return new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, OtherStatus = -1, Message = "条码【" + entity.BarCode + "】不存在" };
                // Only when a level was given, both the in-production row and the finished-product
                // row get the new level. A barcode missing from either table just updates no rows
                // there.
                if (entity.GoodsLevelID != null)
                    DbHelper.ExecuteNonQuery("update TP_PM_InProduction set GoodsLevelID = ? where AccountID = ? and BarCode = ?; " +
                        "update TP_PM_FinishedProduct set GoodsLevelID = ? where AccountID = ? and BarCode = ?",
                        entity.GoodsLevelID, user.AccountID, entity.BarCode, entity.GoodsLevelID, user.AccountID, entity.BarCode);
                // The scalar arrives as object, so it is converted to int for Result.
                return new ServiceResultEntity { Result = Convert.ToInt32(id) };
            });
        }

        /// <summary>缺陷 defectID 的责任工序：条码经过的、此缺陷可在其中产生的工序（生产数据、工号），最近的在前</summary>
        public static ServiceResultEntity GetDutyProcedureByBarCodeForTamper(string barcode, int defectID, int accountID)
            => ActionFound(DbHelper.GetDataSet("select d.ProductionDataID, d.ProcedureID, p.ProcedureCode, p.ProcedureName, d.UserID, u.UserCode, u.UserName, d.CreateTime " +
                "from TP_PM_ProductionData d join TP_PM_ProcedureDefect x on x.ProcedureID = d.ProcedureID and x.DefectID = ? join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID " +
                "left join TP_MST_User u on u.UserID = d.UserID where d.AccountID = ? and d.BarCode = ? and d.ValueFlag = 1 order by d.ProductionDataID desc",
                defectID, accountID, barcode), null, "条码【" + barcode + "】没有可负此缺陷责任的工序");

        /// <summary>水效统计：条码的产品；Result 为一行的表</summary>
        public static ServiceResultEntity GetGoodsByBarCode(string barcode, SUserInfo user)
        {
            // ActionPieceSql returns at most one row because of "desc limit 1", and that row is
            // the newest valid record of the barcode.
            DataSet ds = DbHelper.GetDataSet(ActionPieceSql, user.AccountID, barcode);
            // Result is only the first table, while Data still holds the whole DataSet. An unknown
            // barcode gives NoResult with OtherStatus -1.
            return ActionFound(ds, ds.Tables[0], "条码【" + barcode + "】不存在");
        }
    }
}
