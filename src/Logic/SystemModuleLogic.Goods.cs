using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    // 有效标记参数（pValue、valueFlag）：0、1 只取该值，其他值取全部
    public partial class SystemModuleLogic
    {
        #region 货物

        /// <summary>
        /// 查询账套的货物：编码、名称模糊匹配，类型含其下级类型
        /// </summary>
        public static DataSet SerachGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity)
        {
            return DbHelper.GetDataSet("select g.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsTypeID, t.GoodsTypeCode, t.GoodsTypeName, " +
                "g.GoodsSpecification, g.MaterialCode, g.ValueFlag, g.Remarks from TP_MST_Goods g left join TP_MST_GoodsType t on t.GoodsTypeID = g.GoodsTypeID " +
                "where g.AccountID = ? and g.GoodsCode like concat('%', ?, '%') and g.GoodsName like concat('%', ?, '%') and (? > 1 or g.ValueFlag = ?) " +
                "and (? is null or t.GoodsTypeCode like concat((select GoodsTypeCode from TP_MST_GoodsType where GoodsTypeID = ?), '%')) order by g.GoodsCode",
                sUserInfo.AccountID, goodsEntity.GoodsCode ?? "", goodsEntity.GoodsName ?? "", goodsEntity.ValueFlag, goodsEntity.ValueFlag,
                goodsEntity.GoodsTypeID, goodsEntity.GoodsTypeID);
        }

        /// <summary>
        /// 新增货物及其图片、附件：返回新货物ID，编码已存在时 -1
        /// </summary>
        public static int AddGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList)
        {
            return SaveGoods(sUserInfo, goodsEntity, imgList, attList, true);
        }

        /// <summary>
        /// 修改货物；图片、附件列表不为 null 时替换原有的。返回货物ID，编码被别的货物占用时 -1，货物不在账套中时 0
        /// </summary>
        public static int updateGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList)
        {
            return SaveGoods(sUserInfo, goodsEntity, imgList, attList, false);
        }

        private static int SaveGoods(SUserInfo user, GoodsEntity goods, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList, bool add)
        {
            return DbHelper.InTransaction(() =>
            {
                int id = add ? 0 : goods.GoodsID;
                if (DbHelper.ExecuteScalar("select 1 from TP_MST_Goods where AccountID = ? and GoodsCode = ? and GoodsID <> ?",
                    user.AccountID, goods.GoodsCode, id) != null)
                    return -1;
                object[] values = { goods.GoodsCode, goods.GoodsName, goods.GoodsTypeID, goods.GoodsSpecification, goods.MaterialCode,
                    goods.ValueFlag, goods.Remarks, user.AccountID, id };
                if (add)
                    id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Goods (GoodsCode, GoodsName, GoodsTypeID, GoodsSpecification, " +
                        "MaterialCode, ValueFlag, Remarks, AccountID) values (?, ?, ?, ?, ?, ?, ?, ?); select last_insert_id()", values.Take(8).ToArray()));
                else if (DbHelper.ExecuteNonQuery("update TP_MST_Goods set GoodsCode = ?, GoodsName = ?, GoodsTypeID = ?, GoodsSpecification = ?, " +
                    "MaterialCode = ?, ValueFlag = ?, Remarks = ? where AccountID = ? and GoodsID = ?", values) == 0)
                    return 0;
                SaveFiles("TP_MST_GoodsImage", id, imgList?.Select(i => new[] { i.FileName, i.FilePath }), !add);
                SaveFiles("TP_MST_GoodsAttachment", id, attList?.Select(a => new[] { a.FileName, a.FilePath }), !add);
                return id;
            });
        }

        /// <summary>
        /// 写入货物的文件（名称、路径）；replace 时先删去原有的，files 为 null 时不动。返回写入数
        /// </summary>
        private static int SaveFiles(string table, int goodsId, IEnumerable<string[]> files, bool replace)
        {
            if (files == null)
                return 0;
            if (replace)
                DbHelper.ExecuteNonQuery("delete from " + table + " where GoodsID = ?", goodsId);
            return files.Sum(f => DbHelper.ExecuteNonQuery("insert into " + table + " (GoodsID, FileName, FilePath) values (?, ?, ?)", goodsId, f[0], f[1]));
        }

        /// <summary>
        /// 货物的文件；accountId 为 null 时不限账套
        /// </summary>
        private static DataSet GoodsFiles(string table, int goodsId, int? accountId)
        {
            return DbHelper.GetDataSet("select f.* from " + table + " f join TP_MST_Goods g on g.GoodsID = f.GoodsID " +
                "where f.GoodsID = ? and (? is null or g.AccountID = ?) order by 1", goodsId, accountId, accountId);
        }

        /// <summary>
        /// 货物的图片
        /// </summary>
        public static DataSet GetImageByGoodsId(SUserInfo sUserInfo, int goodsId)
        {
            return GoodsFiles("TP_MST_GoodsImage", goodsId, sUserInfo.AccountID);
        }

        /// <summary>
        /// 货物的附件（调用方不传用户，不限账套）
        /// </summary>
        public static DataSet GetAttachmentByGoodsId(int goodsId)
        {
            return GoodsFiles("TP_MST_GoodsAttachment", goodsId, null);
        }

        /// <summary>
        /// 给账套中的货物加（replace 时换成）附件：返回写入数，货物不在账套中时 0
        /// </summary>
        private static int Attach(List<GoodsAttachmentEntity> list, int goodsId, SUserInfo user, bool replace)
        {
            return DbHelper.InTransaction(() =>
                DbHelper.ExecuteScalar("select 1 from TP_MST_Goods where GoodsID = ? and AccountID = ?", goodsId, user.AccountID) == null ? 0
                : SaveFiles("TP_MST_GoodsAttachment", goodsId, list?.Select(a => new[] { a.FileName, a.FilePath }), replace));
        }

        /// <summary>
        /// 给货物 mainId 添加附件，返回添加数
        /// </summary>
        public static int AddAttachment(List<GoodsAttachmentEntity> AttList, int mainId, SUserInfo sUserInfo)
        {
            return Attach(AttList, mainId, sUserInfo, false);
        }

        /// <summary>
        /// 把货物 mainId 的附件换成 AttList，返回写入数
        /// </summary>
        public static int UpdateAttachment(List<GoodsAttachmentEntity> AttList, int mainId, SUserInfo sUserInfo)
        {
            return Attach(AttList, mainId, sUserInfo, true);
        }

        #endregion

        #region SAP物料

        private static ServiceResultEntity SapResult(DataSet ds)
        {
            return new ServiceResultEntity
            {
                Data = ds,
                Status = ds.Tables[0].Rows.Count == 0 ? Constant.ServiceResultStatus.NoResult : Constant.ServiceResultStatus.Success
            };
        }

        /// <summary>
        /// 货物对应的SAP物料；没有时 NoResult
        /// </summary>
        public static ServiceResultEntity GetGoodsSAP(SUserInfo sUserInfo, int goodsId)
        {
            return SapResult(DbHelper.GetDataSet("select m.MaterialCode, m.MaterialName from TP_MST_Goods g " +
                "join TP_MST_SAPMaterial m on m.AccountID = g.AccountID and m.MaterialCode = g.MaterialCode where g.GoodsID = ? and g.AccountID = ?",
                goodsId, sUserInfo.AccountID));
        }

        /// <summary>
        /// 编辑货物 goodsId 时可选的SAP物料：未被别的货物使用的（新增时 goodsId 为 0）
        /// </summary>
        public static ServiceResultEntity GetGoodsSAPByEdit(SUserInfo sUserInfo, int goodsId)
        {
            return SapResult(DbHelper.GetDataSet("select m.MaterialCode, m.MaterialName from TP_MST_SAPMaterial m where m.AccountID = ? and not exists " +
                "(select 1 from TP_MST_Goods g where g.AccountID = m.AccountID and g.MaterialCode = m.MaterialCode and g.GoodsID <> ?) order by m.MaterialCode",
                sUserInfo.AccountID, goodsId));
        }

        #endregion

        #region 货物类型（树：上级编码为下级编码的前缀）

        /// <summary>
        /// 账套的货物类型，按编码排序：code 为编码前缀（子树），leafOnly 时只取叶子
        /// </summary>
        private static DataSet GoodsTypes(SUserInfo user, int flag, string code, bool leafOnly)
        {
            return DbHelper.GetDataSet("select GoodsTypeID, GoodsTypeCode, GoodsTypeName, LeafFlag, ValueFlag, Remarks from TP_MST_GoodsType " +
                "where AccountID = ? and (? > 1 or ValueFlag = ?) and GoodsTypeCode like concat(?, '%') and (? = 0 or LeafFlag = 1) order by GoodsTypeCode",
                user.AccountID, flag, flag, code ?? "", leafOnly ? 1 : 0);
        }

        /// <summary>
        /// 货物类型树：valueFlag 有效性，leafFlag 为 1 时只取叶子
        /// </summary>
        public static DataTable GetGoodsType(SUserInfo sUserInfo, int valueFlag, int leafFlag)
        {
            return GoodsTypes(sUserInfo, valueFlag, null, leafFlag == 1).Tables[0];
        }

        /// <summary>
        /// 按有效性取货物类型
        /// </summary>
        public static DataSet GetGoodsTypeData(byte pValue, SUserInfo sUserInfo)
        {
            return GoodsTypes(sUserInfo, pValue, null, false);
        }

        /// <summary>
        /// 编码为 typeCode 的类型及其下级类型
        /// </summary>
        public static DataSet GetGoodsTyperData(byte pValue, string typeCode, SUserInfo sUserInfo)
        {
            return GoodsTypes(sUserInfo, pValue, typeCode, false);
        }

        /// <summary>
        /// 全部货物类型
        /// </summary>
        public static DataSet GetAllGoodsTypeData(SUserInfo sUserInfo)
        {
            return GoodsTypes(sUserInfo, 2, null, false);
        }

        /// <summary>
        /// 一个货物类型（表0）和属于它的货物（表1）
        /// </summary>
        public static DataSet GetGoodsTypeIDData(SUserInfo sUserInfo, int GoodsTypeID)
        {
            return DbHelper.GetDataSet("select GoodsTypeID, GoodsTypeCode, GoodsTypeName, LeafFlag, ValueFlag, Remarks from TP_MST_GoodsType " +
                "where GoodsTypeID = ? and AccountID = ?; select GoodsID, GoodsCode, GoodsName, ValueFlag from TP_MST_Goods " +
                "where GoodsTypeID = ? and AccountID = ? order by GoodsCode", GoodsTypeID, sUserInfo.AccountID, GoodsTypeID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 类型编码为 GoodsTypeCode 或其下级的货物数：0 时可修改该类型。调用方不传用户，故不限账套
        /// </summary>
        public static int CheckGoodsTypeToUpdate(string GoodsTypeCode)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) from TP_MST_Goods g join TP_MST_GoodsType t on t.GoodsTypeID = g.GoodsTypeID " +
                "where t.GoodsTypeCode like concat(?, '%')", GoodsTypeCode));
        }

        #endregion

        #region 货物等级

        /// <summary>
        /// 账套的货物等级：等级类型、等级ID 为 null 时不限
        /// </summary>
        private static DataSet GoodsLevels(SUserInfo user, int flag, int? typeId, int? levelId)
        {
            return DbHelper.GetDataSet("select GoodsLevelID, GoodsLevelCode, GoodsLevelName, GoodsLevelTypeID, ValueFlag, Remarks from TP_MST_GoodsLevel " +
                "where AccountID = ? and (? > 1 or ValueFlag = ?) and (? is null or GoodsLevelTypeID = ?) and (? is null or GoodsLevelID = ?) " +
                "order by GoodsLevelTypeID, GoodsLevelCode", user.AccountID, flag, flag, typeId, typeId, levelId, levelId);
        }

        /// <summary>
        /// 按有效性取货物等级
        /// </summary>
        public static DataSet GetGoodsLevelData(SUserInfo sUserInfo, byte pValue)
        {
            return GoodsLevels(sUserInfo, pValue, null, null);
        }

        /// <summary>
        /// 按等级类型和/或等级ID取货物等级（含无效的）
        /// </summary>
        public static DataSet GetGoodsLevelDataById(int? GoodsLevelTypeID, int? GoodsLevelID, SUserInfo sUserInfo)
        {
            return GoodsLevels(sUserInfo, 2, GoodsLevelTypeID, GoodsLevelID);
        }

        /// <summary>
        /// 等级类型为 type 的有效等级
        /// </summary>
        public static DataSet GetGoodsLevel(int type, SUserInfo sUserInfo)
        {
            return GoodsLevels(sUserInfo, 1, type, null);
        }

        #endregion

        #region 模具类型

        private static DataSet MouldTypes(SUserInfo user, int flag)
        {
            return DbHelper.GetDataSet("select GMouldTypeID, GMouldTypeCode, GMouldTypeName, ValueFlag, Remarks from TP_MST_GMouldType " +
                "where AccountID = ? and (? > 1 or ValueFlag = ?) order by GMouldTypeCode", user.AccountID, flag, flag);
        }

        /// <summary>
        /// 按有效性取模具类型
        /// </summary>
        public static DataSet GetGMouldTypeData(byte Pvalue, SUserInfo sUserInfo)
        {
            return MouldTypes(sUserInfo, Pvalue);
        }

        /// <summary>
        /// 全部模具类型
        /// </summary>
        public static DataSet GetAllGMouldTypeInfo(SUserInfo sUserInfo)
        {
            return MouldTypes(sUserInfo, 2);
        }

        /// <summary>
        /// 有效的模具类型（供选择）
        /// </summary>
        public static DataSet GetGMouldType(SUserInfo sUserInfo)
        {
            return MouldTypes(sUserInfo, 1);
        }

        #endregion
    }
}
