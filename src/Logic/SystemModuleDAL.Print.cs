using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public static partial class SystemModuleDAL
    {
        /// <summary>
        /// 保存报废原因表（列 ScrapRreasonID、ScrapReasonCode、ScrapReasonName、ValueFlag、Remarks）：
        /// ScrapRreasonID 为空或 0 的行新增，其余按 ID 修改（停用用 ValueFlag，删除的行不处理）。Result 为保存的行数
        /// </summary>
        public static ServiceResultEntity SaveScrapReasonData(DataTable p0, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                int rows = 0;
                foreach (DataRow row in p0.Select())
                {
                    object id = row["ScrapRreasonID"];
                    bool add = id == DBNull.Value || Convert.ToInt32(id) == 0;
                    // 新增时 ScrapRreasonID 为 null/0，由自增生成
                    rows += DbHelper.ExecuteNonQuery(add
                        ? "insert into TP_MST_ScrapReason (ScrapReasonCode, ScrapReasonName, ValueFlag, Remarks, AccountID, ScrapRreasonID) values (?, ?, ?, ?, ?, ?)"
                        : "update TP_MST_ScrapReason set ScrapReasonCode = ?, ScrapReasonName = ?, ValueFlag = ?, Remarks = ? where AccountID = ? and ScrapRreasonID = ?",
                        row["ScrapReasonCode"], row["ScrapReasonName"], row["ValueFlag"], row["Remarks"], sUserInfo.AccountID, add ? null : id);
                }
                return new ServiceResultEntity { Result = rows };
            });
        }
    }
}
