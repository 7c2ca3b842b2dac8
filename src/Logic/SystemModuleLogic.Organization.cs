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
        // SMS:463 SystemModuleService.GetAllJobsInfo
        public static DataSet GetAllJobsInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:655 SystemModuleService.GetAllPostInfo
        public static DataSet GetAllPostInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1757 SystemModuleService.GetAllTecDepInfo
        public static DataSet GetAllTecDepInfo(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1219 SystemModuleService.GetAuditStatus
        public static DataSet GetAuditStatus()
        {
            throw new NotImplementedException();
        }

        // SMS:534 SystemModuleService.GetJobs
        public static DataSet GetJobs(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:451 SystemModuleService.GetJobsData
        public static DataSet GetJobsData(byte Pvalue, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1256 SystemModuleService.GetJobsPriceType
        public static DataSet GetJobsPriceType()
        {
            throw new NotImplementedException();
        }

        // SMS:141 SystemModuleService.GetOrganization
        public static DataTable GetOrganization(SUserInfo sUserInfo, int valueFlag, int leafFlag)
        {
            throw new NotImplementedException();
        }

        // SMS:892 SystemModuleService.GetOrganizationCode
        public static string GetOrganizationCode(string v_parentOrganizationCode, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:643 SystemModuleService.GetPostData
        public static DataSet GetPostData(byte Pvalue, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:202 SystemModuleService.GetProductionLine
        public static DataSet GetProductionLine(SearchProductionLineEntity productionLineEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:212 SystemModuleService.GetProdureList
        public static DataSet GetProdureList(SearchProductionLineEntity productionLineEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1321 SystemModuleService.GetServerPath
        public static string GetServerPath()
        {
            throw new NotImplementedException();
        }

        // SMS:1364 SystemModuleService.GetSettlementTime
        public static DataSet GetSettlementTime(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1802 SystemModuleService.GetTransfer
        public static DataSet GetTransfer(TecDepEntity tecDepEntity, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1835 SystemModuleService.GetTransferEditInfo
        public static DataSet GetTransferEditInfo(int PTID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1816 SystemModuleService.GetTransferInfo
        public static DataSet GetTransferInfo(int PTID, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:529 SystemModuleService.GetWorker
        public static DataSet GetWorker(SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:92 SystemModuleService.GetOrganizationrRowData
        public DataSet GetOrganizationRowData(int OrganizationID)
        {
            throw new NotImplementedException();
        }

        // SMS:154 SystemModuleService.GetSYSProcessModelType
        public DataTable GetSYSProcessModelType()
        {
            throw new NotImplementedException();
        }

        // SMS:61 SystemModuleService.SearchOrganizationData; SMS:77 SystemModuleService.GetOrganizationData
        public DataSet SearchOrganizationData(OrganizationEntity requestEntity)
        {
            throw new NotImplementedException();
        }
    }
}
