/*
 * Searches, inserts, updates, deletes, versions and copies production plans at the Year, Month and
 * Day levels, and reads the plan types and goods they draw on. It builds parameterized SQL from
 * column names and the request's properties and runs it through DbHelper. Given picks the columns
 * a request supplies and collects their values in the same order, so the ? placeholders that
 * Where, Insert and Update write line up with the values. The public per-level methods only bind a
 * level or table name to the shared helpers. PlanVer counts up per plan type, and Ver, Copy and
 * the latest-version search all depend on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.PPModuleService
{
    /// <summary>
    /// 生产计划：年、月、日计划（级别 Year、Month、Day）各有表头 TP_PP_Plan{级别} 与商品明细 TP_PP_Plan{级别}Goods，
    /// 只是期间列不同。请求的参数在 cre.Properties 中，键为列名。
    /// </summary>
    public class PPModuleLogic
    {
        /// <summary>
        /// Each level is also the table-name suffix, as in TP_PP_Plan + Month and TP_PP_Plan +
        /// Month + Goods.
        /// </summary>
        private const string Year = "Year", Month = "Month", Day = "Day";

        /// <summary>
        /// PlanGoodsID is absent, so Insert and Update never write it, and Update uses it only as
        /// the row key.
        /// </summary>
        private static readonly string[] GoodsColumns = { "PlanID", "GoodsID", "PlanNum", "Remarks" };

        // 级别的期间列
        private static string Period(string level)
        {
            // Any level other than Year or Month, an unknown one included, falls through to
            // PlanDate.
            return level == Year ? "PlanYear" : level == Month ? "PlanMonth" : "PlanDate";
        }

        private static string[] PlanColumns(string level)
        {
            // PlanID is not listed, so it is never inserted or changed, and Update uses it only in
            // the where clause.
            return new[] { "PlanTypeID", "PlanVer", Period(level), "PlanCode", "Remarks" };
        }

        // cre.Properties 中有值（all 时含空值）的列（键为列名去掉表别名），其值依次加入 values
        private static List<string> Given(ClientRequestEntity cre, List<object> values, IEnumerable<string> columns, bool all = false)
        {
            List<string> given = new List<string>();
            object value;
            // The property key drops any table alias: "t.GoodsTypeCode" looks up "GoodsTypeCode",
            // and a name with no dot is kept whole because IndexOf gives -1. value + "" turns null
            // into "", so null and empty values are skipped unless all is set. A null cre yields
            // no columns.
            foreach (string column in columns)
                if (cre != null && cre.Properties.TryGetValue(column.Substring(column.IndexOf('.') + 1), out value) && (all || value + "" != ""))
                {
                    given.Add(column);
                    values.Add(value);
                }
            return given;
        }

        // 查询条件：编码按前缀、名称按包含，其余相等
        private static string Where(ClientRequestEntity cre, List<object> values, params string[] columns)
        {
            // "1 = 1" lets every condition start with " and ", and lets callers append their own "
            // and ..." even when no condition was given.
            string where = " where 1 = 1";
            // A name ending in Code matches by prefix and one ending in Name by substring.
            // Anything else is equality, so GoodsCode "A1" gives "g.GoodsCode like concat(?,
            // '%')", while p.PlanYear gives "= ?".
            foreach (string c in Given(cre, values, columns))
                where += " and " + c + (c.EndsWith("Code") ? " like concat(?, '%')" : c.EndsWith("Name") ? " like concat('%', ?, '%')" : " = ?");
            return where;
        }

        private static ServiceResultEntity Query(string sql, List<object> values)
        {
            // The values must be in placeholder order, which Given and Where keep.
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql, values.ToArray()) };
        }

        // 受影响的行数；没有时 Unexist
        private static ServiceResultEntity Affected(int rows)
        {
            // Zero rows still returns Result 0, but with status Unexist.
            return new ServiceResultEntity { Result = rows, Status = rows > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.Unexist };
        }

        // 插入给出的列，Result 为新 ID
        private static ServiceResultEntity Insert(string table, ClientRequestEntity cre, string[] columns)
        {
            List<object> values = new List<object>();
            List<string> given = Given(cre, values, columns);
            // For given columns PlanTypeID and PlanVer this runs "insert into T (PlanTypeID,
            // PlanVer) values (?, ?); select last_insert_id()". The scalar is the new row's ID,
            // and Status is left unset here.
            object id = DbHelper.ExecuteScalar("insert into " + table + " (" + string.Join(", ", given) + ") values (" +
                string.Join(", ", given.Select(c => "?")) + "); select last_insert_id()", values.ToArray());
            return new ServiceResultEntity { Result = Convert.ToInt32(id) };
        }

        // 改 key 行中给出的列（空值也存）；没有可改的列时同改不到行
        private static ServiceResultEntity Update(string table, string key, ClientRequestEntity cre, string[] columns)
        {
            List<object> values = new List<object>();
            // all is true, so a property present with a null or empty value is written as well.
            // The key column is not among the columns and so is never changed.
            string set = string.Join(", ", Given(cre, values, columns, true).Select(c => c + " = ?"));
            if (set == "")
                return Affected(0);
            // The key value is added last to fill the trailing "where key = ?".
            values.Add(cre.Properties[key]);
            return Affected(DbHelper.ExecuteNonQuery("update " + table + " set " + set + " where " + key + " = ?", values.ToArray()));
        }

        /// <summary>
        /// 序列 seqName 的下一个号（从 1 起）；一条语句加一并取值，并发时每个号也只发一次
        /// </summary>
        public static int Seq(string seqName)
        {
            // The first call for a name inserts SeqValue 1. Later calls hit the duplicate key and
            // raise the stored value by one, with last_insert_id(expr) handing that value to the
            // select. If 5 is stored, 6 is written and returned.
            return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PP_Sequence (SeqName, SeqValue) values (?, last_insert_id(1)) " +
                "on duplicate key update SeqValue = last_insert_id(SeqValue + 1); select last_insert_id()", seqName));
        }

        /// <summary>
        /// 有效的计划类型；条件 AccountID、PlanTypeCode、PlanTypeName
        /// </summary>
        public static ServiceResultEntity PlanTypeSearch(ClientRequestEntity cre)
        {
            List<object> values = new List<object>();
            // ValueFlag = 1 is appended after Where, so only flagged types are returned whatever
            // the conditions.
            return Query("select PlanTypeID, AccountID, PlanTypeCode, PlanTypeName, Remarks from TP_PP_PlanType" +
                Where(cre, values, "AccountID", "PlanTypeCode", "PlanTypeName") + " and ValueFlag = 1 order by PlanTypeCode", values);
        }

        /// <summary>
        /// 可计划的商品（有效的商品）；条件 AccountID、GoodsTypeID、GoodsTypeCode（含下级类别）、GoodsCode、GoodsName
        /// </summary>
        public static ServiceResultEntity PlanGoodsSearch(ClientRequestEntity cre)
        {
            List<object> values = new List<object>();
            // The type code is a prefix match, so types whose codes start with the given code
            // match too. Because of the left join, goods with no type still appear unless a
            // GoodsTypeCode condition is given.
            return Query("select g.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsSpecification, g.GoodsTypeID, t.GoodsTypeCode, t.GoodsTypeName " +
                "from TP_MST_Goods g left join TP_MST_GoodsType t on t.GoodsTypeID = g.GoodsTypeID" +
                Where(cre, values, "g.AccountID", "g.GoodsTypeID", "t.GoodsTypeCode", "g.GoodsCode", "g.GoodsName") +
                " and g.ValueFlag = 1 order by g.GoodsCode", values);
        }

        // 计划类型的下一个版本号
        private static int Ver(string level, int planTypeId)
        {
            // With no plans of the type, coalesce gives 0 and the result is 1. With versions 1 and
            // 2 it returns 3. Versions are counted across all periods of the type.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select coalesce(max(PlanVer), 0) + 1 from TP_PP_Plan" + level + " where PlanTypeID = ?", planTypeId));
        }

        // 以计划类型的下一个版本复制计划及其商品明细，返回新计划 ID；计划不存在时 0
        private static int Copy(string level, int planId)
        {
            string plan = "TP_PP_Plan" + level, period = Period(level);
            return DbHelper.InTransaction(() =>
            {
                // The subquery takes the source plan's type and returns its highest version plus
                // one. row_count() is 0 when no source row matched, and then 0 is returned instead
                // of a stale last_insert_id.
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into " + plan + " (PlanTypeID, PlanVer, " + period + ", PlanCode, Remarks) " +
                    "select PlanTypeID, (select max(PlanVer) + 1 from " + plan + " v where v.PlanTypeID = p.PlanTypeID), " + period +
                    ", PlanCode, Remarks from " + plan + " p where PlanID = ?; select if(row_count() > 0, last_insert_id(), 0)", planId));
                // The header is inserted first because its new ID is needed here. Goods rows get
                // the new PlanID, and PlanGoodsID is not copied.
                DbHelper.ExecuteNonQuery("insert into " + plan + "Goods (PlanID, GoodsID, PlanNum, Remarks) select ?, GoodsID, PlanNum, Remarks from " +
                    plan + "Goods where PlanID = ?", id, planId);
                return id;
            });
        }

        // 计划表头；latest 时每个计划类型、期间只取最新版本，否则全部版本（新版本在前）
        private static ServiceResultEntity Search(string level, ClientRequestEntity cre, bool latest)
        {
            // The period column keeps the alias for select and order. Where strips the alias, so
            // the request key is the bare name, such as PlanMonth.
            string plan = "TP_PP_Plan" + level, period = "p." + Period(level);
            List<object> values = new List<object>();
            return Query("select p.PlanID, p.PlanTypeID, t.PlanTypeCode, t.PlanTypeName, p.PlanVer, " + period + ", p.PlanCode, p.Remarks, p.CreateTime from " +
                plan + " p join TP_PP_PlanType t on t.PlanTypeID = p.PlanTypeID" + Where(cre, values, "t.AccountID", "p.PlanTypeID", period, "p.PlanVer", "p.PlanCode") +
                (latest ? " and p.PlanVer = (select max(PlanVer) from " + plan + " v where v.PlanTypeID = p.PlanTypeID and v." + Period(level) + " = " + period + ")" : "") +
                " order by t.PlanTypeCode, " + period + ", p.PlanVer desc", values);
        }

        // 删除计划和它的商品明细
        private static ServiceResultEntity Delete(string level, ClientRequestEntity cre)
        {
            // The left join lets a plan with no goods be deleted too. The count covers both
            // tables, so a plan with three goods rows reports 4.
            return Affected(DbHelper.ExecuteNonQuery("delete p, g from TP_PP_Plan" + level + " p left join TP_PP_Plan" + level +
                "Goods g on g.PlanID = p.PlanID where p.PlanID = ?", cre.Properties["PlanID"]));
        }

        // 计划的商品明细；条件 PlanID、GoodsCode
        private static ServiceResultEntity GoodsSearch(string level, ClientRequestEntity cre)
        {
            List<object> values = new List<object>();
            // The inner join leaves out detail rows whose GoodsID has no row in TP_MST_Goods.
            // GoodsCode matches by prefix.
            return Query("select d.PlanGoodsID, d.PlanID, d.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsSpecification, d.PlanNum, d.Remarks from TP_PP_Plan" +
                level + "Goods d join TP_MST_Goods g on g.GoodsID = d.GoodsID" + Where(cre, values, "d.PlanID", "g.GoodsCode") + " order by d.PlanID, g.GoodsCode", values);
        }

        /// <summary>
        /// Deletes one detail row by PlanGoodsID, reporting Unexist when no row had that ID.
        /// </summary>
        private static ServiceResultEntity GoodsDelete(string level, ClientRequestEntity cre)
        {
            return Affected(DbHelper.ExecuteNonQuery("delete from TP_PP_Plan" + level + "Goods where PlanGoodsID = ?", cre.Properties["PlanGoodsID"]));
        }

        #region 年计划
        /// <summary>
        /// Ver and Copy return bare ints; the rest wrap Search, Insert, Update and Delete. Search
        /// is called with true for the latest versions only and with false for every version.
        /// </summary>
        public static int PlanYearVer(int planTypeId) { return Ver(Year, planTypeId); }
        public static int PlanYearCopy(int planId) { return Copy(Year, planId); }
        public static ServiceResultEntity PlanYearSearch(ClientRequestEntity cre) { return Search(Year, cre, true); }
        public static ServiceResultEntity PlanYearVerSearch(ClientRequestEntity cre) { return Search(Year, cre, false); }
        public static ServiceResultEntity PlanYearInsert(ClientRequestEntity cre) { return Insert("TP_PP_PlanYear", cre, PlanColumns(Year)); }
        public static ServiceResultEntity PlanYearUpdate(ClientRequestEntity cre) { return Update("TP_PP_PlanYear", "PlanID", cre, PlanColumns(Year)); }
        public static ServiceResultEntity PlanYearDelete(ClientRequestEntity cre) { return Delete(Year, cre); }
        public static ServiceResultEntity PlanYearGoodsSearch(ClientRequestEntity cre) { return GoodsSearch(Year, cre); }
        public static ServiceResultEntity PlanYearGoodsInsert(ClientRequestEntity cre) { return Insert("TP_PP_PlanYearGoods", cre, GoodsColumns); }
        public static ServiceResultEntity PlanYearGoodsUpdate(ClientRequestEntity cre) { return Update("TP_PP_PlanYearGoods", "PlanGoodsID", cre, GoodsColumns); }
        public static ServiceResultEntity PlanYearGoodsDelete(ClientRequestEntity cre) { return GoodsDelete(Year, cre); }
        #endregion

        #region 月计划
        /// <summary>
        /// Same bindings as the year region, against the TP_PP_PlanMonth tables and the PlanMonth
        /// column.
        /// </summary>
        public static int PlanMonthVer(int planTypeId) { return Ver(Month, planTypeId); }
        public static int PlanMonthCopy(int planId) { return Copy(Month, planId); }
        public static ServiceResultEntity PlanMonthSearch(ClientRequestEntity cre) { return Search(Month, cre, true); }
        public static ServiceResultEntity PlanMonthVerSearch(ClientRequestEntity cre) { return Search(Month, cre, false); }
        public static ServiceResultEntity PlanMonthInsert(ClientRequestEntity cre) { return Insert("TP_PP_PlanMonth", cre, PlanColumns(Month)); }
        public static ServiceResultEntity PlanMonthUpdate(ClientRequestEntity cre) { return Update("TP_PP_PlanMonth", "PlanID", cre, PlanColumns(Month)); }
        public static ServiceResultEntity PlanMonthDelete(ClientRequestEntity cre) { return Delete(Month, cre); }
        public static ServiceResultEntity PlanMonthGoodsSearch(ClientRequestEntity cre) { return GoodsSearch(Month, cre); }
        public static ServiceResultEntity PlanMonthGoodsInsert(ClientRequestEntity cre) { return Insert("TP_PP_PlanMonthGoods", cre, GoodsColumns); }
        public static ServiceResultEntity PlanMonthGoodsUpdate(ClientRequestEntity cre) { return Update("TP_PP_PlanMonthGoods", "PlanGoodsID", cre, GoodsColumns); }
        public static ServiceResultEntity PlanMonthGoodsDelete(ClientRequestEntity cre) { return GoodsDelete(Month, cre); }
        #endregion

        #region 日计划
        /// <summary>
        /// Same bindings again. Day's period column is PlanDate, the fallback in Period.
        /// </summary>
        public static int PlanDayVer(int planTypeId) { return Ver(Day, planTypeId); }
        public static int PlanDayCopy(int planId) { return Copy(Day, planId); }
        public static ServiceResultEntity PlanDaySearch(ClientRequestEntity cre) { return Search(Day, cre, true); }
        public static ServiceResultEntity PlanDayVerSearch(ClientRequestEntity cre) { return Search(Day, cre, false); }
        public static ServiceResultEntity PlanDayInsert(ClientRequestEntity cre) { return Insert("TP_PP_PlanDay", cre, PlanColumns(Day)); }
        public static ServiceResultEntity PlanDayUpdate(ClientRequestEntity cre) { return Update("TP_PP_PlanDay", "PlanID", cre, PlanColumns(Day)); }
        public static ServiceResultEntity PlanDayDelete(ClientRequestEntity cre) { return Delete(Day, cre); }
        public static ServiceResultEntity PlanDayGoodsSearch(ClientRequestEntity cre) { return GoodsSearch(Day, cre); }
        public static ServiceResultEntity PlanDayGoodsInsert(ClientRequestEntity cre) { return Insert("TP_PP_PlanDayGoods", cre, GoodsColumns); }
        public static ServiceResultEntity PlanDayGoodsUpdate(ClientRequestEntity cre) { return Update("TP_PP_PlanDayGoods", "PlanGoodsID", cre, GoodsColumns); }
        public static ServiceResultEntity PlanDayGoodsDelete(ClientRequestEntity cre) { return GoodsDelete(Day, cre); }
        #endregion
    }
}
