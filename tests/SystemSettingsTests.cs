/*
 * Tests SystemModuleService's settings methods for kilns, kiln cars, thermometers, dictionary
 * entries, system settings, logos, accounts and report definitions. These methods are called
 * directly rather than through a request dispatcher. Rows builds the DataTables the Save methods
 * take: its first array gives the column names and the rest give rows. Each test works in a fresh
 * account. It checks the count each save returns, what the Get methods read back, and that a
 * service bound to another account changes nothing. The account test also logs in through
 * LANVIVEXLogic.DoLogin to see the effect of creating and stopping an account.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.Service.PublicModuleService;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class SystemSettingsTests
    {
        private static string Code()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        // 每个测试用自己的账套
        private static SUserInfo NewAccount()
        {
            string code = Code();
            // The same code is used as both AccountCode and AccountName.
            int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Account (AccountCode, AccountName) values (?, ?); select last_insert_id()", code, code));
            return new SUserInfo { AccountID = id, AccountCode = code, UserID = 1, UserCode = "admin" };
        }

        private static SystemModuleService Service(SUserInfo user)
        {
            return PassedCheck.As(new SystemModuleService(), user);
        }

        /// <summary>
        /// Columns are untyped strings, so numbers are stored as text and null becomes DBNull. For
        /// example, Rows(new object[] { "A", "B" }, new object[] { 1, 2 }) gives one row, ("1",
        /// "2"). At least the header array must be passed.
        /// </summary>
        private static DataTable Rows(params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (object name in rows[0])
                table.Columns.Add((string)name);
            foreach (object[] row in rows.Skip(1))
                table.Rows.Add(row);
            return table;
        }

        /// <summary>
        /// Reads one cell of the first table and converts it to int.
        /// </summary>
        private static int Id(DataSet ds, int row, string column)
        {
            return Convert.ToInt32(ds.Tables[0].Rows[row][column]);
        }

        /// <summary>
        /// Assert.Single fails on zero or several rows, so callers also assert that exactly one row
        /// came back.
        /// </summary>
        private static DataRow One(DataTable table)
        {
            return Assert.Single(table.Rows.Cast<DataRow>());
        }

        [Fact]
        public void KilnsKilnCarsAndThermometersAreKeptPerAccount()
        {
            SUserInfo user = NewAccount();
            SystemModuleService service = Service(user);
            // Rows with a null id and with id 0 are both inserted. K2 is saved with ValueFlag 0.
            Assert.Equal(2, service.SaveKilnData(Rows(new object[] { "KilnID", "KilnCode", "KilnName", "ValueFlag" },
                new object[] { null, "K1", "Kiln 1", 1 }, new object[] { 0, "K2", "Kiln 2", 0 })));
            Assert.Equal(2, service.GetAllKilntInfo().Tables[0].Rows.Count);
            // GetKilnData(1) returns only enabled kilns, so K2 is excluded.
            DataSet kilns = service.GetKilnData(1);
            Assert.Equal("K1", One(kilns.Tables[0])["KilnCode"]);
            int kilnID = Id(kilns, 0, "KilnID");

            Assert.Equal(1, service.SaveKilnCarData(Rows(new object[] { "KilnID", "KilnCarCode", "KilnCarName" }, new object[] { kilnID, "C1", "Car 1" })));
            // The kiln filter is a string id, and the car rows carry the kiln's code.
            DataSet cars = service.GetKilnCarData(1, kilnID + "");
            Assert.Equal("K1", One(cars.Tables[0])["KilnCode"]);
            // This is evaluated left to right: the int addition comes first, then the text. For
            // example, kilnID 40 gives "41", a kiln with no cars.
            Assert.Empty(service.GetKilnCarData(1, kilnID + 1 + "").Tables[0].Rows);
            // 按主键修改；别的账套改不到
            DataTable car = Rows(new object[] { "KilnCarID", "KilnID", "KilnCarCode", "KilnCarName", "ValueFlag" },
                new object[] { Id(cars, 0, "KilnCarID"), kilnID, "C1", "Car 1", 0 });
            // A service bound to a brand-new account updates no row with this KilnCarID.
            Assert.Equal(0, Service(NewAccount()).SaveKilnCarData(car));
            Assert.Equal(1, service.SaveKilnCarData(car));
            // With an empty kiln filter and ValueFlag 1, the switched-off car is not returned,
            // while GetAllKilnCarInfo still lists it.
            Assert.Empty(service.GetKilnCarData(1, "").Tables[0].Rows);
            Assert.Single(service.GetAllKilnCarInfo().Tables[0].Rows);

            ThermometerEntity thermometer = new ThermometerEntity { ThermometerCode = "T1", ThermometerName = "Top", KilnID = kilnID };
            // The id returned by the add is stored in the entity so the updates below can find the
            // row.
            thermometer.ThermometerID = service.AddThermometerEntity(thermometer);
            thermometer.ValueFlag = 0;
            Assert.Equal(0, Service(NewAccount()).UpdateThermometerEntity(thermometer));
            Assert.Equal(1, service.UpdateThermometerEntity(thermometer));
            Assert.Empty(service.GetThermometer(new ThermometerEntity { ValueFlag = 1 }).Tables[0].Rows);
            // "T" is expected to match T1 by part of its code. Without a ValueFlag filter, the
            // switched-off thermometer is found and carries its kiln's code.
            DataRow found = One(service.GetThermometer(new ThermometerEntity { ThermometerCode = "T", KilnID = kilnID }).Tables[0]);
            Assert.Equal("K1", found["KilnCode"]);
            Assert.Equal(0, Convert.ToInt32(found["ValueFlag"]));
        }

        [Fact]
        public void DictionarySettingsAndLogosAreReadAndSavedPerAccount()
        {
            SUserInfo user = NewAccount();
            SystemModuleService service = Service(user);
            string type = Code();
            Assert.Equal(3, service.SaveDictionaryData(Rows(new object[] { "DictionaryType", "DictionaryValue", "DisplayNo", "ValueFlag" },
                new object[] { type, "B", 2, 1 }, new object[] { type, "A", 1, 1 }, new object[] { type, "Old", 0, 0 })));
            // Enabled values come back ordered by DisplayNo, so A (1) comes before B (2), and Old
            // (ValueFlag 0) is left out.
            Assert.Equal(new object[] { "A", "B" }, service.GetDictionaryData(1, type).Tables[0].Rows.Cast<DataRow>().Select(r => r["DictionaryValue"]));
            Assert.Equal(3, service.GetAllDataDictionaryInfo().Tables[0].Rows.Count);
            // The tree node for this type counts all three values, including the disabled one.
            DataRow node = service.GetDataDictionaryTreeData().Tables[0].Select("DictionaryType = '" + type + "'").Single();
            Assert.Equal(3, Convert.ToInt32(node["DictionaryCount"]));

            // The two setting rows are inserted directly, because NewAccount here creates only the
            // account row.
            DbHelper.ExecuteNonQuery("insert into TP_MST_SystemSetting (AccountID, SettingCode, SettingType, SettingName, SettingValue) " +
                "values (?, 'S_PM_011', 'PM', 'Cars', '1'), (?, 'S_PM_012', 'PM', 'Boards', '2')", user.AccountID, user.AccountID);
            Assert.Equal(1, service.SaveSystemData(Rows(new object[] { "SettingCode", "SettingValue" }, new object[] { "S_PM_011", "5" })));
            // The lower-case column name still finds the column, since DataRow lookup by name
            // falls back to a case-insensitive match.
            Assert.Equal("5", One(service.GetSystemSettingDataByCode("S_PM_011").Tables[0])["settingvalue"]);
            Assert.Equal(2, service.GetSystemData().Tables[0].Rows.Count);

            Assert.Equal(2, service.SaveLogoData(Rows(new object[] { "LogoCode", "LogoName", "ValueFlag" },
                new object[] { "L1", "Brand", 1 }, new object[] { "L2", "Old brand", 0 })));
            // Only the enabled logo is returned here, while GetAllLogoInfo returns both.
            Assert.Equal("L1", One(service.GetLogoInfo().Tables[0])["LogoCode"]);
            Assert.Equal(2, service.GetAllLogoInfo().Tables[0].Rows.Count);
        }

        [Fact]
        public void NewAccountGetsAnAdminWhoLogsInWithTheDefaultPassword()
        {
            // Account management runs as PassedCheck.Admin, not as a fresh account.
            SystemModuleService service = Service(PassedCheck.Admin);
            string code = Code();
            // A null AccountID adds an account, and "init" is used as the password for the admin
            // user that comes with it.
            Assert.Equal(1, service.SaveAccountData(Rows(new object[] { "AccountID", "AccountCode", "AccountName" }, new object[] { null, code, "New" }), "init"));
            LoginResultEntity login = LANVIVEXLogic.DoLogin(new LoginRequestEntity { AccountCode = code, UserCode = "admin", Password = "init" }, "0");
            Assert.Equal(code, login.CurrentUserEntity.AccountCode);
            int id = login.CurrentUserEntity.AccountID;
            // GetAccountInfo(true) is expected to list the new, enabled account exactly once.
            Assert.Single(service.GetAccountInfo(true).Tables[0].Select("AccountID = " + id));
            // 新账套有代码所读的参数行，可在设置画面保存
            SystemModuleService own = Service(login.CurrentUserEntity);
            // The new account must hold exactly these five setting codes, in this order.
            Assert.Equal(new object[] { "S_MST_SettlementDay", "S_PM_011", "S_PM_012", "S_PM_013", "S_PM_SemiCheck" },
                own.GetSystemData().Tables[0].Rows.Cast<DataRow>().Select(r => r["SettingCode"]));
            Assert.Equal(1, own.SaveSystemData(Rows(new object[] { "SettingCode", "SettingValue" }, new object[] { "S_PM_SemiCheck", "1" })));
            // The admin's own account still has a single S_PM_SemiCheck row, so the new account's
            // settings stay separate from it.
            Assert.Single(service.GetSystemData().Tables[0].Select("SettingCode = 'S_PM_SemiCheck'"));

            // Passing the existing id with ValueFlag 0 renames and stops the account.
            Assert.Equal(1, service.SaveAccountData(Rows(new object[] { "AccountID", "AccountCode", "AccountName", "ValueFlag" }, new object[] { id, code, "Stopped", 0 }), "x"));
            Assert.Equal("Stopped", service.GetAccountInfo(false).Tables[0].Select("AccountID = " + id).Single()["AccountName"]);
            Assert.Empty(service.GetAccountInfo(true).Tables[0].Select("AccountID = " + id));
            // A stopped account can no longer log in, even with the right password.
            Assert.Throws<Exception>(() => LANVIVEXLogic.DoLogin(new LoginRequestEntity { AccountCode = code, UserCode = "admin", Password = "init" }, "0"));
            Assert.Single(service.GetAllAccountInfo().Tables[0].Select("AccountID = " + id));
        }

        [Fact]
        public void ReportDefinitionsKeepTheirSourceProceduresAndStopHidesThem()
        {
            SUserInfo user = NewAccount();
            SystemModuleService service = Service(user);
            // Adds a procedure row to the given account and returns its id.
            Func<int, int> procedure = account => Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) " +
                "values (?, 'P', 'Procedure'); select last_insert_id()", account));
            // foreign belongs to account 1, not to the test account.
            int p1 = procedure(user.AccountID), p2 = procedure(user.AccountID), foreign = procedure(1);
            // Builds the source DataSet that AddRptProcedure and UpdateRptProcedure take: one
            // ProcedureID column with a row per id.
            Func<int[], DataSet> sources = ids => { DataSet ds = new DataSet(); ds.Tables.Add(Rows(new object[][] { new object[] { "ProcedureID" } }.Concat(ids.Select(i => new object[] { i })).ToArray())); return ds; };

            RptProcedureEntity report = new RptProcedureEntity { RptProcedureCode = "R1", RptProcedureName = "Output" };
            report.RptProcedureID = service.AddRptProcedure(report, sources(new[] { p1, foreign }));
            DataSet info = service.GetRptProcedureIdByProcedureInfo(report.RptProcedureID);
            Assert.Equal("Output", One(info.Tables[0])["RptProcedureName"]);
            // Only p1 is kept as a source; the procedure from account 1 is dropped.
            Assert.Equal(p1, Convert.ToInt32(One(info.Tables[1])["ProcedureID"]));

            report.RptProcedureName = "Output 2";
            Assert.Equal(0, Service(NewAccount()).UpdateRptProcedure(report, sources(new int[0])));
            // The update replaces the source list, so p2 is the only source afterwards.
            Assert.Equal(1, service.UpdateRptProcedure(report, sources(new[] { p2 })));
            Assert.Equal(p2, Id(PublicModuleLogic.GetRptSourceProcedureModule(user.AccountID, report.RptProcedureID).Data, 0, "ProcedureID"));
            // "put 2" is expected to match "Output 2" by part of its name.
            Assert.Single(service.GetRptProcedureModule(new RptProcedureEntity { RptProcedureName = "put 2", ValueFlag = 1 }).Tables[0].Rows);

            Assert.Equal(1, service.StopRptProcedure(report));
            // After StopRptProcedure the public report list for the account is empty, but a
            // ValueFlag 0 search still finds the report.
            Assert.Empty(PublicModuleLogic.GetRptProcedureModule(user.AccountID).Data.Tables[0].Rows);
            Assert.Single(service.GetRptProcedureModule(new RptProcedureEntity { ValueFlag = 0 }).Tables[0].Rows);
        }
    }
}
