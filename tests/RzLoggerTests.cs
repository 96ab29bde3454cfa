/*
 * Checks that RzLogger writes to the file named by the log_filepath setting and moves an oversized
 * log aside at start-up. The rotation test runs the logger in a fresh AppDomain with its own
 * config, so the logger starts over against a temp log.
 */
using Ixtelin.Synapse3.Logging;
using System;
using System.Configuration;
using System.IO;
using Xunit;

namespace Ixtelin.Tests
{
    public class RzLoggerTests
    {
        /// <summary>
        /// Path.Combine returns the second part unchanged when it is rooted, so a relative setting
        /// lands under local app data and an absolute one is used as is.
        /// </summary>
        internal static string LogPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ConfigurationManager.AppSettings["log_filepath"]); }
        }

        [Fact]
        public void WriteLineAndWriteLogsLandInTheConfiguredFile()
        {
            string line = "line " + Guid.NewGuid();
            string block = "block " + Guid.NewGuid();

            RzLogger.WriteLine(line);
            RzLogger.WriteLogs(block);

            string text = File.ReadAllText(LogPath);
            // WriteLine puts its text after a closing bracket and a space; WriteLogs follows its
            // block with a newline and equals signs.
            Assert.Contains("] " + line, text);
            Assert.Contains(block + Environment.NewLine + "=====", text);
        }

        [Fact]
        public void LogOverItsSizeIsMovedAsideWhenTheLoggerStarts()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rzlogger-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            string log = Path.Combine(folder, "Synapse3.log");
            using (FileStream big = File.Create(log))
            {
                // 5120001 bytes is just over 5,120,000; the test expects the whole file renamed to
                // Synapse3.0.log with its length intact and a new Synapse3.log holding the next
                // line.
                big.SetLength(5120001);
            }
            string config = Path.Combine(folder, "rotate.config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"log_filepath\" value=\"" + log + "\" /></appSettings></configuration>");

            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            AppDomain domain = AppDomain.CreateDomain("rotation", null, setup);
            try
            {
                domain.DoCallBack(() => RzLogger.WriteLine("after rotation"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            Assert.Equal(5120001, new FileInfo(Path.Combine(folder, "Synapse3.0.log")).Length);
            Assert.Contains("after rotation", File.ReadAllText(log));
            Directory.Delete(folder, true);
        }
    }
}
