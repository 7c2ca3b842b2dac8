/*
 * Tests the print-layout, print-log, worker-group and scrap-reason requests that
 * SystemModuleService receives through DoBarCodePrint. Each request is chosen by a NameSpace and
 * Name pair. Call packs alternating key/value arguments into the request's Properties and sends it
 * to that one entry point. The tests run against a live database through DbHelper and insert
 * goods, production rows and moulds directly where no request creates them. Each test makes fresh
 * accounts with NewAccount, and its asserted counts rely on those accounts holding only the rows
 * the test adds.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.Service.SystemModuleLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class SystemPrintTests
    {
        /// <summary>
        /// Takes the first 12 of the 32 hex digits that the "N" format gives, with no dashes. The
        /// tests use it for account codes, goods codes, barcodes and mould codes, so repeated runs
        /// against the same database are unlikely to reuse a code.
        /// </summary>
        private static string Code()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        // 每个测试用自己的账套
        private static SUserInfo NewAccount()
        {
            // The insert and last_insert_id() run in one command text, so the id read back belongs
            // to this account row; the ? placeholder takes Code() by position.
            object id = DbHelper.ExecuteScalar("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'Print'); select last_insert_id()", Code());
            // UserID and UserCode are the same for every account made here, so only AccountID
            // tells two users apart, and the cross-account asserts depend on that.
            return new SUserInfo { AccountID = Convert.ToInt32(id), UserID = 1, UserCode = "admin" };
        }

        // properties: 键、值交替
        private static ServiceResultEntity Call(SUserInfo user, string nameSpace, string name, params object[] properties)
        {
            ClientRequestEntity cre = new ClientRequestEntity { NameSpace = nameSpace, Name = name };
            // Steps by two. The even index is cast to string as the key and the next one is the
            // value, so Call(u, ns, "X", "LayoutName", "A", "LayoutID", 5) sets two entries.
            // Arguments must therefore come in pairs.
            for (int i = 0; i < properties.Length; i += 2)
                cre.Properties[(string)properties[i]] = properties[i + 1];
            // Every namespace, including worker groups and scrap reasons, goes through
            // DoBarCodePrint.
            return PassedCheck.As(new SystemModuleService(), user).DoBarCodePrint(cre);
        }

        /// <summary>
        /// Reads only the first table of the result's DataSet.
        /// </summary>
        private static DataRowCollection Rows(ServiceResultEntity result)
        {
            return result.Data.Tables[0].Rows;
        }

        [Fact]
        public void LabelTemplatesAreKeptPerAccountFromAddToDelete()
        {
            SUserInfo user = NewAccount(), other = NewAccount();
            const string ns = "MouldLableLayout";
            // The add call's Result is the new layout id, which the later edit, read and delete
            // calls use.
            int id = (int)Call(user, ns, "SaveAddMouldLablePrintLayoutData", "LayoutName", "Mould A", "LayoutData", "<v1/>", "Remarks", "r").Result;

            Assert.True((bool)Call(user, ns, "IsExistMouldLablePrintLayout", "LayoutName", "Mould A").Result);
            // Passing the layout's own LayoutID is expected to exclude that layout from the name
            // check, so a template does not clash with its own name.
            Assert.False((bool)Call(user, ns, "IsExistMouldLablePrintLayout", "LayoutName", "Mould A", "LayoutID", id).Result);
            Assert.False((bool)Call(other, ns, "IsExistMouldLablePrintLayout", "LayoutName", "Mould A").Result);

            // The other account's edit of this id reports Unexist instead of changing the row.
            Assert.Equal(Constant.ServiceResultStatus.Unexist,
                Call(other, ns, "SaveEditMouldLablePrintLayoutData", "LayoutID", id, "LayoutData", "<x/>").Status);
            Assert.Equal(Constant.ServiceResultStatus.Success,
                Call(user, ns, "SaveEditMouldLablePrintLayoutData", "LayoutID", id, "LayoutData", "<v2/>").Status);
            // Name, ValueFlag and remarks are saved apart from the layout data. The result is not
            // asserted; the reads below check it.
            Call(user, ns, "SaveEditMouldLablePrintLayoutInfo", "LayoutID", id, "LayoutName", "Mould B", "ValueFlag", 0, "Remarks", "r2");

            DataRow info = Rows(Call(user, ns, "GetMouldLablePrintLayoutInfo", "LayoutID", id))[0];
            Assert.Equal("Mould B", info["LayoutName"]);
            Assert.Equal(0, Convert.ToInt32(info["ValueFlag"]));
            // The <v2/> data from the earlier edit survives the later info edit.
            Assert.Equal("<v2/>", Rows(Call(user, ns, "GetMouldLablePrintLayout", "LayoutID", id))[0]["LayoutData"]);
            // The list still counts the template after its ValueFlag was set to 0.
            Assert.Equal(1, Rows(Call(user, ns, "GetMouldLablePrintLayoutList")).Count);
            Assert.Empty(Rows(Call(other, ns, "GetMouldLablePrintLayoutList")).Cast<DataRow>());
            // Mould templates do not show up in the InvoiceLayout barcode layout list.
            Assert.Empty(Rows(Call(user, "InvoiceLayout", "GetBarCodePrintLayoutList")).Cast<DataRow>());

            // Deleting from the other account reports Unexist and leaves the row, which the owner
            // then deletes.
            Assert.Equal(Constant.ServiceResultStatus.Unexist, Call(other, ns, "DeleteMouldLablePrintLayout", "LayoutID", id).Status);
            Assert.Equal(Constant.ServiceResultStatus.Success, Call(user, ns, "DeleteMouldLablePrintLayout", "LayoutID", id).Status);
            Assert.Empty(Rows(Call(user, ns, "GetMouldLablePrintLayoutList")).Cast<DataRow>());
        }

        [Fact]
        public void PrintDataComeFromProductionAndCountEveryLoggedPrint()
        {
            SUserInfo user = NewAccount();
            string goods = Code(), b1 = Code(), b2 = Code();
            object goodsID = DbHelper.ExecuteScalar("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'Basin'); select last_insert_id()",
                user.AccountID, goods);
            // b1 经过两道工序，打印数据中仍只一行
            foreach (string barCode in new[] { b1, b1, b2 })
                DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID) values (?, ?, ?, 1, 1)",
                    user.AccountID, barCode, goodsID);

            // The selectable print items must include a GoodsName item.
            DataRowCollection items = Rows(Call(user, "InvoiceLayout", "GetBarCodePrintItem"));
            Assert.Contains(items.Cast<DataRow>(), r => (string)r["ItemCode"] == "GoodsName");

            // "missing" has no production row, and b1's two rows give only one result row, so two
            // rows come back. Neither has been logged yet, so each PrintCount is 0.
            DataRowCollection data = Rows(Call(user, "InvoiceLayout", "GetBarCodePrintDATA", "BarCodes", b1 + "," + b2 + ",missing"));
            Assert.Equal(2, data.Count);
            Assert.All(data.Cast<DataRow>(), r => Assert.Equal(0L, Convert.ToInt64(r["PrintCount"])));

            // A barcode layout is created so the print logs below have a LayoutID.
            int layout = (int)Call(user, "InvoiceLayout", "SaveAddBarCodePrintLayoutData", "LayoutName", "Receipt", "LayoutData", "<l/>").Result;
            Call(user, "InvoiceLayout", "SetBarCodePrintLog", "LayoutID", layout, "BarCodes", b1);
            // b1 has now been logged twice and b2 once. Result counts the two barcodes in this
            // call, and the returned rows carry each barcode's running count.
            ServiceResultEntity logged = Call(user, "InvoiceLayout", "SetBarCodePrintLog", "LayoutID", layout, "BarCodes", b1 + "," + b2);
            Assert.Equal(2, logged.Result);
            // The ordering puts b1 first whatever order the rows come in, to match {2, 1}.
            Assert.Equal(new long[] { 2, 1 }, Rows(logged).Cast<DataRow>().OrderBy(r => r["BarCode"] as string == b1 ? 0 : 1)
                .Select(r => Convert.ToInt64(r["PrintCount"])));

            // 模具标签为模具台账中的模具条码（同一产品的两个模具各一张），各记自己的次数
            string m1 = Code(), m2 = Code();
            // Both moulds belong to the same goods, and each one's MouldBarcode equals its
            // MouldCode.
            DbHelper.ExecuteNonQuery("insert into TP_PC_Mould (AccountID, MouldCode, MouldBarcode, GoodsID) values (?, ?, ?, ?), (?, ?, ?, ?)",
                user.AccountID, m1, m1, goodsID, user.AccountID, m2, m2, goodsID);
            Call(user, "MouldLableLayout", "SetMouldLablePrintLog", "BarCodes", m1);
            // The goods code is not a mould barcode, so only m1 and m2 come back. Their counts are
            // 2 and 1 because m1 was logged once before.
            DataRow[] moulds = Rows(Call(user, "MouldLableLayout", "SetMouldLablePrintLog", "BarCodes", m1 + "," + m2 + "," + goods)).Cast<DataRow>().ToArray();
            Assert.Equal(2, moulds.Length);
            // GoodsName comes from the goods the moulds point to.
            Assert.All(moulds, r => Assert.Equal("Basin", r["GoodsName"]));
            Assert.Equal(new long[] { 2, 1 }, moulds.OrderBy(r => r["BarCode"] as string == m1 ? 0 : 1).Select(r => Convert.ToInt64(r["PrintCount"])));
        }

        [Fact]
        public void WorkerGroupsAreAddedAndSwitchedOffInTheirAccount()
        {
            SUserInfo user = NewAccount(), other = NewAccount();
            // SetWorkerGroup without an id adds a group, and its Result is the new WorkerGroupID.
            int id = (int)Call(user, "MST_WorkerGroup", "SetWorkerGroup", "WorkerGroupCode", "G1", "WorkerGroupName", "Casting A").Result;
            Assert.Equal(1, Rows(Call(user, "MST_WorkerGroup", "GetWorkerGroupList")).Count);

            Assert.Equal(Constant.ServiceResultStatus.Unexist,
                Call(other, "MST_WorkerGroup", "SetWorkerGroupValueFlag", "WorkerGroupID", id, "ValueFlag", 0).Status);
            Assert.Equal(Constant.ServiceResultStatus.Success,
                Call(user, "MST_WorkerGroup", "SetWorkerGroupValueFlag", "WorkerGroupID", id, "ValueFlag", 0).Status);

            // With no ValueFlag entry the list shows only enabled groups, so the switched-off
            // group drops out.
            Assert.Empty(Rows(Call(user, "MST_WorkerGroup", "GetWorkerGroupList")).Cast<DataRow>());
            // An entry whose value is null asks for every group, so it is not the same as leaving
            // the key out. The switched-off group comes back with ValueFlag 0.
            DataRow all = Rows(Call(user, "MST_WorkerGroup", "GetWorkerGroupList", "ValueFlag", null))[0];
            Assert.Equal("Casting A", all["WorkerGroupName"]);
            Assert.Equal(0, Convert.ToInt32(all["ValueFlag"]));
        }

        [Fact]
        public void ScrapReasonsAreSavedFromTheTableAndTheScannerGetsTheValidOnes()
        {
            SUserInfo user = NewAccount(), other = NewAccount();
            DataTable table = new DataTable();
            // The columns are added without a type, so they are string columns, and the ints below
            // are stored as text.
            foreach (string column in new[] { "ScrapRreasonID", "ScrapReasonCode", "ScrapReasonName", "ValueFlag", "Remarks" })
                table.Columns.Add(column);
            // A null id and an id of 0 are both saved as new reasons, which gives a Result of 2.
            table.Rows.Add(null, "S1", "Crack", 1, null);
            table.Rows.Add(0, "S2", "Stain", 1, null);
            // This request is built by hand because it needs a DataSet in Data, and Call only
            // fills Properties.
            ClientRequestEntity save = new ClientRequestEntity { NameSpace = "MST_ScrapReason", Name = "SaveScrapReasonData", Data = new DataSet() };
            save.Data.Tables.Add(table);
            Assert.Equal(2, PassedCheck.As(new SystemModuleService(), user).DoBarCodePrint(save).Result);

            // ValueFlag null returns all reasons. Index 1 relies on Stain coming after Crack.
            DataRow stain = Rows(Call(user, "MST_ScrapReason", "GetScrapReasonData", "ValueFlag", null))[1];
            Assert.Equal("Stain", stain["ScrapReasonName"]);
            table.Rows.Clear();
            // The same table is reused to switch Stain off by its existing id, passing the DAL the
            // user directly.
            table.Rows.Add(stain["ScrapRreasonID"], "S2", "Stain", 0, "off");
            // Saving for another account changes no row, while the owner's save changes one.
            Assert.Equal(0, SystemModuleDAL.SaveScrapReasonData(table, other).Result);
            Assert.Equal(1, SystemModuleDAL.SaveScrapReasonData(table, user).Result);

            // 扫描枪：不带 Properties，只见有效的
            ServiceResultEntity scanner = SystemModuleLogic.GetScrapReasonData(
                new ClientRequestEntity { NameSpace = "GroutingScrapProduct", Name = "GetScrapReasonData" }, user);
            // Stain is now switched off, so the request without Properties returns only Crack.
            Assert.Equal("Crack", Rows(scanner).Cast<DataRow>().Single()["ScrapReasonName"]);
        }
    }
}
