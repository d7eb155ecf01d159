using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MELTEVEX.Tests.FormHelpers;

namespace MELTEVEX.Tests
{
    /// <summary>The main window against the controller stand-in: connect, readings, chart, alarms, records, close.</summary>
    public class MonitorTests
    {
        /// <summary>
        /// The device and password labels are filled during the connect click itself, before any
        /// pumping, and the log gains a line naming the port.
        /// </summary>
        [Fact]
        public void ConnectShowsTheDeviceAndItsPasswordSlots()
        {
            long mark = LogMark();
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                Assert.Equal("Connected", Get<Label>(form, "lb_Connect_State").Text);
                Assert.Equal(new[] { "1", "1.02", "T200DW000001" }, new[] { Get<Label>(form, "lb_MachineType_Value").Text,
                    Get<Label>(form, "lb_machineVersion_Value").Text, Get<Label>(form, "lb_MachineSN_Value").Text });
                Assert.Equal("50", Get<TextBox>(form, "txt_PowerSet").Text);
                Assert.Equal(new[] { "360", "123456", "0" }, new[] { Get<Label>(form, "label101").Text, Get<Label>(form, "label201").Text, Get<Label>(form, "label202").Text });
                Assert.Contains("Connected " + controller.Port, LogSince(mark));

                // A second click on the same button disconnects and stops the update timer.
                Get<Button>(form, "btn_Connect").PerformClick();
                Assert.Equal("Disconnected", Get<Label>(form, "lb_Connect_State").Text);
                Assert.False(Get<Timer>(form, "timer2_updateInfor").Enabled);
            }
        }

        /// <summary>
        /// Dialogs answers each failure message with OK. A port that cannot be opened and an empty
        /// port name give the same message with the port appended, and neither leaves a driver
        /// behind.
        /// </summary>
        [Fact]
        public void AWrongOrEmptyPortLeavesTheDisconnectedStateWithAMessage()
        {
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            using (TeldedorFiberLaser200W form = NewEnglishForm())
            {
                form.Show();
                Get<ComboBox>(form, "combo_Port").Text = "COM99";
                Get<Button>(form, "btn_Connect").PerformClick();
                Get<ComboBox>(form, "combo_Port").Text = "";
                Get<Button>(form, "btn_Connect").PerformClick();
                Assert.Equal(new[] { "Connection failed: COM99", "Connection failed: " }, dialogs.Seen);
                Assert.Equal("Disconnected", Get<Label>(form, "lb_Connect_State").Text);
                Assert.Equal(Color.Red, Get<LEDLib.LEDControl>(form, "ledControl1").LEDSurroundColor);
                Assert.Null(Get<object>(form, "FiberLaser"));
            }
        }

