using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using myButtonCheckTest;
using UserMessageBox;
using ZedGraph;
using static MELTEVEX.Instr_Fiberlaser_200;

namespace MELTEVEX
{
    public partial class TeldedorFiberLaser200W
    {
        /// <summary>The controller in use; null until Connect.</summary>
        private Instr_Fiberlaser_200 FiberLaser;
        /// <summary>True while a setting is being edited, so polling leaves the device alone.</summary>
        private bool write = false;
        /// <summary>Pause in ms after a setting is written, before polling resumes.</summary>
        private int sleeptime = 100;
        /// <summary>The CSV row being built from the current report.</summary>
        private string WriteResults = "";
        /// <summary>The alarms of the current report, for the CSV row.</summary>
        private string errorInformation = "";
        private bool laserOutPut = false;
        /// <summary>The chart's time span in seconds (trackBar1 in minutes × 60).</summary>
        private int zedgraphXAxisLength = 300;
        private MessageBoxForm showMessage = new MessageBoxForm();
        /// <summary>Set by LanguageSelected until the labels are redrawn in the new language.</summary>
        private bool languageChanged = false;
        /// <summary>1 while an alarm is shown, so timer_ErrorCheck keeps the LED red.</summary>
        private int error = 0;
        /// <summary>Today's record file; its last 10 characters are the file name, the rest its folder.</summary>
        private string csvPath = Path.Combine(Path.Combine(Application.StartupPath, "Records"), DateTime.Now.ToString("yyMMdd") + ".csv");
        /// <summary>The CSV header: the names of a row's columns.</summary>
        private string header = "";
        /// <summary>The readings of the latest report, by control Name.</summary>
        private Dictionary<string, string> dict = new Dictionary<string, string>();
        /// <summary>Name of the selected tab page.</summary>
        private string SelectedName = "";
        /// <summary>1 while the controller answers, 0 when it does not.</summary>
        private int _connected = 0;
        /// <summary>Environment.TickCount when the chart started: its time zero.</summary>
        private int tickStart = 0;
        private GraphPane myPane;
        /// <summary>The version suffix of the window title.</summary>
        private string EndString = "";

        public TeldedorFiberLaser200W()
        {
            InitializeComponent();
            resourceManager = new ResourceManager(typeof(MELTEVEX.App_GlobalResources.@global));
            Directory.CreateDirectory(csvPath.Substring(0, csvPath.Length - 10));
            // 2052 is the LCID for Simplified Chinese (China).
            bool chinese = GetUserDefaultUILanguage() == 2052;
            chineseToolStripMenuItem.Checked = chinese;
            englishToolStripMenuItem.Checked = !chinese;
            myButtonCheck.CultureInfoEnglish = !chinese;
            showMessage.Changelanguage(chinese ? "Chinese" : "eng");
            Logger.LogProgramStart(Environment.UserName, Environment.MachineName);
            initZEDGraph_Chart();
            UpDataMainFormUILanguage();
        }

        /// <summary>
        /// The temperature and current chart: curves 0 and 1 are the two pump temperatures on Y,
        /// curves 2 to 4 the three pump currents on Y2, X runs from 0 over zedgraphXAxisLength
        /// seconds from now.
        /// </summary>
        private void initZEDGraph_Chart()
        {
            myPane = zedGraphControl1.GraphPane;
            myPane.CurveList.Clear();
            myPane.Title.Text = resourceManager.GetString("Tem&Current Monitor");
            myPane.XAxis.Title.Text = resourceManager.GetString("Time(sec)");
            myPane.YAxis.Title.Text = resourceManager.GetString("Temp(℃)");
            myPane.Y2Axis.Title.Text = resourceManager.GetString("Current(A)");
            myPane.Y2Axis.IsVisible = true;
            string[] labels = { "Temperature 1", "Temperature 2", "Current 1", "Current 2", "Current 3" };
            Color[] colors = { Color.Red, Color.Orange, Color.Blue, Color.Green, Color.Purple };
            for (int i = 0; i < labels.Length; i++)
            {
                LineItem curve = myPane.AddCurve(resourceManager.GetString(labels[i]), new PointPairList(), colors[i], SymbolType.None);
                curve.IsY2Axis = i >= 2;
            }
            myPane.XAxis.Scale.Min = 0;
            myPane.XAxis.Scale.Max = zedgraphXAxisLength;
            myPane.XAxis.Scale.MajorStep = zedgraphXAxisLength / 10;
            tickStart = Environment.TickCount;
            zedGraphControl1.AxisChange();
            zedGraphControl1.Invalidate();
        }

