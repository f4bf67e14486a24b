using System;
using System.IO;
using Microsoft.Win32;
using WelraRel;

namespace Example
{
    // CIM-IO configuration: logical devices and the services they use.
    public static partial class Program
    {
        // cimio <def file> <services file> [device] [new name]: lists the devices and their
        // services, then renames a device (the first one unless named) and lists it again.
        static int Job_cimio(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: cimio <def file> <services file> [device] [new name]"); return 2; }
            string sErr = PlaceCimioFiles(File.ReadAllText(args[0]), File.ReadAllText(args[1]),
                Path.Combine(Path.GetTempPath(), "cimio_example"));
            if (sErr.Length > 0) return Report(sErr);

            sErr = CIMIOLogicalDevice.ExtractDeviceServiceInfoFromFiles();
            if (sErr.Length > 0) return Report(sErr);
            if (CIMIOLogicalDevice.m_lstCIMIODevice.Count == 0) return Report("no device in " + args[0]);
            sErr = ListCimio();
            if (sErr.Length > 0) return Report(sErr);

            string sOld = args.Length > 2 ? args[2] : CIMIOLogicalDevice.m_lstCIMIODevice[0].Name;
            string sNew = args.Length > 3 ? args[3] : null;
            if (sNew == null)
            {
                sErr = CIMIOLogicalDevice.GetTheNextNewDeviceName(out sNew);
                if (sErr.Length > 0) return Report(sErr);
            }
            sErr = CIMIOLogicalDevice.NameExist(sNew, out bool bExist);
            if (sErr.Length > 0) return Report(sErr);
            if (bExist) return Report(string.Format(AOLLocalization.Properties.Resources.DeviceNameAlreadyExists, sNew));
            sErr = CIMIOLogicalDevice.RenameDevice(sOld, sNew);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("renamed " + sOld + " to " + sNew);
            return Report(ListCimio());
        }

        static string ListCimio()
        {
            foreach (CIMIOLogicalDevice dev in CIMIOLogicalDevice.m_lstCIMIODevice)
            {
                string sErr = CIMIOService.GetTCPPortCommentByname(dev.DLGPServiceName, out string sPort, out string sComment);
                if (sErr.Length > 0) return sErr;
                Console.WriteLine("device " + dev.Name + ": service " + dev.DLGPServiceName + " port " + sPort
                    + (sComment.Length > 0 ? " (" + sComment + ")" : "") + ", history service " + dev.HistoryDLGPServiceName);
            }
            foreach (CIMIOService svc in CIMIOService.m_lstCIMIOService)
                Console.WriteLine("service " + svc.Name + ": port " + svc.TCPPort);
            return "";
        }

        // Where Windows keeps the two files: the devices file under CIMIOROOT\etc (a registry value
        // of the CIM-IO key) and the services file under %SystemRoot%\system32\drivers\etc. Both
        // settings are pointed at a folder made here.
        public static string PlaceCimioFiles(string sDevices, string sServices, string sRoot)
        {
            Directory.CreateDirectory(Path.Combine(sRoot, "etc"));
            File.WriteAllText(Path.Combine(sRoot, "etc", "cimio_logical_devices.def"), sDevices);
            string sDriversEtc = Path.Combine(sRoot, "system32", "drivers", "etc");
            Directory.CreateDirectory(sDriversEtc);
            File.WriteAllText(Path.Combine(sDriversEtc, "services"), sServices);
            Environment.SetEnvironmentVariable("SYSTEMROOT", sRoot);
            Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathCIMIO()).Close();
            return RegUtils.SetRegValue(RegUtils.GetKeyPathCIMIO(), "CIMIOROOT", sRoot);
        }
    }
}
