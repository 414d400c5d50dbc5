using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolveVan.Tests
{
    /// <summary>
    /// One Public folder for the whole run (the program reads it once), the cloud address, and
    /// the stand-ins that the jobs' tests start.
    /// </summary>
    static class TestEnv
    {
        public static readonly string Root;
        public static readonly string Public;

        static TestEnv()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "SolveVan.sln")))
                dir = Path.GetDirectoryName(dir);
            Root = dir;
            Public = Path.Combine(Path.GetTempPath(), "solvevan-tests-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Public);
            Environment.SetEnvironmentVariable("Public", Public);
            Environment.SetEnvironmentVariable("public", Public);
            Environment.SetEnvironmentVariable("SOLVEVAN_BASE_URL", "http://127.0.0.1:8090/");
            Environment.SetEnvironmentVariable("ODBCINI", Path.Combine(Root, "stubs", "tally", "odbc.ini"));
        }

        public static void Init() { }

        /// <summary>Each job's test starts with no company registry, company or mobile-entry database.</summary>
        public static void Clean()
        {
            foreach (string dir in new[] { "Public Data", "Mobile Entries" })
                if (Directory.Exists(Path.Combine(Public, dir)))
                    Directory.Delete(Path.Combine(Public, dir), true);
        }

        public static void Run(string script, params string[] args)
        {
            var info = new ProcessStartInfo("bash", "\"" + Path.Combine(Root, script) + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, script + " failed: " + output);
            }
        }

        /// <summary>One statement on the Tally stand-in's database, through its ODBC face; the first value.</summary>
        public static string Tally(string sql)
        {
            using (var con = new System.Data.Odbc.OdbcConnection("DSN=TallyODBC64_9000"))
            {
                con.Open();
                return new System.Data.Odbc.OdbcCommand(sql, con).ExecuteScalar()?.ToString();
            }
        }

        /// <summary>Starts the Tally stand-in on port 9000 afresh from its seed.</summary>
        public static void StartTally()
        {
            Run("stubs/tally/start.sh", "9000");
        }

        /// <summary>Starts the cloud stand-in on port 8090 afresh from its seed.</summary>
        public static void StartServer()
        {
            Run("stubs/server/start.sh", "8090", Path.Combine(Public, "server"));
        }
    }
}
