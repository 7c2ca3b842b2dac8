using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    // 标签打印（条码打印模板 InvoiceLayout、模具标签模板 MouldLableLayout）、班组、报废原因。
    // 两种模板结构相同：表 <前缀>Layout 存模板，<前缀>Log 存打印日志，打印次数按日志数出。
    // 共用的 Properties：LayoutID、LayoutName、LayoutData（模板内容）、ValueFlag、Remarks、BarCodes（逗号分隔的条码）。
    public partial class SystemModuleLogic
    {
        private const string BarCodePrint = "TP_MST_BarCodePrint";
        private const string MouldLablePrint = "TP_MST_MouldLablePrint";

        // 条码打印数据：生产数据中的条码及其产品
        private const string BarCodePrintSql = "select distinct p.BarCode, p.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsSpecification, " +
            "(select count(*) from TP_MST_BarCodePrintLog l where l.AccountID = p.AccountID and l.BarCode = p.BarCode) PrintCount " +
            "from TP_PM_ProductionData p join TP_MST_Goods g on g.GoodsID = p.GoodsID " +
            "where p.AccountID = ? and find_in_set(p.BarCode, ?) order by p.BarCode";

        // 模具标签数据：标签上的条码为模具所产产品的编码
        private const string MouldLablePrintSql = "select g.GoodsCode BarCode, g.GoodsID, g.GoodsName, g.GoodsSpecification, t.GoodsTypeName, " +
            "(select count(*) from TP_MST_MouldLablePrintLog l where l.AccountID = g.AccountID and l.BarCode = g.GoodsCode) PrintCount " +
            "from TP_MST_Goods g left join TP_MST_GoodsType t on t.GoodsTypeID = g.GoodsTypeID " +
            "where g.AccountID = ? and find_in_set(g.GoodsCode, ?) order by g.GoodsCode";

        private static object LabelProp(ClientRequestEntity cre, string key)
        {
            object value;
            return cre.Properties.TryGetValue(key, out value) ? value : null;
        }

        // 有效性条件：没有 ValueFlag 时只取有效的，ValueFlag 为 null 时取全部
        private static object LabelFlag(ClientRequestEntity cre)
        {
            return cre.Properties.ContainsKey("ValueFlag") ? cre.Properties["ValueFlag"] : 1;
        }

        private static ServiceResultEntity LabelQuery(string sql, params object[] values)
        {
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql, values) };
        }

        // 修改结果：Result 为行数，没有一行时 Unexist
        private static ServiceResultEntity LabelDone(int rows)
        {
            return new ServiceResultEntity
            {
                Status = rows > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.Unexist,
                Result = rows
            };
        }

        // 模板信息：layoutID 为 null 时为账套的全部模板
        private static ServiceResultEntity LayoutInfo(string family, SUserInfo user, object layoutID)
        {
            return LabelQuery("select LayoutID, LayoutName, ValueFlag, Remarks, UpdateUserID, UpdateTime from " + family +
                "Layout where AccountID = ? and (? is null or LayoutID = ?) order by LayoutID", user.AccountID, layoutID, layoutID);
        }

        // 同名模板是否存在（不算 LayoutID 自己）
        private static ServiceResultEntity LayoutExists(string family, ClientRequestEntity cre, SUserInfo user)
        {
            object count = DbHelper.ExecuteScalar("select count(*) from " + family + "Layout where AccountID = ? and LayoutName = ? and LayoutID <> ifnull(?, 0)",
                user.AccountID, LabelProp(cre, "LayoutName"), LabelProp(cre, "LayoutID"));
            return new ServiceResultEntity { Result = Convert.ToInt32(count) > 0 };
        }

        // 标签项目：打印数据的各列
        private static ServiceResultEntity PrintItems(string dataSql, SUserInfo user)
        {
            DataTable items = new DataTable("Items");
            items.Columns.Add("ItemCode");
            foreach (DataColumn column in DbHelper.GetDataSet(dataSql, user.AccountID, "").Tables[0].Columns)
                items.Rows.Add(column.ColumnName);
            DataSet data = new DataSet();
            data.Tables.Add(items);
            return new ServiceResultEntity { Data = data };
        }

        private static ServiceResultEntity LayoutContent(string family, ClientRequestEntity cre, SUserInfo user)
        {
            return LabelQuery("select LayoutID, LayoutName, LayoutData from " + family + "Layout where AccountID = ? and LayoutID = ?",
                user.AccountID, LabelProp(cre, "LayoutID"));
        }

        private static ServiceResultEntity AddLayout(string family, ClientRequestEntity cre, SUserInfo user)
        {
            object id = DbHelper.ExecuteScalar("insert into " + family + "Layout (AccountID, LayoutName, LayoutData, Remarks, UpdateUserID) " +
                "values (?, ?, ?, ?, ?); select last_insert_id()",
                user.AccountID, LabelProp(cre, "LayoutName"), LabelProp(cre, "LayoutData"), LabelProp(cre, "Remarks"), user.UserID);
            return new ServiceResultEntity { Result = Convert.ToInt32(id) };
        }

        // 改模板 LayoutID 的列 columns，值取自同名的 Properties
        private static ServiceResultEntity EditLayout(string family, ClientRequestEntity cre, SUserInfo user, params string[] columns)
        {
            List<object> values = new List<object>();
            foreach (string column in columns)
                values.Add(LabelProp(cre, column));
            values.AddRange(new object[] { user.UserID, user.AccountID, LabelProp(cre, "LayoutID") });
            return LabelDone(DbHelper.ExecuteNonQuery("update " + family + "Layout set " + string.Join(" = ?, ", columns) +
                " = ?, UpdateUserID = ?, UpdateTime = now() where AccountID = ? and LayoutID = ?", values.ToArray()));
        }

        private static ServiceResultEntity DeleteLayout(string family, ClientRequestEntity cre, SUserInfo user)
        {
            return LabelDone(DbHelper.ExecuteNonQuery("delete from " + family + "Layout where AccountID = ? and LayoutID = ?",
                user.AccountID, LabelProp(cre, "LayoutID")));
        }

        // 每个条码记一行日志（即打印次数加一）；Data 返回打印后的数据与次数
        private static ServiceResultEntity PrintLog(string family, string dataSql, ClientRequestEntity cre, SUserInfo user)
        {
            string codes = Convert.ToString(LabelProp(cre, "BarCodes"));
            return DbHelper.InTransaction(() =>
            {
                string[] list = codes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string code in list)
                    DbHelper.ExecuteNonQuery("insert into " + family + "Log (AccountID, LayoutID, BarCode, UserID) values (?, ?, ?, ?)",
                        user.AccountID, LabelProp(cre, "LayoutID"), code, user.UserID);
                return new ServiceResultEntity { Result = list.Length, Data = DbHelper.GetDataSet(dataSql, user.AccountID, codes) };
            });
        }

        /// <summary>删除条码打印模板。Properties：LayoutID</summary>
        public static ServiceResultEntity DeleteBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return DeleteLayout(BarCodePrint, cre, sUserInfo);
        }

        /// <summary>删除模具标签模板。Properties：LayoutID</summary>
        public static ServiceResultEntity DeleteMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return DeleteLayout(MouldLablePrint, cre, sUserInfo);
        }

        /// <summary>条码打印数据（条码、产品、PrintCount 已打印次数）。Properties：BarCodes</summary>
        public static ServiceResultEntity GetBarCodePrintDATA(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LabelQuery(BarCodePrintSql, sUserInfo.AccountID, LabelProp(cre, "BarCodes"));
        }

        /// <summary>条码标签可用的项目（ItemCode：打印数据的列名）。无 Properties</summary>
        public static ServiceResultEntity GetBarCodePrintItem(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return PrintItems(BarCodePrintSql, sUserInfo);
        }

        /// <summary>条码打印模板的内容（LayoutData）。Properties：LayoutID</summary>
        public static ServiceResultEntity GetBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutContent(BarCodePrint, cre, sUserInfo);
        }

        /// <summary>一个条码打印模板的信息。Properties：LayoutID</summary>
        public static ServiceResultEntity GetBarCodePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutInfo(BarCodePrint, sUserInfo, LabelProp(cre, "LayoutID"));
        }

        /// <summary>账套的条码打印模板列表。无 Properties</summary>
        public static ServiceResultEntity GetBarCodePrintLayoutList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutInfo(BarCodePrint, sUserInfo, null);
        }

        /// <summary>模具标签数据（BarCode 为产品编码、产品、PrintCount）。Properties：BarCodes（产品编码）</summary>
        public static ServiceResultEntity GetMouldLablePrintDATA(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LabelQuery(MouldLablePrintSql, sUserInfo.AccountID, LabelProp(cre, "BarCodes"));
        }

        /// <summary>模具标签可用的项目（ItemCode）。无 Properties</summary>
        public static ServiceResultEntity GetMouldLablePrintItem(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return PrintItems(MouldLablePrintSql, sUserInfo);
        }

        /// <summary>模具标签模板的内容（LayoutData）。Properties：LayoutID</summary>
        public static ServiceResultEntity GetMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutContent(MouldLablePrint, cre, sUserInfo);
        }

        /// <summary>一个模具标签模板的信息。Properties：LayoutID</summary>
        public static ServiceResultEntity GetMouldLablePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutInfo(MouldLablePrint, sUserInfo, LabelProp(cre, "LayoutID"));
        }

        /// <summary>账套的模具标签模板列表。无 Properties</summary>
        public static ServiceResultEntity GetMouldLablePrintLayoutList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutInfo(MouldLablePrint, sUserInfo, null);
        }

        /// <summary>
        /// 报废原因（ScrapRreasonID、ScrapReasonCode、ScrapReasonName、ValueFlag、Remarks）。
        /// Properties：ValueFlag 可选，没有时只取有效的（扫描枪不传），为 null 时取全部
        /// </summary>
        public static ServiceResultEntity GetScrapReasonData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            object flag = LabelFlag(cre);
            return LabelQuery("select ScrapRreasonID, ScrapReasonCode, ScrapReasonName, ValueFlag, Remarks from TP_MST_ScrapReason " +
                "where AccountID = ? and (? is null or ValueFlag = ?) order by ScrapReasonCode", sUserInfo.AccountID, flag, flag);
        }

        /// <summary>班组列表。Properties：ValueFlag 可选，没有时只取有效的，为 null 时取全部</summary>
        public static ServiceResultEntity GetWorkerGroupList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            object flag = LabelFlag(cre);
            return LabelQuery("select WorkerGroupID, WorkerGroupCode, WorkerGroupName, ValueFlag, Remarks from TP_MST_WorkerGroup " +
                "where AccountID = ? and (? is null or ValueFlag = ?) order by WorkerGroupCode", sUserInfo.AccountID, flag, flag);
        }

        /// <summary>账套中是否已有同名条码打印模板（Result bool）。Properties：LayoutName，LayoutID 可选（编辑时排除自己）</summary>
        public static ServiceResultEntity IsExistBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutExists(BarCodePrint, cre, sUserInfo);
        }

        /// <summary>账套中是否已有同名模具标签模板（Result bool）。Properties：LayoutName，LayoutID 可选</summary>
        public static ServiceResultEntity IsExistMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutExists(MouldLablePrint, cre, sUserInfo);
        }

        /// <summary>新增条码打印模板，Result 为新 LayoutID。Properties：LayoutName、LayoutData、Remarks</summary>
        public static ServiceResultEntity SaveAddBarCodePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return AddLayout(BarCodePrint, cre, sUserInfo);
        }

        /// <summary>新增模具标签模板，Result 为新 LayoutID。Properties：LayoutName、LayoutData、Remarks</summary>
        public static ServiceResultEntity SaveAddMouldLablePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return AddLayout(MouldLablePrint, cre, sUserInfo);
        }

        /// <summary>保存条码打印模板的内容。Properties：LayoutID、LayoutData</summary>
        public static ServiceResultEntity SaveEditBarCodePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return EditLayout(BarCodePrint, cre, sUserInfo, "LayoutData");
        }

        /// <summary>修改条码打印模板的信息。Properties：LayoutID、LayoutName、ValueFlag、Remarks</summary>
        public static ServiceResultEntity SaveEditBarCodePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return EditLayout(BarCodePrint, cre, sUserInfo, "LayoutName", "ValueFlag", "Remarks");
        }

        /// <summary>保存模具标签模板的内容。Properties：LayoutID、LayoutData</summary>
        public static ServiceResultEntity SaveEditMouldLablePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return EditLayout(MouldLablePrint, cre, sUserInfo, "LayoutData");
        }

        /// <summary>修改模具标签模板的信息。Properties：LayoutID、LayoutName、ValueFlag、Remarks</summary>
        public static ServiceResultEntity SaveEditMouldLablePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return EditLayout(MouldLablePrint, cre, sUserInfo, "LayoutName", "ValueFlag", "Remarks");
        }

        /// <summary>记条码打印日志（打印次数加一），Result 为记录条数，Data 为打印后的数据。Properties：LayoutID、BarCodes</summary>
        public static ServiceResultEntity SetBarCodePrintLog(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return PrintLog(BarCodePrint, BarCodePrintSql, cre, sUserInfo);
        }

        /// <summary>记模具标签打印日志，同 SetBarCodePrintLog。Properties：LayoutID、BarCodes（产品编码）</summary>
        public static ServiceResultEntity SetMouldLablePrintLog(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return PrintLog(MouldLablePrint, MouldLablePrintSql, cre, sUserInfo);
        }

        /// <summary>新增班组，Result 为新 WorkerGroupID。Properties：WorkerGroupCode、WorkerGroupName、Remarks</summary>
        public static ServiceResultEntity SetWorkerGroup(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            object id = DbHelper.ExecuteScalar("insert into TP_MST_WorkerGroup (AccountID, WorkerGroupCode, WorkerGroupName, Remarks) " +
                "values (?, ?, ?, ?); select last_insert_id()", sUserInfo.AccountID,
                LabelProp(cre, "WorkerGroupCode"), LabelProp(cre, "WorkerGroupName"), LabelProp(cre, "Remarks"));
            return new ServiceResultEntity { Result = Convert.ToInt32(id) };
        }

        /// <summary>设置班组有效性。Properties：WorkerGroupID、ValueFlag</summary>
        public static ServiceResultEntity SetWorkerGroupValueFlag(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LabelDone(DbHelper.ExecuteNonQuery("update TP_MST_WorkerGroup set ValueFlag = ? where AccountID = ? and WorkerGroupID = ?",
                LabelProp(cre, "ValueFlag"), sUserInfo.AccountID, LabelProp(cre, "WorkerGroupID")));
        }
    }
}
