/*
 * Tests SAPDataService under a new account per test. The constructor adds a user, material M1,
 * goods G1 that carries M1, one procedure, and two data-procedure rows mapping this test's code
 * and "60" to that procedure. Do sends every request in one namespace with datacode set to code
 * and both BeginDate and EndDate set to the test's day, so sets and reads cover that day only. Set
 * calls return a log id in Result, and the ByDataLog reads take it back as their request.
 */
using System;
using System.Data;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class SAPDataServiceTests
    {
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// A day far ahead, offset by 0 to 29999 days from a fixed start. The remainder keeps the
        /// sign of the hash and Math.Abs makes it non-negative, so separate tests rarely share a
        /// day.
        /// </summary>
        private readonly DateTime day = new DateTime(2100, 1, 1).AddDays(Math.Abs(Guid.NewGuid().GetHashCode() % 30000));
        private readonly int account, goods, procedure;
        private readonly SAPDataService service;

        public SAPDataServiceTests()
        {
            account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'S')", code);
            int user = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'u', 'u', '')", account);
            service = PassedCheck.As(new SAPDataService(), new SUserInfo { AccountID = account, UserID = user });
            // Two statements in one call; the value Id returns is used as the goods key of G1,
            // which is linked to material M1.
            goods = Id("insert into TP_MST_SAPMaterial values (?, 'M1', 'M'); insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName, MaterialCode) values (?, 'G1', 'G', 'M1')", account, account);
            procedure = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P', 'P')", account);
            // Both mappings point at the same procedure.
            Id("insert into TP_SAP_DataProcedure values (?, ?, ?), (?, '60', ?)", account, code, procedure, account, procedure);
        }

        private ServiceResultEntity Do(string name, object request, DataSet data = null)
        {
            // The request object is passed through unchanged, as a date, a code, a log id or null.
            ClientRequestEntity cre = new ClientRequestEntity { NameSpace = "Landetra", Name = name, Request = request, Data = data };
            cre.Properties["datacode"] = code;
            cre.Properties["BeginDate"] = cre.Properties["EndDate"] = day;
            return service.DoRequest(cre);
        }

        private static DataRow Row(ServiceResultEntity result)
        {
            // Assert.Single fails unless the first table has exactly one row, and returns that
            // row.
            return Assert.Single(result.Data.Tables[0].Select());
        }

        private void Made(int g, int flag, DateTime t)
        {
            // Every row uses barcode "b" and user 1 at the test's procedure, with the given
            // ValueFlag and time.
            Id("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, ValueFlag, CreateTime) values (?, 'b', ?, ?, 1, ?, ?)",
                account, g, procedure, flag, t);
        }

        // 当日一条有效；无效行、无物料的商品、别日的不算
        private void Production()
        {
            Made(goods, 1, day); Made(goods, 0, day); Made(goods, 1, day.AddDays(1));
            Made(Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, 'G', 'G')", account), 1, day);
        }

        [Fact]
        public void WorkData()
        {
            Production();
            // The proposal counts the one valid row of G1 on the day, giving 1.
            ServiceResultEntity proposal = Do("GetWorkData60", day);
            Assert.Equal(1L, Row(proposal)["Quantity"]);
            // Editing the returned row to 5 and sending that DataSet with SetWorkData60 stores 5,
            // which the log read returns as a decimal.
            Row(proposal)["Quantity"] = 5;
            Assert.Equal(5m, Row(Do("GetWorkDataByDataLog", Do("SetWorkData60", day, proposal.Data).Result))["Quantity"]);
            // SetWorkData10_50 takes no data and stores the computed 1.
            Assert.Equal(1m, Row(Do("GetWorkDataByDataLog", Do("SetWorkData10_50", day).Result))["Quantity"]);
        }

        [Fact]
        public void LastDateOfACode()
        {
            // 无数据时不传送、不留日志
            Assert.Equal(Constant.ServiceResultStatus.NoResult, Do("SetWorkData10_50", day).Status);
            // Before any production, neither a set nor a last-date lookup finds anything.
            Assert.Equal(Constant.ServiceResultStatus.NoResult, Do("GetLastDateByCode", code).Status);
            Production();
            Do("SetWorkData10_50", day);
            // A set for an earlier day comes after the one for day, yet the last date stays day,
            // the later date rather than the latest call.
            Do("SetWorkData10_50", day.AddDays(-3));
            Assert.Equal(day, Do("GetLastDateByCode", code).Result);
        }

        [Fact]
        public void FinishedProducts()
        {
            int order = Id("insert into TP_PM_Order (AccountID, OrderNo, CreateUserID) values (?, ?, 1)", account, code);
            // Two finished products on the day: "a" handed over and tied to the order, and "b"
            // neither.
            Id("insert into TP_PM_FinishedProduct (AccountID, BarCode, GoodsID, CreateTime, OrderID, HandoverFlag, HandoverTime) " +
                "values (?, 'a', ?, ?, ?, 1, ?), (?, 'b', ?, ?, null, 0, null)", account, goods, day, order, day, account, goods, day);
            // SetFP6001 counts both products.
            Assert.Equal(2, Row(Do("GetFinishedProductByDataLog", Do("SetFP6001", day).Result))["Quantity"]);
            // SetFP6002 is expected to return only the handed-over product, with its order number
            // and quantity 1.
            DataRow handed = Row(Do("GetFinishedProductByDataLog", Do("SetFP6002", day).Result));
            Assert.Equal(code, handed["OrderNo"]);
            Assert.Equal(1, handed["Quantity"]);
        }

        [Fact]
        public void LogAndSumsByDate()
        {
            Production();
            // The log id returned by the set is expected as the first row of GetDataLog.
            object log = Do("SetWorkData10_50", day).Result;
            Assert.Equal(log, Do("GetDataLog", null).Data.Tables[0].Rows[0]["LogID"]);
            // The sum by date gives the one valid quantity.
            Assert.Equal(1m, Row(Do("GetWorkDataSPSumByDate", null))["Quantity"]);
        }
    }
}
