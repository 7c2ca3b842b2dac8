using System;
using System.Data;

namespace Brisalin.IBOSS.PRD.Service.SmartDeviceService
{
    public static class SmartDeviceLogic
    {
        // SmartDeviceService.cs:29, 87
        public static DataTable CheckUserCode(string accountCode, string userCode)
        {
            throw new NotImplementedException();
        }
    }
}
