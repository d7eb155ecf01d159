/*
 * Starts the application: picks the UI culture from the Windows user UI language, blocks a second
 * running copy with a named mutex, then runs TeldedorFiberLaser200W until its window closes.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Management;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Resources;
namespace MELTEVEX
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        /// 
        [DllImport("kernel32.dll")]
        private static extern ushort GetUserDefaultUILanguage();
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            //获取系统资源文件
            ResourceManager resourceManager = new ResourceManager(typeof(MELTEVEX.App_GlobalResources.@global));

            // 2052 selects Simplified Chinese; every other language ID falls back to English.
            int languageSetting = GetUserDefaultUILanguage();
            if (languageSetting == 2052)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CHS");
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-us");
            }
          
            //线程已经启动，运行完一个为0后，可以再次启动
            bool runone;
            // runone is true only when this call created the mutex named after the product; an
            // existing mutex means another copy is running.
            Mutex mutex = new Mutex(true, Application.ProductName, out runone);
            if (runone)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Releasing ownership keeps the named mutex in existence while this process holds
                // its handle, which is what later copies detect.
                mutex.ReleaseMutex();
            }
            else
            {
                // Looked up after the culture is set, so the language chosen above decides this
                // message.
                string message = resourceManager.GetString("Only one Programe can be run in the same time.this programe will close.");
                MessageBox.Show(null, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Application.Exit();
                return;
            }

            Application.Run(new TeldedorFiberLaser200W());
            // Keeps the mutex reachable until Run returns, so the garbage collector cannot close
            // it and free the name while the form is open.
            GC.KeepAlive(mutex);
        }
    }
}
