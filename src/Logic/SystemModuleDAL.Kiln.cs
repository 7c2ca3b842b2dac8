using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public static partial class SystemModuleDAL
    {
        /// <summary>
        /// 新增账套内的温度计（有效性为空时有效），返回新的 ThermometerID
        /// </summary>
        public static int AddThermometerEntity(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Thermometer (AccountID, ThermometerCode, ThermometerName, KilnID, ValueFlag, Remarks) " +
                "values (?, ?, ?, ?, ifnull(?, 1), ?); select last_insert_id()", sUserInfo.AccountID, thermometerEntity.ThermometerCode,
                thermometerEntity.ThermometerName, thermometerEntity.KilnID, thermometerEntity.ValueFlag, thermometerEntity.Remarks));
        }

        /// <summary>
        /// 保存账套内的窑车，返回保存的行数
        /// </summary>
        public static int SaveKilnCarData(SUserInfo sUserInfo, DataTable datatKilnCarData)
        {
            return SaveRows(datatKilnCarData, "TP_MST_KilnCar", "KilnCarID", sUserInfo, null, "KilnID", "KilnCarCode", "KilnCarName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存账套内的窑炉，返回保存的行数
        /// </summary>
        public static int SaveKilnData(SUserInfo sUserInfo, DataTable datatKilnData)
        {
            return SaveRows(datatKilnData, "TP_MST_Kiln", "KilnID", sUserInfo, null, "KilnCode", "KilnName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 修改账套内的温度计（有效性为空时不改），返回改的行数
        /// </summary>
        public static int UpdateThermometerEntity(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            return DbHelper.ExecuteNonQuery("update TP_MST_Thermometer set ThermometerCode = ?, ThermometerName = ?, KilnID = ?, ValueFlag = ifnull(?, ValueFlag), " +
                "Remarks = ? where ThermometerID = ? and AccountID = ?", thermometerEntity.ThermometerCode, thermometerEntity.ThermometerName,
                thermometerEntity.KilnID, thermometerEntity.ValueFlag, thermometerEntity.Remarks, thermometerEntity.ThermometerID, sUserInfo.AccountID);
        }
    }
}
