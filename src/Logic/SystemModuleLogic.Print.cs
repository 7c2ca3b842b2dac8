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
        // SMS:1909 SystemModuleService.DoBarCodePrint [InvoiceLayout/DeleteBarCodePrintLayout]
        public static ServiceResultEntity DeleteBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1974 SystemModuleService.DoBarCodePrint [MouldLableLayout/DeleteMouldLablePrintLayout]
        public static ServiceResultEntity DeleteMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1914 SystemModuleService.DoBarCodePrint [InvoiceLayout/GetBarCodePrintDATA]
        public static ServiceResultEntity GetBarCodePrintDATA(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1879 SystemModuleService.DoBarCodePrint [InvoiceLayout/GetBarCodePrintItem]
        public static ServiceResultEntity GetBarCodePrintItem(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1884 SystemModuleService.DoBarCodePrint [InvoiceLayout/GetBarCodePrintLayout]
        public static ServiceResultEntity GetBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1899 SystemModuleService.DoBarCodePrint [InvoiceLayout/GetBarCodePrintLayoutInfo]
        public static ServiceResultEntity GetBarCodePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1869 SystemModuleService.DoBarCodePrint [InvoiceLayout/GetBarCodePrintLayoutList]
        public static ServiceResultEntity GetBarCodePrintLayoutList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1979 SystemModuleService.DoBarCodePrint [MouldLableLayout/GetMouldLablePrintDATA]
        public static ServiceResultEntity GetMouldLablePrintDATA(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1944 SystemModuleService.DoBarCodePrint [MouldLableLayout/GetMouldLablePrintItem]
        public static ServiceResultEntity GetMouldLablePrintItem(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1949 SystemModuleService.DoBarCodePrint [MouldLableLayout/GetMouldLablePrintLayout]
        public static ServiceResultEntity GetMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1964 SystemModuleService.DoBarCodePrint [MouldLableLayout/GetMouldLablePrintLayoutInfo]
        public static ServiceResultEntity GetMouldLablePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1934 SystemModuleService.DoBarCodePrint [MouldLableLayout/GetMouldLablePrintLayoutList]
        public static ServiceResultEntity GetMouldLablePrintLayoutList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:2024 SystemModuleService.DoBarCodePrint [MST_ScrapReason/GetScrapReasonData]
        public static ServiceResultEntity GetScrapReasonData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1999 SystemModuleService.DoBarCodePrint [MST_WorkerGroup/GetWorkerGroupList]
        public static ServiceResultEntity GetWorkerGroupList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1874 SystemModuleService.DoBarCodePrint [InvoiceLayout/IsExistBarCodePrintLayout]
        public static ServiceResultEntity IsExistBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1939 SystemModuleService.DoBarCodePrint [MouldLableLayout/IsExistMouldLablePrintLayout]
        public static ServiceResultEntity IsExistMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1889 SystemModuleService.DoBarCodePrint [InvoiceLayout/SaveAddBarCodePrintLayoutData]
        public static ServiceResultEntity SaveAddBarCodePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1954 SystemModuleService.DoBarCodePrint [MouldLableLayout/SaveAddMouldLablePrintLayoutData]
        public static ServiceResultEntity SaveAddMouldLablePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1894 SystemModuleService.DoBarCodePrint [InvoiceLayout/SaveEditBarCodePrintLayoutData]
        public static ServiceResultEntity SaveEditBarCodePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1904 SystemModuleService.DoBarCodePrint [InvoiceLayout/SaveEditBarCodePrintLayoutInfo]
        public static ServiceResultEntity SaveEditBarCodePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1959 SystemModuleService.DoBarCodePrint [MouldLableLayout/SaveEditMouldLablePrintLayoutData]
        public static ServiceResultEntity SaveEditMouldLablePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1969 SystemModuleService.DoBarCodePrint [MouldLableLayout/SaveEditMouldLablePrintLayoutInfo]
        public static ServiceResultEntity SaveEditMouldLablePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1919 SystemModuleService.DoBarCodePrint [InvoiceLayout/SetBarCodePrintLog]
        public static ServiceResultEntity SetBarCodePrintLog(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:1984 SystemModuleService.DoBarCodePrint [MouldLableLayout/SetMouldLablePrintLog]
        public static ServiceResultEntity SetMouldLablePrintLog(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:2009 SystemModuleService.DoBarCodePrint [MST_WorkerGroup/SetWorkerGroup]
        public static ServiceResultEntity SetWorkerGroup(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }

        // SMS:2004 SystemModuleService.DoBarCodePrint [MST_WorkerGroup/SetWorkerGroupValueFlag]
        public static ServiceResultEntity SetWorkerGroupValueFlag(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            throw new NotImplementedException();
        }
    }
}
