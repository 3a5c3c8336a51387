/*
 * Runs UpdateCheck against a local UpdateServer. CheckForUpdates compares the release list with a
 * program folder and sums the lengths of the files it would fetch; PingServer must answer for this
 * machine.
 */
using System;
using System.IO;
using Xunit;

namespace SingSaamPro.Tests
{
    /// <summary>The update check against the update server stand-in, on this machine.</summary>
    public class UpdateCheckTests
    {
        public UpdateCheckTests()
        {
            // xUnit creates a new instance for each test, so both settings point at this machine
            // before every test. Port 8643 stays clear of the default 8642.
            UpdateCheck.Properties.Settings.Default["UpdateServer"] = "http://127.0.0.1:8643/updateBasic/";
            UpdateCheck.Properties.Settings.Default["PingHost"] = "127.0.0.1";
        }

        [Fact]
        public void CheckForUpdates_CountsMissingOtherVersionAndOlderFiles_ButNotMatchingOrUpdaterOnes()
        {
            string program = TestDirs.New();
            string release = TestDirs.New();
            DateTime when = new DateTime(2026, 12, 1, 8, 0, 0);
            Write(program, "same.txt", when);
            Write(program, "old.txt", when.AddHours(-1));
            File.Copy(typeof(BasicDAL.MelodieDB).Assembly.Location, Path.Combine(program, "lib.dll"));
            File.SetLastWriteTime(Path.Combine(program, "lib.dll"), when);
            File.WriteAllText(Path.Combine(release, "UpdateDBBasic.xml"), "<UpdateDB>" +
                Entry("missing.txt", "", when, 100) + Entry("same.txt", "", when, 200) +
                Entry("old.txt", "", when, 300) + Entry("lib.dll", "9.9.9.9", when, 400) +
                Entry("ssUpdaterBasic.exe", "", when, 5000) + "</UpdateDB>");

            var server = new UpdateServer.UpdateServer(release, 8643);
            server.Start();
            try
            {
                // 800 = missing.txt 100 + old.txt 300 (an hour older) + lib.dll 400. The 200 for
                // same.txt and the 5000 for the updater are not counted.
                Assert.Equal(800, UpdateCheck.UpdateCheck.CheckForUpdates(program));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void PingServer_AnswersForThisMachine()
        {
            Assert.True(UpdateCheck.UpdateCheck.PingServer());
        }

        static void Write(string dir, string name, DateTime modified)
        {
            File.WriteAllText(Path.Combine(dir, name), name);
            File.SetLastWriteTime(Path.Combine(dir, name), modified);
        }

        static string Entry(string name, string version, DateTime modified, int length)
        {
            // The modified time uses the sortable "s" format, and filepath starts with a
            // backslash.
            return "<File name=\"" + name + "\"><filepath name=\"\\" + name + "\" /><Version name=\"" + version +
                "\" /><Moddate name=\"" + modified.ToString("s") + "\" /><length name=\"" + length + "\" /></File>";
        }
    }
}
