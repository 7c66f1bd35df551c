using System;
using System.IO;

namespace Tests
{
    static class TempDir
    {
        /// <summary>
        /// A new empty folder for one test's program files.
        /// </summary>
        public static string New()
        {
            string dir = Path.Combine(Path.GetTempPath(), "eltafen-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
