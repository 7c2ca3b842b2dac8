using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static partial class PMModuleLogicDAL
    {
        // SaveStaffProgressRAPInfo (PMModuleService.cs:874)
        public static PMResultEntity SaveStaffProgressRAPInfo(PMProgressRAPEntity pProgressRAPEntity, SUserInfo sUserInfo, WCFConstant.FormMode pStatus)
        {
            throw new NotImplementedException();
        }

        // SaveStaffProgressRAPApprovalInfo (PMModuleService.cs:889)
        public static PMResultEntity SaveStaffProgressRAPApprovalInfo(PMProgressRAPEntity pProgressRAPEntity, bool pState, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SetStaffProgressRAPValueFlag (PMModuleService.cs:903)
        public static PMResultEntity SetStaffProgressRAPValueFlag(int pRAPID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // DeleteSemiTestDataByID (PMModuleService.cs:954)
        public static int DeleteSemiTestDataByID(int semiTestID)
        {
            throw new NotImplementedException();
        }

        // ValidateOPTimeStamp (PMModuleService.cs:964)
        public static int ValidateOPTimeStamp(int semiTestID, DateTime opTimeStamp)
        {
            throw new NotImplementedException();
        }

        // UpdateSemiTestByID (PMModuleService.cs:973)
        public static int UpdateSemiTestByID(int semiTestID, int auditStatus, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // AddSemiTest (PMModuleService.cs:1072)
        public static string AddSemiTest(SemiTestEntity[] semiTestEntitys, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
