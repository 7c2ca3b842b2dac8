using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public partial class SystemModuleLogic
    {
        /// <summary>
        /// 本账套一张主数据表的行；valueFlag 为 null 时不论有效无效
        /// </summary>
        private static DataSet DefectRead(string table, string key, SUserInfo sUserInfo, object valueFlag = null)
        {
            return DbHelper.GetDataSet("select * from " + table + " where AccountID = ? and (? is null or ValueFlag = ?) order by " + key,
                sUserInfo.AccountID, valueFlag, valueFlag);
        }

        /// <summary>
        /// 缺陷及其缺陷类型；valueFlag 为 null 时不论有效无效
        /// </summary>
        private static DataSet DefectList(SUserInfo sUserInfo, object valueFlag)
        {
            return DbHelper.GetDataSet("select d.*, t.DefectTypeCode, t.DefectTypeName from TP_MST_Defect d " +
                "left join TP_MST_DefectType t on t.DefectTypeID = d.DefectTypeID " +
                "where d.AccountID = ? and (? is null or d.ValueFlag = ?) order by d.DefectID", sUserInfo.AccountID, valueFlag, valueFlag);
        }

        /// <summary>
        /// 关联组：kind 为 Fine（罚分）或 Deduction（扣分），value 为其分值列；带缺陷、缺陷位置的编码和名称
        /// </summary>
        private static DataSet DefectRelation(string kind, string value, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select r.*, x.Defect" + kind + "Code, x." + value + ", d.DefectCode, d.DefectName, " +
                "p.DefectPositionCode, p.DefectPositionName from TP_MST_Defect" + kind + "Relation r " +
                "join TP_MST_Defect" + kind + " x on x.Defect" + kind + "ID = r.Defect" + kind + "ID join TP_MST_Defect d on d.DefectID = r.DefectID " +
                "left join TP_MST_DefectPosition p on p.DefectPositionID = r.DefectPositionID " +
                "where r.AccountID = ? order by r.Defect" + kind + "RelationID", sUserInfo.AccountID);
        }

        /// <summary>
        /// 本账套的缺陷扣分
        /// </summary>
        public static DataSet GetAllDefectDeduction(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectDeduction", "DefectDeductionID", sUserInfo);
        }

        /// <summary>
        /// 缺陷扣分的关联组
        /// </summary>
        public static DataSet GetAllDefectDeductionRelation(SUserInfo sUserInfo)
        {
            return DefectRelation("Deduction", "DefectDeductionNum", sUserInfo);
        }

        /// <summary>
        /// 本账套的缺陷罚分
        /// </summary>
        public static DataSet GetAllDefectFine(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectFine", "DefectFineID", sUserInfo);
        }

        /// <summary>
        /// 缺陷罚分的关联组
        /// </summary>
        public static DataSet GetAllDefectFineRelation(SUserInfo sUserInfo)
        {
            return DefectRelation("Fine", "DefectFineValue", sUserInfo);
        }

        /// <summary>
        /// 本账套全部缺陷（含无效的）
        /// </summary>
        public static DataSet GetAllDefectInfo(SUserInfo sUserInfo)
        {
            return DefectList(sUserInfo, null);
        }

        /// <summary>
        /// 本账套全部缺陷位置（含无效的）
        /// </summary>
        public static DataSet GetAllDefectPositionInfo(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectPosition", "DefectPositionID", sUserInfo);
        }

        /// <summary>
        /// 本账套的缺陷类型
        /// </summary>
        public static DataSet GetAllDefectTypeInfo(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectType", "DefectTypeID", sUserInfo);
        }

        /// <summary>
        /// 本账套的半成品缺陷位置
        /// </summary>
        public static DataSet GetAllScdefectPosition(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_ScDefectPosition", "ScDefectPositionID", sUserInfo);
        }

        /// <summary>
        /// 本账套的半成品缺陷及其检验类型名
        /// </summary>
        public static DataSet GetAllSemicheckDefect(SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select s.*, t.SemiCheckTypeName from TP_MST_SemiCheckDefect s " +
                "left join TP_SYS_SemiCheckType t on t.SemiCheckTypeID = s.SemiCheckTypeID where s.AccountID = ? order by s.SemiCheckDefectID",
                sUserInfo.AccountID);
        }

        /// <summary>
        /// 有效缺陷的下拉列表：ID、编码、名称
        /// </summary>
        public static DataSet GetDefect(SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select DefectID, DefectCode, DefectName from TP_MST_Defect where AccountID = ? and ValueFlag = 1 order by DefectCode",
                sUserInfo.AccountID);
        }

        /// <summary>
        /// 有效标识为 Pvalue 的缺陷
        /// </summary>
        public static DataSet GetDefectData(byte Pvalue, SUserInfo sUserInfo)
        {
            return DefectList(sUserInfo, Pvalue);
        }

        /// <summary>
        /// 有效标识为 pValue 的缺陷位置
        /// </summary>
        public static DataSet GetDefectPositionData(byte pValue, SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectPosition", "DefectPositionID", sUserInfo, pValue);
        }

        /// <summary>
        /// 半成品检验类型（系统代码，不分账套）
        /// </summary>
        public static DataSet GetSemiCheckType()
        {
            return DbHelper.GetDataSet("select SemiCheckTypeID, SemiCheckTypeName, DisplayNo from TP_SYS_SemiCheckType order by DisplayNo, SemiCheckTypeID");
        }
    }
}
