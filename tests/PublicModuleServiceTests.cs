/*
 * Starts the real WCF host once for every test class in the "Host" collection and calls the public
 * module over SOAP, so requests and DataSets pass through WCF serialization. HostFixture opens the
 * hosts through Program.Start and disposes them when the collection ends. Client finds the host
 * whose service type name matches and opens a channel to its first base address. The tests cover
 * version comparison, the zipped upgrade package, a user's production data for one day, and report
 * procedures with their sources for each account.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.Host;
using Brisalin.IBOSS.PRD.WCF.Services;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    /// <summary>
    /// Starts the back end as the host does and gives a SOAP client of the public module.
    /// </summary>
    public class HostFixture : IDisposable
    {
        /// <summary>
        /// xUnit creates the fixture once for the collection, so this field initializer starts the
        /// hosts once for all tests in it.
        /// </summary>
        public ServiceHostCollection Hosts = Program.Start();

        /// <summary>
        /// A SOAP client of the service that the host opened for that class
        /// </summary>
        public T Client<T>(string service)
        {
            // First() throws if no opened host has a service type with that name.
            ServiceHost host = Hosts.First(h => h.Description.ServiceType.Name == service);
            // The default MaxReceivedMessageSize of 65536 bytes would reject large DataSets and
            // the upgrade file, so it is raised to the maximum.
            return new ChannelFactory<T>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue },
                new EndpointAddress(host.BaseAddresses[0])).CreateChannel();
        }

        public void Dispose()
        {
            Hosts.Dispose();
        }
    }

    /// <summary>
    /// The test classes that need the running host share one.
    /// </summary>
    [CollectionDefinition("Host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }

    /// <summary>
    /// Test classes in the same xUnit collection share the fixture and do not run in parallel with
    /// each other.
    /// </summary>
    [Collection("Host")]
    public class PublicModuleServiceTests
    {
        private readonly IPublicModule client;

        public PublicModuleServiceTests(HostFixture fixture)
        {
            client = fixture.Client<IPublicModule>("PublicModuleService");
        }

        [Fact]
        public void IsNeedUpgradeComparesTheClientVersionWithTheIniVersion()
        {
            // Setting.ini: PublicClientVersion=1.0.2.0
            Assert.True(client.IsNeedUpgrade("1.0.1.9").UpgradeState);
            Assert.False(client.IsNeedUpgrade("1.0.2.0").UpgradeState);
            Assert.False(client.IsNeedUpgrade("1.0.10.0").UpgradeState);
            Assert.False(client.IsNeedUpgrade("1.0").UpgradeState);
            Assert.Equal("1.0.2.0", client.IsNeedUpgrade("1.0.1.9").ServerVersion);
            // A non-numeric part makes the service throw. The exception reaches the client as a
            // fault carrying ExceptionDetail.
            Assert.Throws<FaultException<ExceptionDetail>>(() => client.IsNeedUpgrade("1.0.x.0"));
        }

        [Fact]
        public void DownloadUpgradeFileSendsThePackagedUpgradeFolder()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory + "/Upgrade/Public";
            // Any package file left beside the folder is removed first, so the download has to
            // reflect the client.txt written below.
            File.Delete(folder + "-UpgradePublic.up");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "client.txt"), "version 1.0.2.0");

            // The returned bytes are read as a zip archive, and the folder's file must appear in
            // it as an entry with the same content.
            using (ZipArchive zip = new ZipArchive(new MemoryStream(client.DownloadUpgradeFile())))
            using (StreamReader reader = new StreamReader(zip.GetEntry("client.txt").Open()))
                Assert.Equal("version 1.0.2.0", reader.ReadToEnd());
        }

        [Fact]
        public void GetFP00002DataGivesTheUserAndHisProductionDataOfThatDay()
        {
            string code = Guid.NewGuid().ToString("N").Substring(0, 12);
            // Two production rows one minute apart fall on either side of midnight: A at 23:59 on
            // 4 March and B at 00:00 on 5 March.
            DbHelper.ExecuteNonQuery(
                "insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (1, ?, 'Worker', 'x');" +
                "insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (1, ?, 'Basin');" +
                "insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, CreateTime) " +
                "select 1, concat(?, d), (select max(GoodsID) from TP_MST_Goods), 7, (select UserID from TP_MST_User where AccountID = 1 and UserCode = ?), t " +
                "from (select 'A' d, '2026-03-04 23:59:00' t union select 'B', '2026-03-05 00:00:00') x",
                code, code, code, code);

            // Asking for 15:00 on 4 March returns only row A. The whole calendar day is used, and
            // the time of the argument does not narrow it.
            DataSet data = client.GetFP00002Data(1, code, new DateTime(2026, 3, 4, 15, 0, 0)).Data;

            Assert.Equal("Worker", data.Tables[0].Rows[0]["UserName"]);
            Assert.Single(data.Tables[1].Rows);
            Assert.Equal(code + "A", data.Tables[1].Rows[0]["BarCode"]);
            Assert.Equal(code, data.Tables[1].Rows[0]["GoodsCode"]);
        }

        [Fact]
        public void ReportProceduresAndTheirSourcesAreReadPerAccount()
        {
            string code = Guid.NewGuid().ToString("N").Substring(0, 12);
            DbHelper.ExecuteNonQuery("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'Report')", code);
            int account = Convert.ToInt32(DbHelper.GetDataSet("select AccountID from TP_MST_Account where AccountCode = ?", code).Tables[0].Rows[0][0]);
            // R1 matches both procedures through the OR, and R2 matches only P2. That gives three
            // source links in the new account.
            DbHelper.ExecuteNonQuery(
                "insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P1', 'Grouting'), (?, 'P2', 'Kiln');" +
                "insert into TP_MST_RptProcedure (AccountID, RptProcedureCode, RptProcedureName, ValueFlag) values (?, 'R1', 'Daily', 1), (?, 'R2', 'Old', 0);" +
                "insert into TP_MST_RptSourceProcedure select r.RptProcedureID, p.ProcedureID from TP_MST_RptProcedure r join TP_MST_Procedure p " +
                "on p.AccountID = r.AccountID and (r.RptProcedureCode = 'R1' or p.ProcedureCode = 'P2') where r.AccountID = ?",
                account, account, account, account, account);

            DataTable reports = client.GetRptProcedureModule(account).Data.Tables[0];
            // R2 has ValueFlag 0, so only the active report procedure "Daily" is listed.
            Assert.Equal("Daily", ((DataRow)Assert.Single(reports.Rows))["RptProcedureName"]);
            int daily = Convert.ToInt32(reports.Rows[0]["RptProcedureID"]);

            Assert.Equal(2, client.GetRptSourceProcedureModule(account, daily).Data.Tables[0].Rows.Count);
            // A null report procedure lists the sources of every report in the account, including
            // those of inactive R2, giving 2 + 1 = 3.
            Assert.Equal(3, client.GetRptSourceProcedureModule(account, null).Data.Tables[0].Rows.Count);
            // The same report id asked for under account 1 gives no rows, so sources are filtered
            // by account as well as by report.
            Assert.Empty(client.GetRptSourceProcedureModule(1, daily).Data.Tables[0].Rows);
        }
    }
}
