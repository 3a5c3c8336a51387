using System;
using System.IO;

namespace SingSaamPro.Tests
{
    /// <summary>A fresh folder under the temp path for one test.</summary>
    static class TestDirs
    {
        public static string New()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ssp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
