/*
 * Event handlers for the laser control form. Progress reports from a background worker fill labels
 * by control name, lock or unlock manual controls by remote state, list alarms and append CSV
 * rows. Edit/Apply buttons put one text box at a time into edit mode, check the input and write it
 * to the FiberLaser object; the shared write flag stays true from Edit until a successful Apply,
 * and each Apply turns timer2_updateInfor back on. Timers plot label readings on a ZedGraph chart,
 * watch the connection and end timed outputs. A language switch sets languageChanged and cancels
 * the worker, so a later report can refresh the worker-filled labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using ZedGraph;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Management;
using System.Text;
using static MELTEVEX.Instr_Fiberlaser_200;
using LEDLib;
using myButtonCheckTest;
using UserMessageBox;

namespace MELTEVEX
{
    public partial class TeldedorFiberLaser200W : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs on the UI thread for each ReportProgress of BackgroundWorkerUpdate. Percentage 90
        /// marks an alarm report carrying a List&lt;ErrorCode&gt;; any other percentage may carry a
        /// dictionary of control name to display text. When _connected is 0, only ErrorHandle runs,
        /// so nothing is applied and no CSV row is written. Every connected report ends with the
        /// optional CSV append and then clears WriteResults and errorInformation, so both hold data
        /// from one report only.
        /// </summary>
        private void BackgroundWorkerUpdate_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            #region 切换语言 标签显示更新
            if (languageChanged)
            {
                // A language switch is shown here only when the worker reports an Updatelanguage
                // object from a round that no switch has cancelled since it started: the report
                // runs under the culture the round was started with. Any other report leaves the
                // labels in the current language.
                if (e.UserState != null)
                {
                    Type type = e.UserState.GetType();
                    if (type == typeof(Updatelanguage) && !BackgroundWorkerUpdate.CancellationPending)
                    {
                        UpDataMainFormUILanguage();
                        // Cleared only after the refresh has run, so later reports do not apply
                        // the language again.
                        languageChanged = false;
                    }
                }
            }
            #endregion
            if (this._connected == 0)    //连接失败
            {
                ErrorHandle();
            }
            else
            {
                Dictionary<String, String> dict = null;
                if (e.ProgressPercentage != 90)
                {
                    // The as-cast gives null for any other payload, such as an Updatelanguage
                    // object. Then nothing is applied, but the CSV and layout steps below still
                    // run.
                    dict = e.UserState as Dictionary<String, String>;
                    try
                    {
                        if (dict != null)
                        {
                            foreach (string key in dict.Keys)
                            {

                                // The control tree is rebuilt for every key, so a report with n
                                // keys walks the whole form n times. A key that names no control
                                // changes nothing.
                                ArrayList list = new ArrayList();
                                FindControls(list, this);
                                foreach (var s in list)
                                {
                                    Control c = (Control)s;
                                    if (c.Name == key)
                                    {
                                        c.Text = dict[key];

                                        // Every matched value except the time label is appended to
                                        // WriteResults with a trailing comma, in key order, while
                                        // the settings tab is not selected. For example, values
                                        // '5' and '7' build '5,7,'.
                                        if (c.Name != lb_time.Name)
                                        {//时间不记录 
                                            if (SelectedName != tab_Setting.Name)
                                                WriteResults = WriteResults + dict[key] + ",";
                                        }
                                        if (c.Name == myBtn_Switch.Name)
                                        {
                                            // Only the text 'false', in any letter case, unchecks
                                            // the switch. Any other value, including empty text,
                                            // checks it.
                                            if (dict[key].ToUpper() == "FALSE")
                                            {
                                                myBtn_Switch.Checked = false;
                                            }
                                            else
                                            {
                                                myBtn_Switch.Checked = true;
                                            }
                                        }
                                        if (c.Name == lb_OutPutPower.Name)
                                        {
                                            lb_OutPutPower.Text = dict[key];
                                        }
                                    }
                                    // This check sits outside the name match, so the remote-status
                                    // label's current text applies the lock state once per key in
                                    // the report, even when that label is not one of the keys.
                                    if (c.Name == label_Remote_Sta.Name)
                                    {
                                        // Text that begins with the localized 'Remote' word locks
                                        // manual control: the settings group, power button and
                                        // switch are disabled and the power box turns read-only
                                        // and grey. Customer users also lose gb_Customer;
                                        // Manufacturer and Agents keep it.
                                        if (c.Text.StartsWith(resourceManager.GetString("Remote")))
                                        {
                                            myBtn_Remote_Model.Checked = false;
                                            groupBox_setting.Enabled = false;
                                            button_PowerSet.Enabled = false;
                                            button_PowerSet.Text = resourceManager.GetString("Edit");
                                            myBtn_Switch.Enabled = false;
                                            txt_PowerSet.ReadOnly = true;
                                            txt_PowerSet.BackColor = Color.Silver;
                                            groupBox_SetPower.ForeColor = Color.Orange;
                                            groupBox_Switch.ForeColor = Color.Orange;
                                            switch (softwareUserType)
                                            {
                                                case EnumClass.UserType.Manufacturer:
                                                case EnumClass.UserType.Agents:
                                                    break;
                                                case EnumClass.UserType.Customer:
                                                    gb_Customer.Enabled = false;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Any other status text enables the same controls
                                            // again. txt_PowerSet stays read-only until
                                            // button_PowerSet enters Edit mode; only Customer
                                            // users get txt_PowerSet and gb_Customer enabled here.
                                            myBtn_Remote_Model.Checked = true;
                                            groupBox_setting.Enabled = true;
                                            button_PowerSet.Enabled = true;
                                            myBtn_Switch.Enabled = true;
                                            groupBox_SetPower.ForeColor = Color.LawnGreen;
                                            groupBox_Switch.ForeColor = Color.LawnGreen;
                                            switch (softwareUserType)
                                            {
                                                case EnumClass.UserType.Manufacturer:
                                                case EnumClass.UserType.Agents:
                                                    break;
                                                case EnumClass.UserType.Customer:
                                                    txt_PowerSet.Enabled = true;
                                                    gb_Customer.Enabled = true;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else
                {
                    // An alarm report must carry a List<ErrorCode>. This cast sits outside the try
                    // block, so any other payload with percentage 90 throws here.
                    List<ErrorCode> errors = ((List<ErrorCode>)e.UserState);
                    if (errors.Count > 0)
                    {
                        for (int i = 0; i < errors.Count; i++)
                        {
                            // Each code's name is used as a resource key, so the localized message
                            // goes to both list boxes, the event log and errorInformation, which
                            // later fills the CSV row's alarm column.
                            this.listBoxLog.Items.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  |  " + resourceManager.GetString(errors[i].ToString()));
                            this.listBox_Data_trans.Items.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  |  " + resourceManager.GetString(errors[i].ToString()));
                            Logger.LogEventStart(Environment.UserName, String.Format(resourceManager.GetString("Alarm") + "：{0}", resourceManager.GetString(errors[i].ToString())));
                            errorInformation = errorInformation + resourceManager.GetString(errors[i].ToString()) + ",";
                            ledControl1.LEDSurroundColor = Color.Red;
                        }
                        // Only listBoxLog gets this separator, which closes one alarm report in
                        // its history.
                        this.listBoxLog.Items.Add("------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------");
                        // Scrolls so the newest items fill the visible page. For example, 50
                        // items, height 160 and item height 16 give TopIndex 50 − 10 = 40, which
                        // shows items 40 to 49.
                        this.listBoxLog.TopIndex = this.listBoxLog.Items.Count - (this.listBoxLog.Height / this.listBoxLog.ItemHeight);
                        this.listBox_Data_trans.TopIndex = this.listBox_Data_trans.Items.Count - (this.listBox_Data_trans.Height / this.listBox_Data_trans.ItemHeight);
                        // The background follows the parity of the item count: even shows red, odd
                        // shows yellow.
                        if (listBox_Data_trans.Items.Count % 2 == 0)
                            listBox_Data_trans.BackColor = Color.Red;
                        else
                            listBox_Data_trans.BackColor = Color.Yellow;

                        // While error is 1, timer_ErrorCheck_Tick leaves the LED red. Only an
                        // empty alarm report sets it back to 0.
                        error = 1;
                    }
                    else
                    {
                        // An empty alarm list clears the alarm state, turns the LED green and
                        // replaces the contents of listBox_Data_trans with a single 'No Alarm
                        // Information' line. listBoxLog keeps its history.
                        error = 0;
                        ledControl1.LEDSurroundColor = Color.Green;
                        ledControl1.Refresh();
                        listBox_Data_trans.Items.Clear();
                        listBox_Data_trans.Items.Add(resourceManager.GetString("No Alarm Information"));
                        listBox_Data_trans.BackColor = Color.FromArgb(224, 224, 224);
                    }
                }
                // With auto-save on, each report adds at most one row.
                if (checkBox_AutoSave.Checked)
                {
                    List<String> outPuts = new List<string>();
                    //系统参数换行
                    if (WriteResults != "")//没有报错的情况下还是继续写入
                    {
                        // WriteResults already ends in a comma, so the join leaves an empty field
                        // before the alarms. For example, '5,7,' with alarms 'A,' gives '5,7,,A,'.
                        outPuts.Add(WriteResults + "," + errorInformation);
                    }
                    else//操作了系统参数但是没有写入时进行的一次写入
                    {
                        if (errorInformation != "")
                        {
                            // A report that has alarms but no collected values gets a millisecond
                            // timestamp and 22 N/A fields, so its alarm text still has a row to go
                            // in. An alarm report carries no dictionary, so this is the usual path
                            // for alarms.
                            WriteResults = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + ",";
                            WriteResults += "N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A,N/A";
                            outPuts.Add(WriteResults + "," + errorInformation);
                        }
                    }
                    // Rows are written through CsvWriter together with the header, not through the
                    // form's own WriteFile below.
                    CsvWriter writer = new CsvWriter();
                    if (outPuts.Count != 0)
                    {
                        writer.WriteFile(csvPath, outPuts, header);
                        // Blocks the UI thread for 500 ms after each written row.
                        Thread.Sleep(500);
                    }
                    outPuts.Clear();

                }
                // Both buffers are reset after every connected report, whether or not a row was
                // written.
                WriteResults = "";
                errorInformation = "";

                #region MyRegion
                // On every connected report, each Label in the form is set to AutoSize and
                // anchored left and right, and then the whole form is repainted.
                ArrayList controllist = new ArrayList();
                FindControls(controllist, this);
                foreach (var s in controllist)
                {
                    Control c = (Control)s;
                    if (c is System.Windows.Forms.Label)
                    {
                        c.AutoSize = true;
                        c.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                    }
                }
                this.Refresh();
                #endregion
            }
          
        }
        #region ID Set
        /// <summary>
        /// 设置软件运行的时候 机器编号
        /// </summary>
        private void btn_ID_Click(object sender, EventArgs e)
        {
            // One button does both steps by its caption. 'Edit' switches the caption to Apply,
            // unlocks the box and sets write. 'Apply' checks the text with _Compare, sends it as
            // EquipmentID, logs it, waits sleeptime ms, clears write and turns timer2_updateInfor
            // back on.
            CleadDic();
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_ID.Text = resourceManager.GetString("Apply");
                this.txt_Set_ID.ReadOnly = false;
                this.txt_Set_ID.BackColor = Color.White;
                write = true;
            }
            else
            {
                // After a failed check the box is emptied but stays editable, the caption stays
                // Apply and write stays true.
                if (!_Compare(txt_Set_ID))
                {
                    this.txt_Set_ID.Text = "";
                    this.txt_Set_ID.Focus();
                }
                else
                {
                    this.txt_Set_ID.BackColor = Color.FromArgb(224, 224, 224);
                    this.btn_Set_ID.Text = resourceManager.GetString("Edit");
                    // _Compare accepts digits only, but a digit string above int.MaxValue, such as
                    // '3000000000', still makes Convert.ToInt32 throw OverflowException.
                    this.FiberLaser.EquipmentID = Convert.ToInt32(this.txt_Set_ID.Text.Trim());
                    Logger.LogEventStart(Environment.UserName, String.Format(resourceManager.GetString("Setting") + ". " + resourceManager.GetString("Set Main Board ID") + "：{0}", txt_Set_ID.Text));
                    // Blocks the UI thread for sleeptime ms after the device write, before
                    // timer2_updateInfor runs again.
                    Thread.Sleep(sleeptime);
                    write = false;
                    timer2_updateInfor.Enabled = true;
                    this.txt_Set_ID.ReadOnly = true;
                }
            }
        }
        #endregion
        #region RedCur Set
        /// <summary>
        /// 设置烧孔光强度
        /// </summary>
        private void btn_RedCur_Click(object sender, EventArgs e)
        {
            // Follows the same Edit/Apply flow as btn_ID_Click, but the value is scaled before it
            // is sent.
            CleadDic();
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_RedCur.Text = resourceManager.GetString("Apply");
                this.txt_Set_RedCur.ReadOnly = false;
                write = true;
                this.txt_Set_RedCur.BackColor = Color.White;
            }
            else
            {
                if (!_Compare(txt_Set_RedCur))
                {
                    this.txt_Set_RedCur.Text = "";
                    this.txt_Set_RedCur.Focus();
                }
                else
                {
                    this.txt_Set_RedCur.BackColor = Color.FromArgb(224, 224, 224);
                    this.btn_Set_RedCur.Text = resourceManager.GetString("Edit");
                    double refvolt = System.Convert.ToDouble(this.txt_Set_RedCur.Text.Trim());
                    // The entered value is scaled by 191/9.1 before it is sent in mV. For example,
                    // entering 91 gives 191 × 91 / 9.1 = 1910.
                    refvolt = 191 * refvolt / 9.1;
                    this.FiberLaser.RedLightRefVolt_mV = refvolt;
                    Logger.LogEventStart(Environment.UserName, String.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("Red Light Current") + "：{0}", txt_Set_RedCur.Text));
                    Thread.Sleep(sleeptime);
                    write = false;
                    timer2_updateInfor.Enabled = true;
                    this.txt_Set_RedCur.ReadOnly = true;
                }
            }
        }
        #endregion
        #region  Ref_Ago Set
        /// <summary>
        /// 设置前远光光照采样
        /// </summary>
        private void btn_Ref_Ago_Click(object sender, EventArgs e)
        {
            // Same Edit/Apply flow; the digits-only value goes unscaled to ForwardOptRefVolt_mV,
            // so a long digit string can still overflow Convert.ToInt32.
            CleadDic();
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_Ref_Ago.Text = resourceManager.GetString("Apply");
                this.txt_Set_Ref_Ago.ReadOnly = false;
                write = true;
                this.txt_Set_Ref_Ago.BackColor = Color.White;
            }
            else
            {
                if (!_Compare(txt_Set_Ref_Ago))
                {
                    this.txt_Set_Ref_Ago.Text = "";
                    this.txt_Set_Ref_Ago.Focus();
                }
                else
                {
                    this.txt_Set_Ref_Ago.BackColor = Color.FromArgb(224, 224, 224);
                    this.btn_Set_Ref_Ago.Text = resourceManager.GetString("Edit");
                    this.FiberLaser.ForwardOptRefVolt_mV = System.Convert.ToInt32(this.txt_Set_Ref_Ago.Text.Trim());
                    Logger.LogEventStart(Environment.UserName, String.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("ForwardLight Refrence Volt") + "：{0}", txt_Set_Ref_Ago.Text));
                    Thread.Sleep(sleeptime);
                    write = false;
                    timer2_updateInfor.Enabled = true;
                    this.txt_Set_Ref_Ago.ReadOnly = true;
                }
            }
        }
        #endregion
        #region  Ref_Back Set
        /// <summary>
        /// 设置后光光照采样
        /// </summary>
        private void btn_Ref_Back_Click(object sender, EventArgs e)
        {
            // Same Edit/Apply flow as the forward reference, but it sends the value to
            // BackwardOptRefVolt_mV.
            CleadDic();
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_Ref_Back.Text = resourceManager.GetString("Apply");
                this.txt_Set_Ref_Back.ReadOnly = false;
                this.txt_Set_Ref_Back.BackColor = Color.White;
                write = true;
            }
            else
            {
                if (!_Compare(txt_Set_Ref_Back))
                {
                    this.txt_Set_Ref_Back.Text = "";
                    this.txt_Set_Ref_Back.Focus();
                }
                else
                {
                    this.txt_Set_Ref_Back.BackColor = Color.FromArgb(224, 224, 224);
                    this.btn_Set_Ref_Back.Text = resourceManager.GetString("Edit");
                    this.FiberLaser.BackwardOptRefVolt_mV = System.Convert.ToInt32(this.txt_Set_Ref_Back.Text.Trim());
                    Logger.LogEventStart(Environment.UserName, String.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("BackwardLight Refrence Volt") + "：{0}", txt_Set_Ref_Back.Text));
                    Thread.Sleep(sleeptime);
                    write = false;
                    timer2_updateInfor.Enabled = true;
                    this.txt_Set_Ref_Back.ReadOnly = true;
                }
            }
        }
        #endregion
        #region FullPower Set
        /// <summary>
        /// 设置满功率
        /// </summary>
        private void btn_FullPower_Click(object sender, EventArgs e)
        {
            // Same Edit/Apply flow, but it checks the input with int.TryParse instead of _Compare,
            // so a negative value is accepted.
            CleadDic();
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_FullPower.Text = resourceManager.GetString("Apply");
                this.txt_Set_FullPower.ReadOnly = false;
                write = true;
                this.txt_Set_FullPower.BackColor = Color.White;
            }
            else
            {
                // The calibration is signed, so any whole number is taken; other text empties the
                // field and keeps it in Apply mode.
                int fullPower;
                if (!int.TryParse(this.txt_Set_FullPower.Text.Trim(), out fullPower))
                {
                    MessageBox.Show(resourceManager.GetString("You can only enter a number"));
                    this.txt_Set_FullPower.Text = "";
                    this.txt_Set_FullPower.Focus();
                    return;
                }
                this.txt_Set_FullPower.BackColor = Color.FromArgb(224, 224, 224);
                this.btn_Set_FullPower.Text = resourceManager.GetString("Edit");
                // The power setting is read before the calibration changes and written back
                // afterwards, so the same power percentage is sent again after the new
                // calibration.
                Int32 power = this.FiberLaser.PowerSetting_pecent;
                // Converting the text again cannot fail, because TryParse has already accepted the
                // same trimmed text.
                this.FiberLaser.FullPowerVoltageCal_pecent = System.Convert.ToInt32(this.txt_Set_FullPower.Text.Trim());
                this.FiberLaser.PowerSetting_pecent = power;
                Logger.LogEventStart(Environment.UserName, String.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("FullPower Volt Adjust") + "：{0}", txt_Set_FullPower.Text));
                Thread.Sleep(sleeptime);
                write = false;
                timer2_updateInfor.Enabled = true;
                this.txt_Set_FullPower.ReadOnly = true;
            }
        }
        #endregion
        #region Machine Set
        /// <summary>
        /// 设置机器编码
        /// </summary>
        private void btn_Machine_SN_Click(object sender, EventArgs e)
        {
            // Same Edit/Apply flow, with no digit check. Any text is sent as the serial number
            // after the length cut.
            CleadDic();
            if (((Button)sender).Text == resourceManager.GetString("Edit"))
            {
                this.btn_Set_Machine_SN.Text = resourceManager.GetString("Apply");
                this.txt_Set_Machine_SN.ReadOnly = false;
                write = true;
                this.txt_Set_Machine_SN.BackColor = Color.White;
            }
            else
            {
                // Input longer than 12 characters is cut to the 12 that the serial number holds.
                if (txt_Set_Machine_SN.Text.Trim().Length > 12)
                {
                    txt_Set_Machine_SN.Text = txt_Set_Machine_SN.Text.Trim().Substring(0, 12);
                }
                this.txt_Set_Machine_SN.BackColor = Color.FromArgb(224, 224, 224);
                this.btn_Set_Machine_SN.Text = resourceManager.GetString("Edit");
                // Whitespace-only input is sent as an empty serial number.
                this.FiberLaser.SerialNumber = this.txt_Set_Machine_SN.Text.Trim();
                Logger.LogEventStart(Environment.UserName, String.Format(resourceManager.GetString("Setting") + "." + resourceManager.GetString("Machine SN") + "：{0}", txt_Set_Machine_SN.Text));
                Thread.Sleep(sleeptime);
                write = false;
                timer2_updateInfor.Enabled = true;
                this.txt_Set_Machine_SN.ReadOnly = true;
            }

        }
        #endregion
        #region 设置机器 激光器 生产日期
        /// <summary>
        /// 机器时间的设置
        /// </summary>    
        private void dateTimePicker_MachineTime_ValueChanged(object sender, EventArgs e)
        {
            // Each change of the picker is sent at once, with no Edit/Apply step and no change to
            // write.
            CleadDic();
            DateTimePicker dtp = (DateTimePicker)sender;
            // The value is sent as DateTime.ToString() in the current culture. After the pause,
            // the label shows what the device property returns, not the picker's own text.
            this.FiberLaser.MachineTime = dtp.Value.ToString();
            Thread.Sleep(sleeptime);
            this.lb_SetMachineTime.Text = FiberLaser.MachineTime;
        }

        /// <summary>
        /// 光纤激光器时间的修改
        /// </summary>
        private void dateTimePicker_FactoryTime_ValueChanged(object sender, EventArgs e)
        {
            CleadDic();
            DateTimePicker dtp = (DateTimePicker)sender;
            // Works like the machine time handler, using the manufacture time property and its
            // label.
            this.FiberLaser.MachineManufactureTime = dtp.Value.ToString();
            Thread.Sleep(sleeptime);
            this.lb_SetMachineManufactureTime.Text = FiberLaser.MachineManufactureTime;
        }

        #endregion
        private void CleadDic()
        {
            // Empties the shared dict field. It is a different object from the local dict declared
            // in the progress handler.
            dict.Clear();
        }
        #region Temperature Data Process
        /// <summary>
        /// On each tick, one point is added per checked series at the seconds elapsed since
        /// tickStart. Curves 0 to 4 are paired in order with the T1, T2, I1, I2 and I3 labels, so
        /// the chart must already hold at least five LineItems in that order.
        /// </summary>
        private void timer4_Tick(object sender, EventArgs e)
        {
            if (!(zedGraphControl1.GraphPane.CurveList.Count > 0))
                return;

            LineItem temp1Curve = zedGraphControl1.GraphPane.CurveList[0] as LineItem;
            LineItem temp2Curve = zedGraphControl1.GraphPane.CurveList[1] as LineItem;
            LineItem current1Curve = zedGraphControl1.GraphPane.CurveList[2] as LineItem;
            LineItem current2Curve = zedGraphControl1.GraphPane.CurveList[3] as LineItem;
            LineItem current3Curve = zedGraphControl1.GraphPane.CurveList[4] as LineItem;

            if (temp1Curve == null)
                return;

            IPointListEdit list = temp1Curve.Points as IPointListEdit;
            IPointListEdit list2 = temp2Curve.Points as IPointListEdit;
            IPointListEdit listCh1 = current1Curve.Points as IPointListEdit;
            IPointListEdit listCh2 = current2Curve.Points as IPointListEdit;
            IPointListEdit listCh3 = current3Curve.Points as IPointListEdit;

            if (list == null)
                return;
            // TickCount is in milliseconds. For example, 125000 ms after tickStart gives 125.0 s.
            double seconds = (Environment.TickCount - tickStart) / 1000.0;
            if (chk_Temp1.Checked)
                list.Add(seconds, double.Parse(lb_T1_Value.Text.Split(' ')[0]));
            if (chk_Temp2.Checked)
                list2.Add(seconds, double.Parse(lb_T2_Value.Text.Split(' ')[0]));
            if (chk_ch1.Checked)
                listCh1.Add(seconds, double.Parse(lb_I1_Value.Text.Split(' ')[0]));
            if (chk_ch2.Checked)
                listCh2.Add(seconds, double.Parse(lb_I2_Value.Text.Split(' ')[0]));
            if (chk_ch3.Checked)
                listCh3.Add(seconds, double.Parse(lb_I3_Value.Text.Split(' ')[0]));

            Scale xScale = zedGraphControl1.GraphPane.XAxis.Scale;

            // The view scrolls once the newest point comes within one major step of the right
            // edge. For example, Max 300, step 60 and seconds 250 give a new Max of 310 and Min of
            // 310 minus zedgraphXAxisLength, so the window width stays fixed.
            if (seconds > xScale.Max - xScale.MajorStep)
            {
                xScale.Max = seconds + xScale.MajorStep;
                xScale.Min = xScale.Max - zedgraphXAxisLength;
            }
            // AxisChange works out the scale steps again, and Invalidate asks for a repaint.
            zedGraphControl1.AxisChange();
            zedGraphControl1.Invalidate();//刷新zedgraph
        }
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            // The track bar is in minutes, so 5 gives a 300 s window. The chart is then rebuilt
            // through initZEDGraph_Chart.
            zedgraphXAxisLength = ((TrackBar)sender).Value * 60;
            lb_ZED_trackvalue.Text = zedgraphXAxisLength.ToString() + " " + resourceManager.GetString("Sec");
            Logger.LogEventStart(Environment.UserName, String.Format(resourceManager.GetString("X Axis Range Adjust") + "：{0}", lb_ZED_trackvalue.Text));
            initZEDGraph_Chart();
        }
        #endregion
        /// <summary>
        /// While FiberLaser reports remote mode, the user must confirm turning output off before
        /// the form closes. Yes sets power to 0 and disables output; No cancels the close. The
        /// cleanup below runs in both cases, even when the close is cancelled.
        /// </summary>
        private void 创鑫激光250W_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (FiberLaser != null)
            {
                if (FiberLaser.Remote)//遥控
                {
                    showMessage.TextToShow = resourceManager.GetString("Are You Sure to Disable laser OutPut ?");
                    showMessage.ShowDialog();
                    if (showMessage.btnYes)
                    {
                        FiberLaser.PowerSetting_pecent = 0;
                        FiberLaser.OutputEnable = false;
                    }
                    else
                    {
                        e.Cancel = true;
                    }

                }
            }

            #region MyRegion
            // The folder is csvPath without its last 10 characters, the same slice WriteFile uses.
            // Only files of 0 bytes are deleted.
            string[] files = Directory.GetFiles(csvPath.Substring(0, csvPath.Length - 10));
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                if (fi.Length < 1)
                    File.Delete(file);
            }
            if (listBoxLog.Items.Count > 0)
            {
                for (int i = 0; i < listBoxLog.Items.Count; i++)
                {
                    // Each listBoxLog line, separators included, is written to the program log
                    // when the form closes.
                    Logger.LogProgramFinish(Environment.UserName, resourceManager.GetString("Error log Information") + "： " + this.listBoxLog.Items[i].ToString());
                }
            }
            #endregion
        }

        /// <summary>
        /// A lost connection turns the LED red and calls ErrorHandle. While connected, the LED
        /// turns green unless an alarm report has left error at 1.
        /// </summary>
        private void timer_ErrorCheck_Tick(object sender, EventArgs e)
        {
            if (FiberLaser != null)
            {
                if (FiberLaser.connected == false)
                {
                    ledControl1.LEDSurroundColor = Color.Red;
                    ErrorHandle();
                }
                else
                {
                    if (error == 1)
                    {
                    }
                    else
                        ledControl1.LEDSurroundColor = Color.Green;
                }
                ledControl1.Refresh();
            }
        }
        /// <summary>
        /// Toggles remote mode. The power field is restored and output is disabled before Remote is
        /// flipped. Any field in edit mode loses write, and timer2_updateInfor is turned back on.
        /// </summary>
        private void myBtn_Remote_Model_Click(object sender, EventArgs e)
        {
            RecoverPowerSet();
            FiberLaser.OutputEnable = false;
            write = false;
            timer2_updateInfor.Enabled = true;
            FiberLaser.Remote = !FiberLaser.Remote;
        }

        /// <summary>
        /// Works only while the connection label shows the localized 'Connected' text. Checking the
        /// switch enables output and, when checkBox_20S is ticked, starts the 20-tick timer and
        /// shows the countdown. Unchecking disables output and stops that timer.
        /// </summary>
        private void myBtn_Switch_Click(object sender, EventArgs e)
        {
            RecoverPowerSet();
            #region 判断链接状态
            if (lb_Connect_State.Text != resourceManager.GetString("Connected"))
            {
                MessageBox.Show(resourceManager.GetString("Machine not Connected") + "！");
                Logger.LogEventStart(Environment.UserName, resourceManager.GetString("Machine not Connected"));
                return;
            }
            #endregion
            if (((myButtonCheck)sender).Checked)//启动激光
            {
                // The 20 s option is locked while output is on and unlocked again when output is
                // switched off.
                checkBox_20S.Enabled = false;
                if (checkBox_20S.Checked)
                {
                    timer5_20S.Enabled = true;
                    lb_CounterDown.Visible = true;
                }
                else
                {
                    timer5_20S.Enabled = false;
                }
                #region 2012/02/20 加在这里 遥控与程控两方面 CheckedTrue时 加入有效值判断 10~100
                int ipowerset = int.Parse(txt_PowerSet.Text.Trim());
                ipowerset = Math.Max(10, ipowerset);
                ipowerset = Math.Min(100, ipowerset);
                #endregion
                FiberLaser.OutputEnable = true;
                Logger.LogEventStart(Environment.UserName, resourceManager.GetString("Enable Laser"));
            }
            else
            {
                FiberLaser.OutputEnable = false;
                if (checkBox_20S.Checked)
                {
                    timer5_20S.Stop();
                    timer5_20S.Enabled = false;
                    // Resetting the counter here means the next timed output starts a full count.
                    counter_20s = 0;
                    lb_CounterDown.Visible = false;
                }
                checkBox_20S.Enabled = true;
                Logger.LogEventStart(Environment.UserName, resourceManager.GetString("Disable Laser"));
            }
        }
        /// <summary>
        /// Counts ticks of timed output. It goes back to 0 when the count ends or when the laser is
        /// switched off with the option ticked.
        /// </summary>
        int counter_20s = 0;
        /// <summary>
        /// 20s死循环
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer5_20S_Tick0(object sender, EventArgs e)
        {
            // On the 20th tick the counter passes 19: output and power go off, the switch and
            // option are unchecked, and the timer stops. Earlier ticks show 19 minus the counter,
            // so after tick 1 the label reads 18.
            counter_20s++;
            if (counter_20s > 19)
            {
                FiberLaser.OutputEnable = false;  //关激光输出
                laserOutPut = false;
                FiberLaser.PowerSetting_pecent = 0;
                myBtn_Switch.Checked = false;
                checkBox_20S.Checked = false;
                checkBox_20S.Enabled = true;
                timer5_20S.Enabled = false;    //20S后停止 timer
                counter_20s = 0;             //计数器清零
                lb_20S_Status.Text = "";          //开关激光状态关闭
            }
            else
            {
                laserOutPut = true;
                lb_20S_Status.Text = resourceManager.GetString("Rest Time") + ": " + (19 - counter_20s).ToString() + " S";
            }
        }
        /// <summary>
        /// 20s静默
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer5_20S_Tick(object sender, EventArgs e)
        {
            // Same 20-tick cutoff, but this version also logs the end. Earlier ticks show 20 minus
            // the counter, so after tick 1 the label reads 19 and after tick 19 it reads 1.
            counter_20s++;
            if (counter_20s > 19)
            {
                timer5_20S.Enabled = false;
                FiberLaser.OutputEnable = false;  //关激光输出
                laserOutPut = false;
                FiberLaser.PowerSetting_pecent = 0;
                myBtn_Switch.Checked = false;
                checkBox_20S.Checked = false;
                checkBox_20S.Enabled = true;
                counter_20s = 0;             //计数器清零
                lb_20S_Status.Text = "";          //开关激光状态关闭
                Logger.LogEventStart(Environment.UserName, "20S输出结束，关闭激光");
            }
            else
            {
                laserOutPut = true;
                timer5_20S.Enabled = true;
                lb_20S_Status.Text = resourceManager.GetString("Rest Time") + ": " + (20 - counter_20s).ToString() + " S";
            }
        }
        #region 窗体布局
        /// <summary>
        /// Depth-first, parent before children, so the root control itself is the first entry in
        /// the list.
        /// </summary>
        private void FindControls(ArrayList list, Control ctl)
        {
            // 添加每个控件
            list.Add(ctl);
            // 导航子控件
            if (ctl.HasChildren)
            {
                foreach (Control son in ctl.Controls)
                {
                    FindControls(list, son);
                }
            }
        }
        #endregion
        #region 输入验证函数
        /// <summary>
        /// 正则匹配是否只是由数字构成
        /// </summary>
        private Boolean _Compare(TextBox _tb)
        {
            // Accepts one or more ASCII digits and nothing else. Empty text, signs, spaces and
            // decimals fail, so ' 12', '-5' and '1.5' are all rejected even though callers trim
            // afterwards.
            Regex RegexNum = new Regex("^[0-9]{1,}$");
            if (!RegexNum.IsMatch(_tb.Text))
            {
                MessageBox.Show(resourceManager.GetString("You can only enter a number"));
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
        /// <summary>
        /// SelectedName decides whether the progress handler collects CSV values. When no tab is
        /// selected, it keeps its previous value.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab != null)
                SelectedName = this.tabControl1.SelectedTab.Name;
        }
        #region csv写操作
        /// <summary>
        /// 按行顺序写入csv文件
        /// </summary>
        /// <param name="fileLines">csv文件写入信息集合</param>
        public void WriteFile(string csvFile, List<string> fileLines)
        {
            // The directory is csvFile without its last 10 characters. CreateDirectory does
            // nothing if the directory already exists.
            Directory.CreateDirectory(csvFile.Substring(0, csvFile.Length - 10));//创建目录
            if (!File.Exists(csvFile))
                File.Create(csvFile).Dispose();
            FileInfo fileInfo = new FileInfo(csvFile);
            // A file over 5,000,000 bytes is moved to a Record_ file with a timestamp in the
            // startup folder. A new empty file then takes the old name, so the lines below always
            // append to a file at or under that size.
            if ((fileInfo.Length) > 5000000)//创建文件的大小大于5M就创建一个新的文件保存
            {
                // The millisecond timestamp gives each moved file its own name unless two
                // rollovers happen in the same millisecond.
                File.Move(csvFile, Application.StartupPath + @"\Record_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".csv");
                File.Create(csvFile).Dispose();
            }
            try
            {
                // Appends in the system ANSI code page. A write error is shown, and the writer is
                // closed either way.
                using (StreamWriter streamWriter = new StreamWriter(csvFile, true, Encoding.Default))
                {
                    foreach (string fileLine in fileLines)
                        streamWriter.WriteLine(fileLine);
                    streamWriter.Close();
                }
            }
            catch (System.Exception exption)
            {
                MessageBox.Show(exption.Message);
            }
        }
        #endregion
        private void button_PowerSet_Click(object sender, EventArgs e)
        {
            // The sender must be a DotNetBar ButtonX. Apply accepts digits only and clamps the
            // value to 10..100, so '5' becomes 10 and '250' becomes 100. The clamped value is then
            // written to the box, strPowerSet and the device.
            if (((DevComponents.DotNetBar.ButtonX)sender).Text == resourceManager.GetString("Edit"))
            {
                this.button_PowerSet.Text = resourceManager.GetString("Apply");
                this.txt_PowerSet.ReadOnly = false;
                write = true;
                this.txt_PowerSet.BackColor = Color.White;
            }
            else
            {
                #region 2012/7/2 增加输入验证 10~100
                if (!_Compare(txt_PowerSet))
                {
                    this.txt_PowerSet.Text = "";
                    this.txt_PowerSet.Focus();
                    return;
                }
                #endregion
                this.txt_PowerSet.BackColor = Color.FromArgb(224, 224, 224);
                this.button_PowerSet.Text = resourceManager.GetString("Edit");
                // Parses the same text that _Compare passed. A digit string beyond int range still
                // throws here.
                int ipowerset = int.Parse(txt_PowerSet.Text.Trim());
                ipowerset = Math.Max(10, ipowerset);
                ipowerset = Math.Min(100, ipowerset);
                txt_PowerSet.Text = ipowerset.ToString();
                strPowerSet = ipowerset.ToString();
                FiberLaser.PowerSetting_pecent = ipowerset;

                write = false;
                timer2_updateInfor.Enabled = true;
                this.txt_PowerSet.ReadOnly = true;
            }
        }
        /// <summary>
        /// 机器编码只能包含英文与数字
        /// </summary>
        private void txt_Machine_SN_TextChanged(object sender, EventArgs e)
        {
            // Removes each character matched by the U+4E00 to U+9FA5 range. It scans from the end
            // so that each removal leaves the lower indexes still to be checked in place. The
            // caret is then put at the end.
            if (txt_Set_Machine_SN.Text.Length > 0)
            {
                for (int i = txt_Set_Machine_SN.Text.Length - 1; i >= 0; i--)
                {
                    if (Regex.IsMatch(txt_Set_Machine_SN.Text.Substring(i, 1), @"^[\u4E00-\u9fa5]+$"))
                    {
                        txt_Set_Machine_SN.Text = txt_Set_Machine_SN.Text.Remove(i, 1);
                    }
                }
                txt_Set_Machine_SN.SelectionStart = txt_Set_Machine_SN.Text.Length;
            }
        }

        /// <summary>
        /// Flips between the two menu languages and sets the message box, check button and tooltip
        /// to match. With a worker present, languageChanged is set and the worker is asked to
        /// cancel. The UI culture and menus change at once, and worker-filled labels follow when a
        /// later Updatelanguage report arrives.
        /// </summary>
        private void LanguageSelected(object sender, EventArgs e)
        {
            if (chineseToolStripMenuItem.Checked)//中文
            {
                chineseToolStripMenuItem.Checked = false;
                this.englishToolStripMenuItem.Checked = true;
                myButtonCheck.CultureInfoEnglish = true;
                this.showMessage.Changelanguage("eng");
                toolTip1.SetToolTip(this.btn_UnlockMachine, "After three times before in alarm, can lock machine, click the button to unlock.");
            }
            else
            {
                chineseToolStripMenuItem.Checked = true;
                this.englishToolStripMenuItem.Checked = false;
                myButtonCheck.CultureInfoEnglish = false;
                this.showMessage.Changelanguage("Chinese");
                toolTip1.SetToolTip(this.btn_UnlockMachine, "前远光三次报警后，会锁定机器，点击此按钮将解锁。");
            }
            if (this.BackgroundWorkerUpdate != null)
            {
                languageChanged = true;
                this.BackgroundWorkerUpdate.CancelAsync();
                //等待进度结束改变主界面UI语言
                if (chineseToolStripMenuItem.Checked)
                {
                    // 'zh-CHS' is the legacy neutral Simplified Chinese culture. Only this
                    // thread's UI culture changes, and resourceManager lookups made without a
                    // culture use it.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CHS");
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-us");
                }
                UpDataMainFormUILanguage();
            }
            else//立即修改
            {
                if (chineseToolStripMenuItem.Checked)
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CHS");
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-us");
                }
                UpDataMainFormUILanguage();
                // Without a worker nothing is waiting on the flag, so it is cleared right after
                // the refresh.
                languageChanged = false;//刷新完界面之后再修改文本
            }
        }
        /// <summary>
        /// 转换主窗体界面语言
        /// </summary>
        private void UpDataMainFormUILanguage()
        {
            // Passes the form's resourceManager, whose lookups follow the UI culture set in
            // LanguageSelected.
            UpDataMainFormMenuLanguage(resourceManager);
        }
    }
}
