/*
 * Drives the program's dialogs through the text host. Each test opens a ProgramSession, sends
 * lines such as click and type, and checks the printed window and output. The activation test
 * starts LicenceServer.exe from the test output folder on port 8761 and points the program at it
 * through an environment variable. It then checks the messages for a missing key, a refused key
 * and an unreachable server, and checks that no config file is written. The finally block clears
 * the variable and kills the server whatever the asserts do. The last test runs MacMBoxExport.exe
 * in its own mono process and checks that closing the window lets it exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace MacMBoxExport.Tests
{
    // Activate Licence against the licence server stand-in, About, and closing the window
    public class DialogTests
    {
        private static string OutputFolder
        {
            get { return Path.GetDirectoryName(new Uri(typeof(DialogTests).Assembly.CodeBase).LocalPath); }
        }

        private static string ConfigFile
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "/" + Constants.PRODUCTNAMEDIR + "/" + Constants.CONFIGFILE; }
        }

        [Fact]
        public void ActivationNeedsAKeyAndARefusalKeepsTheTrial()
        {
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + OutputFolder + "/LicenceServer.exe\" 8761") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // The server prints its first line only after its listener has started, so reading
                // that line keeps the first activation from racing the server's start-up.
                server.StandardOutput.ReadLine();
                Environment.SetEnvironmentVariable(Constants.LICENCESERVERURL_VARIABLE, "http://127.0.0.1:8761/activate");
                var session = new ProgramSession();
                session.Run("click ActLic");
                Assert.StartsWith("=== Activate Licence ===", session.Screen);
                session.Run("click Activate");
                Assert.Contains("Please enter the licence key.", session.Output);
                session.Run("type LicenceKeyText ABCD-1234");
                session.Run("click Activate");
                Assert.Contains("REFUSED: the licence key is not valid", session.Output);
                Assert.StartsWith("=== Activate Licence ===", session.Screen);
                // The config file is checked again after the refusal, which shows a refused key
                // stores nothing.
                Assert.False(File.Exists(ConfigFile));

                // The test expects nothing to answer on port 9 of the loopback address, so the
                // same Activate click now fails to connect instead of being refused.
                Environment.SetEnvironmentVariable(Constants.LICENCESERVERURL_VARIABLE, "http://127.0.0.1:9/activate");
                session.Run("click Activate");
                Assert.Contains("The licence server could not be reached", session.Output);
                session.Run("click Cancel");
                Assert.StartsWith("=== ODT Converter - Trial Edition ===", session.Screen);
                Assert.Equal("ActLic: (Activate Licence)", session.Line("ActLic"));
                Assert.False(File.Exists(ConfigFile));
            }
            finally
            {
                Environment.SetEnvironmentVariable(Constants.LICENCESERVERURL_VARIABLE, null);
                server.Kill();
            }
        }

        [Fact]
        public void AboutShowsTheProductNameAndOkClosesIt()
        {
            var session = new ProgramSession();
            session.Run("click About");
            Assert.StartsWith("=== About ===", session.Screen);
            Assert.Equal("ProductNameText: ODT Converter", session.Line("ProductNameText"));
            session.Run("click OK");
            Assert.StartsWith("=== ODT Converter - Trial Edition ===", session.Screen);
        }

        [Fact]
        public void ClosingTheWindowEndsTheProcess()
        {
            var program = Process.Start(new ProcessStartInfo("mono", "\"" + OutputFolder + "/MacMBoxExport.exe\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            program.StandardInput.WriteLine("close");
            // The program reads close from its redirected input and has to exit by itself within
            // 30000 ms, or the assert fails.
            Assert.True(program.WaitForExit(30000));
            // Output is read only after exit. Its first line is the title line of the initial
            // window, printed before close is taken.
            Assert.StartsWith("=== ODT Converter - Trial Edition ===", program.StandardOutput.ReadLine());
        }
    }
}
