/*
 * Hosts one MainForm on the test thread per test. The static constructor applies the program's
 * rendering settings once. The constructor tells the native side which serials are plugged through
 * an environment variable, then shows the form and pumps its messages, and Dispose closes it.
 * Tests keep in step with the form through Pump and WaitUntil, which run the message loop by hand,
 * and reach its private controls through Field, All and Button. Parallel runs are switched off for
 * the assembly, because the form, the environment variables and the program's static state are
 * shared.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORMEVAN.Tests
{
    /// <summary>
    /// Opens MainForm as Program does (the visual-style settings, then the form shown on this
    /// thread), pumps its messages, finds its controls and closes it again.
    /// </summary>
    sealed class FormHost : IDisposable
    {
        static FormHost()
        {
            // SetCompatibleTextRenderingDefault must run before the process creates any window,
            // and the static constructor runs before the first FormHost makes one.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }

        public readonly MainForm Form;

        public FormHost(string pluggedSerials = "")
        {
            // Set before MainForm is built, so the form sees these serials as plugged; the empty
            // default plugs none, as the Hardcopy test uses.
            Environment.SetEnvironmentVariable("DORMEVAN_STUB_DONGLES", pluggedSerials);
            Form = new MainForm();
            Form.Show();
            // Half a second of pumping lets the form finish loading before tests touch it.
            Pump(500);
        }

        /// <summary>
        /// The first ten characters of each serial, CN41800001 and CN63800001, name the per-device
        /// settings and calibration folders that the tests use.
        /// </summary>
        public const string DORMEVAN2012Serial = "CN41800001234", VSA2017Serial = "CN63800001100";

        static readonly string MasterFolder = SystemFolder.FoldersOperation.MasterFolderPath.Replace('\\', '/');

        /// <summary>
        /// Puts the DORMEVAN2012 stand-in's calibration files in the master folder, as a user
        /// installs them, or takes them away.
        /// </summary>
        public static void CalibrationFilesInstalled(bool installed)
        {
            // Climbs from the test assembly's folder until it finds stubs, then copies or deletes
            // both files in the master folder, which is created first.
            string devices = System.IO.Path.GetDirectoryName(typeof(FormHost).Assembly.Location);
            while (!System.IO.Directory.Exists(devices + "/stubs"))
            {
                devices = System.IO.Path.GetDirectoryName(devices);
            }
            devices += "/stubs/native/devices/";
            System.IO.Directory.CreateDirectory(MasterFolder);
            foreach (string name in new[] { "amp_ofst.dat", "freq_ofst.dat" })
            {
                if (installed)
                {
                    System.IO.File.Copy(devices + name, MasterFolder + "/" + name, true);
                }
                else
                {
                    // File.Delete does nothing for an absent file, so removing twice is harmless.
                    System.IO.File.Delete(MasterFolder + "/" + name);
                }
            }
        }

        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            // A do-while, so even Pump(0) handles pending messages once; the 10 ms sleep keeps the
            // loop from spinning.
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (watch.ElapsedMilliseconds < milliseconds);
        }

        public bool WaitUntil(Func<bool> condition, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            // Checks the condition before pumping, so a condition that already holds returns at
            // once. Otherwise it pumps in 20 ms steps until the condition holds or the limit
            // passes, ten seconds by default.
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Pump(20);
            }
            return true;
        }

        public IEnumerable<T> All<T>() where T : Control
        {
            // Walks the control tree depth first from the form itself with an explicit stack and
            // yields lazily; children come out in reverse order of their Controls collection.
            var pending = new Stack<Control>(new[] { (Control)Form });
            while (pending.Count > 0)
            {
                Control c = pending.Pop();
                if (c is T)
                {
                    yield return (T)c;
                }
                foreach (Control child in c.Controls)
                {
                    pending.Push(child);
                }
            }
        }

        public Button Button(string text)
        {
            // Turns line breaks into spaces, so a two-line caption matches its one-line text. Only
            // visible buttons count, and First throws when none matches.
            return All<Button>().First(b => b.Visible && b.Text.Replace("\r\n", " ").Replace("\n", " ") == text);
        }

        public T Field<T>(string name)
        {
            // Reads a private instance field of MainForm by name. A wrong name makes GetField
            // return null and the call throw, and a wrong type fails the cast.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Dispose()
        {
            Form.Close();
            // Pumping between Close and Dispose lets the closing handlers and their messages run.
            Pump(200);
            Form.Dispose();
        }
    }
}
