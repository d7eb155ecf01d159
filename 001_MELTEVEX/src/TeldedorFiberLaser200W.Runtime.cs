using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using myButtonCheckTest;
using UserMessageBox;
using ZedGraph;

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
    }
}
