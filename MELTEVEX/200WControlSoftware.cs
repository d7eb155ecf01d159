/*
 * Supports the fiber laser control form with a CSV append writer, a size-rotated text log, a
 * user-tier enum and a set of form handlers. The security handlers share one Edit/Apply toggle.
 * The first click unlocks a textbox and sets the write flag. The second click validates the input,
 * stores the number on FiberLaser, logs it through Logger, waits sleeptime, clears write and
 * re-enables timer2_updateInfor. Language switching reads strings from a ResourceManager and
 * rewrites menu, chart and control texts in place.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Resources;
using System.Threading;

#region  模块导入
using ZedGraph;     //绘图类 http://www.codeproject.com/KB/graphics/ZedGraph.aspx
using System.IO.Ports; //串口引入
using UserMessageBox; //引入用户界面库
using System.Drawing.Printing;
using System.Drawing.Imaging;
#endregion

namespace MELTEVEX
{
    /// <summary>
    /// 枚举类型包括：枚举软件界面级别 
    /// </summary>
    class EnumClass
    {
        /// <summary>
        /// Selects which edition title UpDataMainFormMenuLanguage puts in the window caption; the
        /// three values map to the Manufacturer, Agents and Customer edition strings.
        /// </summary>
        public enum UserType
        {
            Manufacturer = 0,
            Agents = 1,
            Customer = 2
        }

    }

    #region 写CSV文件的类
    /// <summary>
    /// Appends lines to a CSV file and writes the header only when the file is still empty.
    /// </summary>
    public class CsvWriter : IDisposable
    {
        /// <summary>
        /// WriteFile assigns this writer and closes it inside its using block; the constructor
        /// leaves it null, and WriteLine writes to whatever it holds at the time.
        /// </summary>
        private StreamWriter streamWriter = null;

        public CsvWriter()
        {
            this.streamWriter = null;
        }
        public void WriteLine(string line)
        {
            this.streamWriter.WriteLine(line);
        }

        public void WriteFile(string csvFile, List<string> fileLines, string header)
        {
            // Append mode creates the file if it is absent, so the length checked next is 0 for a
            // new file and the header goes in first.
            using (streamWriter = new StreamWriter(csvFile, true, Encoding.Default))
            {
                FileInfo fi = new FileInfo(csvFile);

                if (fi.Length < 1)
                    streamWriter.WriteLine(header);
                //判断csv文件里是否有标题（如果没有空对象则FileLength为0+3）
                foreach (string fileLine in fileLines)
                {
                    // Drops the last character of every line, e.g. "a,b," is written as "a,b"; an
                    // empty string in fileLines makes Substring throw ArgumentOutOfRangeException
                    // after the lines before it were written.
                    streamWriter.WriteLine(fileLine.Substring(0, fileLine.Length - 1));
                }
            }
        }

        /// <summary>
        /// Disposes the held writer and nulls the field, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.streamWriter != null)
            {
                this.streamWriter.Dispose();
                this.streamWriter = null;
            }
        }
    }
    #endregion

    #region 系统Log文件的类
    /// <summary>
    /// Appends text lines to Record.log beside the executable and moves the log aside once it
    /// passes about 1 MB.
    /// </summary>
    public static class Logger
    {
        private static string logFile;

        public static bool Write(string msg)
        {
            // The path is rebuilt on each call from Application.StartupPath, so the log sits next
            // to the executable.
            logFile = Application.StartupPath + "\\Record.log";
            if (!File.Exists(logFile))
            {
                // Close releases the handle returned by File.Create so FileInfo and AppendAllText
                // below can use the file.
                File.Create(logFile).Close();
            }
            //获取文件长度
            FileInfo fi = new FileInfo(logFile);
            //长度大于1M时备份
            if (fi.Length > 1000000)
            {
                // The full log is kept under a timestamped name and an empty one is started; these
                // file steps sit outside the try, so an IO error here reaches the caller instead
                // of returning false.
                File.Move(logFile, Application.StartupPath + "\\Record_backup_" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".log");
                File.Create(logFile).Close();
            }
            //采用AppendAllText，自动释放。  
            try
            {
                // The helpers below pass text already ending in "\n", so each of their entries
                // ends with "\n" followed by "\r\n".
                File.AppendAllText(logFile, msg + "\r\n");
                return true;
            }
            catch (Exception)
            {
                // Only a failure of the append itself is reported as false.
                return false;
            }
        }

        /// <summary>
        /// Records who started the program and on which computer, stamped with DateTime.Now in the
        /// current culture's format.
        /// </summary>
        public static void LogProgramStart(string user, string computor)
        {
            string message = string.Format("{0}: {1} started the program on the computor of {2}.\n", DateTime.Now, user, computor);
            Logger.Write(message);
        }

        /// <summary>
        /// Counterpart of LogProgramStart, written when the program closes.
        /// </summary>
        public static void LogProgramFinish(string user, string computor)
        {
            string message = string.Format("{0}: {1} closed the program on the computor of {2}.\n", DateTime.Now, user, computor);
            Logger.Write(message);
        }

        //增加日志要点，特别是连接仪器
        public static void LogEventStart(string user, string eventInfo)
        {
            // The security handlers call this with the setting name and value once a setting has
            // been applied.
            string message = string.Format("{0}: {1} started {2}.\n", DateTime.Now, user, eventInfo);
            Logger.Write(message);
        }

        public static void LogEventFinish(string user, string eventInfo)
        {
            string message = string.Format("{0}: {1} finished {2}.\n", DateTime.Now, user, eventInfo);
            Logger.Write(message);
        }

        public static void LogEventCollission()
        {
            // Writes a fixed collision message carrying only a timestamp.
            string message = string.Format("{0}: The knife collided with Dut or test fixture!\n", DateTime.Now);
            Logger.Write(message);
        }
    }
    #endregion

    class Updatelanguage
    {
        public Updatelanguage() { }
    }

    #region TeldeDor光纤激光器200W
    public partial class TeldedorFiberLaser200W : Form
    {
        /// <summary>
        /// Static, so every form instance shares one tier; it picks the caption edition in
        /// UpDataMainFormMenuLanguage.
        /// </summary>
        private static EnumClass.UserType softwareUserType = EnumClass.UserType.Customer;
                
        //每次测试仪器的次数： 
        private static int targetTestTimes = 1;

        # region 软件窗口下方的Log记录窗口初始化及语言切换
        /// <summary>
        /// 语言切换更新
        /// </summary>
        /// <param name="language"></param>
        private void UpDataMainFormMenuLanguage(ResourceManager rm)
        {
            // Menu items and the chart are translated through the resourceManager field, while the
            // caption and control texts below use the rm parameter.
            this.languageToolStripMenuItem.Text=resourceManager.GetString("Language");
            this.chineseToolStripMenuItem.Text = resourceManager.GetString("Chinese");
            this.englishToolStripMenuItem.Text = resourceManager.GetString("English");

            //ZedGraph语言切换
            foreach (CurveItem cur in this.myPane.CurveList)
            {
                // Each curve label's current text is the lookup key, so the label must hold a key
                // present in the resource set; ResourceManager.GetString returns null for a
                // missing key.
                cur.Label.Text = resourceManager.GetString(cur.Label.Text);
            }   
            this.myPane.Title.Text = resourceManager.GetString("Tem&Current Monitor");
            this.myPane.XAxis.Title.Text = resourceManager.GetString("Time(sec)");
            this.myPane.YAxis.Title.Text = resourceManager.GetString("Temp(℃)");
            this.myPane.Y2Axis.Title.Text =resourceManager.GetString("Current(A)");
            //ZedGraph恢复默认
            this.lb_ZED_trackvalue.Text = this.zedgraphXAxisLength.ToString() + " " + resourceManager.GetString("Sec");
            
            //保存文本框所有的控件
            ArrayList c_txtList = new ArrayList();
            // FindControls fills c_txtList starting from the form; the loop below treats every
            // collected entry as a Control.
            FindControls(c_txtList,this);            

            //开始语言切换
            foreach(Control c in c_txtList)
            {
                // The try keeps one failing control from stopping the rest; its exception is
                // discarded.
                try
                {
                    // The caption is matched by control name rather than text, because its text
                    // carries a version suffix that is no resource key.
                    if (c.Name.Contains( "Teldedor"))//主窗口标题栏，版本较长，有时已开发结束的版本，无法设置名称，采用如下方案
                    {
                        String version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();                        
                        this.EndString = ": SC022SC002-V" + version;
                        // Customer is used for any value other than Manufacturer and Agents.
                        if (softwareUserType == EnumClass.UserType.Manufacturer)
                        {
                            this.Text = rm.GetString("Teldedor Fiber Laser APP Manufacturers Edition") + this.EndString;
                        }
                        else if (softwareUserType == EnumClass.UserType.Agents)
                        {
                            //增加软件分级管理
                            this.Text = rm.GetString("Teldedor Fiber Laser APP Agents Edition") + this.EndString;
                        }
                        else
                        {
                            this.Text = rm.GetString("Teldedor Fiber Laser APP Customer Edition") + this.EndString;
                        }  
                    }
                        
                    else
                    {
                        //遍历所有文本框中是否存在资源文件里定义的，有就切换
                        string resourceString = (rm.GetString(c.Text));
                        // A text with no matching key gives null and is left unchanged; a match is
                        // looked up a second time to set the text.
                        if (resourceString!=null)
                        {
                            c.Text = rm.GetString(c.Text);
                        }
                    }                  
                }
                catch(Exception)
                {

                }                
                //记录开机时间
                uint totalMinutes = (uint)Environment.TickCount/(1000 * 60);
                // For example, 90,061,000 ms gives totalMinutes = 1501. That is 1 day, 1 hour and
                // 1 minute.
                uint days = totalMinutes/60/24;
                uint hours = totalMinutes/60%24;
                uint minutes = totalMinutes%60;
                // Environment.TickCount is an int that turns negative after about 24.9 days;
                // casting to uint before dividing keeps the count rising until it wraps at about
                // 49.7 days.
                string str="";
                str = string.Format(rm.GetString("System running Time")+"：{0} " + rm.GetString("Days") + " {1} "+
                    rm.GetString("Hours") + " {2} " + rm.GetString("Mins"), days, hours, minutes);

                // This label is rebuilt once per collected control inside the loop, each time with
                // the same uptime and the current time as yyyy-MM-dd HH:mm:ss.
                this.lb_time.Text = str+"\n"+rm.GetString("Now Time")+"："+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");  
                //防止特殊原因造成的字体切换不即时
                myBtn_Remote_Model.Refresh();      
            }
        }
        #endregion

        # region 安全设置
        /// <summary>
        /// The mode comes from the button's own text compared with the localized "Edit"; any other
        /// text is handled as Apply.
        /// </summary>
        private void btn_LimitTime_Click(object sender, EventArgs e)
        {
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_LimitTime.Text = resourceManager.GetString("Apply");
                this.txt_Set_LimitTime.ReadOnly = false;
                // write stays true from here until a valid value is applied; an invalid one leaves
                // the box editable and the flag set.
                this.write = true;
                this.txt_Set_LimitTime.BackColor = Color.White;
            }
            else
            {
                // _Compare decides validity; on failure the box is cleared and refocused while the
                // button stays in Apply mode.
                if (_Compare(this.txt_Set_LimitTime))
                {
                    this.txt_Set_LimitTime.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
                    this.btn_Set_LimitTime.Text = resourceManager.GetString("Edit");
                    // Convert.ToInt32 throws FormatException or OverflowException for text that is
                    // not a whole number in Int32 range; the colour and button text above have
                    // then already changed while ReadOnly and write have not.
                    FiberLaser.SecurityCode_Date = Convert.ToInt32(this.txt_Set_LimitTime.Text.Trim());
                    Logger.LogEventStart(Environment.UserName, string.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("LimitTimeStting") + "：{0}", this.txt_Set_LimitTime.Text));
                    // The pause runs on the UI thread and blocks the form for sleeptime
                    // milliseconds before write is cleared and the timer restarts.
                    Thread.Sleep(sleeptime);
                    this.write = false;
                    this.timer2_updateInfor.Enabled = true;
                    this.txt_Set_LimitTime.ReadOnly = true;
                }
                else
                {
                    this.txt_Set_LimitTime.Text = "";
                    this.txt_Set_LimitTime.Focus();
                }
            }
        }
        private void btn_SecurityCode_Click(object sender, EventArgs e)
        {
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_SecurityCode.Text = resourceManager.GetString("Apply");
                this.txt_Set_SecurityCode.ReadOnly = false;
                this.write = true;
                this.txt_Set_SecurityCode.BackColor = Color.White;
            }
            else
            {
                // The nine-character cap keeps a digit string within Int32, e.g. 999999999 fits
                // under 2147483647, while ten digits could overflow.
                if (_Compare(this.txt_Set_SecurityCode) && this.txt_Set_SecurityCode.Text.Length <= 9)
                {
                    this.txt_Set_SecurityCode.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
                    this.btn_Set_SecurityCode.Text = resourceManager.GetString("Edit");
                    FiberLaser.SecurityCode_PassWord = Convert.ToInt32(this.txt_Set_SecurityCode.Text.Trim());
                    // The code is replaced by asterisks, so this log entry does not contain it.
                    Logger.LogEventStart(Environment.UserName, string.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("SecurityCode") + "：{0}", "******"));
                    Thread.Sleep(sleeptime);
                    this.write = false;
                    this.timer2_updateInfor.Enabled = true;
                    this.txt_Set_SecurityCode.ReadOnly = true;
                }
                else
                {
                    this.txt_Set_SecurityCode.Text = "";
                    this.txt_Set_SecurityCode.Focus();
                }
            }
        }
        /// <summary>
        /// Same Edit/Apply pattern; the applied number goes to FiberLaser.SecurityCode_Date and is
        /// logged under the LimitTimeStting label.
        /// </summary>
        private void btn_Supplier_Click(object sender, EventArgs e)
        {
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_Supplier.Text = resourceManager.GetString("Apply");
                this.txt_Set_Supplier.ReadOnly = false;
                this.write = true;
                this.txt_Set_Supplier.BackColor = Color.White;
            }
            else
            {
                if (_Compare(this.txt_Set_Supplier))
                {
                    this.txt_Set_Supplier.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
                    this.btn_Set_Supplier.Text = resourceManager.GetString("Edit");
                    FiberLaser.SecurityCode_Date = Convert.ToInt32(this.txt_Set_Supplier.Text.Trim());
                    Logger.LogEventStart(Environment.UserName, string.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("LimitTimeStting") + "：{0}", this.txt_Set_Supplier.Text));
                    Thread.Sleep(sleeptime);
                    this.write = false;
                    this.timer2_updateInfor.Enabled = true;
                    this.txt_Set_Supplier.ReadOnly = true;
                }
                else
                {
                    this.txt_Set_Supplier.Text = "";
                    this.txt_Set_Supplier.Focus();
                }
            }
        }
        /// <summary>
        /// Same pattern; the number is stored in FiberLaser.SecurityCode_PassWord and logged
        /// masked, with no length cap before Convert.ToInt32.
        /// </summary>
        private void btn_Supplier_Password_Click(object sender, EventArgs e)
        {
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_Supplier_Password.Text = resourceManager.GetString("Apply");
                this.txt_Set_Supplier_Password.ReadOnly = false;
                this.write = true;
                this.txt_Set_Supplier_Password.BackColor = Color.White;
            }
            else
            {
                if (_Compare(this.txt_Set_Supplier_Password))
                {
                    this.txt_Set_Supplier_Password.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
                    this.btn_Set_Supplier_Password.Text = resourceManager.GetString("Edit");
                    FiberLaser.SecurityCode_PassWord = Convert.ToInt32(this.txt_Set_Supplier_Password.Text.Trim());
                    Logger.LogEventStart(Environment.UserName, string.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("SecurityCode") + "：{0}", "******"));
                    Thread.Sleep(sleeptime);
                    this.write = false;
                    this.timer2_updateInfor.Enabled = true;
                    this.txt_Set_Supplier_Password.ReadOnly = true;
                }
                else
                {
                    this.txt_Set_Supplier_Password.Text = "";
                    this.txt_Set_Supplier_Password.Focus();
                }
            }
        }
        /// <summary>
        /// Same pattern as the supplier password: stores into SecurityCode_PassWord and logs a
        /// masked value.
        /// </summary>
        private void btn_DecryptionPassword_Click(object sender, EventArgs e)
        {
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_DecryptionPassword.Text = resourceManager.GetString("Apply");
                this.txt_Set_DecryptionPassword.ReadOnly = false;
                this.write = true;
                this.txt_Set_DecryptionPassword.BackColor = Color.White;
            }
            else
            {
                if (_Compare(this.txt_Set_DecryptionPassword))
                {
                    this.txt_Set_DecryptionPassword.BackColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
                    this.btn_Set_DecryptionPassword.Text = resourceManager.GetString("Edit");
                    FiberLaser.SecurityCode_PassWord = Convert.ToInt32(this.txt_Set_DecryptionPassword.Text.Trim());
                    Logger.LogEventStart(Environment.UserName, string.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("SecurityCode") + "：{0}", "******"));
                    Thread.Sleep(sleeptime);
                    this.write = false;
                    this.timer2_updateInfor.Enabled = true;
                    this.txt_Set_DecryptionPassword.ReadOnly = true;
                }
                else
                {
                    this.txt_Set_DecryptionPassword.Text = "";
                    this.txt_Set_DecryptionPassword.Focus();
                }
            }
        }
        #endregion

        # region 附加功能设置

        //恢复功率设置初始状态
        private void RecoverPowerSet()
        {
            // Acts only while the box is editable, discarding typed text in favour of the saved
            // strPowerSet and returning the button to Edit.
            if (!this.txt_PowerSet.ReadOnly)
            {
                this.txt_PowerSet.ReadOnly = true;
                this.txt_PowerSet.Text = this.strPowerSet;
                this.txt_PowerSet.BackColor = Color.Silver;
                this.button_PowerSet.Text = resourceManager.GetString("Edit");
            }
        }
        //输入检测
        private void txt_PowerSet_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Blocks every character outside '0'-'9'; control keys such as Backspace ('\b') lie
            // below '0' and are blocked as well.
            if ((e.KeyChar < '0') || (e.KeyChar > '9'))
            {
                e.Handled = true;
            }
        }

        //机器解锁
        private void btn_UnlockMachine_Click(object sender, EventArgs e)
        {
            // The message language follows the Chinese menu item's check state, not
            // CurrentUICulture.
            this.FiberLaser.UnlockMachine();
            if (!this.chineseToolStripMenuItem.Checked)//英文
            {
                MessageBox.Show("Machines are unlocked, take effect after reboot the machine");
            }
            else//中文
            {
                MessageBox.Show("机器已解锁，重启机器后生效！");
            }
        }
     
        //机器锁定显示解锁按钮
        private void FiberLaser_LockMachineCallBack(bool locked)
        {
            // Invoke runs the visibility change on the form's UI thread and waits for it, so the
            // callback may be raised from a worker thread.
            this.Invoke(new MethodInvoker(delegate { this.btn_UnlockMachine.Visible = locked; }));
        }

        //填充能用的串口号列表
        private void combo_Port_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt every time it opens, so newly attached ports appear and removed
            // ones vanish; Insert at Count appends in GetPortNames order.
            combo_Port.Items.Clear();
            String[] serPort = SerialPort.GetPortNames();
            for (int k = 0; k < serPort.Length; k++)
            {
                combo_Port.Items.Insert(combo_Port.Items.Count, serPort[k]);
            }
        }
      
        # endregion
    }
    #endregion
}
