/*
 * Tests that ServiceInvoker.Invoke always rethrows a failing service body as a plain Exception
 * carrying the original as InnerException. A failure whose message is the login marker comes back
 * unlogged. Any other failure is appended to the day's log file together with the calling user's
 * code. Extra handlers on the static done and exception events change neither the returned value
 * nor the thrown failure.
 */
using System;
using System.IO;
using Brisalin.IBOSS.PRD.Basics.Library;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class ServiceInvokerTests
    {
        [Fact]
        public void AFailureIsLoggedWithTheCallersUserWhileLoginErrorsGoBackUnlogged()
        {
            ServicesBase service = PassedCheck.As(new ServicesBase(), PassedCheck.Admin);
            // The log file is named by the current year, month and day digits, so the file read
            // after the calls is the same one measured here.
            string log = Path.Combine(LocalPath.LogExePath, DateTime.Now.ToString("yyyyMMdd") + ".log");
            // Only text written after this length belongs to this test; a missing file counts as
            // zero.
            int before = File.Exists(log) ? File.ReadAllText(log).Length : 0;

            Exception login = Assert.Throws<Exception>(() => ServiceInvoker.Invoke<int>(service, () => { throw new Exception("RepeatLogin"); }));
            Exception failure = Assert.Throws<Exception>(() => ServiceInvoker.Invoke<int>(service, () => { throw new InvalidOperationException("Kiln 7 is cold"); }));

            Assert.Equal("RepeatLogin", login.InnerException.Message);
            Assert.IsType<InvalidOperationException>(failure.InnerException);
            // Substring(before) drops whatever earlier runs wrote to the same day's file.
            string written = File.ReadAllText(log).Substring(before);
            Assert.DoesNotContain("RepeatLogin", written);
            // The failure entry is expected to contain the user serialised as JSON, with the code
            // of PassedCheck.Admin.
            Assert.Contains("\"UserCode\":\"admin\"", written);
            Assert.Contains("Kiln 7 is cold", written);
        }

        [Fact]
        public void TwoHandlersOfTheDoneAndExceptionEventsLeaveTheResultAndTheFailureAsTheyAre()
        {
            ServicesBase service = PassedCheck.As(new ServicesBase(), PassedCheck.Admin);
            ServiceDoneEventHandler done = (s, e) => { };
            ServiceExceptionEventHandler failed = (s, e) => { };
            // The same delegate is added twice, so each event has two invocations per call.
            ServiceInvoker.ServiceDoneEvent += done;
            ServiceInvoker.ServiceDoneEvent += done;
            ServiceInvoker.ServiceExceptionEvent += failed;
            ServiceInvoker.ServiceExceptionEvent += failed;
            // The events are static, so the finally block removes both copies to keep them out of
            // other tests.
            try
            {
                Assert.Equal(5, ServiceInvoker.Invoke(service, () => 5));
                Exception failure = Assert.Throws<Exception>(() => ServiceInvoker.Invoke<int>(service, () => { throw new InvalidOperationException("Kiln 7 is cold"); }));
                Assert.IsType<InvalidOperationException>(failure.InnerException);
            }
            finally
            {
                ServiceInvoker.ServiceDoneEvent -= done;
                ServiceInvoker.ServiceDoneEvent -= done;
                ServiceInvoker.ServiceExceptionEvent -= failed;
                ServiceInvoker.ServiceExceptionEvent -= failed;
            }
        }
    }
}
