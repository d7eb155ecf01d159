/*
 * Declares the fields of a Windows Forms window: a tab control with setting, monitor and log
 * pages, a ZedGraph chart, value labels, text box and button pairs for entering settings, date
 * pickers, check boxes, list boxes, several timers and a background worker. It also holds a
 * resource manager for localized text, two DateTime values and a string. It imports the Win32
 * GetUserDefaultUILanguage call, which returns the user's UI language as a 16-bit LANGID whose low
 * 10 bits are the primary language and upper 6 bits the sublanguage; for example, 0x0804 splits
 * into primary 0x04 and sublanguage 0x02. Dispose is overridden so the components container is
 * released together with the form. No field is assigned here, so each keeps its default until it
 * is assigned.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Management;
using System.Security.Cryptography;
using DevComponents.DotNetBar;
using LEDLib;
using myButtonCheckTest;
using MELTEVEX;
using UserMessageBox;


namespace MELTEVEX
{
    public partial class TeldedorFiberLaser200W : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each control field is declared without an initializer, so it stays null until assigned,
        /// and reading a property of one before then throws NullReferenceException.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tab_Setting;
        private System.Windows.Forms.TabPage tab_Monitor;
        private System.Windows.Forms.Label lb_P5V_Key;
        private System.Windows.Forms.Label lb_P3_3V_Key;
        private System.Windows.Forms.Label lb_P2_5V_Key;
        /// <summary>
        /// ZedGraph chart control; like every Windows Forms control it belongs to the thread that
        /// created its handle, so updates from another thread must be marshalled with Invoke or
        /// BeginInvoke.
        /// </summary>
        private ZedGraph.ZedGraphControl zedGraphControl1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lb_time;

        private System.Windows.Forms.GroupBox groupBox_Select;
        /// <summary>
        /// The channel check boxes are declared in the order 2, 3, 1; declaration order has no
        /// effect on layout or behaviour.
        /// </summary>
        private System.Windows.Forms.CheckBox chk_ch2;
        private System.Windows.Forms.CheckBox chk_ch3;
        private System.Windows.Forms.CheckBox chk_ch1;
        private System.Windows.Forms.CheckBox chk_Temp1;
        private System.Windows.Forms.CheckBox chk_Temp2;
        private System.Windows.Forms.GroupBox groupBox_setting;
        private System.Windows.Forms.GroupBox groupBox_Power;
        private System.Windows.Forms.Label lb_OutPutPower;
        private System.Windows.Forms.GroupBox gb_Connect;
        private System.Windows.Forms.ComboBox combo_Port;
        private System.Windows.Forms.Label lb_COM_Tip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button btn_Connect;
        private System.Windows.Forms.Label lb_I1_Value;
        /// <summary>
        /// System.Windows.Forms.Timer raises Tick through the message loop on the UI thread, so its
        /// handler can set label text directly, but a slow handler freezes the window and delays
        /// later ticks.
        /// </summary>
        private System.Windows.Forms.Timer timer2_updateInfor;
        private System.Windows.Forms.Label lb_Connect_State;
        private System.Windows.Forms.Timer timer4_ZedGraph;
        private System.Windows.Forms.GroupBox groupBox_Track;
        /// <summary>
        /// TrackBar.Value must lie between Minimum and Maximum; assigning a value outside that
        /// range throws ArgumentOutOfRangeException, so a value computed elsewhere has to be
        /// clamped before it is assigned.
        /// </summary>
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Label lb_ZED_trackvalue;
        private System.Windows.Forms.Label lb_I3_Value;
        private System.Windows.Forms.Label lb_I2_Value;
        private System.Windows.Forms.Label lb_I2_Key;
        private System.Windows.Forms.Label lb_I3_Key;
        private System.Windows.Forms.Label lb_I_Avg_Key;
        private System.Windows.Forms.Label lb_I_Avg_Value;
        private System.Windows.Forms.Label lb_P24V_Key;
        private System.Windows.Forms.Label lb_N12V_Key;
        private System.Windows.Forms.Label lb_P12V_Key;
        private System.Windows.Forms.Label lb_P24V_Value;
        private System.Windows.Forms.Label lb_N12V_Value;
        private System.Windows.Forms.Label lb_P12V_Value;
        private System.Windows.Forms.Label lb_P3_3V_Value;
        private System.Windows.Forms.Label lb_P2_5V_Value;
        private System.Windows.Forms.Label lb_P5V_Value;
        private System.Windows.Forms.CheckBox checkBox_20S;
        /// <summary>
        /// Like the other Forms timers, this one does nothing until Enabled is true or Start is
        /// called; its Interval is in milliseconds, so an Interval of 1000 fires about once a
        /// second.
        /// </summary>
        private System.Windows.Forms.Timer timer5_20S;
        private System.Windows.Forms.Label lb_ForwardVol_Key;
        private System.Windows.Forms.Label lb_ForwardVol_Value;
        private System.Windows.Forms.GroupBox groupBox_SetPower;
        private System.Windows.Forms.TabPage tab_Log;
        private System.Windows.Forms.ListBox listBoxLog;
        private LEDLib.LEDControl ledControl1;

        //计时器
        private System.Windows.Forms.Timer timer_ErrorCheck;

        //远控标志灯
        private System.Windows.Forms.Label label_Remote_Sta;

        //play/stop 按钮
        private myButtonCheckTest.myButtonCheck myBtn_Remote_Model;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// A ListBox keeps every added item in its Items collection and never removes items on its
        /// own, so a list that only grows keeps using more memory.
        /// </summary>
        private System.Windows.Forms.ListBox listBox_Data_trans;
        private System.Windows.Forms.GroupBox groupBox_SystemInfo;
        private System.Windows.Forms.GroupBox groupBox_PowerVoltage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.GroupBox groupBox_TemperatureVoltage;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lb_T1_Key;
        private System.Windows.Forms.Label lb_T1_Value;
        private System.Windows.Forms.Label lb_BackForwardVol_Value;
        private System.Windows.Forms.Label lb_T2_Key;
        private System.Windows.Forms.Label lb_T2_Value;
        private System.Windows.Forms.Label lb_BackForwardVol_Key;
        private System.Windows.Forms.GroupBox groupBox_CurrentMonitor;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox_Alarm;
        private System.Windows.Forms.GroupBox groupBox_Switch;
        private System.Windows.Forms.GroupBox groupBox_MyControl;
        private System.Windows.Forms.PictureBox pictureBox3;
        private myButtonCheckTest.myButtonCheck myBtn_Switch;
        private System.Windows.Forms.Label lb_20S_Status;
        private System.Windows.Forms.CheckBox checkBox_AutoSave;
        /// <summary>
        /// Text box contents arrive as a string; using them as a number needs parsing, and input
        /// such as letters makes int.Parse or double.Parse throw FormatException, while TryParse
        /// returns false instead.
        /// </summary>
        private System.Windows.Forms.TextBox txt_PowerSet;
        /// <summary>
        /// ButtonX, from DevComponents.DotNetBar, is the only DotNetBar control among these fields;
        /// it raises Click like a standard Button.
        /// </summary>
        private ButtonX button_PowerSet;
        /// <summary>
        /// The menu items declared next raise Click when chosen; a context menu appears only on a
        /// control whose ContextMenuStrip property refers to it.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chineseToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label lb_MachineType_Key;
        private System.Windows.Forms.Label lb_machineVersion_Value;
        private System.Windows.Forms.Label lb_MachineSN_Value;
        private System.Windows.Forms.Label lb_MachineSN_Key;
        private System.Windows.Forms.Label lb_machineVersion_Key;
        private System.Windows.Forms.Label lb_MachineType_Value;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Label lb_Set_LimitTime;
        private System.Windows.Forms.Label lb_Set_MachineManufactureTime;
        private System.Windows.Forms.Label lb_Set_MachineTime;
        private System.Windows.Forms.Button btn_Set_Machine_SN;
        private System.Windows.Forms.TextBox txt_Set_Machine_SN;
        private System.Windows.Forms.Label lb_Set_ID;
        private System.Windows.Forms.TextBox txt_Set_ID;
        private System.Windows.Forms.Button btn_Set_ID;
        private System.Windows.Forms.Button btn_Set_Ref_Back;
        private System.Windows.Forms.Label lb_Set_RedCur;
        private System.Windows.Forms.Label lb_Set_FullPower;
        private System.Windows.Forms.TextBox txt_Set_RedCur;
        private System.Windows.Forms.TextBox txt_Set_Ref_Back;
        private System.Windows.Forms.Button btn_Set_RedCur;
        private System.Windows.Forms.Label lb_Set_Ref_Ago;
        private System.Windows.Forms.Label lb_Set_Ref_Back;
        private System.Windows.Forms.Button btn_Set_Ref_Ago;
        private System.Windows.Forms.TextBox txt_Set_Ref_Ago;
        private System.Windows.Forms.Button btn_Set_FullPower;
        private System.Windows.Forms.Label lb_Set_Machine_SN;
        private System.Windows.Forms.TextBox txt_Set_FullPower;
        /// <summary>
        /// DateTimePicker.Value is kept between MinDate and MaxDate; assigning a value outside them
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dateTimePicker_MachineTime;
        private System.Windows.Forms.Label lb_SetMachineTime;
        private System.Windows.Forms.DateTimePicker dateTimePicker_FactoryTime;
        private System.Windows.Forms.TextBox txt_Set_LimitTime;
        private System.Windows.Forms.Button btn_Set_LimitTime;
        private System.Windows.Forms.Label lb_SetMachineManufactureTime;
        private System.Windows.Forms.Button btn_Set_SecurityCode;
        private System.Windows.Forms.TextBox txt_Set_SecurityCode;
        private System.Windows.Forms.Label lb_Set_SecurityCode;
        private System.Windows.Forms.GroupBox gb_Customer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.Button btn_Set_DecryptionPassword;
        private System.Windows.Forms.TextBox txt_Set_DecryptionPassword;
        private System.Windows.Forms.Label lb_Set_Supplier_Password;
        private System.Windows.Forms.GroupBox gb_Supplier;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Label lb_Set_Supplier;
        private System.Windows.Forms.TextBox txt_Set_Supplier;
        private System.Windows.Forms.Button btn_Set_Supplier;
        private System.Windows.Forms.Button btn_Set_Supplier_Password;
        private System.Windows.Forms.TextBox txt_Set_Supplier_Password;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.GroupBox gb_PassWordInfor;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label101;
        private System.Windows.Forms.Label label201;
        private System.Windows.Forms.Label label102;
        private System.Windows.Forms.Label label103;
        private System.Windows.Forms.Label label104;
        private System.Windows.Forms.Label label105;
        private System.Windows.Forms.Label label106;
        private System.Windows.Forms.Label label107;
        private System.Windows.Forms.Label label108;
        private System.Windows.Forms.Label label202;
        private System.Windows.Forms.Label label203;
        private System.Windows.Forms.Label label204;
        private System.Windows.Forms.Label label205;
        private System.Windows.Forms.Label label206;
        private System.Windows.Forms.Label label207;
        private System.Windows.Forms.Label label208;
        private System.Windows.Forms.Label lb_CounterDown;
        private System.Windows.Forms.Button btn_UnlockMachine;
        /// <summary>
        /// One ToolTip component can serve many controls, because SetToolTip attaches separate text
        /// to each control.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// BackgroundWorker runs DoWork on a thread-pool thread, so that handler must not touch
        /// controls; ProgressChanged and RunWorkerCompleted are raised on the UI thread when
        /// RunWorkerAsync is called from it. Calling RunWorkerAsync while IsBusy is true throws
        /// InvalidOperationException.
        /// </summary>
        private System.ComponentModel.BackgroundWorker BackgroundWorkerUpdate;

        //globalization and localization
        private System.Resources.ResourceManager resourceManager;

        /// <summary>
        /// With no initializer, t1 holds default(DateTime), the smallest DateTime value;
        /// subtracting it from the current time gives a very large TimeSpan rather than an error.
        /// </summary>
        private DateTime t1;

        /// <summary>
        /// Has the same default as t1; DateTime is a value type, so assigning one field to the
        /// other copies it, and later changes to t1 never change t2.
        /// </summary>
        private DateTime t2;
        /// <summary>
        /// Starts null; calling a string method on it before it is assigned throws
        /// NullReferenceException, while concatenation treats null as an empty string.
        /// </summary>
        private string strPowerSet;

        #region 获取当前系统语言
        // 获取系统语言的API
        [DllImport("kernel32.dll")]
        private static extern ushort GetUserDefaultUILanguage();
        #endregion

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // disposing is true when the call comes through Dispose() and false when it comes from
            // a finalizer; managed objects are released only in the first case, because during
            // finalization they may already have been finalized.
            if (disposing)
            {
                // The check avoids a NullReferenceException when components was never assigned.
                if (components != null)
                {
                    // Disposing the container disposes every component that was added to it.
                    components.Dispose();
                }

            }
            // base.Dispose must run in both cases, because the Form releases its window handle and
            // child controls there; skipping it would leak them.
            base.Dispose(disposing);
        }

        
    }
}
