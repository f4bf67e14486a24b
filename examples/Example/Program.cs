using System;
using System.Linq;
using System.Reflection;

namespace Example
{
    // Plays the caller of the WelraRel library: `mono Example.exe <job> <input…>`.
    // Each subcommand is a static method `int Job_<name>(string[] args)` in a partial class
    // Program (one file per part of the library); it prints the result or the library's error text.
    public static partial class Program
    {
        public static int Main(string[] args)
        {
            var jobs = typeof(Program).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(m => m.Name.StartsWith("Job_")).ToDictionary(m => m.Name.Substring(4).ToLowerInvariant());
            if (args.Length == 0 || !jobs.ContainsKey(args[0].ToLowerInvariant()))
            {
                Console.Error.WriteLine("usage: Example.exe <job> <input…>; jobs: " + string.Join(" ", jobs.Keys.OrderBy(k => k)));
                return 2;
            }
            try
            {
                return (int)jobs[args[0].ToLowerInvariant()].Invoke(null, new object[] { args.Skip(1).ToArray() });
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine(ex.InnerException);
                return 1;
            }
        }

        // Prints the library's error text when there is one; returns the exit code.
        static int Report(string sErr)
        {
            if (string.IsNullOrEmpty(sErr)) return 0;
            Console.WriteLine("error: " + sErr);
            return 1;
        }
    }
}