        /// <summary>
        /// The disconnected state: polling, chart and error check stopped, the label says so and
        /// the LED is red.
        /// </summary>
        private void ErrorHandle()
        {
            timer2_updateInfor.Enabled = false;
            timer4_ZedGraph.Enabled = false;
            timer_ErrorCheck.Enabled = false;
            lb_Connect_State.Text = resourceManager.GetString("Disconnected");
            btn_Connect.Text = resourceManager.GetString("Connect");
            ledControl1.LEDSurroundColor = Color.Red;
            ledControl1.Refresh();
        }

        /// <summary>
        /// Connects to the controller on the port typed or chosen in combo_Port, or, when
        /// connected, disconnects.
        /// </summary>
        private void btn_Connect_Click(object sender, EventArgs e)
        {
            if (lb_Connect_State.Text == resourceManager.GetString("Connected"))
            {
                FiberLaser.Close();
                FiberLaser = null;
                ErrorHandle();
                Logger.LogEventFinish(Environment.UserName, resourceManager.GetString("Connect") + " " + combo_Port.Text);
                return;
            }
            // A connection that was lost is let go before the new one.
            if (FiberLaser != null)
                FiberLaser.Close();
            string port = combo_Port.Text.Trim();
            FiberLaser = port == "" ? null : new Instr_Fiberlaser_200(port);
            if (FiberLaser == null || !FiberLaser.Connected)
            {
                if (FiberLaser != null)
                    FiberLaser.Close();
                FiberLaser = null;
                _connected = 0;
                ErrorHandle();
                Logger.LogEventStart(Environment.UserName, resourceManager.GetString("Connection failed") + " " + port);
                MessageBox.Show(resourceManager.GetString("Connection failed") + ": " + port);
                return;
            }
            FiberLaser.LockMachineCallBack += FiberLaser_LockMachineCallBack;
            _connected = 1;
            lb_Connect_State.Text = resourceManager.GetString("Connected");
            btn_Connect.Text = resourceManager.GetString("Disconnect");
            lb_MachineType_Value.Text = FiberLaser.EquipmentID.ToString();
            lb_machineVersion_Value.Text = FiberLaser.FirmWareVersion;
            lb_MachineSN_Value.Text = FiberLaser.SerialNumber.TrimEnd('\0');
            strPowerSet = FiberLaser.PowerSetting_pecent.ToString();
            txt_PowerSet.Text = strPowerSet;
            for (int slot = 1; slot <= 8; slot++)
            {
                int[] limitAndPassword = FiberLaser.QueryPassWord(FiberLaser.Securitytype, slot);
                gb_PassWordInfor.Controls.Find("label10" + slot, true)[0].Text = limitAndPassword[0].ToString();
                gb_PassWordInfor.Controls.Find("label20" + slot, true)[0].Text = limitAndPassword[1].ToString();
            }
            ledControl1.LEDSurroundColor = Color.Green;
            initZEDGraph_Chart();
            timer2_updateInfor.Enabled = true;
            timer4_ZedGraph.Enabled = true;
            timer_ErrorCheck.Enabled = true;
            Logger.LogEventStart(Environment.UserName, resourceManager.GetString("Connected") + " " + port);
        }

