/*
 * Checks that the device list and the service list are read from two text files written to a
 * temporary folder, and then looked up, renamed and added to. Each test first calls LoadFiles,
 * which writes both files, points the CIMIOROOT registry value and the SYSTEMROOT variable at that
 * folder, and reloads the static lists m_lstCIMIODevice and m_lstCIMIOService. As a result, every
 * test reads the lists from the same file contents.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WelraRel;
using Xunit;

namespace WelraRel.Tests
{
    // CIM-IO configuration: devices file and services file, read where the settings point.
    // SYSTEMROOT is process-wide: the classes that set it share one collection, so they never run
    // at the same time.
    [Collection("SYSTEMROOT")]
    public class CimioTests
    {
        // The devices file lies under CIMIOROOT\etc (registry) and the services file under
        // %SystemRoot%\system32\drivers\etc; both settings are pointed at a folder made here.
        static void LoadFiles()
        {
            string sRoot = Path.Combine(Path.GetTempPath(), "cimio_tests");
            string sDriversEtc = Path.Combine(sRoot, "system32", "drivers", "etc");
            Directory.CreateDirectory(Path.Combine(sRoot, "etc"));
            Directory.CreateDirectory(sDriversEtc);
            // The last device line repeats DEV1 in lower case on another node. The read keeps only
            // DEV1, DEV2 and DEV3, so device names compare without regard to case and the first
            // one wins. DEV3 names no history service.
            File.WriteAllText(Path.Combine(sRoot, "etc", "cimio_logical_devices.def"),
                "# devices\r\nDEV1 node1 SVC1 HSVC1\r\nDEV2 node1 SVC1 HSVC2\r\nDEV3 node1 SVC3\r\ndev1 node2 SVC9\r\n");
            // Only services named by a kept device are listed, in order of first mention: SVC1,
            // HSVC1 (DEV1), HSVC2 (DEV2), SVC3 (DEV3). So echo is dropped, and the commented-out
            // SVC3 line does not override the later 5003.
            File.WriteAllText(Path.Combine(sDriversEtc, "services"),
                "# services\r\necho 7/tcp\r\nSVC1\t5001/tcp\t# main historian\r\nHSVC1 5002/tcp\r\n# SVC3 9999/tcp\r\nSVC3 5003/tcp\r\nHSVC2 5004/tcp\r\n");
            Environment.SetEnvironmentVariable("SYSTEMROOT", sRoot);
            // The CIMIO key is created first so that SetRegValue has a key to write into.
            Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathCIMIO()).Close();
            Assert.Equal("", RegUtils.SetRegValue(RegUtils.GetKeyPathCIMIO(), "CIMIOROOT", sRoot));
            Assert.Equal("", CIMIOLogicalDevice.ExtractDeviceServiceInfoFromFiles());
        }

        [Fact]
        public void DevicesAndTheirServicesAreReadWithPorts()
        {
            LoadFiles();
            Assert.Equal(new[] { "DEV1", "DEV2", "DEV3" }, CIMIOLogicalDevice.m_lstCIMIODevice.Select(d => d.Name));
            Assert.Equal(new[] { "SVC1:5001", "HSVC1:5002", "HSVC2:5004", "SVC3:5003" }, CIMIOService.m_lstCIMIOService.Select(s => s.Name + ":" + s.TCPPort));
            // The lookup ignores case ("svc1" finds SVC1), and the comment comes back without its
            // leading '#'.
            Assert.Equal("", CIMIOService.GetTCPPortCommentByname("svc1", out string sPort, out string sComment));
            Assert.Equal(("5001", "main historian"), (sPort, sComment));
            // SVC9 belonged only to the dropped lower-case dev1, so it is not listed and the
            // lookup returns an error.
            Assert.NotEqual("", CIMIOService.GetTCPPortCommentByname("SVC9", out sPort, out sComment));
        }

        [Fact]
        public void RenamedDeviceKeepsItsService()
        {
            LoadFiles();
            // No device is called NewDeviceName yet, so the plain name is proposed with nothing
            // appended.
            Assert.Equal("", CIMIOLogicalDevice.GetTheNextNewDeviceName(out string sNew));
            Assert.Equal("NewDeviceName", sNew);
            Assert.Equal("", CIMIOLogicalDevice.RenameDevice("DEV1", sNew));
            Assert.Null(CIMIOLogicalDevice.GetDeviceByName("DEV1"));
            CIMIOLogicalDevice dev = CIMIOLogicalDevice.GetDeviceByName(sNew);
            Assert.Equal(("SVC1", "HSVC1"), (dev.DLGPServiceName, dev.HistoryDLGPServiceName));
            Assert.Equal("5001", CIMIOService.GetServiceByname(dev.DLGPServiceName).TCPPort);
            // Adding the renamed device in lower case is refused: the duplicate check ignores
            // case, as the read of dev1 did.
            Assert.NotEqual("", CIMIOLogicalDevice.AddDevice(sNew.ToLower()));
        }
    }
}
