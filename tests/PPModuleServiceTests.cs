/*
 * Tests the production-plan service by calling it directly, as the seeded administrator, against
 * the database. Each test instance seeds its own account under a random code, so its plan types,
 * goods and sequence keys are apart from those of other tests. Helpers insert rows through
 * PassedCheck.Id and turn name/value pairs into request entities. Year, month and day plans share
 * method names that differ only in the level, so one theory reaches all three through reflection.
 * The tests cover the Seq counter, filtering on ValueFlag and goods type, plan versions, goods
 * lines, copying, and Unexist results for missing keys.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class PPModuleServiceTests
    {
        /// <summary>
        /// PassedCheck.As sets SUserInfo by reflection, so the service runs as the Admin user of
        /// account 1. The tests still pass their own AccountID inside each request.
        /// </summary>
        private readonly PPModuleService service = PassedCheck.As(new PPModuleService(), PassedCheck.Admin);
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh 12-character hex
        /// code and its own account, inserted by the constructor below.
        /// </summary>
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly int account;

        public PPModuleServiceTests()
        {
            account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PP')", code);
        }

        private int PlanType(int valueFlag = 1)
        {
            // All plan types of one test share the PlanTypeCode `code`. The valueFlag argument
            // lets a test add an inactive type (0) next to an active one (1).
            return Id("insert into TP_PP_PlanType (AccountID, PlanTypeCode, PlanTypeName, ValueFlag) values (?, ?, 'Plan', ?)", account, code, valueFlag);
        }

        private int Goods(string goodsCode, int? goodsTypeId = null, int valueFlag = 1)
        {
            // A null goodsTypeId inserts goods with no type. A valueFlag of 0 makes goods that the
            // plannable-goods search must leave out.
            return Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName, GoodsTypeID, ValueFlag) values (?, ?, 'Basin', ?, ?)",
                account, goodsCode, goodsTypeId, valueFlag);
        }

        /// <summary>
        /// The pairs alternate name and value. An odd count throws at pairs[i + 1], and a name that
        /// is not a string fails the cast.
        /// </summary>
        private static ClientRequestEntity Cre(params object[] pairs)
        {
            ClientRequestEntity cre = new ClientRequestEntity();
            for (int i = 0; i < pairs.Length; i += 2)
                cre.Properties[(string)pairs[i]] = pairs[i + 1];
            return cre;
        }

        // 按级别调用 Plan{Year|Month|Day}{name}
        private object Call(string level, string name, object arg)
        {
            // For example, level "Month" and name "GoodsInsert" call PlanMonthGoodsInsert.
            // GetMethod gives null for a missing name, and Invoke then throws. Exceptions thrown
            // by the service method come back wrapped in TargetInvocationException.
            return typeof(PPModuleService).GetMethod("Plan" + level + name).Invoke(service, new[] { arg });
        }

        private ServiceResultEntity Do(string level, string name, params object[] pairs)
        {
            // Do suits only the methods that take a request entity and return a
            // ServiceResultEntity. Ver and Copy take and return ints, so they are reached through
            // Call directly.
            return (ServiceResultEntity)Call(level, name, Cre(pairs));
        }

        private static DataRowCollection Rows(ServiceResultEntity result)
        {
            return result.Data.Tables[0].Rows;
        }

        [Fact]
        public void SequencesPlanTypesAndPlannableGoods()
        {
            // Numbers are counted per key and start at 1. A different key (code + "b") starts
            // again at 1.
            Assert.Equal(1, service.Seq(code));
            Assert.Equal(2, service.Seq(code));
            Assert.Equal(1, service.Seq(code + "b"));

            int planType = PlanType();
            PlanType(0);
            DataRowCollection types = Rows(service.PlanTypeSearch(Cre("AccountID", account)));
            // Single() fails if the inactive type made by PlanType(0) shows up in the search.
            Assert.Equal(planType, Convert.ToInt32(types.Cast<DataRow>().Single()["PlanTypeID"]));

            int child = Id("insert into TP_MST_GoodsType (AccountID, GoodsTypeCode, GoodsTypeName) values (?, '0101', 'Basins')", account);
            Goods("B1", child);
            Goods("B2", child, 0);
            Goods("T1", Id("insert into TP_MST_GoodsType (AccountID, GoodsTypeCode, GoodsTypeName) values (?, '02', 'Tools')", account));
            // The filter "01" matches type "0101" as a prefix, so B1 is found. B2 is inactive, and
            // T1's type "02" does not start with "01".
            DataRowCollection goods = Rows(service.PlanGoodsSearch(Cre("AccountID", account, "GoodsTypeCode", "01")));
            Assert.Equal("B1", goods.Cast<DataRow>().Single()["GoodsCode"]);
            Assert.Equal("Basins", goods[0]["GoodsTypeName"]);
            // With an empty GoodsTypeID, two of the three goods come back, which fits only the
            // ValueFlag filter applying.
            Assert.Equal(2, Rows(service.PlanGoodsSearch(Cre("AccountID", account, "GoodsTypeID", ""))).Count);
        }

        [Fact]
        public void SeqHandsOutEachNumberOnceUnderConcurrentCalls()
        {
            // Eight tasks each take 25 numbers for the same key, 200 in all. Reading t.Result
            // blocks until every task is done.
            int[] numbers = Enumerable.Range(0, 8).Select(t => Task.Run(() => Enumerable.Range(0, 25).Select(i => service.Seq(code)).ToArray()))
                .ToArray().SelectMany(t => t.Result).ToArray();
            // Sorted, the numbers must equal 1..200 exactly, so any duplicate or gap fails.
            Assert.Equal(Enumerable.Range(1, 200), numbers.OrderBy(n => n));
        }

        [Theory]
        [InlineData("Year", "PlanYear", 2030)]
        [InlineData("Month", "PlanMonth", "2030-03-01")]
        [InlineData("Day", "PlanDate", "2030-03-15")]
        public void PlansKeepHeadersAndGoodsLines(string level, string periodColumn, object period)
        {
            int planType = PlanType();
            // Ver gives the next version for the plan type. It is 1 before any header exists and 2
            // once one is inserted.
            int ver = (int)Call(level, "Ver", planType);
            Assert.Equal(1, ver);
            int plan = (int)Do(level, "Insert", "PlanTypeID", planType, "PlanVer", ver, periodColumn, period, "PlanCode", code).Result;
            Assert.Equal(2, (int)Call(level, "Ver", planType));

            int goods = Goods(code);
            int line = (int)Do(level, "GoodsInsert", "PlanID", plan, "GoodsID", goods, "PlanNum", 100).Result;
            Assert.Equal(1, Do(level, "GoodsUpdate", "PlanGoodsID", line, "PlanNum", 120).Result);
            DataRow row = Rows(Do(level, "GoodsSearch", "PlanID", plan)).Cast<DataRow>().Single();
            Assert.Equal(code, row["GoodsCode"]);
            Assert.Equal(120, Convert.ToInt32(row["PlanNum"]));

            Assert.Equal(1, Do(level, "Update", "PlanID", plan, "Remarks", "revised").Result);
            row = Rows(Do(level, "Search", "AccountID", account, periodColumn, period)).Cast<DataRow>().Single();
            Assert.Equal("revised", row["Remarks"]);
            Assert.Equal("Plan", row["PlanTypeName"]);
            // An empty Remarks is stored as "", while a null PlanCode is stored as DBNull. The
            // next assert tells the two apart.
            Assert.Equal(1, Do(level, "Update", "PlanID", plan, "Remarks", "", "PlanCode", null).Result);
            row = Rows(Do(level, "Search", "AccountID", account, periodColumn, period)).Cast<DataRow>().Single();
            Assert.Equal(new object[] { "", DBNull.Value }, new[] { row["Remarks"], row["PlanCode"] });
            // An update that carries only the key and no fields reports Unexist rather than a
            // count.
            Assert.Equal(Constant.ServiceResultStatus.Unexist, Do(level, "Update", "PlanID", plan).Status);

            Assert.Equal(1, Do(level, "GoodsDelete", "PlanGoodsID", line).Result);
            // A goods line is added again before the delete. Delete's Result of 2 then matches the
            // header plus this one line.
            Do(level, "GoodsInsert", "PlanID", plan, "GoodsID", goods, "PlanNum", 5);
            Assert.Equal(2, Do(level, "Delete", "PlanID", plan).Result);
            Assert.Empty(Rows(Do(level, "GoodsSearch", "PlanID", plan)));
            // After the delete, no goods lines or versions remain for the plan type.
            Assert.Empty(Rows(Do(level, "VerSearch", "PlanTypeID", planType)));
        }

        [Fact]
        public void CopyTakesTheNextVersionWithTheGoodsLinesAndSearchShowsTheLatest()
        {
            int planType = PlanType();
            int first = (int)service.PlanMonthInsert(Cre("PlanTypeID", planType, "PlanVer", 1, "PlanMonth", new DateTime(2030, 5, 1))).Result;
            // The June header holds version 2 of the same plan type, so the copy of May must take
            // version 3, not 2.
            object june = service.PlanMonthInsert(Cre("PlanTypeID", planType, "PlanVer", 2, "PlanMonth", new DateTime(2030, 6, 1))).Result;
            service.PlanMonthGoodsInsert(Cre("PlanID", first, "GoodsID", Goods(code + "a"), "PlanNum", 7));
            service.PlanMonthGoodsInsert(Cre("PlanID", first, "GoodsID", Goods(code + "b"), "PlanNum", 9));

            // Copy returns the new PlanID. The source plan keeps its goods lines (checked below),
            // and the copy gets duplicates of them.
            int copy = service.PlanMonthCopy(first);
            DataRowCollection versions = Rows(service.PlanMonthVerSearch(Cre("PlanTypeID", planType, "PlanMonth", new DateTime(2030, 5, 1))));
            // Versions of one month come newest first: the copy (version 3), then the original
            // (version 1).
            Assert.Equal(new[] { copy, first }, versions.Cast<DataRow>().Select(r => Convert.ToInt32(r["PlanID"])));
            Assert.Equal(3, Convert.ToInt32(versions[0]["PlanVer"]));
            Assert.Equal(new[] { 7, 9 }, Rows(service.PlanMonthGoodsSearch(Cre("PlanID", copy))).Cast<DataRow>().Select(r => Convert.ToInt32(r["PlanNum"])));
            Assert.Equal(2, Rows(service.PlanMonthGoodsSearch(Cre("PlanID", first))).Count);

            DataRowCollection latest = Rows(service.PlanMonthSearch(Cre("PlanTypeID", planType)));
            // Searching by plan type gives the latest version of each month: the copy for May and
            // the untouched header for June.
            Assert.Equal(new[] { copy, june }, latest.Cast<DataRow>().Select(r => r["PlanID"]));
        }

        [Fact]
        public void MissingPlansAndLinesAreUnexistAndCopyGivesNone()
        {
            // -1 is never an auto-increment key, so no plan or line can match it.
            int missing = -1;
            // Copy returns 0 when the source plan does not exist.
            Assert.Equal(0, service.PlanDayCopy(missing));
            Assert.Equal(Constant.ServiceResultStatus.Unexist, service.PlanDayUpdate(Cre("PlanID", missing, "Remarks", "x")).Status);
            Assert.Equal(Constant.ServiceResultStatus.Unexist, service.PlanDayDelete(Cre("PlanID", missing)).Status);
            Assert.Equal(Constant.ServiceResultStatus.Unexist, service.PlanDayGoodsDelete(Cre("PlanGoodsID", missing)).Status);
        }
    }
}
