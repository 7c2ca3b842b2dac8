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
        /// <summary>
        /// 账套内的窑车及其窑炉；valueFlag 为 null 时不论有效性，kilnID 为空时不论窑炉
        /// </summary>
        private static DataSet KilnCars(SUserInfo sUserInfo, int? valueFlag, string kilnID)
        {
            return DbHelper.GetDataSet("select c.KilnCarID, c.KilnID, k.KilnCode, k.KilnName, c.KilnCarCode, c.KilnCarName, c.ValueFlag, c.Remarks " +
                "from TP_MST_KilnCar c left join TP_MST_Kiln k on k.KilnID = c.KilnID where c.AccountID = ? and (? is null or c.ValueFlag = ?) " +
                "and (ifnull(?, '') = '' or c.KilnID = ?) order by c.KilnCarID", sUserInfo.AccountID, valueFlag, valueFlag, kilnID, kilnID);
        }

        /// <summary>
        /// 账套内全部窑车
        /// </summary>
        public static DataSet GetAllKilnCarInfo(SUserInfo sUserInfo)
        {
            return KilnCars(sUserInfo, null, null);
        }

        /// <summary>
        /// 账套内全部窑炉
        /// </summary>
        public static DataSet GetAllKilntInfo(SUserInfo sUserInfo)
        {
            return RowsOfAccount("TP_MST_Kiln", sUserInfo, null);
        }

        /// <summary>
        /// 窑炉 kilnID（为空时全部窑炉）中有效性为 pValue 的窑车
        /// </summary>
        public static DataSet GetKilnCarData(SUserInfo sUserInfo, byte pValue, string kilnID)
        {
            return KilnCars(sUserInfo, pValue, kilnID);
        }

        /// <summary>
        /// 账套内有效性为 Pvalue 的窑炉
        /// </summary>
        public static DataSet GetKilnData(SUserInfo sUserInfo, byte Pvalue)
        {
            return RowsOfAccount("TP_MST_Kiln", sUserInfo, Pvalue);
        }

        /// <summary>
        /// 账套内的温度计及其窑炉：编码、名称包含条件中的，窑炉和有效性等于条件中的（空的不作条件）
        /// </summary>
        public static DataSet GetThermometer(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select t.ThermometerID, t.ThermometerCode, t.ThermometerName, t.KilnID, k.KilnCode, k.KilnName, t.ValueFlag, t.Remarks " +
                "from TP_MST_Thermometer t left join TP_MST_Kiln k on k.KilnID = t.KilnID where t.AccountID = ? " +
                "and t.ThermometerCode like concat('%', ifnull(?, ''), '%') and t.ThermometerName like concat('%', ifnull(?, ''), '%') " +
                "and (? is null or t.KilnID = ?) and (? is null or t.ValueFlag = ?) order by t.ThermometerID", sUserInfo.AccountID,
                thermometerEntity.ThermometerCode, thermometerEntity.ThermometerName, thermometerEntity.KilnID, thermometerEntity.KilnID,
                thermometerEntity.ValueFlag, thermometerEntity.ValueFlag);
        }
    }
}
