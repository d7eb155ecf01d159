/*
 * Drives the main window's settings handlers as a user would, by clicking buttons and typing into
 * boxes. Results are checked on the FiberLaser object, on the window's labels and on the log text
 * written since a mark. Click waits for the background reading worker to go idle before each
 * click, and Enter builds on it with the edit, type and apply sequence the buttons expect. Most
 * tests connect to a fresh Controller. Tests that expect warnings wrap everything in a Dialogs
 * scope and compare its Seen list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MELTEVEX.Tests.FormHelpers;

namespace MELTEVEX.Tests
{
    /// <summary>
    /// Power, output switch, remote mode, device and security settings through the main window's
    /// handlers, each read back from the controller stand-in's register.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>Clicks once the background readings are idle, as a user's click between two rounds.</summary>
        private static void Click(Form form, string button)
        {
            // Pumping messages until the worker is idle lets any pending round finish first, so
            // the click lands between two rounds rather than during one.
            PumpUntil(() => !Get<BackgroundWorker>(form, "BackgroundWorkerUpdate").IsBusy);
            Get<Button>(form, button).PerformClick();
        }

        /// <summary>Edit, type, Apply.</summary>
        private static void Enter(Form form, string button, string box, string text)
        {
            // The first click opens the box for editing. The tests show that an applied box turns
            // ReadOnly again and a rejected one stays editable.
            Click(form, button);
            Get<TextBox>(form, box).Text = text;
            // The second click applies. On rejected text the box stays open, so a retry only sets
            // Text and clicks once, as the tests below do.
            Click(form, button);
        }

        [Fact]
        public void PowerTakesDigitsOnlyClampedAndShowsOnTheNextReport()
        {
            // Only the non-digit entry raises a warning here; the out-of-range value is clamped
            // without one, so Seen holds a single text.
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                TextBox power = Get<TextBox>(form, "txt_PowerSet");
                // '7a' contains a letter, so the handler warns, clears the box and leaves it
                // editable.
                Enter(form, "button_PowerSet", "txt_PowerSet", "7a");
                Assert.Equal(new[] { "You can only enter a number" }, dialogs.Seen);
                Assert.Equal("", power.Text);
                Assert.False(power.ReadOnly);

                // The box is still in edit mode after the rejection, so a single click applies
                // this value.
                power.Text = "250";
                Click(form, "button_PowerSet");
                // 250 is above the top of the range and is written back as 100, both to the box
                // and to PowerSetting_pecent.
                Assert.Equal("100", power.Text);
                Assert.True(power.ReadOnly);
                Assert.Equal(100, Get<Instr_Fiberlaser_200>(form, "FiberLaser").PowerSetting_pecent);
                // The label is filled by the next reading round, not by the click, so the test
                // pumps until it shows.
                PumpUntil(() => Get<Label>(form, "lb_OutPutPower").Text == "100 %");
            }
        }

        [Fact]
        public void TheSwitchNeedsAConnectionAndTheTwentySecondRunEndsByItself()
        {
            // The mark limits the log text checked at the end to entries written during this test.
            long mark = LogMark();
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            using (TeldedorFiberLaser200W idle = NewEnglishForm())
            {
                // The form was never connected, so the switch must refuse with the not-connected
                // warning.
                idle.Show();
                Get<Button>(idle, "myBtn_Switch").PerformClick();
                Assert.Equal(new[] { "Machine not Connected！" }, dialogs.Seen);
            }
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                Instr_Fiberlaser_200 laser = Get<Instr_Fiberlaser_200>(form, "FiberLaser");
                // With the twenty-second box ticked, switching on also starts timer5_20S.
                Get<CheckBox>(form, "checkBox_20S").Checked = true;
                Click(form, "myBtn_Switch");
                Assert.True(laser.OutputEnable);
                Assert.True(Get<Timer>(form, "timer5_20S").Enabled);
                // Stopping the reading timer and waiting for the worker keeps background rounds
                // from running while the countdown ticks are driven by hand.
                Get<Timer>(form, "timer2_updateInfor").Enabled = false;
                PumpUntil(() => !Get<BackgroundWorker>(form, "BackgroundWorkerUpdate").IsBusy);
                // Ticks are called directly instead of waiting on the timer; one tick leaves 19
                // seconds.
                Call(form, "timer5_20S_Tick", null, EventArgs.Empty);
                Assert.Equal("Rest Time: 19 S", Get<Label>(form, "lb_20S_Status").Text);
                // Ticks 2 through 20 bring the total to twenty. At that point the label clears,
                // output turns off, power drops to 0 and the switch is unchecked.
                for (int second = 2; second <= 20; second++)
                    Call(form, "timer5_20S_Tick", null, EventArgs.Empty);
                Assert.Equal("", Get<Label>(form, "lb_20S_Status").Text);
                Assert.False(laser.OutputEnable);
                Assert.Equal(0, laser.PowerSetting_pecent);
                Assert.False(Get<myButtonCheckTest.myButtonCheck>(form, "myBtn_Switch").Checked);

                // A plain on and off pair after the timed run; the log must then hold both the
                // enable and the disable entries.
                Click(form, "myBtn_Switch");
                Assert.True(laser.OutputEnable);
                Click(form, "myBtn_Switch");
                Assert.False(laser.OutputEnable);
                string log = LogSince(mark);
                Assert.Contains("started Enable Laser", log);
                Assert.Contains("started Disable Laser", log);
            }
        }

        [Fact]
        public void RemoteLocksTheInputsAndLocalOpensThemAgain()
        {
            using (Controller controller = new Controller("07=1"))
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                Instr_Fiberlaser_200 laser = Get<Instr_Fiberlaser_200>(form, "FiberLaser");
                Control settings = Get<Control>(form, "groupBox_setting");
                // Entering remote mode also leaves output off, as the OutputEnable check shows.
                Click(form, "myBtn_Remote_Model");
                Assert.True(laser.Remote);
                Assert.False(laser.OutputEnable);
                // The controls are disabled on a later UI update, so the test pumps until all
                // three are off.
                PumpUntil(() => !settings.Enabled && !Get<Button>(form, "button_PowerSet").Enabled && !Get<Control>(form, "gb_Customer").Enabled);
                Click(form, "myBtn_Remote_Model");
                Assert.False(laser.Remote);
                // Back in local mode, the settings group, the switch and the customer group are
                // enabled again.
                PumpUntil(() => settings.Enabled && Get<Control>(form, "myBtn_Switch").Enabled && Get<Control>(form, "gb_Customer").Enabled);
            }
        }

        [Fact]
        public void LabelsInGroupBoxesKeepTheirPlaceAsPowerRemoteAndConnectionChange()
        {
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = NewEnglishForm())
            {
                form.Show();
                // Five labels inside group boxes; their Top values are recorded before any change
                // and compared at the end.
                string[] names = { "lb_COM_Tip", "lb_Connect_State", "lb_OutPutPower", "label_Remote_Sta", "lb_ZED_trackvalue" };
                int[] tops = names.Select(name => Get<Label>(form, name).Top).ToArray();
                // Connects through the port box and button directly, so the tops are captured
                // while the form is still unconnected.
                Get<ComboBox>(form, "combo_Port").Text = controller.Port;
                Get<Button>(form, "btn_Connect").PerformClick();
                // Each power value is followed by a remote and local round trip, so every watched
                // label changes text several times.
                foreach (string power in new[] { "80", "10" })
                {
                    Enter(form, "button_PowerSet", "txt_PowerSet", power);
                    PumpUntil(() => Get<Label>(form, "lb_OutPutPower").Text == power + " %");
                    Click(form, "myBtn_Remote_Model");
                    PumpUntil(() => Get<Label>(form, "label_Remote_Sta").Text == "Remote");
                    Click(form, "myBtn_Remote_Model");
                    PumpUntil(() => Get<Label>(form, "label_Remote_Sta").Text == "Local");
                }
                // Disconnecting is the last text change; after it, every label's Top must equal
                // its starting value.
                Click(form, "btn_Connect");
                Assert.Equal("Disconnected", Get<Label>(form, "lb_Connect_State").Text);
                Assert.Equal(tops, names.Select(name => Get<Label>(form, name).Top));
            }
        }

        [Fact]
        public void DeviceSettingsReachTheirRegisters()
        {
            long mark = LogMark();
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                // Selects the second page, where the device setting boxes and buttons are.
                Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
                Instr_Fiberlaser_200 laser = Get<Instr_Fiberlaser_200>(form, "FiberLaser");
                // 'x7' is rejected with a warning and the ID box stays editable, so setting 7
                // takes only one more click.
                Enter(form, "btn_Set_ID", "txt_Set_ID", "x7");
                Assert.Equal(new[] { "You can only enter a number" }, dialogs.Seen);
                Assert.False(Get<TextBox>(form, "txt_Set_ID").ReadOnly);
                Get<TextBox>(form, "txt_Set_ID").Text = "7";
                Click(form, "btn_Set_ID");
                // The value is entered as a current, but the register read back below is in mV.
                Enter(form, "btn_Set_RedCur", "txt_Set_RedCur", "10");
                Enter(form, "btn_Set_Ref_Ago", "txt_Set_Ref_Ago", "1000");
                Enter(form, "btn_Set_Ref_Back", "txt_Set_Ref_Back", "500");
                // '5x' is the second rejection, so Seen now holds two warnings.
                Enter(form, "btn_Set_FullPower", "txt_Set_FullPower", "5x");
                Assert.Equal(new[] { "You can only enter a number", "You can only enter a number" }, dialogs.Seen);
                Assert.False(Get<TextBox>(form, "txt_Set_FullPower").ReadOnly);
                // A negative percentage is accepted as entered and is read back below as -5.
                Get<TextBox>(form, "txt_Set_FullPower").Text = "-5";
                Click(form, "btn_Set_FullPower");
                // The non-ASCII character is dropped, leaving 'ABC12'. The stored text carries
                // trailing NUL characters, hence the TrimEnd.
                Enter(form, "btn_Set_Machine_SN", "txt_Set_Machine_SN", "AB中C12");
                // Stopping the reading timer and waiting for the worker means no round is running
                // while the values are checked.
                Get<Timer>(form, "timer2_updateInfor").Enabled = false;
                PumpUntil(() => !Get<BackgroundWorker>(form, "BackgroundWorkerUpdate").IsBusy);
                // 10 × 191 / 9.1 = 209.9 mV is DAC code 21, read back as 206 mV.
                Assert.Equal(new double[] { 7, 206, 1000, 500, -5 }, new double[] { laser.EquipmentID, laser.RedLightRefVolt_mV,
                    laser.ForwardOptRefVolt_mV, laser.BackwardOptRefVolt_mV, laser.FullPowerVoltageCal_pecent });
                Assert.Equal("ABC12", laser.SerialNumber.TrimEnd('\0'));
                // Fourteen letters are cut to the first twelve, 'ABCDEFGHIJKL'.
                Enter(form, "btn_Set_Machine_SN", "txt_Set_Machine_SN", "ABCDEFGHIJKLMN");
                Assert.Equal("ABCDEFGHIJKL", laser.SerialNumber.TrimEnd('\0'));

                // Changing either picker's Value updates its label at once, without an Apply
                // click. The time label shows its numbers without zero padding.
                Get<DateTimePicker>(form, "dateTimePicker_MachineTime").Value = new DateTime(2024, 3, 5, 14, 7, 9);
                Get<DateTimePicker>(form, "dateTimePicker_FactoryTime").Value = new DateTime(2023, 11, 30);
                Assert.Equal("2024-3-5 14:7:9", Get<Label>(form, "lb_SetMachineTime").Text);
                Assert.Equal("2023-11-30", Get<Label>(form, "lb_SetMachineManufactureTime").Text);
                string log = LogSince(mark);
                // Each setting writes a log line with its label and value; the serial number
                // logged is the truncated twelve-letter one.
                foreach (string entry in new[] { "Set Main Board ID：7", "Red Light Current：10", "ForwardLight Refrence Volt：1000", "BackwardLight Refrence Volt：500",
                    "FullPower Volt Adjust：-5", "Machine SN：ABCDEFGHIJKL" })
                    Assert.Contains(entry, log);
            }
        }

        [Fact]
        public void SecuritySettingsReachTheirRegistersAndTheLogMasksCodes()
        {
            long mark = LogMark();
            using (Dialogs dialogs = new Dialogs(DialogResult.OK))
            using (Controller controller = new Controller())
            using (TeldedorFiberLaser200W form = Connect(controller))
            {
                Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
                Instr_Fiberlaser_200 laser = Get<Instr_Fiberlaser_200>(form, "FiberLaser");
                // The limit time setting writes SecurityCode_Date.
                Enter(form, "btn_Set_LimitTime", "txt_Set_LimitTime", "360");
                Assert.Equal(360, laser.SecurityCode_Date);
                // Ten digits are refused: the box is cleared and stays editable. Seen later holds
                // only the one warning from '33a', so this refusal adds nothing to it.
                Enter(form, "btn_Set_SecurityCode", "txt_Set_SecurityCode", "1234567890");
                Assert.Equal("", Get<TextBox>(form, "txt_Set_SecurityCode").Text);
                Assert.False(Get<TextBox>(form, "txt_Set_SecurityCode").ReadOnly);
                Get<TextBox>(form, "txt_Set_SecurityCode").Text = "987654321";
                Click(form, "btn_Set_SecurityCode");
                Assert.Equal(987654321, laser.SecurityCode_PassWord);
                // The supplier setting writes the same SecurityCode_Date as limit time, so 360 is
                // overwritten with 400.
                Enter(form, "btn_Set_Supplier", "txt_Set_Supplier", "400");
                Assert.Equal(400, laser.SecurityCode_Date);
                // The supplier and decryption passwords both land in SecurityCode_PassWord, each
                // one overwriting the last.
                Enter(form, "btn_Set_Supplier_Password", "txt_Set_Supplier_Password", "2222");
                Assert.Equal(2222, laser.SecurityCode_PassWord);
                Enter(form, "btn_Set_DecryptionPassword", "txt_Set_DecryptionPassword", "3333");
                Assert.Equal(3333, laser.SecurityCode_PassWord);
                // '33a' is the only entry in this test that adds to Seen.
                Enter(form, "btn_Set_DecryptionPassword", "txt_Set_DecryptionPassword", "33a");
                Assert.Equal(new[] { "You can only enter a number" }, dialogs.Seen);
                Assert.False(Get<TextBox>(form, "txt_Set_DecryptionPassword").ReadOnly);
                // Limit time is logged in plain digits, but the security code appears only as six
                // asterisks and its digits never reach the log.
                string log = LogSince(mark);
                Assert.Contains("Setting.Limit time setting：360", log);
                Assert.Contains("Setting.Security code：******", log);
                Assert.DoesNotContain("987654321", log);
            }
        }
    }
}
