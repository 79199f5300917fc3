/*
 * Tests that a string list survives a save and load through a temporary file, and that
 * RunApplication rejects an empty or missing path but starts an existing script. The second test
 * uses sh and chmod, so it needs a Unix-like system.
 */
namespace WpfApplication1.Tests
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using Xunit;

    public class UtilsTests
    {
        [Fact]
        public void DesktopNamesComeBackInOrder()
        {
            // The empty entry and the names with spaces check that such values come back unchanged
            // and in the same order.
            List<string> names = new List<string> { "Work", "Desktop 2", "", "Games and more", "Desktop 5a" };
            string fileName = Path.GetTempFileName();
            Utils.SaveStringList(names, fileName);
            Assert.Equal(names, Utils.LoadStringList(fileName));
            File.Delete(fileName);
        }

        [Fact]
        public void RunApplicationStartsOnlyAnExistingFileInItsOwnFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string script = Path.Combine(folder, "app.sh");
            File.WriteAllText(script, "#!/bin/sh\npwd > started.txt\n");
            // The script must be marked executable before it can be started directly.
            Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();

            Assert.False(Utils.RunApplication(""));
            Assert.False(Utils.RunApplication(Path.Combine(folder, "missing.sh")));
            Assert.True(Utils.RunApplication(script));

            string started = Path.Combine(folder, "started.txt");
            // The script runs on its own, so this polls up to 100 times at 100 ms, about ten
            // seconds.
            for (int i = 0; i < 100 && !File.Exists(started); i++) Thread.Sleep(100);
            Thread.Sleep(100);
            // Trim drops the newline that pwd writes. Matching the folder shows the script ran
            // with its own folder as the working directory.
            Assert.Equal(folder, File.ReadAllText(started).Trim());
            Directory.Delete(folder, true);
        }
    }
}
