using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public partial class SystemModuleLogic
    {
        // SMS:1239 SystemModuleService.AddAttachment
        public static int AddAttachment(List<GoodsAttachmentEntity> AttList, int mainId, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:177 SystemModuleService.AddGoods
        public static int AddGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList)
        {
            throw new NotImplementedException();
        }

        // SMS:1226 SystemModuleService.CheckGoodsTypeToUpdate
        public static int CheckGoodsTypeToUpdate(string GoodsTypeCode)
        {
            throw new NotImplementedException();
        }

        // SMS:749 SystemModuleService.GetAllGMouldTypeInfo
        public static DataSet GetAllGMouldTypeInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1214 SystemModuleService.GetAllGoodsTypeData
        public static DataSet GetAllGoodsTypeData(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1232 SystemModuleService.GetAttachmentByGoodsId
        public static DataSet GetAttachmentByGoodsId(int goodsId)
        {
            throw new NotImplementedException();
        }

        // SMS:784 SystemModuleService.GetGMouldType
        public static DataSet GetGMouldType(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:737 SystemModuleService.GetGMouldTypeData
        public static DataSet GetGMouldTypeData(byte Pvalue, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1181 SystemModuleService.GetGoodsLevel
        public static DataSet GetGoodsLevel(int type, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:286 SystemModuleService.GetGoodsLevelData
        public static DataSet GetGoodsLevelData(SUserInfo sUserInfo, byte pValue)
        {
            throw new NotImplementedException();
        }

        // SMS:1175 SystemModuleService.GetGoodsLevelDataById
        public static DataSet GetGoodsLevelDataById(int? GoodsLevelTypeID, int? GoodsLevelID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:2070 SystemModuleService.DoRequest [MST_Goods/GetGoodsSAP]
        public static ServiceResultEntity GetGoodsSAP(SUserInfo sUserInfo, int goodsId)
        {
            throw new NotImplementedException();
        }

        // SMS:2075 SystemModuleService.DoRequest [MST_Goods/GetGoodsSAPByEdit]
        public static ServiceResultEntity GetGoodsSAPByEdit(SUserInfo sUserInfo, int goodsId)
        {
            throw new NotImplementedException();
        }

        // SMS:220 SystemModuleService.GetGoodsType
        public static DataTable GetGoodsType(SUserInfo sUserInfo, int valueFlag, int leafFlag)
        {
            throw new NotImplementedException();
        }

        // SMS:908 SystemModuleService.GetGoodsTypeData
        public static DataSet GetGoodsTypeData(byte pValue, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:952 SystemModuleService.GetGoodsTypeIDData
        public static DataSet GetGoodsTypeIDData(SUserInfo sUserInfo, int GoodsTypeID)
        {
            throw new NotImplementedException();
        }

        // SMS:921 SystemModuleService.GetGoodsTyperData
        public static DataSet GetGoodsTyperData(byte pValue, string typeCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:189 SystemModuleService.GetImageByGoodsId
        public static DataSet GetImageByGoodsId(SUserInfo sUserInfo, int goodsId)
        {
            throw new NotImplementedException();
        }

        // SMS:169 SystemModuleService.SerachGoods
        public static DataSet SerachGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity)
        {
            throw new NotImplementedException();
        }

        // SMS:1245 SystemModuleService.UpdateAttachment
        public static int UpdateAttachment(List<GoodsAttachmentEntity> AttList, int mainId, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:184 SystemModuleService.UpdateGoods
        public static int updateGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList)
        {
            throw new NotImplementedException();
        }
    }
}
