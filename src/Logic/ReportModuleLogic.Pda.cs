using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.ReportModuleLogic
{
    public static partial class ReportModuleLogic
    {
        /// <summary>
        /// 扫描端：某日（yyyy-MM-dd）录入的有效半检返修数，按返修工序；ReworkCount 为件数，MyCount 为其中用户录入的
        /// </summary>
        public static ServiceResultEntity GetSemiReworkDayCount(SUserInfo sUserInfo, string date)
        {
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet("select s.ReworkProcedureID, p.ProcedureCode, p.ProcedureName, count(*) ReworkCount, sum(s.CreateUserID = ?) MyCount " +
                    "from TP_PM_SemiRework s left join TP_MST_Procedure p on p.ProcedureID = s.ReworkProcedureID where s.AccountID = ? and s.ValueFlag = 1 " +
                    "and s.CreateTime >= ? and s.CreateTime < ? + interval 1 day group by s.ReworkProcedureID, p.ProcedureCode, p.ProcedureName order by p.ProcedureCode",
                    sUserInfo.UserID, sUserInfo.AccountID, date, date)
            };
        }
    }
}
