// Stand-in for the licence server, which cannot be had here. It always refuses, so every call that
// ServicesBase guards ends in LicInfoError; no key, setting or date makes it pass.
namespace Brisalin.IBOSS.PRD.Basics.Library
{
    public static class LicenseServer
    {
        /// <summary>
        /// 向许可证服务器验证账套的许可
        /// </summary>
        public static bool IsLicensed(string accountCode)
        {
            return false;
        }
    }
}
