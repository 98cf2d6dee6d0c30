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
            Application.EnableVisualStyles();
        }

        public readonly MainForm Form;

        public FormHost(string pluggedSerials = "")
        {
            Environment.SetEnvironmentVariable("DORMEVAN_STUB_DONGLES", pluggedSerials);
            Form = new MainForm();
            Form.Show();
            Pump(500);
        }

        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (watch.ElapsedMilliseconds < milliseconds);
        }

        public bool WaitUntil(Func<bool> condition, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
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
            return All<Button>().First(b => b.Visible && b.Text.Replace("\r\n", " ").Replace("\n", " ") == text);
        }

        public T Field<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Dispose()
        {
            Form.Close();
            Pump(200);
            Form.Dispose();
        }
    }
}