        /// <summary>
        /// Starts a round of readings once a second, unless one is still running or a setting is
        /// being written.
        /// </summary>
        private void timer2_updateInfor_Tick(object sender, EventArgs e)
        {
            if (!BackgroundWorkerUpdate.IsBusy && !write)
                BackgroundWorkerUpdate.RunWorkerAsync(Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Reads the monitored values and reports them by control Name (progress 50), then the
        /// alarms (progress 90). The argument is the screen's culture, for the texts it reports.
        /// A round cancelled by LanguageSelected ran under the old culture and reports no
        /// Updatelanguage; the next round, started under the new one, does.
        /// </summary>
        private void BackgroundWorkerUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            CultureInfo culture = (CultureInfo)e.Argument;
            Instr_Fiberlaser_200 laser = FiberLaser;
            if (laser == null)
                return;
            Dictionary<string, string> readings = new Dictionary<string, string>();
            readings[lb_P5V_Value.Name] = laser.VoltageMonitor(voltage.P5V) + " V";
            readings[lb_P3_3V_Value.Name] = laser.VoltageMonitor(voltage.P3_3V) + " V";
            readings[lb_P2_5V_Value.Name] = laser.VoltageMonitor(voltage.P2_5V) + " V";
            readings[lb_P12V_Value.Name] = laser.VoltageMonitor(voltage.P12V) + " V";
            readings[lb_N12V_Value.Name] = laser.VoltageMonitor(voltage.N12V) + " V";
            readings[lb_P24V_Value.Name] = laser.VoltageMonitor(voltage.P24V) + " V";
            double current1 = laser.CurrentPump(PumpEnum.pump_1);
            double current2 = laser.CurrentPump(PumpEnum.pump_2);
            double current3 = laser.CurrentPump(PumpEnum.pump_3);
            readings[lb_I1_Value.Name] = current1 + " A";
            readings[lb_I2_Value.Name] = current2 + " A";
            readings[lb_I3_Value.Name] = current3 + " A";
            readings[lb_I_Avg_Value.Name] = Math.Round((current1 + current2 + current3) / 3, 2) + " A";
            readings[lb_T1_Value.Name] = laser.TemperaturePump(PumpEnum.pump_1) + " °C";
            readings[lb_T2_Value.Name] = laser.TemperaturePump(PumpEnum.pump_2) + " °C";
            readings[lb_ForwardVol_Value.Name] = laser.ForwardOptVolt_mV + " V";
            readings[lb_BackForwardVol_Value.Name] = laser.ReturnLight_V + " V";
            bool remote = laser.Remote;
            readings[lb_OutPutPower.Name] = (remote ? laser.PowerSetting_pecent_Remote : laser.PowerSetting_pecent) + " %";
            readings[myBtn_Switch.Name] = laser.OutputEnable.ToString();
            readings[label_Remote_Sta.Name] = resourceManager.GetString(remote ? "Remote" : "Local", culture);
            uint minutes = (uint)Environment.TickCount / (1000 * 60);
            readings[lb_time.Name] = string.Format(resourceManager.GetString("System running Time", culture) + "：{0} " + resourceManager.GetString("Days", culture) + " {1} " +
                resourceManager.GetString("Hours", culture) + " {2} " + resourceManager.GetString("Mins", culture), minutes / 60 / 24, minutes / 60 % 24, minutes % 60) +
                "\n" + resourceManager.GetString("Now Time", culture) + "：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            List<string> columns = new List<string>(readings.Keys);
            columns.Remove(lb_time.Name);
            header = string.Join(",", columns) + "," + resourceManager.GetString("Alarm", culture);
            _connected = laser.connected ? 1 : 0;
            worker.ReportProgress(50, readings);

            List<ErrorCode> errors = laser.ErrorStatus ?? new List<ErrorCode>();
            _connected = laser.connected ? 1 : 0;
            worker.ReportProgress(90, errors);
            if (worker.CancellationPending)
                e.Cancel = true;
            else if (languageChanged)
                worker.ReportProgress(100, new Updatelanguage());
        }
    }
}
