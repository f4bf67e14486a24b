using System;
using System.IO;
using Microsoft.Win32;
using WelraRel;

namespace Example
{
    // Logs and localized messages, registry, versions and host names.
    public static partial class Program
    {
        // log <folder> <text> [max bytes]: rotates <folder>/Example.log to .bak when it is larger than
        // the limit (default 200 bytes), then appends the text with a timestamp.
        static int Job_log(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: log <folder> <text> [max bytes]"); return 2; }
            string sLog = Path.Combine(args[0], "Example.log");
            int iMax = args.Length > 2 ? int.Parse(args[2]) : 200;
            Directory.CreateDirectory(args[0]);   // the caller's log folder (the library writes into it)
            MessageUtils.CheckFileSize(sLog, iMax);
            MessageUtils.LogMessage(sLog, args[1], true);
            Console.Write(File.ReadAllText(sLog));
            if (File.Exists(sLog + ".bak")) Console.WriteLine("rotated: " + sLog + ".bak (" + new FileInfo(sLog + ".bak").Length + " bytes)");
            return 0;
        }

        // l10n <key> [arg1 [arg2 [arg3]]]: builds the placeholder the server sends and expands it.
        static int Job_l10n(string[] args)
        {
            if (args.Length < 1 || args.Length > 4) { Console.Error.WriteLine("usage: l10n <key> [up to 3 args]"); return 2; }
            string sText = args.Length == 1 ? L10nUtils.GetString(args[0])
                         : args.Length == 2 ? L10nUtils.GetString(args[0], args[1])
                         : args.Length == 3 ? L10nUtils.GetString(args[0], args[1], args[2])
                         : L10nUtils.GetString(args[0], args[1], args[2], args[3]);
            Console.WriteLine("placeholder: " + sText);
            string sErr = L10nUtils.Localization(ref sText);
            Console.WriteLine("text: " + sText);
            return Report(sErr);
        }

        // version [<current internal version> <simulator root folder>]: with arguments it first writes
        // them to the registry as the installer does (CurVer default value, simulator "asptop").
        static int Job_version(string[] args)
        {
            Console.WriteLine("product: " + AppUtils.ProductFullName + " (internal " + VersionHelper.InternalVersion + ")");
            string sSimVer = VersionHelper.DefaultSimulatorInternalVersion;
            if (args.Length >= 2)
            {
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathAspenOnLineCurVer())) k.SetValue("", args[0]);
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(RegUtils.GetKeyPathAspenPlusInternalVersionAPlus(sSimVer))) k.SetValue("asptop", args[1]);
            }
            string sErr = VersionHelper.GetAOLCurVer(out string sCurVer);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("installed current version: " + sCurVer + " = " + VersionHelper.GetAspenOnLineExternalVersionByInernalVersion(sCurVer));
            sErr = AppUtils.GetAPXeqDir(sSimVer);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("simulator " + VersionHelper.GetAPlusExternalVersionByInernalVersion(sSimVer) + " (internal " + sSimVer + "): " + AppUtils.m_APXeqDir);
            return 0;
        }

        // host [name]: this host's name and address, and whether <name> is this host.
        static int Job_host(string[] args)
        {
            string sErr = NetUtils.GetLocalHostName(out string sName, false);
            if (sErr.Length > 0) return Report(sErr);
            sErr = NetUtils.GetLocalHostIPAddress(out string sAddress);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("host: " + sName + " " + sAddress);
            if (args.Length > 0)
            {
                sErr = NetUtils.IsLocalHost(args[0], out bool bLocal);
                if (sErr.Length > 0) return Report(sErr);
                Console.WriteLine(args[0] + (bLocal ? " is this host" : " is not this host"));
            }
            return 0;
        }
    }
}