        /// <summary>
        /// Readings reach the labels only after Connect returns, through the update timer, so the
        /// test waits for the first one. The override 23=1 gives the Remote state that the last
        /// label shows.
        /// </summary>
        [Fact]
        public void ReadingsShowTheRegistersAsTheDriverScalesThem()
        {
            using (Controller controller = new Controller("13=B30", "23=1", "2A=F5", "2B=1"))
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                PumpUntil(() => Get<Label>(form, "lb_P5V_Value").Text == "5 V");
                string[] names = { "lb_P3_3V_Value", "lb_P2_5V_Value", "lb_P12V_Value", "lb_N12V_Value", "lb_P24V_Value", "lb_I1_Value", "lb_I_Avg_Value",
                    "lb_T1_Value", "lb_ForwardVol_Value", "lb_BackForwardVol_Value", "lb_OutPutPower", "label_Remote_Sta" };
                Assert.Equal(new[] { "3.3 V", "2.5 V", "12.8 V", "-12 V", "24 V", "8 A", "8.07 A", "25.03 °C", "0.5 V", "0.1 V", "100 %", "Remote" },
                    names.Select(name => Get<Label>(form, name).Text));
                // In Remote the power, switch and settings inputs are locked.
                Assert.False(Get<Control>(form, "groupBox_setting").Enabled);
                Assert.False(Get<Control>(form, "myBtn_Switch").Enabled);
            }
        }

        /// <summary>
        /// Setting Value does not raise Scroll, so OnScroll is called by reflection to run the
        /// window's handler. A value of 2 gives a 120-second span on both the label and the X axis.
        /// </summary>
        [Fact]
        public void TheChartDrawsTheCheckedChannelsOverTheTrackBarsSpan()
        {
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                TrackBar trackBar = Get<TrackBar>(form, "trackBar1");
                trackBar.Value = 2;
                Call(trackBar, "OnScroll", System.EventArgs.Empty);
                Assert.Equal("120 Sec", Get<Label>(form, "lb_ZED_trackvalue").Text);
                Get<CheckBox>(form, "chk_ch3").Checked = false;
                ZedGraph.GraphPane pane = Get<ZedGraph.ZedGraphControl>(form, "zedGraphControl1").GraphPane;
                Assert.Equal(120, pane.XAxis.Scale.Max);
                // Curves 0 and 2 take the temperature and current readings, and the curve at index
                // 4 gets no points once chk_ch3 is cleared.
                PumpUntil(() => pane.CurveList[0].Points.Count >= 2);
                Assert.Equal(25.03, pane.CurveList[0].Points[1].Y);
                Assert.Equal(8, pane.CurveList[2].Points[1].Y);
                Assert.Equal(0, pane.CurveList[4].Points.Count);
            }
        }

        /// <summary>
        /// Status 8000 sets only bit 15, the forward-light lock, so one time-stamped alarm appears,
        /// is copied to the log list and turns the LED red. The unlock button shows while the lock
        /// holds.
        /// </summary>
        [Fact]
        public void StatusBitsShowAsTimedAlarmsAndUnlockingClearsTheLock()
        {
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            using (Controller controller = new Controller("22=8000"))
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                ListBox alarms = Get<ListBox>(form, "listBox_Data_trans");
                Button unlock = Get<Button>(form, "btn_UnlockMachine");
                PumpUntil(() => unlock.Visible && alarms.Items.Count > 0);
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d  \|  Forward light feedback alarm$", (string)alarms.Items[0]);
                Assert.Equal(alarms.Items[0], Get<ListBox>(form, "listBoxLog").Items[0]);
                Assert.Equal(Color.Red, Get<LEDLib.LEDControl>(form, "ledControl1").LEDSurroundColor);

                unlock.PerformClick();
                PumpUntil(() => !unlock.Visible && alarms.Items.Count == 1 && (string)alarms.Items[0] == "No Alarm Information");
                Assert.Equal(Color.Green, Get<LEDLib.LEDControl>(form, "ledControl1").LEDSurroundColor);
            }
        }

        /// <summary>
        /// Waiting for three lines means a header and at least two reports. The single header line
        /// then shows that later reports append rows without writing the header again. The columns
        /// are the reading labels' names followed by Alarm.
        /// </summary>
        [Fact]
        public void AutoSaveAppendsEachReportToTheCsvFileUnderOneHeader()
        {
            string folder = Path.Combine(Path.GetTempPath(), "meltevex-csv-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                string csv = Path.Combine(folder, "161214.csv");
                Set(form, "csvPath", csv);
                Get<CheckBox>(form, "checkBox_AutoSave").Checked = true;
                PumpUntil(() => File.Exists(csv) && File.ReadAllLines(csv).Length >= 3);
                string[] lines = File.ReadAllLines(csv);
                Assert.StartsWith("lb_P5V_Value,lb_P3_3V_Value,", lines[0]);
                Assert.EndsWith(",Alarm", lines[0]);
                Assert.StartsWith("5 V,3.3 V,", lines[1]);
                Assert.Equal(lines[0].Split(',').Length, lines[1].Split(',').Length);
                Assert.Single(lines, line => line.StartsWith("lb_P5V_Value"));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Overrides 23=1 and 07=1 give Remote with the output on, and 22=4000 puts an entry in the
        /// log. Of the two older CSV files, only the empty one is deleted when the window closes.
        /// </summary>
        [Fact]
        public void ClosingInRemoteAsksFirstThenTurnsTheLaserOffAndTidiesUp()
        {
            long mark = LogMark();
            string folder = Path.Combine(Path.GetTempPath(), "meltevex-close-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "161213.csv"), "");
            File.WriteAllText(Path.Combine(folder, "161212.csv"), "kept");
            using (Dialogs dialogs = new Dialogs(DialogResult.No))
            using (Controller controller = new Controller("23=1", "07=1", "22=4000"))
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                Set(form, "csvPath", Path.Combine(folder, "161214.csv"));
                ListBox log = Get<ListBox>(form, "listBoxLog");
                PumpUntil(() => log.Items.Count > 0);
                Instr_Fiberlaser_200 laser = Get<Instr_Fiberlaser_200>(form, "FiberLaser");
                // Stopping the timer and waiting for the worker lets the close's writes and the
                // checks below run with no reading in progress.
                Get<Timer>(form, "timer2_updateInfor").Enabled = false;
                PumpUntil(() => !Get<System.ComponentModel.BackgroundWorker>(form, "BackgroundWorkerUpdate").IsBusy);

                // Answering No cancels the close, so the window stays up with power and output
                // untouched.
                form.Close();
                Assert.True(form.Visible);
                Assert.Equal(50, laser.PowerSetting_pecent);
                Assert.True(laser.OutputEnable);

                // Answering Yes closes the window. The same question was asked both times, power
                // is set to 0 and the output turned off, and the log records the closing with the
                // first log entry.
                dialogs.Answer = DialogResult.Yes;
                form.Close();
                Assert.False(form.Visible);
                Assert.Equal(new[] { "Are you sure to disable the laser output?", "Are you sure to disable the laser output?" }, dialogs.Seen);
                Assert.Equal(0, laser.PowerSetting_pecent);
                Assert.False(laser.OutputEnable);
                Assert.Equal(new[] { "161212.csv" }, Directory.GetFiles(folder).Select(Path.GetFileName));
                Assert.Contains("closed the program on the computor of Error log information： " + log.Items[0], LogSince(mark));
            }
            Directory.Delete(folder, true);
        }
    }
}
