using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    /// <summary>
    /// 公共模块的主数据：条码打印机、PLC、模具材料供应商、工序（MST040101）、登录日志（SYS0211）和选择列表
    /// </summary>
    public partial class SystemModuleLogic
    {
        private static ServiceResultEntity Result(DataSet data)
        {
            return new ServiceResultEntity
            {
                Data = data,
                Status = data.Tables[0].Rows.Count > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.NoResult
            };
        }

        /// <summary>
        /// 账套中 table 的一行：键值取自 Properties[key]
        /// </summary>
        private static ServiceResultEntity GetRow(string table, string key, ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Result(DbHelper.GetDataSet("select * from " + table + " where AccountID = ? and " + key + " = ?",
                sUserInfo.AccountID, cre.Properties[key]));
        }

        /// <summary>
        /// 账套中 table 的全部行，按 orderBy 排序
        /// </summary>
        private static ServiceResultEntity GetRows(string table, string orderBy, SUserInfo sUserInfo)
        {
            return Result(DbHelper.GetDataSet("select * from " + table + " where AccountID = ? order by " + orderBy, sUserInfo.AccountID));
        }

        /// <summary>
        /// 保存 cre.Data.Tables[0] 的行：键为空或0的新增，其余按键更新本账套的行；Result 为保存的行数
        /// </summary>
        private static ServiceResultEntity SaveRows(string table, string key, string[] columns, ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            DataRow[] rows = cre.Data.Tables[0].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToArray();
            int count = DbHelper.InTransaction(() => rows.Sum(row =>
            {
                object[] values = columns.Select(c => row[c]).ToArray();
                if (row[key] == DBNull.Value || Convert.ToInt32(row[key]) == 0)
                    return DbHelper.ExecuteNonQuery("insert into " + table + " (AccountID, " + string.Join(", ", columns) + ") values (?" +
                        string.Concat(columns.Select(c => ", ?")) + ")", new object[] { sUserInfo.AccountID }.Concat(values).ToArray());
                return DbHelper.ExecuteNonQuery("update " + table + " set " + string.Join(", ", columns.Select(c => c + " = ?")) +
                    " where " + key + " = ? and AccountID = ?", values.Concat(new[] { row[key], sUserInfo.AccountID }).ToArray());
            }));
            return new ServiceResultEntity { Result = count };
        }

        private static readonly string[] deviceColumns = { "Code", "Name", "IP", "Port", "ValueFlag", "Remarks" };

        /// <summary>
        /// 条码打印机一台：Properties["BarcodePrinterID"]
        /// </summary>
        public static ServiceResultEntity GetBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRow("TP_MST_BarcodePrinter", "BarcodePrinterID", cre, sUserInfo);
        }

        /// <summary>
        /// 全部条码打印机
        /// </summary>
        public static ServiceResultEntity GetAllBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRows("TP_MST_BarcodePrinter", "Code", sUserInfo);
        }

        /// <summary>
        /// 保存条码打印机：cre.Data.Tables[0]（BarcodePrinterID, Code, Name, IP, Port, ValueFlag, Remarks）
        /// </summary>
        public static ServiceResultEntity SaveBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return SaveRows("TP_MST_BarcodePrinter", "BarcodePrinterID", deviceColumns, cre, sUserInfo);
        }

        /// <summary>
        /// PLC一台：Properties["PLCID"]
        /// </summary>
        public static ServiceResultEntity GetPLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRow("TP_MST_PLC", "PLCID", cre, sUserInfo);
        }

        /// <summary>
        /// 全部PLC
        /// </summary>
        public static ServiceResultEntity GetAllPLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRows("TP_MST_PLC", "Code", sUserInfo);
        }

        /// <summary>
        /// 保存PLC：cre.Data.Tables[0]（PLCID, Code, Name, IP, Port, ValueFlag, Remarks）
        /// </summary>
        public static ServiceResultEntity SavePLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return SaveRows("TP_MST_PLC", "PLCID", deviceColumns, cre, sUserInfo);
        }

        /// <summary>
        /// 模具材料供应商一家：Properties["SupplierID"]
        /// </summary>
        public static ServiceResultEntity GetMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRow("TP_MST_MouldMaterialSupplier", "SupplierID", cre, sUserInfo);
        }

        /// <summary>
        /// 全部模具材料供应商
        /// </summary>
        public static ServiceResultEntity GetAllMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRows("TP_MST_MouldMaterialSupplier", "SupplierCode", sUserInfo);
        }

        /// <summary>
        /// 保存模具材料供应商：cre.Data.Tables[0]（SupplierID, SupplierCode, SupplierName, Contact, Telephone, ValueFlag, Remarks）
        /// </summary>
        public static ServiceResultEntity SaveMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return SaveRows("TP_MST_MouldMaterialSupplier", "SupplierID",
                new[] { "SupplierCode", "SupplierName", "Contact", "Telephone", "ValueFlag", "Remarks" }, cre, sUserInfo);
        }

        /// <summary>
        /// MST040101 工序：账套的全部工序
        /// </summary>
        public static ServiceResultEntity GetMST040101(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRows("TP_MST_Procedure", "DisplayNo, ProcedureCode", sUserInfo);
        }

        /// <summary>
        /// MST040101 保存工序：cre.Data.Tables[0]（ProcedureID, ProcedureCode, ProcedureName, DisplayNo, ValueFlag, Remarks）
        /// </summary>
        public static ServiceResultEntity SetMST040101(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return SaveRows("TP_MST_Procedure", "ProcedureID",
                new[] { "ProcedureCode", "ProcedureName", "DisplayNo", "ValueFlag", "Remarks" }, cre, sUserInfo);
        }

        /// <summary>
        /// SYS0211 登录日志：Properties["BeginDate"] 至 ["EndDate"]（含当天），["UserCode"] 为空时取全部用户
        /// </summary>
        public static ServiceResultEntity GetSYS0211(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            object userCode = cre.Properties.ContainsKey("UserCode") ? cre.Properties["UserCode"] : null;
            return Result(DbHelper.GetDataSet("select l.LoginLogID, u.UserCode, u.UserName, l.LoginType, l.LoginTime from TP_SYS_LoginLog l " +
                "join TP_MST_User u on u.UserID = l.UserID where u.AccountID = ? and l.LoginTime >= ? and l.LoginTime < ? " +
                "and (? is null or u.UserCode = ?) order by l.LoginLogID", sUserInfo.AccountID, Convert.ToDateTime(cre.Properties["BeginDate"]).Date,
                Convert.ToDateTime(cre.Properties["EndDate"]).Date.AddDays(1), userCode, userCode));
        }

        /// <summary>
        /// 选择列表：账套中有效的行
        /// </summary>
        private static ServiceResultEntity Pick(string columns, string table, string orderBy, SUserInfo sUserInfo)
        {
            return Result(DbHelper.GetDataSet("select " + columns + " from " + table + " where AccountID = ? and ValueFlag = 1 order by " + orderBy,
                sUserInfo.AccountID));
        }

        /// <summary>
        /// 商品信息
        /// </summary>
        public static ServiceResultEntity GetGoods(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("GoodsID, GoodsCode, GoodsName, GoodsTypeID, GoodsSpecification", "TP_MST_Goods", "GoodsCode", sUserInfo);
        }

        /// <summary>
        /// 商品资料种类
        /// </summary>
        public static ServiceResultEntity GetGoodsType(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("GoodsTypeID, GoodsTypeCode, GoodsTypeName, LeafFlag", "TP_MST_GoodsType", "GoodsTypeCode", sUserInfo);
        }

        /// <summary>
        /// 网点部门资料
        /// </summary>
        public static ServiceResultEntity GetOrganization(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("OrganizationID, OrganizationCode, OrganizationName, LeafFlag", "TP_MST_Organization", "OrganizationCode", sUserInfo);
        }

        /// <summary>
        /// 用户资料
        /// </summary>
        public static ServiceResultEntity GetUser(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("UserID, UserCode, UserName, OrganizationID", "TP_MST_User", "UserCode", sUserInfo);
        }

        /// <summary>
        /// 模具种类
        /// </summary>
        public static ServiceResultEntity GetGMouldType(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("GMouldTypeID, GMouldTypeCode, GMouldTypeName", "TP_MST_GMouldType", "GMouldTypeCode", sUserInfo);
        }

        /// <summary>
        /// 灌浆线资料
        /// </summary>
        public static ServiceResultEntity GetGroutingLine(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("GroutingLineID, GroutingLineCode, GroutingLineName, GMouldTypeID", "TP_PC_GroutingLine", "GroutingLineCode", sUserInfo);
        }
    }
}
