using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MELTEVEX
{
    partial class TeldedorFiberLaser200W
    {
        /// <summary>
        /// The timers, the tooltip and the background worker; Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates every control the form declares, named after its field (ProgressChanged and the
        /// language switch find controls by Name), lays them out with resource keys as texts and
        /// wires the handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            foreach (FieldInfo field in typeof(TeldedorFiberLaser200W).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                bool isControl = typeof(Control).IsAssignableFrom(field.FieldType);
                if ((isControl || typeof(ToolStripItem).IsAssignableFrom(field.FieldType)) && field.GetValue(this) == null)
                {
                    object created = Activator.CreateInstance(field.FieldType);
                    if (isControl) ((Control)created).Name = field.Name; else ((ToolStripItem)created).Name = field.Name;
                    field.SetValue(this, created);
                }
            }
            this.timer2_updateInfor = new System.Windows.Forms.Timer(this.components) { Interval = 1000 };
            this.timer4_ZedGraph = new System.Windows.Forms.Timer(this.components) { Interval = 1000 };
            this.timer5_20S = new System.Windows.Forms.Timer(this.components) { Interval = 1000 };
            this.timer_ErrorCheck = new System.Windows.Forms.Timer(this.components) { Interval = 1000 };
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.BackgroundWorkerUpdate = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            this.components.Add(this.BackgroundWorkerUpdate);
            this.SuspendLayout();

            // Form, menu and status bar
            this.Name = "TeldedorFiberLaser200W";
            this.Text = "Teldedor Fiber Laser APP Customer Edition";
            this.ClientSize = new Size(1024, 700);
            this.MinimumSize = new Size(1040, 738);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.englishToolStripMenuItem.Text = "English";
            this.chineseToolStripMenuItem.Text = "Chinese";
            this.languageToolStripMenuItem.Text = "Language";
            this.languageToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.englishToolStripMenuItem, this.chineseToolStripMenuItem });
            this.contextMenuStrip1.Items.Add(this.languageToolStripMenuItem);
            this.ContextMenuStrip = this.contextMenuStrip1;
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(this.toolStripStatusLabel1);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.TabPages.AddRange(new TabPage[] { this.tab_Monitor, this.tab_Setting, this.tab_Log });
            this.tab_Monitor.Text = "Monitor";
            this.tab_Setting.Text = "Setting";
            this.tab_Log.Text = "Log";
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(statusStrip);

            // Monitor tab, left: connection, system information, supply voltages, laser control
            Place(this.gb_Connect, this.tab_Monitor, 6, 6, 300, 100, "Connection");
            Place(this.combo_Port, this.gb_Connect, 60, 22, 110, 24, "");
            Place(this.btn_Connect, this.gb_Connect, 180, 20, 110, 28, "Connect");
            Place(this.ledControl1, this.gb_Connect, 240, 54, 36, 36, "");
            this.ledControl1.LEDSurroundColor = Color.Red;
            Panel connectLabels = Inside(this.gb_Connect);
            Place(this.lb_COM_Tip, connectLabels, 7, 10, 46, 20, "Port");
            Place(this.lb_Connect_State, connectLabels, 7, 48, 160, 20, "Disconnected");
            Table(this.groupBox_SystemInfo, this.tab_Monitor, 6, 110, 300, 100, "System Information", this.tableLayoutPanel4,
                this.lb_MachineType_Key, this.lb_MachineType_Value, this.lb_machineVersion_Key, this.lb_machineVersion_Value, this.lb_MachineSN_Key, this.lb_MachineSN_Value);
            Texts(this.tableLayoutPanel4, "Machine Type", "", "Firmware Version", "", "Machine SN", "");
            Table(this.groupBox_PowerVoltage, this.tab_Monitor, 6, 214, 300, 170, "Supply Voltage", this.tableLayoutPanel3,
                this.lb_P5V_Key, this.lb_P5V_Value, this.lb_P3_3V_Key, this.lb_P3_3V_Value, this.lb_P2_5V_Key, this.lb_P2_5V_Value,
                this.lb_P12V_Key, this.lb_P12V_Value, this.lb_N12V_Key, this.lb_N12V_Value, this.lb_P24V_Key, this.lb_P24V_Value);
            Texts(this.tableLayoutPanel3, "+5V", "0 V", "+3.3V", "0 V", "+2.5V", "0 V", "+12V", "0 V", "-12V", "0 V", "+24V", "0 V");
            Place(this.groupBox_MyControl, this.tab_Monitor, 6, 388, 300, 250, "Laser Control");
            Place(this.groupBox_SetPower, this.groupBox_MyControl, 6, 18, 288, 58, "Power Setting");
            Place(this.txt_PowerSet, this.groupBox_SetPower, 10, 22, 120, 24, "");
            Place(this.button_PowerSet, this.groupBox_SetPower, 150, 18, 110, 30, "Edit");
            this.txt_PowerSet.ReadOnly = true;
            this.txt_PowerSet.BackColor = Color.Silver;
            Place(this.groupBox_Switch, this.groupBox_MyControl, 6, 80, 288, 92, "Laser Output");
            Place(this.myBtn_Switch, this.groupBox_Switch, 10, 22, 80, 32, "");
            Place(this.checkBox_20S, this.groupBox_Switch, 110, 26, 160, 22, "20 S Output");
            Panel switchLabels = Inside(this.groupBox_Switch);
            Place(this.lb_CounterDown, switchLabels, 7, 46, 90, 20, "Countdown");
            Place(this.lb_20S_Status, switchLabels, 107, 46, 160, 20, "");
            this.lb_CounterDown.Visible = false;
            Place(this.myBtn_Remote_Model, this.groupBox_MyControl, 12, 180, 80, 32, "");
            Place(this.pictureBox3, this.groupBox_MyControl, 260, 184, 24, 24, "");
            Place(this.checkBox_AutoSave, this.groupBox_MyControl, 12, 220, 200, 22, "Auto Save");
            Place(this.label_Remote_Sta, Inside(this.groupBox_MyControl), 107, 170, 120, 20, "Local");

            // Monitor tab, middle: temperatures and light, pump currents, output power, alarms
            Table(this.groupBox_TemperatureVoltage, this.tab_Monitor, 312, 6, 330, 126, "Temperature and Light", this.tableLayoutPanel2,
                this.lb_T1_Key, this.lb_T1_Value, this.lb_T2_Key, this.lb_T2_Value, this.lb_ForwardVol_Key, this.lb_ForwardVol_Value,
                this.lb_BackForwardVol_Key, this.lb_BackForwardVol_Value);
            Texts(this.tableLayoutPanel2, "Pump Temperature 1", "0 °C", "Pump Temperature 2", "0 °C", "Forward Light", "0 V", "Return Light", "0 V");
            Table(this.groupBox_CurrentMonitor, this.tab_Monitor, 312, 136, 330, 126, "Pump Current", this.tableLayoutPanel1,
                this.label10, this.lb_I1_Value, this.lb_I2_Key, this.lb_I2_Value, this.lb_I3_Key, this.lb_I3_Value, this.lb_I_Avg_Key, this.lb_I_Avg_Value);
            Texts(this.tableLayoutPanel1, "Current 1", "0 A", "Current 2", "0 A", "Current 3", "0 A", "Average Current", "0 A");
            Place(this.pictureBox1, this.groupBox_CurrentMonitor, 300, 14, 24, 24, "");
            Place(this.groupBox_Power, this.tab_Monitor, 312, 266, 330, 56, "Output Power");
            Place(this.lb_OutPutPower, Inside(this.groupBox_Power), 7, 8, 300, 20, "0 %");
            Place(this.groupBox_Alarm, this.tab_Monitor, 312, 326, 330, 312, "Alarm Information");
            Place(this.listBox_Data_trans, this.groupBox_Alarm, 0, 0, 0, 0, "").Dock = DockStyle.Fill;
            Place(this.btn_UnlockMachine, this.groupBox_Alarm, 0, 0, 0, 30, "Unlock Machine").Dock = DockStyle.Bottom;
            this.btn_UnlockMachine.Visible = false;
            this.listBox_Data_trans.BackColor = Color.FromArgb(224, 224, 224);
            this.listBox_Data_trans.IntegralHeight = this.listBoxLog.IntegralHeight = false;

            // Monitor tab, right: chart, channels, time span, clock
            Place(this.zedGraphControl1, this.tab_Monitor, 648, 6, 362, 380, "");
            Place(this.groupBox_Select, this.tab_Monitor, 648, 390, 362, 76, "Channels");
            CheckBox[] channels = { this.chk_Temp1, this.chk_Temp2, this.chk_ch1, this.chk_ch2, this.chk_ch3 };
            string[] channelTexts = { "Temperature 1", "Temperature 2", "Current 1", "Current 2", "Current 3" };
            for (int i = 0; i < channels.Length; i++)
            {
                Place(channels[i], this.groupBox_Select, 8 + 118 * (i % 3), 20 + 26 * (i / 3), 116, 22, channelTexts[i]).Checked = true;
            }
            Place(this.groupBox_Track, this.tab_Monitor, 648, 470, 362, 70, "X Axis Range");
            Place(this.trackBar1, this.groupBox_Track, 8, 20, 240, 40, "");
            this.trackBar1.Minimum = 1;
            this.trackBar1.Maximum = 10;
            this.trackBar1.Value = 5;
            Place(this.lb_ZED_trackvalue, Inside(this.groupBox_Track), 253, 12, 100, 20, "300 Sec");
            Place(this.lb_time, this.tab_Monitor, 648, 548, 362, 40, "");

            // Setting tab: device settings, customer and supplier security, password slots
            this.tableLayoutPanel5.ColumnCount = 3;
            Table(this.groupBox_setting, this.tab_Setting, 6, 6, 520, 330, "Device Setting", this.tableLayoutPanel5,
                this.lb_Set_ID, this.txt_Set_ID, this.btn_Set_ID, this.lb_Set_RedCur, this.txt_Set_RedCur, this.btn_Set_RedCur,
                this.lb_Set_Ref_Ago, this.txt_Set_Ref_Ago, this.btn_Set_Ref_Ago, this.lb_Set_Ref_Back, this.txt_Set_Ref_Back, this.btn_Set_Ref_Back,
                this.lb_Set_FullPower, this.txt_Set_FullPower, this.btn_Set_FullPower, this.lb_Set_Machine_SN, this.txt_Set_Machine_SN, this.btn_Set_Machine_SN,
                this.lb_Set_MachineTime, this.dateTimePicker_MachineTime, this.lb_SetMachineTime,
                this.lb_Set_MachineManufactureTime, this.dateTimePicker_FactoryTime, this.lb_SetMachineManufactureTime);
            Texts(this.tableLayoutPanel5, "Set Main Board ID", "", "Edit", "Red Light Current", "", "Edit", "ForwardLight Refrence Volt", "", "Edit",
                "BackwardLight Refrence Volt", "", "Edit", "FullPower Volt Adjust", "", "Edit", "Machine SN", "", "Edit",
                "Machine Time", null, "", "Manufacture Date", null, "");
            this.dateTimePicker_MachineTime.Width = this.dateTimePicker_FactoryTime.Width = 200;
            Place(this.tableLayoutPanel9, this.tab_Setting, 532, 6, 478, 330, "");
            this.tableLayoutPanel9.ColumnCount = 1;
            this.tableLayoutPanel9.RowCount = 2;
            this.tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Percent, 60f));
            this.tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Percent, 40f));
            this.tableLayoutPanel9.Controls.Add(this.gb_Customer, 0, 0);
            this.tableLayoutPanel9.Controls.Add(this.gb_Supplier, 0, 1);
            this.tableLayoutPanel8.ColumnCount = 3;
            Label lb_Set_DecryptionPassword = new Label();
            Table(this.gb_Customer, null, 0, 0, 0, 0, "Customer", this.tableLayoutPanel8,
                this.lb_Set_LimitTime, this.txt_Set_LimitTime, this.btn_Set_LimitTime, this.lb_Set_SecurityCode, this.txt_Set_SecurityCode, this.btn_Set_SecurityCode,
                lb_Set_DecryptionPassword, this.txt_Set_DecryptionPassword, this.btn_Set_DecryptionPassword);
            Texts(this.tableLayoutPanel8, "Limit Time", "", "Edit", "Security Code", "", "Edit", "Decryption Password", "", "Edit");
            this.tableLayoutPanel7.ColumnCount = 3;
            Table(this.gb_Supplier, null, 0, 0, 0, 0, "Supplier", this.tableLayoutPanel7,
                this.lb_Set_Supplier, this.txt_Set_Supplier, this.btn_Set_Supplier, this.lb_Set_Supplier_Password, this.txt_Set_Supplier_Password, this.btn_Set_Supplier_Password);
            Texts(this.tableLayoutPanel7, "Supplier Limit Time", "", "Edit", "Supplier Password", "", "Edit");
            this.gb_Customer.Dock = this.gb_Supplier.Dock = DockStyle.Fill;
            foreach (TextBox box in new TextBox[] { this.txt_Set_ID, this.txt_Set_RedCur, this.txt_Set_Ref_Ago, this.txt_Set_Ref_Back, this.txt_Set_FullPower,
                this.txt_Set_Machine_SN, this.txt_Set_LimitTime, this.txt_Set_SecurityCode, this.txt_Set_DecryptionPassword, this.txt_Set_Supplier, this.txt_Set_Supplier_Password })
            {
                box.ReadOnly = true;
                box.BackColor = Color.FromArgb(224, 224, 224);
                box.Width = 150;
            }
            this.tableLayoutPanel6.ColumnCount = 3;
            Table(this.gb_PassWordInfor, this.tab_Setting, 6, 340, 1004, 300, "Password Information", this.tableLayoutPanel6,
                this.label20, this.label16, this.label5, this.label23, this.label101, this.label201, this.label24, this.label102, this.label202,
                this.label26, this.label103, this.label203, this.label27, this.label104, this.label204, this.label28, this.label105, this.label205,
                this.label29, this.label106, this.label206, this.label30, this.label107, this.label207, this.label31, this.label108, this.label208);
            Texts(this.tableLayoutPanel6, "No.", "Limit Time", "Password", "1", "0", "0", "2", "0", "0", "3", "0", "0", "4", "0", "0", "5", "0", "0", "6", "0", "0",
                "7", "0", "0", "8", "0", "0");

            // Log tab
            Place(this.listBoxLog, this.tab_Log, 0, 0, 0, 0, "").Dock = DockStyle.Fill;

            // Handlers
            this.FormClosing += new FormClosingEventHandler(this.创鑫激光250W_FormClosing);
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            this.btn_Connect.Click += new EventHandler(this.btn_Connect_Click);
            this.timer2_updateInfor.Tick += new EventHandler(this.timer2_updateInfor_Tick);
            this.BackgroundWorkerUpdate.DoWork += new DoWorkEventHandler(this.BackgroundWorkerUpdate_DoWork);
            this.combo_Port.DropDown += new EventHandler(this.combo_Port_DropDown);
            this.trackBar1.Scroll += new EventHandler(this.trackBar1_Scroll);
            this.timer4_ZedGraph.Tick += new EventHandler(this.timer4_Tick);
            this.timer5_20S.Tick += new EventHandler(this.timer5_20S_Tick);
            this.timer_ErrorCheck.Tick += new EventHandler(this.timer_ErrorCheck_Tick);
            this.myBtn_Remote_Model.Click += new EventHandler(this.myBtn_Remote_Model_Click);
            this.myBtn_Switch.Click += new EventHandler(this.myBtn_Switch_Click);
            this.button_PowerSet.Click += new EventHandler(this.button_PowerSet_Click);
            this.txt_PowerSet.KeyPress += new KeyPressEventHandler(this.txt_PowerSet_KeyPress);
            this.btn_Set_ID.Click += new EventHandler(this.btn_ID_Click);
            this.btn_Set_RedCur.Click += new EventHandler(this.btn_RedCur_Click);
            this.btn_Set_Ref_Ago.Click += new EventHandler(this.btn_Ref_Ago_Click);
            this.btn_Set_Ref_Back.Click += new EventHandler(this.btn_Ref_Back_Click);
            this.btn_Set_FullPower.Click += new EventHandler(this.btn_FullPower_Click);
            this.btn_Set_Machine_SN.Click += new EventHandler(this.btn_Machine_SN_Click);
            this.txt_Set_Machine_SN.TextChanged += new EventHandler(this.txt_Machine_SN_TextChanged);
            this.dateTimePicker_MachineTime.ValueChanged += new EventHandler(this.dateTimePicker_MachineTime_ValueChanged);
            this.dateTimePicker_FactoryTime.ValueChanged += new EventHandler(this.dateTimePicker_FactoryTime_ValueChanged);
            this.btn_Set_LimitTime.Click += new EventHandler(this.btn_LimitTime_Click);
            this.btn_Set_SecurityCode.Click += new EventHandler(this.btn_SecurityCode_Click);
            this.btn_Set_Supplier.Click += new EventHandler(this.btn_Supplier_Click);
            this.btn_Set_Supplier_Password.Click += new EventHandler(this.btn_Supplier_Password_Click);
            this.btn_Set_DecryptionPassword.Click += new EventHandler(this.btn_DecryptionPassword_Click);
            this.btn_UnlockMachine.Click += new EventHandler(this.btn_UnlockMachine_Click);
            this.englishToolStripMenuItem.Click += new EventHandler(this.LanguageSelected);
            this.chineseToolStripMenuItem.Click += new EventHandler(this.LanguageSelected);
            this.BackgroundWorkerUpdate.ProgressChanged += new ProgressChangedEventHandler(this.BackgroundWorkerUpdate_ProgressChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Puts a control into its parent at the given bounds with the given text (a resource key).
        /// </summary>
        private static T Place<T>(T control, Control parent, int x, int y, int width, int height, string text) where T : Control
        {
            control.SetBounds(x, y, width, height);
            control.Text = text;
            if (parent != null)
                parent.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// A panel filling the group box, behind the controls already in it, to hold its labels:
        /// bounds in it are 3, 16 less than in the group box. ProgressChanged anchors every label
        /// left and right only, and Mono re-centres such a control against a group box's display
        /// area, not its client area, each time its bounds change, so in the group box itself it
        /// would creep upward; a panel's display area is its client area.
        /// </summary>
        private static Panel Inside(GroupBox box)
        {
            Panel panel = Place(new Panel(), box, 0, 0, 0, 0, "");
            panel.Dock = DockStyle.Fill;
            panel.SendToBack();
            return panel;
        }

        /// <summary>
        /// A group box filled by a table layout panel that takes the cells row by row.
        /// </summary>
        private static void Table(GroupBox box, Control parent, int x, int y, int width, int height, string text, TableLayoutPanel table, params Control[] cells)
        {
            Place(box, parent, x, y, width, height, text);
            table.Dock = DockStyle.Fill;
            if (table.ColumnCount < 2)
                table.ColumnCount = 2;
            table.RowCount = cells.Length / table.ColumnCount;
            for (int row = 0; row < table.RowCount; row++)
                table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / table.RowCount));
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i].Anchor = AnchorStyles.Left;
                if (cells[i] is Label)
                    cells[i].AutoSize = true;
                table.Controls.Add(cells[i], i % table.ColumnCount, i / table.ColumnCount);
            }
            box.Controls.Add(table);
        }

        /// <summary>
        /// Sets the texts of a table's cells in the order they were added; null leaves a cell's text.
        /// </summary>
        private static void Texts(TableLayoutPanel table, params string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (texts[i] != null)
                    table.Controls[i].Text = texts[i];
            }
        }
    }
}
