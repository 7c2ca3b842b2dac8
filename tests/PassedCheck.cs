using System;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    /// <summary>
    /// Over WCF every guarded call ends in LicInfoError (the licence stand-in refuses). Tests begin behind that check:
    /// they construct the service directly and give it the SUserInfo that a passed check gives.
    /// </summary>
    public static class PassedCheck
    {
        /// <summary>
        /// The seeded account's administrator (db/schema.sql).
        /// </summary>
        public static SUserInfo Admin
        {
            get { return new SUserInfo { AccountID = 1, AccountCode = "IBOSS", UserID = 1, UserCode = "admin" }; }
        }

        public static T As<T>(T service, SUserInfo user) where T : ServicesBase
        {
            typeof(ServicesBase).GetProperty("SUserInfo").SetValue(service, user);
            return service;
        }

        /// <summary>
        /// Runs an insert and gives the new row's key.
        /// </summary>
        public static int Id(string insert, params object[] values)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar(insert + "; select last_insert_id()", values));
        }
    }
}
