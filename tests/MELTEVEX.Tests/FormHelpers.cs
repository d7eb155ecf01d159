using System;
using System.Reflection;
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
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("zh-CHS");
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
    }
}
