using System;
using System.IO;
using System.Reflection;

namespace WelraRel
{
    /// <summary>
    /// Folder appearance (FileFolderUtils.CreateFolderIcon).
    /// </summary>
    public static class FolderSetting
    {
        /// <summary>
        /// Gives the folder the icon sIconPathName through its desktop.ini. The file is hidden and
        /// system, and the folder is marked read-only, which is what makes the shell read it.
        /// Returns the error text, or "" on success.
        /// </summary>
        public static string changeIcon(string sFolderPath, string sIconPathName)
        {
            string sReturn = "";
            try
            {
                string sIniPathName = Path.Combine(sFolderPath, "desktop.ini");
                if (File.Exists(sIniPathName))
                {
                    File.SetAttributes(sIniPathName, FileAttributes.Normal);
                }
                File.WriteAllText(sIniPathName, "[.ShellClassInfo]\r\nIconResource=" + sIconPathName + ",0\r\n");
                File.SetAttributes(sIniPathName, FileAttributes.Hidden | FileAttributes.System);

                DirectoryInfo di = new DirectoryInfo(sFolderPath);
                di.Attributes |= FileAttributes.ReadOnly;
            }
            catch (Exception ex)
            {
                sReturn = ex.Message + "\r\n" + ex.StackTrace;
            }

            if (sReturn.Length > 0)
            {
                sReturn += "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." +
                                             MethodBase.GetCurrentMethod().ToString();
            }
            return sReturn;
        }
    }
}
