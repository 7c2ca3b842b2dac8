/*
 * Exercises SystemModuleService's goods master data: goods with their images and attachments,
 * goods types, goods levels, SAP materials reached through DoRequest, and mould types. xUnit
 * creates a new instance for each test, so the constructor gives every test its own account and a
 * random code prefix for its goods. Rows builds plain string-column tables that play the part of
 * edited grids for the Save methods, which return the number of rows written. The tests pin
 * duplicate-code results, replace-versus-keep rules for attachments and images, ValueFlag filters,
 * type subtrees and account isolation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class SystemGoodsTests
    {
        /// <summary>
        /// Ten hex digits of a GUID, used as both the account code and a prefix that keeps goods
        /// and type codes apart from other runs.
        /// </summary>
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly SystemModuleService service;

        // 每个测试用自己的新账套
        public SystemGoodsTests()
        {
            int account = Convert.ToInt32(DbHelper.ExecuteScalar(
                "insert into TP_MST_Account (AccountCode, AccountName) values (?, 'Goods'); select last_insert_id()", code));
            user = new SUserInfo { AccountID = account, AccountCode = code, UserID = 1, UserCode = "admin" };
            service = PassedCheck.As(new SystemModuleService(), user);
        }

        /// <summary>
        /// Columns.Add with only a name creates string columns, so values are stored as text and a
        /// null cell becomes DBNull; the column list is split on bare commas, so it must contain no
        /// spaces.
        /// </summary>
        private static DataTable Rows(string columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns.Split(','))
                table.Columns.Add(column);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static int Count(DataSet ds)
        {
            return ds.Tables[0].Rows.Count;
        }

        private static List<GoodsAttachmentEntity> Files(params string[] names)
        {
            return names.Select(n => new GoodsAttachmentEntity { FileName = n, FilePath = "/files/" + n }).ToList();
        }

        /// <summary>
        /// Each added goods gets one image and one attachment; the result is the new GoodsID, or -1
        /// when the code already exists in the account.
        /// </summary>
        private int AddGoods(string goodsCode, int? typeId = null, string material = null)
        {
            return service.AddGoods(new GoodsEntity { GoodsCode = goodsCode, GoodsName = "Basin", GoodsTypeID = typeId, MaterialCode = material, ValueFlag = 1 },
                new List<GoodsImageEntity> { new GoodsImageEntity { FileName = "a.jpg", FilePath = "/img/a.jpg" } }, Files("spec.pdf"));
        }

        [Fact]
        public void GoodsAreAddedSearchedAndUpdatedWithTheirImagesAndAttachments()
        {
            int id = AddGoods(code + "G1");
            Assert.True(id > 0);
            Assert.Equal(-1, AddGoods(code + "G1"));
            // Searching for G1 finds the goods whose code is prefix plus G1, so the code filter
            // matches part of the code.
            DataRow found = service.SerachGoods(new GoodsEntity { GoodsCode = "G1", ValueFlag = 1 }).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(id, Convert.ToInt32(found["GoodsID"]));
            Assert.Equal("/img/a.jpg", service.GetImageByGoodsId(id).Tables[0].Rows[0]["FilePath"]);

            // 图片列表为 null 时不动，附件列表换掉原有的
            GoodsEntity goods = new GoodsEntity { GoodsID = id, GoodsCode = code + "G1", GoodsName = "Toilet", ValueFlag = 0 };
            // A null image list leaves the one image in place, while the attachment list replaces
            // spec.pdf with two files.
            Assert.Equal(id, service.UpdateGoods(goods, null, Files("x.pdf", "y.pdf")));
            Assert.Equal(1, Count(service.GetImageByGoodsId(id)));
            Assert.Equal(2, Count(service.GetAttachmentByGoodsId(id)));
            // The goods was set to ValueFlag 0, so a search for valid goods finds none, and
            // ValueFlag 2 is expected to include it.
            Assert.Equal(0, Count(service.SerachGoods(new GoodsEntity { ValueFlag = 1 })));
            Assert.Equal("Toilet", service.SerachGoods(new GoodsEntity { ValueFlag = 2 }).Tables[0].Rows[0]["GoodsName"]);

            // AddAttachment appends (2 + 1 = 3), while UpdateAttachment replaces the whole list
            // and returns the count it wrote.
            Assert.Equal(1, service.AddAttachment(Files("z.pdf"), id));
            Assert.Equal(3, Count(service.GetAttachmentByGoodsId(id)));
            Assert.Equal(1, service.UpdateAttachment(Files("only.pdf"), id));
            Assert.Equal("only.pdf", service.GetAttachmentByGoodsId(id).Tables[0].Rows[0]["FileName"]);
        }

        [Fact]
        public void AnotherAccountCanNeitherChangeNorSeeTheGoods()
        {
            int id = AddGoods(code + "G1");
            int other = AddGoods(code + "G2");
            // This service is logged in as PassedCheck.Admin rather than this test's new account.
            SystemModuleService stranger = PassedCheck.As(new SystemModuleService(), PassedCheck.Admin);

            // Update and attachment calls on goods from another account return 0, and its images
            // read as empty.
            Assert.Equal(0, stranger.UpdateGoods(new GoodsEntity { GoodsID = id, GoodsCode = code + "X", GoodsName = "X" }, null, null));
            Assert.Equal(0, stranger.AddAttachment(Files("x.pdf"), id));
            Assert.Equal(0, Count(stranger.GetImageByGoodsId(id)));
            // Giving G2 the code of G1 inside the same account returns -1, and G2 keeps its code.
            Assert.Equal(-1, service.UpdateGoods(new GoodsEntity { GoodsID = other, GoodsCode = code + "G1", GoodsName = "X" }, null, null));
            Assert.Equal(code + "G2", service.SerachGoods(new GoodsEntity { GoodsCode = "G2", ValueFlag = 2 }).Tables[0].Rows[0]["GoodsCode"]);
        }

        [Fact]
        public void GoodsTypesFormATreeByCodeAndTheirGoodsFollowTheSubtree()
        {
            // The first row's ID is null and the others are 0; both count as new rows, so all
            // three are inserted.
            Assert.Equal(3, service.SaveGoodsTypeData(Rows("GoodsTypeID,GoodsTypeCode,GoodsTypeName,ValueFlag",
                new object[] { null, code, "Sanitary", 1 }, new object[] { 0, code + "01", "Basin", 1 }, new object[] { 0, code + "02", "Toilet", 1 })));
            // Root comes first with LeafFlag 0, and its two children, whose codes extend the root
            // code, are leaves with 1.
            DataTable tree = service.GetGoodsType(2, 0);
            Assert.Equal(new object[] { 0, 1, 1 }, tree.Rows.Cast<DataRow>().Select(r => (object)Convert.ToInt32(r["LeafFlag"])));
            int root = Convert.ToInt32(tree.Rows[0]["GoodsTypeID"]), basin = Convert.ToInt32(tree.Rows[1]["GoodsTypeID"]);
            Assert.Equal(2, service.GetGoodsType(1, 1).Rows.Count);

            // 修改：Toilet 置为无效
            Assert.Equal(1, service.SaveGoodsTypeData(Rows("GoodsTypeID,GoodsTypeCode,GoodsTypeName,ValueFlag",
                new object[] { tree.Rows[2]["GoodsTypeID"], code + "02", "Toilet", 0 })));
            // Two types are still valid, one is invalid under the prefix code, and the full list
            // keeps all three.
            Assert.Equal(2, Count(service.GetGoodsTypeData(1)));
            Assert.Equal(1, Count(service.GetGoodsTyperData(0, code)));
            Assert.Equal(3, Count(service.GetAllGoodsTypeData()));

            // The goods sits under Basin, yet a search by the root type finds it, so the type
            // filter covers the subtree.
            int goods = AddGoods(code + "G1", basin);
            Assert.Equal(goods, Convert.ToInt32(service.SerachGoods(new GoodsEntity { GoodsTypeID = root, ValueFlag = 1 }).Tables[0].Rows[0]["GoodsID"]));
            // The root code, which has goods beneath it, gives 1; Toilet's code, with no goods,
            // gives 0.
            Assert.Equal(1, service.CheckGoodsTypeToUpdate(code));
            Assert.Equal(0, service.CheckGoodsTypeToUpdate(code + "02"));
            Assert.Equal(1, service.GetGoodsTypeIDData(basin).Tables[1].Rows.Count);
        }

        [Fact]
        public void GoodsLevelsAreSavedAndReadByTypeIdAndValidity()
        {
            // Levels A and B share type 1 and S has type 2; B is saved invalid.
            Assert.Equal(3, service.SaveGoodsLevelData(Rows("GoodsLevelID,GoodsLevelCode,GoodsLevelName,GoodsLevelTypeID,ValueFlag",
                new object[] { 0, "A", "First", 1, 1 }, new object[] { 0, "B", "Second", 1, 0 }, new object[] { 0, "S", "Scrap", 2, 1 })));
            // GetGoodsLevel returns only the valid levels of the type, so B is excluded.
            Assert.Equal("First", service.GetGoodsLevel(1).Tables[0].Rows.Cast<DataRow>().Single()["GoodsLevelName"]);
            // Filtering by type 1 with no level ID returns both A and B regardless of validity.
            Assert.Equal(2, Count(service.GetGoodsLevelDataById(1, null)));
            Assert.Equal("Second", service.GetGoodsLevelData(0).Tables[0].Rows.Cast<DataRow>().Single()["GoodsLevelName"]);

            object scrap = service.GetGoodsLevel(2).Tables[0].Rows[0]["GoodsLevelID"];
            // The table holds only ID and name, so just the name of the existing level changes.
            Assert.Equal(1, service.SaveGoodsLevelData(Rows("GoodsLevelID,GoodsLevelName", new object[] { scrap, "Broken" })));
            Assert.Equal("Broken", service.GetGoodsLevelDataById(null, Convert.ToInt32(scrap)).Tables[0].Rows[0]["GoodsLevelName"]);
        }

        [Fact]
        public void SapMaterialsOfAGoodsAndThoseFreeForEditing()
        {
            // Both materials belong to this account; the second placeholder takes the same account
            // ID.
            DbHelper.ExecuteNonQuery("insert into TP_MST_SAPMaterial (AccountID, MaterialCode, MaterialName) values (?, 'M1', 'Clay'), (?, 'M2', 'Glaze')",
                user.AccountID, user.AccountID);
            int withM1 = AddGoods(code + "G1", null, "M1"), plain = AddGoods(code + "G2");
            // SAP lookups go through the generic DoRequest with a namespace, a method name and the
            // goods ID as the request.
            Func<string, int, ServiceResultEntity> sap = (name, id) =>
                service.DoRequest(new ClientRequestEntity { NameSpace = "MST_Goods", Name = name, Request = id });

            Assert.Equal("Clay", sap("GetGoodsSAP", withM1).Data.Tables[0].Rows[0]["MaterialName"]);
            // Goods without a material code give a NoResult status instead of an empty table.
            Assert.Equal(Constant.ServiceResultStatus.NoResult, sap("GetGoodsSAP", plain).Status);
            // Editing goods that holds M1 offers both materials, while plain goods is offered only
            // M2, because M1 is already taken.
            Assert.Equal(2, Count(sap("GetGoodsSAPByEdit", withM1).Data));
            Assert.Equal("M2", sap("GetGoodsSAPByEdit", plain).Data.Tables[0].Rows.Cast<DataRow>().Single()["MaterialCode"]);
        }

        [Fact]
        public void MouldTypesAreSavedWithinTheAccountAndReadByValidity()
        {
            // Plaster is saved valid and Resin invalid.
            Assert.Equal(2, service.SavetGMouldTypeData(Rows("GMouldTypeID,GMouldTypeCode,GMouldTypeName,ValueFlag",
                new object[] { 0, "01", "Plaster", 1 }, new object[] { 0, "02", "Resin", 0 })));
            Assert.Equal("Plaster", service.GetGMouldType().Tables[0].Rows.Cast<DataRow>().Single()["GMouldTypeName"]);
            Assert.Equal(2, Count(service.GetAllGMouldTypeInfo()));
            DataRow resin = service.GetGMouldTypeData(0).Tables[0].Rows.Cast<DataRow>().Single();

            DataTable edit = Rows("GMouldTypeID,GMouldTypeName,ValueFlag", new object[] { resin["GMouldTypeID"], "Resin", 1 });
            // The admin service, in a different account, writes nothing; the owner's save then
            // makes Resin valid, so two valid types remain.
            Assert.Equal(0, PassedCheck.As(new SystemModuleService(), PassedCheck.Admin).SavetGMouldTypeData(edit));
            Assert.Equal(1, service.SavetGMouldTypeData(edit));
            Assert.Equal(2, Count(service.GetGMouldType()));
        }
    }
}
