using System.Collections.Generic;
using Xunit;
using static MELTEVEX.Instr_Fiberlaser_200;

namespace MELTEVEX.Tests
{
    /// <summary>The driver's frame, scale and decoding rules, against the controller stand-in.</summary>
    public class DriverTests
    {
        [Fact]
        public void PowerTravelsInByteNineAndIsClampedToParamSpec()
        {
            using (Controller controller = new Controller())
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                laser.PowerSetting_pecent = 60;
                Assert.Equal(60, laser.PowerSetting_pecent);
                laser.PowerSetting_pecent = 150;
                Assert.Equal(ParamSpec.maxPowerSetting_pecent, laser.PowerSetting_pecent);
                laser.Close();
            }
        }

        /// <summary>
        /// 1000 comes back unchanged, while 3000 on the forward reference comes back as 2500 and
        /// 5000 on the backward one as 2000, so each reference has its own upper limit.
        /// </summary>
        [Fact]
        public void ReferenceVoltagesAreEightBitCodesOver2500mVClampedToParamSpec()
        {
            using (Controller controller = new Controller())
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                laser.ForwardOptRefVolt_mV = 1000;
                Assert.Equal(1000, laser.ForwardOptRefVolt_mV);
                laser.ForwardOptRefVolt_mV = 3000;
                Assert.Equal(2500, laser.ForwardOptRefVolt_mV);
                laser.BackwardOptRefVolt_mV = 5000;
                Assert.Equal(2000, laser.BackwardOptRefVolt_mV);
                // Each reference has its own register: the backward one leaves the forward one and
                // the over-voltage protection threshold as they were.
                laser.OverVoltageRef_mV = 1500;
                laser.ForwardOptRefVolt_mV = 1000;
                laser.BackwardOptRefVolt_mV = 500;
                Assert.Equal(new double[] { 1000, 500, 1500 }, new[] { laser.ForwardOptRefVolt_mV, laser.BackwardOptRefVolt_mV, laser.OverVoltageRef_mV });
                // A negative voltage is raised to 0, and an equipment ID of 300 is cut to 255, the
                // largest one-byte value.
                laser.RedLightRefVolt_mV = -5;
                Assert.Equal(0, laser.RedLightRefVolt_mV);
                laser.EquipmentID = 300;
                Assert.Equal(255, laser.EquipmentID);
                laser.Close();
            }
        }

        /// <summary>
        /// The override sets register 20 to 0x9C4, which is 2500; read as hundredths of a degree,
        /// that is 25 °C. Asking for pump 3's temperature throws rather than giving a value.
        /// </summary>
        [Fact]
        public void TheMachineTemperatureIsInHundredthsAndAPumpWithoutASensorThrows()
        {
            using (Controller controller = new Controller("20=9C4"))
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                Assert.Equal(25, laser.MachineTemperature_C);
                Assert.Throws<System.Exception>(() => laser.TemperaturePump(PumpEnum.pump_3));
                laser.Close();
            }
        }

        /// <summary>
        /// -5 and 7 come back with their sign, and -30 is raised to the lower limit of -20.
        /// </summary>
        [Fact]
        public void FullPowerCalibrationCarriesItsSignInByteOne()
        {
            using (Controller controller = new Controller())
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                laser.FullPowerVoltageCal_pecent = -5;
                Assert.Equal(-5, laser.FullPowerVoltageCal_pecent);
                laser.FullPowerVoltageCal_pecent = 7;
                Assert.Equal(7, laser.FullPowerVoltageCal_pecent);
                laser.FullPowerVoltageCal_pecent = -30;
                Assert.Equal(-20, laser.FullPowerVoltageCal_pecent);
                laser.Close();
            }
        }

        /// <summary>
        /// The override fills register 6B with all ones, and the first read turns that into the
        /// date below.
        /// </summary>
        [Fact]
        public void DatesAndTheClockAreStoredYearLowByteFirst()
        {
            using (Controller controller = new Controller("6B=FFFFFFFF"))
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                // An impossible date read back is held within range.
                Assert.Equal("9998-12-31", laser.MachineManufactureTime);
                // The setters take DateTime.ToString() in the current culture. The clock reads
                // back as year-month-day hour:minute:second without zero padding, and the
                // manufacture date keeps only the day.
                laser.MachineTime = new System.DateTime(2024, 3, 5, 14, 7, 9).ToString();
                Assert.Equal("2024-3-5 14:7:9", laser.MachineTime);
                laser.MachineManufactureTime = new System.DateTime(2023, 11, 30, 8, 0, 0).ToString();
                Assert.Equal("2023-11-30", laser.MachineManufactureTime);
                laser.Close();
            }
        }

        /// <summary>
        /// Each query gives a pair, the limit time and then the password. The override 1A=7 is the
        /// value CMD_S11 answers for slot 9.
        /// </summary>
        [Fact]
        public void PasswordSlotsPairALimitTimeWithAPassword()
        {
            using (Controller controller = new Controller("79=FFFFFFFF", "8A=2", "92=FFFFFFFF", "1A=7"))
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                Assert.Equal(new[] { 360, 123456 }, laser.QueryPassWord(SecurityType.Manufactor, 1));
                Assert.Equal(new[] { 0, 0 }, laser.QueryPassWord(SecurityType.Manufactor, 2));
                Assert.Equal(new[] { 2, 0 }, laser.QueryPassWord(SecurityType.Supplier, 3));
                // A slot outside 1..8 reads CMD_S11 twice.
                Assert.Equal(new[] { 7, 7 }, laser.QueryPassWord(SecurityType.Manufactor, 9));
                laser.Close();
            }
        }

        /// <summary>
        /// Status word 0x60008400 sets bits 10, 15, 29 and 30, and bit 15 is the forward-light lock
        /// behind StraightForwardLightAlarm. Register 51, set to 0, 1 and 5 here, picks which
        /// over-limit code ends the list.
        /// </summary>
        [Theory]
        [InlineData("0", new[] { ErrorCode.OverVoltageAlarm, ErrorCode.StraightForwardLightAlarm, ErrorCode.OverCurrentAlarm3, ErrorCode.OverLimitTime })]
        [InlineData("1", new[] { ErrorCode.OverVoltageAlarm, ErrorCode.StraightForwardLightAlarm, ErrorCode.OverCurrentAlarm3, ErrorCode.OverLimitTimeS })]
        [InlineData("5", new[] { ErrorCode.OverVoltageAlarm, ErrorCode.StraightForwardLightAlarm, ErrorCode.OverCurrentAlarm3, ErrorCode.OverLimitTimeM })]
        public void StatusBitsBecomeAlarmsAndTheLimitIndexNamesTheLimit(string limitIndex, ErrorCode[] expected)
        {
            using (Controller controller = new Controller("22=60008400", "51=" + limitIndex))
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                List<bool> locks = new List<bool>();
                laser.LockMachineCallBack += locks.Add;
                Assert.Equal(expected, laser.ErrorStatus.ToArray());
                laser.UnlockMachine();
                Assert.Equal(new[] { ErrorCode.OverVoltageAlarm, ErrorCode.OverCurrentAlarm3 }, laser.ErrorStatus.GetRange(0, 2).ToArray());
                Assert.Equal(new[] { true, false }, locks);
                laser.Close();
            }
        }

        /// <summary>
        /// A background thread reads the 5 V monitor while this thread reads the equipment ID,
        /// twenty times each over one driver. If their exchanges interleaved, a read could take the
        /// other's answer, so every value matching shows the driver keeps each request with its
        /// reply.
        /// </summary>
        [Fact]
        public void TheWindowAndItsBackgroundReadingsCanShareOneDriver()
        {
            using (Controller controller = new Controller())
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                List<double> voltages = new List<double>();
                System.Threading.Thread readings = new System.Threading.Thread(() =>
                {
                    for (int i = 0; i < 20; i++)
                        voltages.Add(laser.VoltageMonitor(voltage.P5V));
                });
                readings.Start();
                List<int> ids = new List<int>();
                for (int i = 0; i < 20; i++)
                    ids.Add(laser.EquipmentID);
                readings.Join();
                Assert.All(voltages, value => Assert.Equal(5, value));
                Assert.All(ids, id => Assert.Equal(1, id));
                Assert.True(laser.connected);
                laser.Close();
            }
        }

        /// <summary>
        /// An all-ones status word gives a null alarm list rather than every alarm, and the driver
        /// stays connected.
        /// </summary>
        [Fact]
        public void AnAllOnesStatusWordIsNoAnswer()
        {
            using (Controller controller = new Controller("22=FFFFFFFF"))
            {
                Instr_Fiberlaser_200 laser = controller.Driver();
                Assert.Null(laser.ErrorStatus);
                Assert.True(laser.Connected);
                laser.Close();
            }
        }
    }
}
