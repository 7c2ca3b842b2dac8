/*
 * Tests the login functions of LANVIVEXLogic against the database. NewUser inserts a user into
 * account 1 with the stored password "pw" and returns a request with a given password.
 * Authenticate calls AuthenticateRepeatLogin and asserts that no user comes out. The tests follow
 * result codes, session keys, logout and the login log, then check upgrade detection and download.
 */
using System;
using System.IO;
using System.IO.Compression;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class LANVIVEXLogicTests
    {
        private static LoginRequestEntity NewUser(string password)
        {
            // A random twelve-character user code keeps each test's user apart from the others.
            string code = Guid.NewGuid().ToString("N").Substring(0, 12);
            DbHelper.ExecuteNonQuery("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (1, ?, 'Clerk', 'pw')", code);
            // NewUser("wrong") gives a request whose password does not match the stored "pw".
            return new LoginRequestEntity { AccountCode = "IBOSS", UserCode = code, Password = password };
        }

        private static string Authenticate(LoginRequestEntity request)
        {
            SUserInfo user;
            string result = LANVIVEXLogic.AuthenticateRepeatLogin(request, out user);
            // In every case tested here the out user stays null, even when the code is "3".
            Assert.Null(user);
            return result;
        }

        [Fact]
        public void AuthenticateRepeatLoginTellsWrongCredentialsRepeatLoginAndTheRefusedLicence()
        {
            LoginRequestEntity request = NewUser("pw");
            // The session key of this login is carried in later requests; "0" is the login type,
            // and it shows up first in the log checked below.
            request.SessionKey = LANVIVEXLogic.DoLogin(request, "0").SessionKey;

            Assert.Equal("1", Authenticate(null));
            Assert.Equal("1", Authenticate(new LoginRequestEntity { AccountCode = "IBOSS", UserCode = request.UserCode, Password = "wrong", SessionKey = request.SessionKey }));
            // Correct credentials with the current session key give "3".
            Assert.Equal("3", Authenticate(request));
            LANVIVEXLogic.DoLogin(request, "0");
            // A second DoLogin issues a newer session, so the older key now gives "2".
            Assert.Equal("2", Authenticate(request));
            // 锁定的用户不能登录，也过不了每次调用的检查
            DbHelper.ExecuteNonQuery("update TP_MST_User set IsLocked = 1 where AccountID = 1 and UserCode = ?", request.UserCode);
            Assert.Equal("1", Authenticate(request));
            // DoLogin reports failure by throwing an Exception whose message is the error name.
            Assert.Equal("LoginInfoError", Assert.Throws<Exception>(() => LANVIVEXLogic.DoLogin(request, "0")).Message);
        }

        [Fact]
        public void LoginRefreshKeepsTheSessionAndLogoutEndsIt()
        {
            LoginRequestEntity request = NewUser("pw");
            Assert.Equal("LoginInfoError", Assert.Throws<Exception>(() => LANVIVEXLogic.DoLogin(NewUser("wrong"), "0")).Message);

            LoginResultEntity login = LANVIVEXLogic.DoLogin(request, "0");
            request.SessionKey = login.SessionKey;
            Assert.Equal(request.UserCode, login.CurrentUserEntity.UserCode);
            // A refresh returns the same session key it was given.
            Assert.Equal(login.SessionKey, LANVIVEXLogic.DoLoginRefresh(request, "3").SessionKey);
            // Logout with a user from another account returns false and leaves the session valid,
            // so the next check still gives "3".
            Assert.False(LANVIVEXLogic.Logout(login.CurrentUserEntity.UserID, "1", new SUserInfo { AccountID = 2 }));
            Assert.Equal("3", Authenticate(request));

            Assert.True(LANVIVEXLogic.Logout(login.CurrentUserEntity.UserID, "1", login.CurrentUserEntity));
            Assert.Equal("2", Authenticate(request));
            // The user's log types, in log ID order, read "031": login 0, refresh 3, logout 1. The
            // failed logout added no row for this user.
            Assert.Equal("031", DbHelper.GetDataSet("select group_concat(LoginType order by LoginLogID separator '') from TP_SYS_LoginLog where UserID = ?",
                login.CurrentUserEntity.UserID).Tables[0].Rows[0][0]);
            DbHelper.ExecuteNonQuery("update TP_MST_User set ValueFlag = 0 where UserID = ?", login.CurrentUserEntity.UserID);
            // Once the user's ValueFlag is 0, a refresh fails as well.
            Assert.Equal("LoginInfoError", Assert.Throws<Exception>(() => LANVIVEXLogic.DoLoginRefresh(request, "3")).Message);
        }

        [Fact]
        public void UpgradeIsNeededWhenTheVersionsDifferAndTheNamedFolderIsSent()
        {
            Assert.False(LANVIVEXLogic.IsNeedUpgrade("1.2.0.0", "1.2.0.0").UpgradeState);
            // Any difference between the two version strings means an upgrade is needed.
            Assert.True(LANVIVEXLogic.IsNeedUpgrade("1.1.0.0", "1.2.0.0").UpgradeState);

            string flag = Guid.NewGuid().ToString("N");
            // The flag names a folder under Upgrade in the application base directory;
            // DownloadUpgradeFile returns that folder as zip bytes, and null for a folder that
            // does not exist.
            string folder = AppDomain.CurrentDomain.BaseDirectory + "/Upgrade/" + flag;
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "client.txt"), flag);
            using (ZipArchive zip = new ZipArchive(new MemoryStream(LANVIVEXLogic.DownloadUpgradeFile(flag))))
                Assert.NotNull(zip.GetEntry("client.txt"));
            Assert.Null(LANVIVEXLogic.DownloadUpgradeFile("missing"));
        }
    }
}
