using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace MELTEVEX.Tests
{
    /// <summary>Reaches the main window's private members, as its own handlers do.</summary>
    internal static class FormHelpers
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Any).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, Any).Invoke(target, args);
        }

        /// <summary>Sets the locale that kernel32's stand-in reads for GetUserDefaultUILanguage.</summary>
        public static void SetLocale(string lang)
        {
            Environment.SetEnvironmentVariable("LC_ALL", null);
            Environment.SetEnvironmentVariable("LC_MESSAGES", null);
            Environment.SetEnvironmentVariable("LANG", lang);
        }

        /// <summary>
        /// The main window on an English system, in the culture that Program.Main chooses for it.
        /// </summary>
        public static TeldedorFiberLaser200W NewEnglishForm()
        {
            SetLocale("en_US.UTF-8");
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-us");
            return new TeldedorFiberLaser200W();
        }

        /// <summary>
        /// Runs Program.Main; once its message loop is idle, hands the main window to inspect and
        /// closes it.
        /// </summary>
        public static void RunProgram(Action<Form> inspect)
        {
            Exception failure = null;
            EventHandler idle = null;
            idle = delegate
            {
                Application.Idle -= idle;
                try { inspect(Application.OpenForms[0]); }
                catch (Exception e) { failure = e; }
                Application.OpenForms[0].Close();
            };
            Application.Idle += idle;
            typeof(TeldedorFiberLaser200W).Assembly.GetType("MELTEVEX.Program").GetMethod("Main", Any).Invoke(null, null);
            if (failure != null)
                throw new Exception("inspecting the main window failed", failure);
        }

        /// <summary>An English main window, shown, connected to the controller through its Connect button.</summary>
        public static TeldedorFiberLaser200W Connect(Controller controller)
        {
            TeldedorFiberLaser200W form = NewEnglishForm();
            form.Show();
            Get<ComboBox>(form, "combo_Port").Text = controller.Port;
            Get<Button>(form, "btn_Connect").PerformClick();
            return form;
        }

        /// <summary>Runs the message loop (timers, the worker's reports) until the condition holds.</summary>
        public static void PumpUntil(Func<bool> condition, int seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("the condition did not come true within " + seconds + " s");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Runs the message loop for a while.</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Answers every modal dialog that opens while it is not disposed, and keeps its text in
        /// Seen (a message box's message, or the Yes/No dialog's TextToShow).
        /// </summary>
        public sealed class Dialogs : IDisposable
        {
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            public readonly List<string> Seen = new List<string>();
            public DialogResult Answer;

            public Dialogs(DialogResult answer)
            {
                Answer = answer;
                timer.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        FieldInfo message = dialog.GetType().GetField("msgbox_text", Any);
                        PropertyInfo question = dialog.GetType().GetProperty("TextToShow");
                        Seen.Add((string)(message != null ? message.GetValue(dialog) : question.GetValue(dialog, null)));
                        dialog.DialogResult = Answer;
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        private static string LogFile
        {
            get { return Application.StartupPath + "\\Record.log"; }
        }

        /// <summary>Where the program's log, Record.log beside the running program, ends now.</summary>
        public static long LogMark()
        {
            return File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
        }

        /// <summary>What the program has logged since the mark.</summary>
        public static string LogSince(long mark)
        {
            byte[] all = File.ReadAllBytes(LogFile);
            // A log past 1,000,000 bytes starts again in a new file.
            int start = mark > all.Length ? 0 : (int)mark;
            return System.Text.Encoding.UTF8.GetString(all, start, all.Length - start);
        }
    }
}
