/*
 * Starts built executables under mono as separate processes, in a new temporary folder that is
 * also their HOME, and checks their output or the calls they store. The ReverseGen tests read
 * standard output to its end. The last test copies the build into one folder and points the
 * program's connection string at a database file there. It then polls that file until a logged
 * call from the server program and then a live one are stored.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ncid.Net.Tests
{
    /// <summary>
    /// The programs as they are started: ncid.Net with the caller-ID server stand-in, and
    /// ReverseGen.
    /// </summary>
    public class ProgramTests
    {
        static string NewFolder()
        {
            // A new GUID gives each call its own folder.
            string folder = Path.Combine(Path.GetTempPath(), "ncid-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Starts a program of the build in a folder of its own, which is also its HOME, so that
        /// it starts with no settings of its own.
        /// </summary>
        static Process Start(string program, string arguments, string folder)
        {
            // The quotes keep a path with spaces together as one argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + program + "\" " + arguments);
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.WorkingDirectory = folder;
            start.EnvironmentVariables["HOME"] = folder;
            // MONO_IOMAP=all lets Mono match file names regardless of case and path separator.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["MONO_DEBUG"] = "no-gdb-backtrace";
            return Process.Start(start);
        }

        static string Output(string arguments)
        {
            using (Process program = Start(Path.Combine(Application.StartupPath, "ReverseGen.exe"), arguments, NewFolder()))
            {
                // Output is read to its end before WaitForExit, so a full pipe cannot block the
                // child.
                string output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void ReverseGenPrintsItsHelpWithoutArgumentOrWithASwitch()
        {
            Assert.StartsWith(" 1.  Argument   Output file name", Output(""));
            Assert.StartsWith(" 1.  Argument   Output file name", Output("-?"));
        }

        /// <summary>
        /// The options override the dialling rules; the program then reaches for Outlook through
        /// COM, which Mono lacks.
        /// </summary>
        [Fact]
        public void ReverseGenTakesThePrefixesAndCodesOfItsOption()
        {
            // The option lists the international prefix, country code, long-distance prefix and
            // area code. The output splits them into prefixes, with an empty local prefix last,
            // and codes.
            string output = Output("book 00,49,0,69");

            Assert.Contains("Outlook book.xml 00,49,0,69", output);
            Assert.Contains("Prefixes 00, 0, ", output);
            Assert.Contains("Codes    49, 69", output);
        }

        [Fact]
        public void StartedProgramStoresTheCallsOfTheServerStandIn()
        {
            string folder = NewFolder();
            // Everything but the xunit files is copied, so the programs find their libraries
            // beside them.
            foreach (string file in Directory.GetFiles(Application.StartupPath).Where(f => !Path.GetFileName(f).StartsWith("xunit")))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            string database = Path.Combine(folder, "ncid.sdf");
            string config = Path.Combine(folder, "ncid.Net.exe.config");
            // The config names the database file in this folder so that the test can query the
            // file the program writes.
            File.WriteAllText(config, File.ReadAllText(config).Replace("</configuration>",
                "<connectionStrings><add name=\"ncidConnectionString\" connectionString=\"Data Source=" + database + "\" /></connectionStrings></configuration>"));
            File.WriteAllText(Path.Combine(folder, "cidcall.log"), "CIDLOG: *DATE*12132026*TIME*0930*LINE*1*NMBR*5550100*MESG*NONE*NAME*ANN*\r\n");

            // A desktop with a system tray, as users have: the tray icon is painted on the UI thread.
            Process tray = Process.Start(new ProcessStartInfo("icewm") { UseShellExecute = false, RedirectStandardError = true });
            // Gives the window manager time to start before the program creates its tray icon.
            Thread.Sleep(2000);
            Process server = Start(Path.Combine(folder, "NcidServer.exe"), "3333 cidcall.log", folder);
            Process program = null;
            try
            {
                // The program starts only after the server has written its first line.
                server.StandardOutput.ReadLine();
                program = Start(Path.Combine(folder, "ncid.Net.exe"), "", folder);
                // Calls gives -1 while the database cannot be opened or read, so the polling just
                // continues.
                Ui.Until(() => File.Exists(database) && Calls(database) == 1, 30000);
                server.StandardInput.WriteLine("CID: *DATE*12142026*TIME*0930*LINE*1*NMBR*5550101*MESG*NONE*NAME*BOB*");
                server.StandardInput.Flush();
                Ui.Until(() => Calls(database) == 2, 30000);
                // The program must still be running two seconds after the second call is stored.
                Thread.Sleep(2000);
                Assert.False(program.HasExited);
            }
            finally
            {
                // This runs after a failed assertion too, and program is still null if the server
                // never wrote a line.
                foreach (Process process in new[] { program, server, tray })
                    if (process != null && !process.HasExited)
                        process.Kill();
            }
        }

        static int Calls(string database)
        {
            try
            {
                return Client.Query(database, "select * from CALL").Count;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
