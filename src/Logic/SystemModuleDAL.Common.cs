using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public static partial class SystemModuleDAL
    {
        /// <summary>
        /// 工序的可生产商品：Properties["ProcedureID"] 的商品换成 cre.Data.Tables[0] 的 GoodsID；Result 为商品数
        /// </summary>
        public static ServiceResultEntity SetGoodsToProcedure(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            object procedureID = cre.Properties["ProcedureID"];
            int count = DbHelper.InTransaction(() =>
            {
                DbHelper.ExecuteNonQuery("delete gp from TP_MST_GoodsProcedure gp join TP_MST_Procedure p on p.ProcedureID = gp.ProcedureID " +
                    "where gp.ProcedureID = ? and p.AccountID = ?", procedureID, sUserInfo.AccountID);
                return cre.Data.Tables[0].Rows.Cast<DataRow>().Sum(row => DbHelper.ExecuteNonQuery(
                    "insert into TP_MST_GoodsProcedure (ProcedureID, GoodsID) select ProcedureID, ? from TP_MST_Procedure " +
                    "where ProcedureID = ? and AccountID = ?", row["GoodsID"], procedureID, sUserInfo.AccountID));
            });
            return new ServiceResultEntity { Result = count };
        }
    }
}
