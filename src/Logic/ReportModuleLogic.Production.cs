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
        public static ServiceResultEntity GetRPT020101SData(SUserInfo sUserInfo, RPT020101_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010101SData(SUserInfo sUserInfo, RPT010101_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010102SData(SUserInfo sUserInfo, RPT010102_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010103SData(SUserInfo sUserInfo, RPT010103_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010105SData(SUserInfo sUserInfo, RPT010105_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010106SData(SUserInfo sUserInfo, RPT010106_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010201SData(SUserInfo sUserInfo, RPT010201_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010301SData(SUserInfo sUserInfo, RPT010301_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010401SData(SUserInfo sUserInfo, RPT010401_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010402SData(SUserInfo sUserInfo, RPT010402_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010403SData(SUserInfo sUserInfo, RPT010403_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010302SData(SUserInfo sUserInfo, RPT010302_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetGroutingCount(GroutingLineEntity groutingLineEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT080101SData(SUserInfo sUserInfo, RPT010201_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT080102SData(SUserInfo sUserInfo, RPT080102_SE se)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT020105Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010404Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT010405Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity GetRPT01040501Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        public static ServiceResultEntity SetRPT01040501Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
