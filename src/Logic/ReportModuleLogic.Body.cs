using System;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;

namespace Brisalin.IBOSS.PRD.Service.ReportModuleLogic
{
    public static partial class ReportModuleLogic
    {
        public static ServiceResultEntity GetRPT040101SData(SUserInfo sUserInfo, RPT040101_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040102SData(SUserInfo sUserInfo, RPT040102_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040103SData(SUserInfo sUserInfo, RPT040103_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040104SData(SUserInfo sUserInfo, RPT040104_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040105SData(SUserInfo sUserInfo, RPT040105_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040106SData(SUserInfo sUserInfo, RPT040106_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040107SData(SUserInfo sUserInfo, RPT040107_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040108SData(SUserInfo sUserInfo, RPT040108_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040109SData(SUserInfo sUserInfo, RPT040109_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040110SData(SUserInfo sUserInfo, RPT040110_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030101SData(SUserInfo sUserInfo, RPT030101_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030101IData(SUserInfo sUserInfo, RPT030101_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030102SData(SUserInfo sUserInfo, RPT030102_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030102IData(SUserInfo sUserInfo, RPT030102_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030103SData(SUserInfo sUserInfo, RPT030103_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030103IData(SUserInfo sUserInfo, RPT030103_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030104SData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030104IData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030104UData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030107SData(SUserInfo sUserInfo, RPT030107_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030107IData(SUserInfo sUserInfo, RPT030107_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030108SData(SUserInfo sUserInfo, RPT030108_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030109SData(SUserInfo sUserInfo, RPT030109_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030109IData(SUserInfo sUserInfo, RPT030109_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030111SData(SUserInfo sUserInfo, RPT030111_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030111IData(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030105Data(SUserInfo sUserInfo, RPT030105_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030105IData(SUserInfo sUserInfo, RPT030105_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030106Data(SUserInfo sUserInfo, RPT030106_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030106IData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030106DData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT030106ProData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040111Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040112Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT04011201Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity SetRPT04011201Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040113Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040113DData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040114_1Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT040114_2Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
