using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static partial class PMModuleLogicDAL
    {
        private const string QueryChanged = "统计单不存在、已审核或已被他人修改";

        private static PMResultEntity QueryDone(int rows, string fail, int id)
        {
            return rows > 0 ? new PMResultEntity { AffectRow = rows, ID = id } : new PMResultEntity { Message = fail };
        }

        /// <summary>
        /// 新增或编辑刷坯不良统计单；编辑只改待审的、时间戳未变的，并清除已计算的标志
        /// </summary>
        public static PMResultEntity SaveStaffProgressRAPInfo(PMProgressRAPEntity pProgressRAPEntity, SUserInfo sUserInfo, WCFConstant.FormMode pStatus)
        {
            PMProgressRAPEntity e = pProgressRAPEntity;
            if (pStatus == WCFConstant.FormMode.Add)
            {
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_ProgressRAP (AccountID, RAPDate, UserID, ProcedureID, BeginDate, EndDate, " +
                    "RAPAmount, Remarks, CreateUserID) select AccountID, ?, UserID, ?, ?, ?, ?, ?, ? from TP_MST_User where AccountID = ? and UserID = ?; " +
                    "select if(row_count() = 1, last_insert_id(), 0)", e.RAPDate.Date, e.ProcedureID, e.BeginDate.Date, e.EndDate.Date, e.RAPAmount, e.Remarks,
                    sUserInfo.UserID, sUserInfo.AccountID, e.UserID));
                return QueryDone(id > 0 ? 1 : 0, "工号不存在", id);
            }
            return QueryDone(DbHelper.ExecuteNonQuery("update TP_PM_ProgressRAP set RAPDate = ?, UserID = ?, ProcedureID = ?, BeginDate = ?, EndDate = ?, " +
                "RAPAmount = ?, Remarks = ?, ValueFlag = 0, OPTimeStamp = now(6) where RAPID = ? and AccountID = ? and ApprovalState = 0 and OPTimeStamp = ?",
                e.RAPDate.Date, e.UserID, e.ProcedureID, e.BeginDate.Date, e.EndDate.Date, e.RAPAmount, e.Remarks, e.RAPID, sUserInfo.AccountID, e.OPTimeStamp),
                QueryChanged, e.RAPID);
        }

        /// <summary>
        /// 审核待审的统计单：pState true 通过（1），false 驳回（2）
        /// </summary>
        public static PMResultEntity SaveStaffProgressRAPApprovalInfo(PMProgressRAPEntity pProgressRAPEntity, bool pState, SUserInfo sUserInfo)
        {
            return QueryDone(DbHelper.ExecuteNonQuery("update TP_PM_ProgressRAP set ApprovalState = ?, ApprovalUserID = ?, OPTimeStamp = now(6) " +
                "where RAPID = ? and AccountID = ? and ApprovalState = 0 and OPTimeStamp = ?", pState ? 1 : 2, sUserInfo.UserID,
                pProgressRAPEntity.RAPID, sUserInfo.AccountID, pProgressRAPEntity.OPTimeStamp), QueryChanged, pProgressRAPEntity.RAPID);
        }

        /// <summary>
        /// 计算待审统计单：期间内该工号在该工序的有效生产数据数、以他和该工序为责任的不良数及不良率，标为已计算
        /// </summary>
        public static PMResultEntity SetStaffProgressRAPValueFlag(int pRAPID, SUserInfo sUserInfo)
        {
            // 单表 update 的赋值自左向右：DefectRate 用的是刚算出的两个数
            return QueryDone(DbHelper.ExecuteNonQuery("update TP_PM_ProgressRAP r set r.ProductionNum = (select count(*) from TP_PM_ProductionData pd " +
                "where pd.AccountID = r.AccountID and pd.UserID = r.UserID and pd.ProcedureID = r.ProcedureID and pd.ValueFlag = 1 " +
                "and date(pd.CreateTime) between r.BeginDate and r.EndDate), r.DefectNum = (select count(*) from TP_PM_ProductionDefect df " +
                "join TP_PM_ProductionData pd on pd.ProductionDataID = df.ProductionDataID where pd.AccountID = r.AccountID and df.DutyUserID = r.UserID " +
                "and df.DutyProcedureID = r.ProcedureID and date(df.CreateTime) between r.BeginDate and r.EndDate), " +
                "r.DefectRate = if(r.ProductionNum = 0, 0, r.DefectNum / r.ProductionNum), r.ValueFlag = 1, r.OPTimeStamp = now(6) " +
                "where r.RAPID = ? and r.AccountID = ? and r.ApprovalState = 0", pRAPID, sUserInfo.AccountID), QueryChanged, pRAPID);
        }

        /// <summary>
        /// 删除（标记）待审的半检单，返回删除的条数
        /// </summary>
        public static int DeleteSemiTestDataByID(int semiTestID)
        {
            return DbHelper.ExecuteNonQuery("update TP_PM_SemiTest set ValueFlag = 0, OPTimeStamp = now(6) where SemiTestID = ? and ValueFlag = 1 and AuditStatus = 0",
                semiTestID);
        }

        /// <summary>
        /// 半检单的时间戳未变为 1，已被修改或不存在为 0
        /// </summary>
        public static int ValidateOPTimeStamp(int semiTestID, DateTime opTimeStamp)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) from TP_PM_SemiTest where SemiTestID = ? and ValueFlag = 1 and OPTimeStamp = ?",
                semiTestID, opTimeStamp));
        }

        /// <summary>
        /// 设半检单的审核状态（0 待审、1 通过、2 不通过），记下审核人；返回改了的条数
        /// </summary>
        public static int UpdateSemiTestByID(int semiTestID, int auditStatus, SUserInfo sUserInfo)
        {
            return DbHelper.ExecuteNonQuery("update TP_PM_SemiTest set AuditStatus = ?, AuditUserID = ?, AuditTime = now(), OPTimeStamp = now(6) " +
                "where SemiTestID = ? and AccountID = ? and ValueFlag = 1", auditStatus, sUserInfo.UserID, semiTestID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 新增半检单：每单的明细为在产品中的条码（商品取自在产品），检验数、合格数由明细算出。
        /// 全部保存返回空串；有条码不在在产品中时什么也不存，返回说明
        /// </summary>
        public static string AddSemiTest(SemiTestEntity[] semiTestEntitys, SUserInfo sUserInfo)
        {
            Dictionary<string, object> goods = new Dictionary<string, object>();
            foreach (SemiTestDetailEntity d in semiTestEntitys.SelectMany(e => e.SemiTestDetails ?? new SemiTestDetailEntity[0]))
            {
                goods[d.BarCode] = DbHelper.ExecuteScalar("select GoodsID from TP_PM_InProduction where AccountID = ? and BarCode = ?", sUserInfo.AccountID, d.BarCode);
                if (goods[d.BarCode] == null)
                    return "条码不在在产品中：" + d.BarCode;
            }
            return DbHelper.InTransaction(() =>
            {
                foreach (SemiTestEntity e in semiTestEntitys)
                {
                    SemiTestDetailEntity[] details = e.SemiTestDetails ?? new SemiTestDetailEntity[0];
                    object id = DbHelper.ExecuteScalar("insert into TP_PM_SemiTest (AccountID, SemiTestDate, ProcedureID, TestNum, OKNum, Remarks, CreateUserID) " +
                        "values (?, coalesce(?, curdate()), ?, ?, ?, ?, ?); select last_insert_id()", sUserInfo.AccountID, e.SemiTestDate, e.ProcedureID,
                        details.Length, details.Count(d => d.DefectID == null), e.Remarks, sUserInfo.UserID);
                    foreach (SemiTestDetailEntity d in details)
                        DbHelper.ExecuteNonQuery("insert into TP_PM_SemiTestDetail (SemiTestID, BarCode, GoodsID, DefectID, DutyUserID, Remarks) values (?, ?, ?, ?, ?, ?)",
                            id, d.BarCode, goods[d.BarCode], d.DefectID, d.DutyUserID, d.Remarks);
                }
                return "";
            });
        }
    }
}
