using System;
using System.Data.SqlClient;
using System.IO;
using WelraRel;

namespace Example
{
    // SQL Server project database layer: the parts that run without a SQL Server.
    public static partial class Program
    {
        // bulkformat <table>: the bulk-insert format text (bcp format 12.0) that SQLDBUtils builds for
        // the text form of a project table from the schema, one row per field in column order.
        static int Job_bulkformat(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: bulkformat <table>"); return 2; }
            string sErr = AOLSystemHelper.GetTextTableFlds(args[0], out string[] arrTypes, out string[] arrFields);
            if (sErr.Length > 0) return Report(sErr);
            sErr = SQLDBUtils.GetSQLSchemaForConfigTableBulkInsert(args[0], AOLConstants.StringSemicolon, arrFields, true, out string sFormat);
            if (sErr.Length > 0) return Report(sErr);
            Console.Write(sFormat);
            return 0;
        }

        // lock <data file>: takes the variable-list lock beside the data file and the run-info lock of
        // the project folder (the data file's folder), shows that a second taker is refused while
        // they are held, then releases both. With a project name, it then connects to the data file
        // (attach on SQL Server), which ends in the platform's refusal here.
        static int Job_lock(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: lock <data file> [project name]"); return 2; }
            string sDataFile = Path.GetFullPath(args[0]);
            AppContentBase.ProjectName = args.Length > 1 ? args[1] : "Example";
            AppContentBase.ProjectPath = Path.GetDirectoryName(sDataFile);
            string sLock = VarListDBUtils.DataFilePathNameToLockFilePathName(sDataFile);
            string sErr = VarListDBUtils.ObtainLock(sLock, out bool bVarList);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("variable list lock " + sLock + ": " + (bVarList ? "taken" : "refused"));
            sErr = RunInfoDBUtils.ObtainLock(out bool bRunInfo);
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("run info lock " + RunInfoDBUtils.RunInfoDBLockFilePathName + ": " + (bRunInfo ? "taken" : "refused"));

            // A second taker waits while the lock is held and takes it once it is released.
            bool bSecond = true;
            var waiter = new System.Threading.Thread(() => VarListDBUtils.ObtainLock(sLock, out bSecond));
            waiter.Start();
            System.Threading.Thread.Sleep(300);
            Console.WriteLine("second taker while held: " + (waiter.IsAlive ? "waiting" : "returned"));
            sErr = VarListDBUtils.UnlockVarListDB(sDataFile);
            if (sErr.Length > 0) return Report(sErr);
            waiter.Join();
            Console.WriteLine("second taker after release: " + (bSecond ? "taken" : "refused"));
            if (bSecond) VarListDBUtils.UnlockVarListDB(sDataFile);
            sErr = RunInfoDBUtils.Unlock();
            if (sErr.Length > 0) return Report(sErr);
            Console.WriteLine("released: " + !File.Exists(sLock) + ", " + !File.Exists(RunInfoDBUtils.RunInfoDBLockFilePathName));

            if (args.Length < 2) return 0;
            sErr = SQLDBUtils.ConnectToDBByProjectNameDataFilePathName(args[1], sDataFile, out SqlConnection cn);
            return Report(sErr);
        }
    }
}
