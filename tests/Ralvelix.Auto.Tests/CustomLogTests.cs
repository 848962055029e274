/*
 * Deletes the Logs/UnitTest folder under the base directory, writes an info entry and an error
 * entry with an exception through a new CustomLog, and expects exactly one file there holding both
 * messages and the exception's message.
 */
using System;
using System.IO;
using Ralvelix.Auto.Framework.LogManager;
using Xunit;

namespace Ralvelix.Auto.Tests
{
    public class CustomLogTests
    {
        [Fact]
        public void CustomLogWritesIntoItsSubFolderUnderLogs()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "UnitTest");
            // Files left over from an earlier run would make Assert.Single below fail, so the
            // folder is cleared first.
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);

            CustomLog log = new CustomLog("HostLog", EnumLogLevel.Info, "UnitTest");
            log.Info("lot 42 tracked in");
            log.Error("lot 42 rejected", new InvalidOperationException("recipe missing"));

            string text = File.ReadAllText(Assert.Single(Directory.GetFiles(folder)));
            Assert.Contains("lot 42 tracked in", text);
            Assert.Contains("lot 42 rejected", text);
            // "recipe missing" appears only in the exception, so this shows the exception is
            // written with the error entry.
            Assert.Contains("recipe missing", text);
        }
    }
}
