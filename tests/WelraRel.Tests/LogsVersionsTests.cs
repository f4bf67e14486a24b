/*
 * Exercises message localization, log-file rotation, the bounded message queue behind
 * CallBackAgent, registry value access, version mapping, TCP port lookup and host-name checks,
 * each through its static call and the error string it returns, where empty means success. Tests
 * that need files make their own folder under the temp path with NewTempDir and delete it at the
 * end. The port test changes the process-wide SYSTEMROOT variable, so the class sits in the
 * SYSTEMROOT xUnit collection, and xUnit does not run it in parallel with other classes of that
 * collection.
 */
using System;
using System.IO;
using Microsoft.Win32;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // Logs and localized messages, registry, versions, environment and host names.
    [Collection("SYSTEMROOT")]
    public class LogsVersionsTests
    {
        static string NewTempDir()
        {
            // A GUID in N form (32 hex digits, no dashes) gives each call its own folder, so tests
            // running at the same time don't share files.
            string s = Path.Combine(Path.GetTempPath(), "wr_logs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s);
            return s;
        }

        [Fact]
        public void Localization_ExpandsPlaceholdersWithArguments()
        {
            // An argument may hold a comma: the placeholder stores each argument's length.
            string sText = "A " + L10nUtils.GetString("TagIsReferencedBySignalInModel", "T1", "S,1", "M1")
                         + " B " + L10nUtils.GetString("FileNotFound") + " C " + L10nUtils.GetString("NoSuchKeyAnywhere", "x");
            // Localization rewrites sText in place through the ref parameter and returns an error
            // string; the expected text shows known keys expanded with their arguments and an
            // unknown key left as a bracketed placeholder holding the key and its argument.
            string sErr = L10nUtils.Localization(ref sText);
            Assert.Equal("", sErr);
            Assert.Equal("A Tag T1 is referenced by signal S,1 in model M1 B File not found C [Resources.1.1.NoSuchKeyAnywhere,x,]", sText);
        }

        [Fact]
        public void Log_RotatesOnlyAboveItsSize()
        {
            string sDir = NewTempDir();
            string sLog = Path.Combine(sDir, "Test.log");
            File.WriteAllText(sLog, new string('x', 100));
            MessageUtils.CheckFileSize(sLog, 100);          // exactly at the limit: kept
            Assert.False(File.Exists(sLog + ".bak"));
            MessageUtils.LogMessage(sLog, "line", true);    // now above the limit
            MessageUtils.CheckFileSize(sLog, 100);
            // The .bak file begins with the 100 original characters, with the appended line after
            // them, so rotation moves the whole old log aside.
            Assert.StartsWith(new string('x', 100), File.ReadAllText(sLog + ".bak"));
            // The fresh log starts over with the size-exceeded message, formatted with the limit
            // of 100.
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.MaximumLogFileSizeBytesExceeded, 100), File.ReadAllText(sLog));
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void MessageQueue_KeepsAtMostItsMaximum_AndCallBackAgentQueuesIntoIt()
        {
            // The queue keeps at most 3 entries; five messages are sent, and m1 and m2 are the
            // ones dropped, so the oldest give way.
            AOLMessageQueue q = new AOLMessageQueue(true, 3);
            CallBackAgent agent = new CallBackAgent { MessageQueue = q };
            for (int i = 1; i <= 5; i++) CallBackAgent.SendMessageBack(agent, "m" + i);
            Assert.Equal("", q.GetAllElements(out string[] arrLine, out int nLines));
            Assert.Equal(new[] { "m3", "m4", "m5" }, arrLine);
            Assert.Equal(0, q.Count);   // cleared after get
            // An agent with no MessageQueue set returns a non-empty error instead of queuing the
            // message.
            Assert.NotEqual("", new CallBackAgent().SendMessage("no queue"));
        }

        [Fact]
        public void Registry_ValueRoundTrip_AndMissingKeyOrValueIsReported()
        {
            // The test key sits under the BelneLia path in HKEY_LOCAL_MACHINE and is created
            // first, because SetRegValue fails on a key that doesn't exist, as the last assertion
            // shows.
            string sPath = Path.Combine(RegUtils.GetKeyPathBelneLia(), "WelraRelTests");
            Registry.LocalMachine.CreateSubKey(sPath).Close();
            string sDir = "/tmp/" + Guid.NewGuid().ToString("N");   // the registry outlives the run
            Assert.Equal("", RegUtils.SetRegValue(sPath, "AOLProjWorkDir", sDir));
            Assert.Equal("", RegUtils.GetRegValue(sPath, "AOLProjWorkDir", out string sValue));
            Assert.Equal(sDir, sValue);
            // Reading an absent value returns an error that names the value.
            Assert.Contains("NoSuchValue", RegUtils.GetRegValue(sPath, "NoSuchValue", out sValue));
            // The path with X appended has no key, so SetRegValue reports the key path and hive
            // name instead of creating the key.
            Assert.Contains(string.Format(AOLLocalization.Properties.Resources.FailedToOpenRegistryKeyUnderMakeSureThisKeyExists, sPath + "X", "HKEY_LOCAL_MACHINE"),
                            RegUtils.SetRegValue(sPath + "X", "A", "B"));
        }

        [Fact]
        public void Version_ParsesAndMapsBetweenInternalAndExternal()
        {
            // The three-argument form takes major, minor and the internal version string: 8, 8 and
            // 34.0 give V8.8 externally and 34 as a float.
            ATVersion v = new ATVersion(8, 8, "34.0");
            Assert.Equal("V8.8", v.ExternalVersion);
            Assert.Equal(34.0f, v.InternalVersionInFloat);
            // With minor 0 the pretty edition drops the minor part, giving V12 rather than V12.0,
            // and its internal 38 ranks above 34.
            Assert.Equal("V12", new ATVersion(12, 0, 38, 0).ExternalVersionPrettyEdition);
            Assert.True(new ATVersion(12, 0, 38, 0).InternalVersionInFloat > v.InternalVersionInFloat);
            Assert.Equal("37.0", VersionHelper.GetInternalVersionByExternalVersionPrettyEdition("V11"));
            // 8.6 exists for the simulator but not for the product itself.
            Assert.Equal("V8.6", VersionHelper.GetAPlusExternalVersionByInernalVersion("32.0"));
            // An internal version with no product mapping yields an empty string, not an error
            // text.
            Assert.Equal("", VersionHelper.GetAspenOnLineExternalVersionByInernalVersion("32.0"));
        }

        [Fact]
        public void TcpPort_IsReadFromTheServicesFileUnderSystemRoot()
        {
            string sDir = NewTempDir();
            string sEtc = Path.Combine(sDir, "system32", "drivers", "etc");
            Directory.CreateDirectory(sEtc);
            // The services file mixes a comment, an unrelated entry, the wanted entry
            // (lower-cased, tab-separated, port 12345) and an entry whose port is not a number.
            File.WriteAllText(Path.Combine(sEtc, "services"), "# services\r\nother 1/tcp\r\n" + AppUtils.TCPIPEntryName.ToLower() + "\t12345/tcp\r\nbad x/tcp\r\n");
            // SYSTEMROOT points at the temp folder, with a trailing separator, so the services
            // file is looked up in its system32/drivers/etc folder.
            Environment.SetEnvironmentVariable("SYSTEMROOT", sDir + Path.DirectorySeparatorChar);
            Assert.Equal("", AppUtils.GetAOLTcpPort(out int iPort));
            Assert.Equal(12345, iPort);
            // Asking for an entry that has no valid numeric port in the file returns an error.
            Assert.NotEqual("", AppUtils.GetAOLTcpPort("BAD", out iPort));
            Environment.SetEnvironmentVariable("SYSTEMROOT", null);
            // With SYSTEMROOT removed, the error text names the variable.
            Assert.Contains("SYSTEMROOT", AppUtils.GetAOLTcpPort(out iPort));
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void Host_LocalHostIsThisHost_AndBlankNameIsRefused()
        {
            // Passing true returns the host name in upper case, which the next assertion checks.
            Assert.Equal("", NetUtils.GetLocalHostName(out string sName, true));
            Assert.Equal(sName.ToUpper(), sName);
            // The literal name localhost counts as the local host.
            Assert.Equal("", NetUtils.IsLocalHost("localhost", out bool bLocal));
            Assert.True(bLocal);
            // A name made only of a space counts as blank and is refused with that message.
            Assert.StartsWith(AOLLocalization.Properties.Resources.ServerNameCannotBeBlank, NetUtils.GetIPAddressByServerName(" ", out string sAddress));
        }
    }
}
