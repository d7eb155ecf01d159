/*
 * Drives a fiber laser controller over a serial port using fixed 11-byte frames, and exposes each
 * controller register as a property or method that reads or writes four data bytes. Each exchange
 * goes through Query: CombineCmd builds the frame, Send writes it, Query waits 30 ms, and
 * Recv_Send reads the 11-byte reply. Query then returns reply bytes 5 to 8. An exception inside
 * the exchange is caught, the caller gets four zero bytes, and the public connected flag turns
 * false. The properties turn those bytes into volts, millivolts, temperatures, percentages,
 * strings, dates or alarm lists, mostly by reading them as one little-endian 32-bit word with
 * all-FF meaning no value, and written values are clamped against ParamSpec limits first. Every
 * frame written or read is added as timestamped hex to a static log that all instances share. The
 * port opens on the first exchange.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Collections.Generic;

namespace MELTEVEX
{
    /// <summary>
    /// 打标机、切割机、焊接机系列专用激光器仪器调试。
    /// </summary>
    public class Instr_Fiberlaser_200
    {
        /// <summary>
        /// Signature of LockMachineCallBack. ErrorStatus passes true when the forward-light alarm
        /// bit is set in the status word and false when it is clear.
        /// </summary>
        public delegate void dLockMachineCallBack(bool locked);

        /// <summary>
        /// Picks the register pair that SecurityCode_PassWord and SecurityCode_Date use: the
        /// manufacturer code and date registers, or the supplier ones. The backing field starts as
        /// Manufactor, because that is the enum's zero value.
        /// </summary>
        public SecurityType Securitytype
        {
            get { return _securitytype; }
            set { _securitytype = value; }
        }

        /// <summary>
        /// 机器是否连接成功
        /// </summary>
        public bool Connected
        {
            // Probes the link by reading the firmware version, and is true only when that string
            // holds a '.' character, so each call costs a full serial exchange. A failed exchange
            // leaves zero bytes, which FirmWareVersion turns into four NUL characters, so the
            // result is false. Any exception thrown on the way also gives false.
            get { try { 
                string _FirmWareVersion= FirmWareVersion; 
                if (_FirmWareVersion.Contains('.'))
                return true;
            else return false; }
                catch { return false; }
            }
        }

        /// <summary>
        /// 通讯记录条数
        /// </summary>
        private int _data_trans
        {
            // Counts entries in the static log, so frames from every instance are included.
            get
            {
                return data_trans.Count;
            }
            // Any assignment empties the whole log, whatever value is given. Nothing else in the
            // class clears it.
            set
            {
                data_trans.Clear();
            }
        }
        /// <summary>
        /// The one port used by every exchange. Query also uses it as its lock object. The
        /// constructor configures it, and Send opens it on first use.
        /// </summary>
        SerialPort sp = new SerialPort();
        /// <summary>
        /// Milliseconds that Query waits after writing a frame before it starts to read the reply.
        /// </summary>
        private const int framOverTime = 30;
        /// <summary>
        /// Keeps the last value passed to PowerSetting_pecent, as given before clamping.
        /// </summary>
        private int outputPersent = 0;
        private SecurityType _securitytype;
        /// <summary>
        /// Result of the most recent exchange. Query sets it false when anything inside the
        /// exchange threw, and true otherwise. It reads true before any exchange has run.
        /// </summary>
        public bool connected = true;
        /// <summary>
        /// 固定8位16进制
        /// </summary>
        private enum CmmdEnum : int
        {
            /// <summary>
            /// 设备ID
            /// </summary>
            CMD_ID = 0x00,
            /// <summary>
            /// 固件版本
            /// </summary>
            CMD_VERSION = 0x01,
            /// <summary>
            /// 前向反馈参考电压
            /// </summary>
            CMD_PFD = 0x02,
            /// <summary>
            /// 后向光反馈参考电压
            /// </summary>
            CMD_PBD = 0x03,
            /// <summary>
            /// 输出功率
            /// </summary>
            CMD_POWER = 0x06,
            /// <summary>
            /// 开关输出
            /// </summary>
            CMD_SWITCH = 0x07,
            /// <summary>
            /// 过流1
            /// </summary>
            CMD_OVER_CURRENT1 = 0x08,
            /// <summary>
            /// 过流2
            /// </summary>
            CMD_OVER_CURRENT2 = 0x09,
            /// <summary>
            /// 过流3
            /// </summary>
            CMD_OVER_CURRENT3 = 0x0a,
            /// <summary>
            /// 24V电压
            /// </summary>
            CMD_24V = 0x0b,
            /// <summary>
            /// 报警信号
            /// </summary>
            CMD_ERRSIG = 0x0c,
            /// <summary>
            /// 红光灯参考电压
            /// </summary>
            CMD_REFRED = 0x0d,
            /// <summary>
            /// 5.0v电压监控
            /// </summary>
            CMD_S1 = 0x10,
            /// <summary>
            /// 2.5v电压监控
            /// </summary>
            CMD_S2 = 0x11,
            /// <summary>
            /// 3.3v电压监控
            /// </summary>
            CMD_S3 = 0x12,
            /// <summary>
            /// 12V电压监控
            /// </summary>
            CMD_S4 = 0x13,
            /// <summary>
            /// -12v电压监控
            /// </summary>
            CMD_S5 = 0x14,
            /// <summary>
            /// 温度监控
            /// </summary>
            CMD_S6 = 0x15,
            /// <summary>
            /// 湿度监控
            /// </summary>
            CMD_S7 = 0x16,
            CMD_S8 = 0x17,
            /// <summary>
            /// 24V电压监控
            /// </summary>
            CMD_S9 = 0x18,
            /// <summary>
            /// 1#泵浦管温度监控
            /// </summary>
            CMD_S10 = 0x19,
            /// <summary>
            /// 2#泵浦管温度监控
            /// </summary>
            CMD_S11 = 0x1a,
            /// <summary>
            /// 3#泵浦管温度监控
            /// </summary>
            CMD_S12 = 0x1b,
            /// <summary>
            /// 背光电流监测
            /// </summary>
            CMD_S13 = 0x1c,
            /// <summary>
            /// 返回激光强度监控
            /// </summary>
            CMD_S14 = 0x1d,
            /// <summary>
            /// MO泵浦管温度监控
            /// </summary>
            CMD_S15 = 0x1e,
            /// <summary>
            /// PA温度监控
            /// </summary>
            CMD_S16 = 0x1f,
            /// <summary>
            /// 机内温度
            /// </summary>
            CMD_TMP1 = 0x20,
            /// <summary>
            /// 机内湿度
            /// </summary>
            CMD_TMP2 = 0x21,
            /// <summary>
            /// 报警状态
            /// </summary>
            CMD_ERRSTAT = 0x22,
            /// <summary>
            /// 远程通讯
            /// </summary>
            CMD_REMOTE = 0x23,
            /// <summary>
            /// 负向光反馈参考电压
            /// </summary>
            CMD_DA4 = 0x25,
            /// <summary>
            /// 电流调制
            /// </summary>
            CMD_DA5 = 0x26,
            /// <summary>
            /// 过压过流参考电压
            /// </summary>
            CMD_DA6 = 0x27,
            /// <summary>
            /// 正向光反馈参考电压
            /// </summary>
            CMD_DA7 = 0x28,
            /// <summary>
            /// 868版本激光功率0-5v远程控制
            /// </summary>
            CMD_REMOTEVOL = 0x2a,
            /// <summary>
            /// 868版本激光焊接机输出开关状态指示
            /// </summary>
            CMD_OUTPUTST = 0x2b,
            /// <summary>
            /// 868版本激光焊接机输出功率满功率电压校准
            /// </summary>
            CMD_POWER_CALIB = 0x2c,
            /// <summary>
            /// 868返回光反馈PD电压比较阈值
            /// </summary>
            CMD_QBH = 0x2d,
            /// <summary>
            /// 终端制造日期
            /// </summary>
            CMD_MDATE = 0x32,
            /// <summary>
            /// 制造商验证码
            /// </summary>
            CMD_MCODE = 0x33,
            /// <summary>
            /// 供应商激活日期
            /// </summary>
            CMD_SDATE = 0x34,
            /// <summary>
            /// 供应商验证码
            /// </summary>
            CMD_SCODE = 0x35,
            /// <summary>
            /// 出光时间达到限制时间的索引数
            /// </summary>
            CMD_LimitTime_INDEX = 0x51,
            /// <summary>
            /// 本机SN1
            /// </summary>
            CMD_SN1 = 0x66,
            /// <summary>
            /// 本机SN2
            /// </summary>
            CMD_SN2 = 0x67,
            /// <summary>
            /// 本机SN3
            /// </summary>
            CMD_SN3 = 0x68,
            /// <summary>
            /// 系统上报时间1
            /// </summary>
            CMD_TIME1 = 0x69,
            /// <summary>
            /// 系统上报时间2
            /// </summary>
            CMD_TIME2 = 0x6a,
            /// <summary>
            /// 系统上报时间3
            /// </summary>
            CMD_TIME3 = 0x6b,
            /// <summary>
            /// 系统错误计数
            /// </summary>
            CMD_READERR = 0x6e,
            /// <summary>
            /// LIMITTIME_1
            /// </summary>
            CMD_HLimitTime1 = 0x78,
            /// <summary>
            /// LIMITTIME_2
            /// </summary>
            CMD_HLimitTime2 = 0x79,
            /// <summary>
            /// LIMITTIME_3
            /// </summary>
            CMD_HLimitTime3 = 0x7a,
            /// <summary>
            /// LIMITTIME_4
            /// </summary>
            CMD_HLimitTime4 = 0x7b,
            /// <summary>
            /// LIMITTIME_5
            /// </summary>
            CMD_HLimitTime5 = 0x7c,
            /// <summary>
            /// LIMITTIME_6
            /// </summary>
            CMD_HLimitTime6 = 0x7d,
            /// <summary>
            /// LIMITTIME_7
            /// </summary>
            CMD_HLimitTime7 = 0x7e,
            /// <summary>
            /// LIMITTIME_8
            /// </summary>
            CMD_HLimitTime8 = 0x7f,
            /// <summary>
            /// Manufacturer password registers. QueryPassWord reads register n here as the second
            /// value of pair n, after the matching CMD_HLimitTime register.
            /// </summary>
            CMD_HPassWord1 = 0x80,
            CMD_HPassWord2 = 0x81,
            CMD_HPassWord3 = 0x82,
            CMD_HPassWord4 = 0x83,
            CMD_HPassWord5 = 0x84,
            CMD_HPassWord6 = 0x85,
            CMD_HPassWord7 = 0x86,
            CMD_HPassWord8 = 0x87,
            /// <summary>
            /// SecSSWORD1
            /// </summary>
            CMD_SLimitTime1 = 0x88,
            /// <summary>
            /// SecSSWORD2
            /// </summary>
            CMD_SLimitTime2 = 0x89,
            /// <summary>
            /// SecSSWORD3
            /// </summary>
            CMD_SLimitTime3 = 0x8a,
            /// <summary>
            /// SecSSWORD4
            /// </summary>
            CMD_SLimitTime4 = 0x8b,
            /// <summary>
            /// SecSSWORD5
            /// </summary>
            CMD_SLimitTime5 = 0x8c,
            /// <summary>
            /// SecSSWORD6
            /// </summary>
            CMD_SLimitTime6 = 0x8d,
            /// <summary>
            /// SecSSWORD7
            /// </summary>
            CMD_SLimitTime7 = 0x8e,
            /// <summary>
            /// SecSSWORD8
            /// </summary>
            CMD_SLimitTime8 = 0x8f,
            /// <summary>
            /// Supplier password registers. QueryPassWord reads them as the second value of pair n,
            /// after the matching CMD_SLimitTime register.
            /// </summary>
            CMD_SPassWord1 = 0x90,
            CMD_SPassWord2 = 0x91,
            CMD_SPassWord3 = 0x92,
            CMD_SPassWord4 = 0x93,
            CMD_SPassWord5 = 0x94,
            CMD_SPassWord6 = 0x95,
            CMD_SPassWord7 = 0x96,
            CMD_SPassWord8 = 0x97,
            /// <summary>
            /// 解锁标志位
            /// </summary>
            CMD_UnlockMachine = 0xf6,
        }

        /// <summary>
        /// Bit masks of the 32-bit alarm status word, which ErrorStatus tests one by one. The last
        /// three members are not single status bits. They are tags that ErrorStatus adds in place
        /// of the time-limit bit, chosen by the index from OverLimitTime.
        /// </summary>
        public enum ErrorCode
        {
            /// <summary>
            ///过流3
            /// </summary>
            OverCurrentAlarm3 = 0x400, //10bit
            /// <summary>
            /// QCS报警
            /// </summary>
            QCS = 0x4000, //14bit
            /// <summary>
            /// 正向光反馈报警
            /// </summary>
            StraightForwardLightAlarm = 0x8000,//15bit
            /// <summary>
            /// 主板主板电池电量不足报警
            /// </summary>
            MotherboardBatteryShortageAlarm = 0x20000,//17bit
            /// <summary>
            /// 互锁报警
            /// </summary>
            InterLockingAlarm =	0x40000,//18bit
            /// <summary>
            /// 急停
            /// </summary>
            EmergeencyStop = 0x80000,//19bit
            /// <summary>
            /// 过流2
            /// </summary>
            OverCurrentAlarm2 = 0x100000,//20bit
            /// <summary>
            /// 温度报警2
            /// </summary>
            TemperatureAlarm2 = 0x400000,//22bit
            /// <summary>
            /// 温度报警1
            /// </summary>
            TemperatureAlarm1 = 0x1000000,//24bit
            /// <summary>
            /// 返回光强报警
            /// </summary>
            ReflectionPowerAlarm = 0x4000000,//26bit
            /// <summary>
            /// 输出功率报警
            /// </summary>
            OutPutPowerAlarm = 0x8000000,//27bit
            /// <summary>
            /// 过流1
            /// </summary>
            OverCurrentAlarm1 = 0x10000000,//28bit
            /// <summary>
            /// 28V输入过压
            /// </summary>
            OverVoltageAlarm = 0x20000000,//29bit
            /// <summary>
            /// 限制时间计数累计限制
            /// </summary>
            OverLimitTimeAlarm = 0x40000000,//30bit
            /// <summary>
            /// Added by ErrorStatus when OverLimitTime returns 1.
            /// </summary>
            OverLimitTimeS = 0x40000001,//30bit
            /// <summary>
            /// Added for any index other than 0 and 1, including the -99 that OverLimitTime returns
            /// for an all-FF reply.
            /// </summary>
            OverLimitTimeM = 0x40000002,
            /// <summary>
            /// Added when OverLimitTime returns 0. A failed exchange also yields 0, so it also ends
            /// up here.
            /// </summary>
            OverLimitTime = 0x40000003
            //31bit：错误计数达到上限限制功能，做保留用

        }

        /// <summary>
        /// The value CombineCmd puts in frame byte 3. Requests use Read or Write. The reply codes
        /// are listed here, but Query does not look at the type byte of a reply.
        /// </summary>
        private enum CmmdTypeEnum : int
        {
            /// <summary>
            /// 查询命令
            /// </summary>
            Read = 0x01,
            /// <summary>
            /// 写入命令
            /// </summary>
            Write = 0x02,
            /// <summary>
            /// 查询命令正确时控制板的应答
            /// </summary>
            ReplyReadCmd = 0x05,
            /// <summary>
            /// 写命令正确时控制板的应答
            /// </summary>
            ReplyWriteCmd = 0x06,
            /// <summary>
            /// 命令或参数错误时控制板的应答
            /// </summary>
            ErrorSymbolReply = 0x07,
            /// <summary>
            /// 强制清除错误符号
            /// </summary>
            ClearErrSymbol = 0x0f
        }

        /// <summary>
        /// 安全类型
        /// </summary>
        public enum SecurityType : int
        {
            /// <summary>
            /// 制造商
            /// </summary>
            Manufactor = 0,
            /// <summary>
            /// 供应商
            /// </summary>
            Supplier = 1
        }

        /// <summary>
        /// Timestamped hex log of every frame sent (marked --&gt;&gt;) and received (marked
        /// &lt;&lt;--). It is static, so it gathers frames from all instances, and it only grows
        /// until _data_trans is assigned.
        /// </summary>
        private static List<string> data_trans = new List<string>();

        /// <summary>
        /// Sets 115200 baud, 8 data bits, no parity, one stop bit, and one-second read and write
        /// timeouts. This happens only when the name starts with COM in any letter case; otherwise
        /// the port keeps its default settings. The port is not opened here, and a null name throws
        /// at ToUpper.
        /// </summary>
        public Instr_Fiberlaser_200(string portName)
        {
            if (portName.ToUpper().StartsWith("COM"))
            {
                sp.PortName = portName; sp.BaudRate = 115200; sp.DataBits = 8; sp.Parity = Parity.None; sp.StopBits = StopBits.One; sp.ReadTimeout = 1000; sp.WriteTimeout = 1000;

            }
        }

        /// <summary>
        /// 从机接受并发送通讯协议
        /// </summary>
        private byte[] Recv_Send()
        {
            // A reply frame has the same fixed 11 bytes that CombineCmd builds for a request. The
            // whole frame is logged and returned, and Query picks the data bytes out of it. A read
            // timeout throws out of here and is caught in Query.
            byte[] data_recv = new byte[11];
            // One Read call may return fewer than 11 bytes, so it reads on until the frame is
            // whole; a reply that stops short ends in the port's read timeout.
            for (int got = 0; got < 11; )
                got += sp.Read(data_recv, got, 11 - got);
            // Starts as null. Appending a string to null gives just that string, so the first
            // byte's hex begins the text. Each byte adds two uppercase hex digits, 22 characters
            // in all.
            string drecv = null;
            for (int ii = 0; ii < 11; ii++)
            {
                drecv += data_recv[ii].ToString("X2");
            }
            // The format puts the time, with four digits of fractional seconds, in front of the
            // arrow marker. Received frames carry <<-- and sent frames carry -->>.
            data_trans.Add(System.DateTime.Now.ToString("HH:mm:ss:ffff<<--: ") + drecv);

            return data_recv;
        }

        /// <summary>
        /// 主机发送通讯协议
        /// </summary>
        /// <param name="dataWrite"></param>
        private void Send(byte[] dataWrite)
        {
            // The port is opened by the first exchange, not by the constructor. Open throws if the
            // port is missing or in use, and Query catches that.
            if (!sp.IsOpen)
                sp.Open();
            // Both buffers are emptied before writing, so bytes left over from an earlier late or
            // partial reply are not read as this command's reply.
            sp.DiscardInBuffer();
            sp.DiscardOutBuffer();
            sp.Write(dataWrite, 0, dataWrite.Length);

            string data_send = null;
            // Logs only the first 11 bytes, so dataWrite must be at least 11 bytes long.
            // CombineCmd always builds exactly 11.
            for (int ii = 0; ii < 11; ii++)
            {
                data_send += dataWrite[ii].ToString("X2");
            }
            data_trans.Add(System.DateTime.Now.ToString("HH:mm:ss:ffff-->>: ") + data_send);
        }

        /// <summary>
        /// 发送命令并返回应答的数据域。
        /// </summary>
        /// <param name="cmdType"></param>
        /// <param name="cmd"></param>
        /// <param name="dataToWrite"></param>
        /// <returns></returns>
        private byte[] Query(CmmdTypeEnum cmdType, CmmdEnum cmd, byte[] dataToWrite)
        {
            // Builds the 11-byte request. dataToWrite must hold at least four bytes, or CombineCmd
            // throws IndexOutOfRangeException before the lock is taken.
            byte[] readCmd = CombineCmd(cmdType, cmd, dataToWrite);
            // The default result. If anything inside the exchange throws, the caller gets four
            // zero bytes. Most getters then read that as a value of zero rather than as the all-FF
            // no-value marker.
            byte[] value = { 0x00, 0x00 ,0x00,0x00};
            string err = null;
            // The window's handlers and its background readings share this port, so one exchange
            // finishes before the next one starts.
            lock (sp)
            try
            {
                Send(readCmd);
                // Gives the controller time to answer before reading starts. The read itself still
                // waits up to the one-second ReadTimeout for any bytes that have not yet arrived.
                System.Threading.Thread.Sleep(framOverTime);

                byte[] recv = Recv_Send();
                // recv is always 11 bytes long, so this copy always runs.
                if (recv.Length == 11)
                {
                    // Reply bytes 5 to 8 are the data field, at the same positions as in the
                    // request. The reply's header, type byte and command byte are not examined, so
                    // any full 11-byte reply is accepted.
                    value[0] = recv[5];
                    value[1] = recv[6];
                    value[2] = recv[7];
                    value[3] = recv[8];
                }
            }
            catch (Exception error)
            {
                // An exception such as a read timeout or a port that cannot be opened is only used
                // to mark the link down. The caller still receives the zero bytes.
                err = error.ToString();
            }
            // Runs after the lock has been released. With several threads calling, the flag shows
            // whichever exchange set it last.
            if (err != null)  connected = false;  else connected = true;
            return value;
        }

        /// <summary>
        ///组合通信帧
        /// </summary>
        /// <param name="cmdType"></param>
        /// <param name="cmd"></param>
        /// <param name="dataToWrite"></param>
        /// <returns></returns>
        private byte[] CombineCmd(CmmdTypeEnum cmdType, CmmdEnum cmd, byte[] dataToWrite)
        {
            // Frame layout: bytes 0 to 2 are the fixed header AB CD FF, byte 3 is the command
            // type, byte 4 the command code, bytes 5 to 8 the four data bytes, and bytes 9 and 10
            // are zero. For example, a read of CMD_VERSION with zero data gives AB CD FF 01 01 00
            // 00 00 00 00 00.
            byte[] cmdBytes = new byte[11];
            cmdBytes[0] = 0xab;
            cmdBytes[1] = 0xcd;
            cmdBytes[2] = 0xff;
            // Every CmmdTypeEnum and CmmdEnum value fits in one byte, so these conversions cannot
            // overflow.
            cmdBytes[3] = System.Convert.ToByte((int)cmdType);
            cmdBytes[4] = System.Convert.ToByte((int)cmd);
            cmdBytes[5] = dataToWrite[0];
            cmdBytes[6] = dataToWrite[1];
            cmdBytes[7] = dataToWrite[2];
            cmdBytes[8] = dataToWrite[3];
            // A power-setting write is the only case where the value travels in byte 9 instead of
            // byte 5. Writing 50 (0x32) gives AB CD FF 02 06 00 00 00 00 32 00. Reads of CMD_POWER
            // keep the normal layout.
            if (cmdType == CmmdTypeEnum.Write && cmd == CmmdEnum.CMD_POWER)
            {
                cmdBytes[9] = cmdBytes[5];
                cmdBytes[5] = 0x00;
            }
            cmdBytes[10] = 0x00;
            return cmdBytes;
        }

        public void Close()
        {
            // Releases the serial port. The log, the connected flag and the other fields are left
            // as they are.
            sp.Dispose();
        }



        /// <summary>
        /// 设备ID号 读0x00,写0x00
        /// </summary>
        public int EquipmentID
        {
            get
            {
                // Only the low data byte is used, so the ID read back is between 0 and 255.
                byte[] dataToWrite = { 0x00, 0x00 ,0x00,0x00};
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_ID, dataToWrite);
                return read[0];
            }
            set
            {
                int data = value;
                // Clamps to the ParamSpec limits before the byte conversion. Convert.ToByte throws
                // OverflowException if the clamped value falls outside 0 to 255.
                if (value >= ParamSpec.maxEquipmentID)
                {
                    data = ParamSpec.maxEquipmentID;
                }
                if (value <= ParamSpec.minEquipmentID)
                {
                    data = ParamSpec.minEquipmentID;
                }
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_ID, dataToWrite);
            }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber
        {
            get
            {
                // The serial number is 12 characters, stored four per register in CMD_SN1, CMD_SN2
                // and CMD_SN3, one byte per character in ascending order. Reading it takes three
                // separate exchanges.
                string result = "";
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_SN1, dataToWrite);
                for (int i = 0; i < 4; i++)
                {
                    // Each byte becomes the character with that code. Zero padding written by the
                    // setter comes back as NUL characters and is not trimmed, so the result always
                    // has 12 characters.
                    result += (Char)read[i];
                }
                byte[] read2 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_SN2, dataToWrite);
                for (int i = 0; i < 4; i++)
                {
                    result += (Char)read2[i];
                }
                byte[] read3 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_SN3, dataToWrite);
                for (int i = 0; i < 4; i++)
                {
                    result += (Char)read3[i];
                }
                return result;
            }

            set
            {
                // A null value throws here. Characters after the twelfth are dropped, and shorter
                // text is padded with zero bytes. For example, "AB" is sent as 41 42 00 00, then
                // 00 00 00 00 twice.
                char[] buff = value.ToCharArray();
                byte[] string2ByteArray = new byte[12];       //共12个字符
                //前12个字符存进去,肯定存得进去
                for (int i = 0; i < 12; i++)
                {
                    // Convert.ToByte(char) throws OverflowException for any character whose code
                    // is above 255. That happens before any register is written only if the bad
                    // character is in the first twelve.
                    if (i <= buff.Length - 1)
                    { string2ByteArray[i] = Convert.ToByte(buff[i]); }
                    else
                    { string2ByteArray[i] = 0x00; }
                }
                // CMD_SN1 is the same register that MachineSN reads and writes, so setting either
                // property changes the first four characters, or the number, that the other one
                // returns.
                byte[] dataToWrite1 = { string2ByteArray[0], string2ByteArray[1], string2ByteArray[2], string2ByteArray[3] };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_SN1, dataToWrite1);
                byte[] dataToWrite2 = { string2ByteArray[4], string2ByteArray[5], string2ByteArray[6], string2ByteArray[7] };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_SN2, dataToWrite2);
                byte[] dataToWrite3 = { string2ByteArray[8], string2ByteArray[9], string2ByteArray[10], string2ByteArray[11] };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_SN3, dataToWrite3);
            }

        }
        /// <summary>
        ///远程控制状态
        /// </summary> 
        public bool Remote
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_REMOTE, dataToWrite);
                // Any low byte other than 1 reads as false.
                return read[0] == 1;
            }
            set
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Convert.ToByte(bool) gives 1 for true and 0 for false.
                dataToWrite[0] = Convert.ToByte(value);
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_REMOTE, dataToWrite);
            }
        }
        /// <summary>
        /// 固件版本 读0x01
        /// </summary>
        public string FirmWareVersion
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_VERSION, dataToWrite);
                //最高位置零
                read[3] = (byte)(read[3] & 0x7f);
                // Hex digits are joined from byte 3 down to byte 0, which turns the little-endian
                // bytes into one big-endian hex string. Bytes 10 00 00 00 give "00000010", which
                // is 16. With bit 31 cleared above, the value parsed below is never negative.
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return "";
                }
                else
                {
                    // The decimal value is cut into four two-digit groups, and each group becomes
                    // the character with that code, not digit text. For example, 12345678 gives
                    // characters with codes 12, 34, 56 and 78. The first group can go above 99
                    // when the value is large.
                    int resultValue = Convert.ToInt32(resultString, 16);
                    char[] dataChar = new char[4];
                    //转换
                    dataChar[0] = Convert.ToChar(resultValue / 1000000);
                    dataChar[1] = Convert.ToChar(resultValue % 1000000 / 10000);
                    dataChar[2] = Convert.ToChar(resultValue % 10000 / 100);
                    dataChar[3] = Convert.ToChar(resultValue % 100);
                    resultString = "";
                    for (int i = 0; i < 4; i++)
                    {
                        resultString += dataChar[i].ToString();
                    }
                    return resultString;
                }
            }
        }
        /// <summary>
        /// 前向光束检测参考电压(3.3V电压
        /// </summary>
        public double ForwardOptRefVolt_mV
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_PFD, dataToWrite);
                // The reference is stored in steps of 2500/255 mV. Raw 102 reads as 102/255*2500 =
                // 1000 mV. An all-FF word is reported as -1.
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return -1;
                }
                else
                {
                    double resultValue = Convert.ToInt32(resultString, 16);
                    resultValue = (resultValue / 255) * 2500;

                    return Math.Round(resultValue,0);
                }
            }
            set
            {
                double data = value;
                if (value >= ParamSpec.maxForwardOptRefVolt_mV)
                {
                    data = ParamSpec.maxForwardOptRefVolt_mV;
                }
                if (value <= ParamSpec.minForwardOptRefVolt_mV)
                {
                    data = ParamSpec.minForwardOptRefVolt_mV;
                }
                // Reverses the getter's scaling: 1000 mV becomes 102. Convert.ToByte rounds to the
                // nearest integer, with ties going to even, and throws if the result falls outside
                // 0 to 255. A round trip of 1234 mV sends 126, which reads back as 1235 mV.
                data = (data /2500) * 255;
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_PFD, dataToWrite);
            }
        }
        /// <summary>
        /// 正向光束检测电压
        /// </summary>
        public double ForwardOptVolt_mV
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Reads the CMD_S13 channel as a 12-bit sample on a 3.3 V scale and returns volts
                // rather than millivolts. Raw 2048 gives 2048/4096*3.3 = 1.65.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_S13, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                //判断返回信息是否成功
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return -1;
                }
                else
                {
                    int resultValue = Convert.ToInt32(resultString, 16);
                    double volts = resultValue / 4096.0 *3.3;
                    return Math.Round(volts, 2);
                }
            }
        }

        /// <summary>
        ///机器SN码
        /// </summary> 
        public long MachineSN
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Reads the CMD_SN1 register, which also holds the first four serial-number
                // characters, as one little-endian 32-bit number.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_SN1, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                //判断返回信息是否成功
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return -1;
                }
                else
                {
                    // Parsing eight hex digits as Int64 keeps words with the top bit set positive.
                    // Every value except the all-FF one therefore comes back between 0 and
                    // 4294967294.
                    Int64 resultValue = Convert.ToInt64(resultString, 16);
                    return resultValue;
                }
            }
            set
            {
                long data = value;
                if (value >= ParamSpec.maxMachineSN)
                {
                    data = ParamSpec.maxMachineSN;
                }
                if (value <= ParamSpec.minMachineSN)
                {
                    data = ParamSpec.minMachineSN;
                }
                // Splits the value into bytes, lowest first, so 0x01020304 is sent as 04 03 02 01.
                // Convert.ToByte throws if the clamped value is negative or above 0xFFFFFFFF.
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                dataToWrite[3] = Convert.ToByte(data / 0x1000000);
                dataToWrite[2] = Convert.ToByte((data % 0x1000000) / 0x10000);
                dataToWrite[1] = Convert.ToByte((data % 0x10000) / 0x100);
                dataToWrite[0] = Convert.ToByte(data % 0x100);
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_SN1, dataToWrite);
            }
        }
        /// <summary>
        /// 后向光束检测参考电压(3.3V电压)
        /// </summary>
        public double BackwardOptRefVolt_mV
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_PBD, dataToWrite);
                // Uses the same 2500/255 mV step scaling, and the same -1 for an all-FF word, as
                // ForwardOptRefVolt_mV.
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");

                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return -1;
                }
                else
                {
                    double resultValue = Convert.ToInt32(resultString, 16);
                    resultValue = (resultValue / 255) * 2500;
                    return Math.Round(resultValue, 0);
                }
            }
            set
            {
                double data = value;
                if (value >= ParamSpec.maxBackwardOptRefVolt_mV)
                {
                    data = ParamSpec.maxBackwardOptRefVolt_mV;
                }
                if (value <= ParamSpec.minBackwardOptRefVolt_mV)
                {
                    data = ParamSpec.minBackwardOptRefVolt_mV;
                }
                // Raw steps = mV / 2500 * 255, rounded by Convert.ToByte. For example, 500 mV is
                // sent as 51.
                data = (data /2500) * 255;
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_PBD, dataToWrite);
            }
        }
        /// <summary>
        /// 机内温度
        /// </summary>
        public double MachineTemperature_C
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // The controller reports hundredths of a degree, and NaN stands for the all-FF reply.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_TMP1, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                //判断返回信息是否成功
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return double.NaN;
                }
                else
                {
                    int resultValue = Convert.ToInt32(resultString, 16);
                    // The value is in hundredths: raw 2534 gives 25.34. No rounding is applied.
                    double temperature = resultValue / 100.0;
                    return temperature;
                }
            }

        }
        /// <summary>
        /// 本机提供的输出功率参考值
        /// </summary>
        public int FullPowerVoltageCal_pecent
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // The value is stored as sign and magnitude: byte 0 holds the size, and byte 1 is
                // 1 for positive or 0 for negative. Bytes 05 00 read as -5 and 05 01 read as 5.
                // The zero bytes from a failed exchange read as 0.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_POWER_CALIB, dataToWrite);
                int result = read[0];
                if (read[1] == 0x00)
                    result *= -1;
                return result;
            }

            set
            {
                int data = value;
                if (value >= ParamSpec.maxFullPwrOutputPowerCal_pecent)
                {
                    data = ParamSpec.maxFullPwrOutputPowerCal_pecent;
                }
                if (value <= ParamSpec.minFullPwrOutputPowerCal_pecent)
                {
                    data = ParamSpec.minFullPwrOutputPowerCal_pecent;
                }
                // A negative value is sent as its magnitude with sign byte 0, so -5 becomes 05 00.
                // Zero is sent as 00 01. Convert.ToByte throws if the magnitude is above 255.
                int positive = 1;
                if (data < 0)
                {
                    positive = 0;
                    data = -data;
                }

                byte[] dataToWrite = { Convert.ToByte(data), Convert.ToByte(positive), 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_POWER_CALIB, dataToWrite);
            }

        }
        /// <summary>
        /// 输出激光
        /// </summary>
        public bool OutputEnable
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_SWITCH, dataToWrite);
                // Any nonzero low byte counts as on.
                return Convert.ToBoolean(read[0]);
            }
            set
            {
                int data = 0;
                if (value == true)
                {
                    data = 1;
                }
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_SWITCH, dataToWrite);
            }
        }
        /// <summary>
        /// 红光灯参考电压(3.3V电压)
        /// </summary>
        public double RedLightRefVolt_mV
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_REFRED, dataToWrite);
                // Same register layout, step scaling and -1 for all-FF as the other reference
                // voltages.
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");

                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return -1;
                }
                else
                {
                    double resultValue = Convert.ToInt32(resultString, 16);
                    resultValue = (resultValue / 255) * 2500;
                    return Math.Round(resultValue, 0);
                }
            }
            set
            {
                double data = value;
                // These checks use strict comparisons while the other setters use >= and <=. The
                // clamped result is the same either way.
                if (value > ParamSpec.maxRedLightRefVolt_mV)
                {
                    data = ParamSpec.maxRedLightRefVolt_mV;
                }
                if (value < ParamSpec.minRedLightRefVolt_mV)
                {
                    data = ParamSpec.minRedLightRefVolt_mV;
                }
                data = (data / 2500) * 255;
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_REFRED, dataToWrite);
            }
        }

        /// <summary>
        /// Selects both the monitoring register and the divider formula that VoltageMonitor
        /// applies.
        /// </summary>
        public enum voltage
        {
            P5V = 0x01,
            P2_5V = 0x02,
            P3_3V = 0x03,
            P12V = 0x04,
            N12V = 0x05,
            P24V = 0x06
        }

        public double VoltageMonitor(voltage pumpNum)
        {
            // Maps each supply rail to its monitoring register: +5 V to CMD_S1 through -12 V to
            // CMD_S5 in order, and +24 V to CMD_S9.
            CmmdEnum _cmmd = CmmdEnum.CMD_S2;
            switch (pumpNum)
            {
                case voltage.P5V:
                    _cmmd = CmmdEnum.CMD_S1; break;
                case voltage.P2_5V:
                    _cmmd = CmmdEnum.CMD_S2; break;
                case voltage.P3_3V:
                    _cmmd = CmmdEnum.CMD_S3; break;
                case voltage.P12V:
                    _cmmd = CmmdEnum.CMD_S4; break;
                case voltage.N12V:
                    _cmmd = CmmdEnum.CMD_S5; break;
                case voltage.P24V:
                    _cmmd = CmmdEnum.CMD_S9; break;
                default:
                    new Exception("Invild pump number!");
                    break;
            }
            byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
            byte[] read = Query(CmmdTypeEnum.Read, _cmmd, dataToWrite);
            string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
            //判断返回信息是否成功
            if (resultString.ToUpper() == "FFFFFFFF")
            {
                return double.NaN;
            }
            else
            {
                // Every rail starts from the same 12-bit sample on a 3.3 V scale, and each case
                // then applies its own divider ratio. The result is rounded to two decimals.
                int resultValue = Convert.ToInt32(resultString, 16);

                double volts = -99;

                switch (pumpNum)
                {
                    case voltage.P5V:
                        // Raw 3100 gives 3100/4096*3.3 = 2.498 V, which /10*20 is 4.995, returned
                        // as 5.00.
                        volts = resultValue / 4096.0 * 3.3 / 10 * 20;
                        break;
                    case voltage.P2_5V:
                        volts = resultValue / 4096.0 * 3.3;
                        break;
                    case voltage.P3_3V:
                        volts = resultValue / 4096.0 * 3.3 / 10 *12.2;
                        break;
					case voltage.P12V:
                        // Raw 2000 gives 1.611 V, which /2.2*12.2 is 8.936, returned as 8.94.
                        volts = resultValue / 4096.0 * 3.3 /2.2 *12.2;
                        break;
					case voltage.N12V:
                        // The negative rail is rebuilt from an offset and a ratio. Raw 0 gives
                        // -((0+12)/10*10.5 - 3.3) = -9.3. Raw 2048 (1.65 V) gives -(13.65/10*10.5
                        // - 3.3) = -11.03.
                        volts = -(((resultValue / 4096.0 * 3.3 ) +12) / 10*10.5 -3.3 );
                        break;
                    case voltage.P24V:
                        // Raw 3000 gives 2.417 V, which times 10.4 is 25.137, returned as 25.14.
                        volts = resultValue / 4096.0 * 3.3 / 1 * 10.4;
                        break;
                    default:
                        new Exception("Invild pump number!");
                        break;
                }
                return Math.Round(volts, 2);
            }
        }

        public enum PumpEnum : int
        {
            pump_1 = 0x01,
            pump_2 = 0x02,
            pump_3 = 0x03,
            pump_4 = 0x04,
            pump_5 = 0x05,
            pump_6 = 0x06
        }

        /// <summary>
        /// 读取泵浦管温度
        /// </summary>
        public double TemperaturePump(PumpEnum pumpNum)
        {

            CmmdEnum _cmmd = CmmdEnum.CMD_S2;
            // Only pump_1 and pump_2 are mapped (to CMD_S15 and CMD_S16); every other pump number
            // throws.
            switch (pumpNum)
            {
                case PumpEnum.pump_1:
                    _cmmd = CmmdEnum.CMD_S15; break;
                case PumpEnum.pump_2:
                    _cmmd = CmmdEnum.CMD_S16; break;
                default:
                    throw new Exception("Invild pump number!");
            }

            byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
            byte[] read = Query(CmmdTypeEnum.Read, _cmmd, dataToWrite);
            string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
            //判断返回信息是否成功
            if (resultString.ToUpper() == "FFFFFFFF")
            {
                return double.NaN;
            }
            else
            {
                int resultValue = Convert.ToInt32(resultString, 16);

                double ixValue = -9999;
                double tValue = -9999;

                // The sample becomes a voltage v, and then the ratio ix = 10·v/(2.5 − v). For v =
                // 1.25 V this gives ix = 10.
                double volts = resultValue / 4096.0 * 3.3;

                // v crosses 2.5 V between raw 3103 and 3104, so the division never meets exactly
                // zero. Above that point ix is negative and falls into the first curve below.
                ixValue = 10 * volts / (2.5 - volts);

                //温度区间函数矫正
                double factor0 = -0.033655;
                double factor1 = 1.108054;
                double factor2 = -14.632026;
                double factor3 = 94.277631;
                // Two cubic fits in ix are split at ix = 30; every reading takes one of the two
                // branches, which replace the starting coefficients. For ix = 10 the first fit
                // gives -0.002026·1000 + 0.156721·100 − 4.8895·10 + 79.207709 ≈ 43.96.
                if (ixValue <= 30)
                {
                    factor0 = -0.002026;
                    factor1 = 0.156721;
                    factor2 = -4.8895;
                    factor3 = 79.207709;
                }
                else
                {
                    factor0 = -0.000031;
                    factor1 = 0.009129;
                    factor2 = -1.082565;
                    factor3 = 44.277871;
                }

                tValue = factor0 * Math.Pow(ixValue, 3) + factor1 * Math.Pow(ixValue, 2) +factor2 * ixValue + factor3;

                return Math.Round(tValue, 2);
            }
        }

        /// <summary>
        /// 读取泵浦管电流 1-#2,2-#4,3-#6
        /// </summary>
        public double CurrentPump(PumpEnum pumpNum)
        {

            CmmdEnum _cmmd = CmmdEnum.CMD_S11;
            // Pump numbers other than 1..3 throw.
            switch (pumpNum)
            {
                case PumpEnum.pump_1:
                    _cmmd = CmmdEnum.CMD_S10; break;
                case PumpEnum.pump_2:
                    _cmmd = CmmdEnum.CMD_S11; break;
                case PumpEnum.pump_3:
                    _cmmd = CmmdEnum.CMD_S12; break;
                default:
                    throw new Exception("Invild pump number!");
            }
            byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
            byte[] read = Query(CmmdTypeEnum.Read, _cmmd, dataToWrite);
            string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
            //判断返回信息是否成功
            if (resultString.ToUpper() == "FFFFFFFF")
            {
                return double.NaN;
            }
            else
            {
                int resultValue = Convert.ToInt32(resultString, 16);

                // Raw 1241 gives 1241/4096*3.3 = 0.9998 V, which times 10 is returned as 10.00.
                double amps = resultValue / 4096.0 * 3.3 * 10;

                return Math.Round(amps, 2);
            }
        }

        /// <summary>
        /// 读取光电模块内置温度值
        /// </summary>
        public double TemperatureOptiModule_C
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Reads the same CMD_TMP1 register with the same hundredths scaling as
                // MachineTemperature_C, so the two properties return the same value.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_TMP1, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                //判断返回信息是否成功
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return double.NaN;
                }
                else
                {
                    int resultValue = Convert.ToInt32(resultString, 16);
                    double temperature = resultValue / 100.0;

                    return temperature;
                }
            }
        }

        /// <summary>
        /// 输出功率比例0-100
        /// 下位机是0-255
        /// </summary>
        public int PowerSetting_pecent
        {
            get
            {
                byte[] dataToRead = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_POWER, dataToRead);
                // Returns the raw low data byte from the reply, without any scaling.
                return read[0];
            }

            set
            {
                // Stored before clamping, so it keeps the caller's value even when the value
                // actually sent is different.
                outputPersent = value;
                int data = value;
               
                if (value >= ParamSpec.maxPowerSetting_pecent)
                {
                    data = ParamSpec.maxPowerSetting_pecent;
                }
                if (value <= ParamSpec.minPowerSetting_pecent)
                {
                    data = ParamSpec.minPowerSetting_pecent;
                }

                // CombineCmd moves this byte from frame byte 5 to byte 9 for this write.
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_POWER, dataToWrite);
            }
        }

        /// <summary>
        /// 返回输出开关状态  0 关, 1 开
        /// </summary>
        public int OutPutStatus
        {
            get
            {
                byte[] dataToRead = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_OUTPUTST, dataToRead);
                // Returns the raw low byte of CMD_OUTPUTST.
                return read[0];
            }
        }

        /// <summary>
        /// 读取0-5V输入作为功率白分比的大小
        /// </summary>
        public double PowerSetting_pecent_Remote
        {
            get
            {
                byte[] dataToRead = { 0x00, 0x00, 0x00, 0x00 };
                // Makes three exchanges in all: the remote input level, the output state, and the
                // calibration read through FullPowerVoltageCal_pecent.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_REMOTEVOL, dataToRead);
                byte[] read2 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_OUTPUTST, dataToRead);

                int READ_POWER_TOTAL = FullPowerVoltageCal_pecent;
                // The input byte is scaled with 245 as full scale. Raw 122 gives 49.8, returned as
                // 50, and raw 245 gives exactly 100.
                double result = 100.0 * read[0] / 245;
                //当处于开启状态的 时候才能调节
                if (read2[0] != 0)
                {
                    // While the output is on, values under 10 are raised to 10 and values over 98
                    // jump to 100. So raw 20 (8.16) reads as 10 and raw 241 (98.37) reads as 100.
                    // When the output is off, the result is 0 whatever the input.
                    if (result < 10) result = 10;
                    if (result > 98) result = 100;
                }
                else
                    result = 0.0;

                return Math.Round(result, 0);

            }
        }

        /// <summary>
        /// 光电模块湿度
        /// </summary>
        public double HumidityOptiModule_pencent
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_TMP2, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                //判断返回信息是否成功
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return double.NaN;
                }
                else
                {
                    int resultValue = Convert.ToInt32(resultString, 16);
                    // The value is in hundredths: raw 4550 gives 45.5. No rounding is applied.
                    double humidity = resultValue / 100.0;
                    return humidity;
                }
            }
        }

        /// <summary>
        /// 过压过流参考电压(3.3V电压)
        /// </summary>
        public double OverCurrentRef_mV
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Uses CMD_DA6 with the same scaling as OverVoltageRef_mV, so both getters return
                // the same value. The two setters differ only in the ParamSpec limits they clamp
                // to.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_DA6, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");

                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return -1;
                }
                else
                {
                    double resultValue = Convert.ToInt32(resultString, 16);
                    resultValue = (resultValue / 255) * 2500;
                    return Math.Round(resultValue, 0);
                }
            }

            set
            {
                double data = value;
                if (value >= ParamSpec.maxOverCurrentRef_mA)
                {
                    data = ParamSpec.maxOverCurrentRef_mA;
                }
                if (value <= ParamSpec.minOverCurrentRef_mA)
                {
                    data = ParamSpec.minOverCurrentRef_mA;
                }
                // 2000 mV is sent as 204 steps. Convert.ToByte throws if the clamped value scales
                // outside 0 to 255.
                data = (data /2500) * 255;
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_DA6, dataToWrite);
            }
        }
        /// <summary>
        /// 过压过流参考电压(3.3V电压) 读0x27,写0x27
        /// </summary>
        public double OverVoltageRef_mV
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // CMD_DA6 has the value 0x27, the register this property shares with
                // OverCurrentRef_mV.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_DA6, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");

                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return -1;
                }
                else
                {
                    double resultValue = Convert.ToInt32(resultString, 16);
                    resultValue = (resultValue / 255) *2500;
                    return Math.Round(resultValue, 0);
                }
            }

            set
            {
                double data = value;
                if (value >= ParamSpec.maxOverVoltageRef_mV)
                {
                    data = ParamSpec.maxOverVoltageRef_mV;
                }
                if (value <= ParamSpec.minOverVoltageRef_mV)
                {
                    data = ParamSpec.minOverVoltageRef_mV;
                }
                data = (data / 2500) * 255;
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_DA6, dataToWrite);
            }
        }

        /// <summary>
        /// 出光时反射功率参考值(3.3V电压)
        /// </summary>
        public double FullPwrRtnLighPdVolt_mV
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Reads the CMD_QBH threshold with the same 2500/255 mV step scaling, returning -1
                // for all-FF.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_QBH, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");

                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return -1;
                }
                else
                {
                    double resultValue = Convert.ToInt32(resultString, 16);
                    resultValue = (resultValue / 255) * 2500;
                    return Math.Round(resultValue, 0);
                }
            }
            set
            {
                double data = value;
                if (value >= ParamSpec.maxFullPwrRtnLighPdVolt_mV)
                {
                    data = ParamSpec.maxFullPwrRtnLighPdVolt_mV;
                }
                if (value <= ParamSpec.minFullPwrRtnLighPdVolt_mV)
                {
                    data = ParamSpec.minFullPwrRtnLighPdVolt_mV;
                }
                data = (data / 2500) * 255;
                byte[] dataToWrite = { Convert.ToByte(data), 0x00, 0x00, 0x00 };
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_QBH, dataToWrite);
            }
        }

        /// <summary>
        /// 报错记录信息
        /// </summary>
        public List<ErrorCode> ErrorStatus
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // An all-FF word gives null rather than an empty list, so callers have to handle
                // both. A failed exchange gives zeros, which produce an empty list.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_ERRSTAT, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                //判断返回信息是否成功
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return null;
                }
                else
                {
                    int resultValue = Convert.ToInt32(resultString, 16);
                    List<ErrorCode> back = new List<ErrorCode>();
                    // Each alarm bit is tested on its own, so several alarms can be reported at
                    // once. The list follows the order of these checks, not bit order: with both
                    // bits set, OverVoltageAlarm comes before OutPutPowerAlarm.
                    if ((resultValue & (int)ErrorCode.OverVoltageAlarm) == (int)ErrorCode.OverVoltageAlarm)
                    {
                        back.Add(ErrorCode.OverVoltageAlarm);
                    }
                    if ((resultValue & (int)ErrorCode.OutPutPowerAlarm) == (int)ErrorCode.OutPutPowerAlarm)
                    {
                        back.Add(ErrorCode.OutPutPowerAlarm);
                    }
                    // Only this bit drives LockMachineCallBack. Each read that is not all-FF
                    // raises the event exactly once, with true when the bit is set and false when
                    // it is clear. The handlers run on the thread that read the property, before
                    // the remaining bits are decoded.
                    if ((resultValue & (int)ErrorCode.StraightForwardLightAlarm) == (int)ErrorCode.StraightForwardLightAlarm)
                    {
                        back.Add(ErrorCode.StraightForwardLightAlarm);
                        if (LockMachineCallBack != null)
                        {
                            LockMachineCallBack(true);
                        }
                    }
                    else
                    {
                        if (LockMachineCallBack != null)
                        {
                            LockMachineCallBack(false);
                        }
                    }
                    if ((resultValue & (int)ErrorCode.ReflectionPowerAlarm) == (int)ErrorCode.ReflectionPowerAlarm)
                    {
                        back.Add(ErrorCode.ReflectionPowerAlarm);
                    }
                    if ((resultValue & (int)ErrorCode.OverCurrentAlarm3) == (int)ErrorCode.OverCurrentAlarm3)
                    {
                        back.Add(ErrorCode.OverCurrentAlarm3);
                    }
                    if ((resultValue & (int)ErrorCode.OverCurrentAlarm2) == (int)ErrorCode.OverCurrentAlarm2)
                    {
                        back.Add(ErrorCode.OverCurrentAlarm2);
                    }
                    if ((resultValue & (int)ErrorCode.OverCurrentAlarm1) == (int)ErrorCode.OverCurrentAlarm1)
                    {
                        back.Add(ErrorCode.OverCurrentAlarm1);
                    }
                    if ((resultValue & (int)ErrorCode.QCS) == (int)ErrorCode.QCS)
                    {
                        back.Add(ErrorCode.QCS);
                    }
                    if ((resultValue & (int)ErrorCode.MotherboardBatteryShortageAlarm) == (int)ErrorCode.MotherboardBatteryShortageAlarm)
                    {
                        back.Add(ErrorCode.MotherboardBatteryShortageAlarm);
                    }
                    if ((resultValue & (int)ErrorCode.InterLockingAlarm) == (int)ErrorCode.InterLockingAlarm)
                    {
                        back.Add(ErrorCode.InterLockingAlarm);
                    }
                    if ((resultValue & (int)ErrorCode.EmergeencyStop) == (int)ErrorCode.EmergeencyStop)
                    {
                        back.Add(ErrorCode.EmergeencyStop);
                    }
                    if ((resultValue & (int)ErrorCode.TemperatureAlarm2) == (int)ErrorCode.TemperatureAlarm2)
                    {
                        back.Add(ErrorCode.TemperatureAlarm2);
                    }
                    if ((resultValue & (int)ErrorCode.TemperatureAlarm1) == (int)ErrorCode.TemperatureAlarm1)
                    {
                        back.Add(ErrorCode.TemperatureAlarm1);
                    }
                    // The time-limit bit costs one more exchange, to CMD_LimitTime_INDEX. It is
                    // reported as one of three tags, not as OverLimitTimeAlarm itself.
                    if ((resultValue & (int)ErrorCode.OverLimitTimeAlarm) == (int)ErrorCode.OverLimitTimeAlarm)
                    {
                        int indexLimit = OverLimitTime();
                        if (indexLimit == 0)
                        {
                            back.Add(ErrorCode.OverLimitTime);
                        }
                        else if (indexLimit == 1)
                        {
                            back.Add(ErrorCode.OverLimitTimeS);
                        }
                        else
                        {
                            back.Add(ErrorCode.OverLimitTimeM);
                        }
                    }

                    return back;
                }
            }
        }


        /// <summary>
        /// Raised only from the ErrorStatus getter. See there for when it fires and with which
        /// value.
        /// </summary>
        public event dLockMachineCallBack LockMachineCallBack;



        /// <summary>
        /// 通知机器解锁下位机
        /// </summary>
        public void UnlockMachine()
        {
            // Sends a write of four zero bytes to command 0xf6. The reply data is discarded, so a
            // failure shows only in connected.
            byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };

            Query(CmmdTypeEnum.Write, CmmdEnum.CMD_UnlockMachine, dataToWrite);
        }


        /// <summary>
        /// 返回激光强度(3.3V电压)
        /// </summary>
        public double ReturnLight_V
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Raw 1000 gives 1000*1.56/4096*3.3 = 1.257, returned as 1.26 V.
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_S14, dataToWrite);
                string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                //判断返回信息是否成功
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return double.NaN;
                }
                else
                {
                    int resultValue = Convert.ToInt32(resultString, 16);
                    double volts = resultValue * 1.56/ 4096.0 * 3.3;
                    return Math.Round(volts, 2);
                }
            }
        }

        /// <summary>
        /// 写入输出开关命令并解析应答
        /// </summary>
        public void TestTimeOf20secOptiOutput()
        {
            byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
            // Sends the same frame that setting OutputEnable to false sends: a write of 0 to
            // CMD_SWITCH. It throws only when the reply's data bytes are all FF. A failed exchange
            // returns zeros and does not throw here.
            byte[] read = Query(CmmdTypeEnum.Write, CmmdEnum.CMD_SWITCH, dataToWrite);
            string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
            //判断返回信息是否成功
            if (resultString.ToUpper() == "FFFFFFFF")
            {
                throw new Exception("error!");
            }
        }

        /// <summary>
        /// 制造商验证码(读0x33,写0x33) 供应商验证码(读0x35,写0x35)
        /// </summary>
        public int SecurityCode_PassWord
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Chooses the manufacturer or supplier register from Securitytype at the moment of
                // the call. The reply is read as a little-endian word and parsed with
                // Convert.ToInt32, so words with the top bit set come out negative.
                if (_securitytype == SecurityType.Manufactor)
                {
                    byte[] read1 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_MCODE, dataToWrite);
                    string resultString1;
                    resultString1 = read1[3].ToString("X2") + read1[2].ToString("X2") + read1[1].ToString("X2") + read1[0].ToString("X2");
                    if (resultString1.ToUpper() == "FFFFFFFF")
                    {
                        new Exception("error!");
                    }
                    return Convert.ToInt32(resultString1, 16);
                }
                else
                {
                    byte[] read2 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_SCODE, dataToWrite);
                    string resultString2;
                    resultString2 = read2[3].ToString("X2") + read2[2].ToString("X2") + read2[1].ToString("X2") + read2[0].ToString("X2");
                    if (resultString2.ToUpper() == "FFFFFFFF")
                    {
                        new Exception("error!");
                    }
                    return Convert.ToInt32(resultString2, 16);
                }
            }
            set
            {
                byte[] dataToWrite = { 0x01, 0x00, 0x00, 0x00 };
                if (_securitytype == SecurityType.Manufactor)
                {
                    // Splits the value into bytes, lowest first, as MachineSN does, which replaces
                    // every preset byte. A negative value makes Convert.ToByte throw
                    // OverflowException before anything is sent.
                    dataToWrite[3] = Convert.ToByte(value / 0x1000000);
                    dataToWrite[2] = Convert.ToByte((value % 0x1000000) / 0x10000);
                    dataToWrite[1] = Convert.ToByte((value % 0x10000) / 0x100);
                    dataToWrite[0] = Convert.ToByte(value % 0x100);
                    Query(CmmdTypeEnum.Write, CmmdEnum.CMD_MCODE, dataToWrite);
                }
                else
                {
                    dataToWrite[3] = Convert.ToByte(value / 0x1000000);
                    dataToWrite[2] = Convert.ToByte((value % 0x1000000) / 0x10000);
                    dataToWrite[1] = Convert.ToByte((value % 0x10000) / 0x100);
                    dataToWrite[0] = Convert.ToByte(value % 0x100);
                    Query(CmmdTypeEnum.Write, CmmdEnum.CMD_SCODE, dataToWrite);
                }
            }
        }

        /// <summary>
        /// 制造日期(读0x32,写0x32) 供应商激活日期(读0x34,写0x34)
        /// </summary>
        public int SecurityCode_Date
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                // Same layout and parsing as SecurityCode_PassWord, using the date registers
                // CMD_MDATE or CMD_SDATE chosen by Securitytype.
                if (_securitytype == SecurityType.Manufactor)
                {
                    byte[] read1 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_MDATE, dataToWrite);
                    string resultString1;
                    resultString1 = read1[3].ToString("X2") + read1[2].ToString("X2") + read1[1].ToString("X2") + read1[0].ToString("X2");
                    if (resultString1.ToUpper() == "FFFFFFFF")
                    {
                        new Exception("error!");
                    }
                    return Convert.ToInt32(resultString1, 16);
                }
                else
                {
                    byte[] read2 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_SDATE, dataToWrite);
                    string resultString2;
                    resultString2 = read2[3].ToString("X2") + read2[2].ToString("X2") + read2[1].ToString("X2") + read2[0].ToString("X2");
                    if (resultString2.ToUpper() == "FFFFFFFF")
                    {
                        new Exception("error!");
                    }
                    return Convert.ToInt32(resultString2, 16);
                }
            }
            set
            {
                byte[] dataToWrite = { 0x01, 0x00, 0x00, 0x00 };
                if (_securitytype == SecurityType.Manufactor)
                {
                    // Bytes are written lowest first, so 0x00010203 is sent as 03 02 01 00. A
                    // negative value throws before anything is sent.
                    dataToWrite[3] = Convert.ToByte(value / 0x1000000);
                    dataToWrite[2] = Convert.ToByte((value % 0x1000000) / 0x10000);
                    dataToWrite[1] = Convert.ToByte((value % 0x10000) / 0x100);
                    dataToWrite[0] = Convert.ToByte(value % 0x100);
                    Query(CmmdTypeEnum.Write, CmmdEnum.CMD_MDATE, dataToWrite);
                }
                else
                {
                    dataToWrite[3] = Convert.ToByte(value / 0x1000000);
                    dataToWrite[2] = Convert.ToByte((value % 0x1000000) / 0x10000);
                    dataToWrite[1] = Convert.ToByte((value % 0x10000) / 0x100);
                    dataToWrite[0] = Convert.ToByte(value % 0x100);
                    Query(CmmdTypeEnum.Write, CmmdEnum.CMD_SDATE, dataToWrite);
                }
            }
        }

        /// <summary>
        /// 出光时间达到限制时间的索引数(读0x51)
        /// </summary>
        public int OverLimitTime()
        {
            byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
            // Returns -99 for all-FF and 0 for a failed exchange. ErrorStatus turns 0 and 1 into
            // their own tags and anything else into OverLimitTimeM.
            byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_LimitTime_INDEX, dataToWrite);
            string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
            //判断返回信息是否成功
            if (resultString.ToUpper() == "FFFFFFFF")
            {
                return -99;
            }
            else return Convert.ToInt32(resultString, 16);
        }

        /// <summary>
        /// 机器设置时间(读0x69,0x6a,写0x69,0x6a)
        /// </summary>
        public string MachineTime
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read1 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_TIME1, dataToWrite);
                // CMD_TIME1 packs the date: the year is a 16-bit little-endian value in bytes 0
                // and 1, the month is in byte 2 and the day in byte 3. So bytes 01 02 give year
                // 0x0201, which is 513.
                int resultValue1 = (read1[1] << 8) + read1[0];
                int resultValue2 = read1[2];
                int resultValue3 = read1[3];
                //防止数据越界:数据是正确的情况下不应该使用，作为容错用
                resultValue1 = Math.Min(resultValue1, 9998);
                resultValue2 = Math.Min(resultValue2, 12);
                resultValue3 = Math.Min(resultValue3, 31);
                // Each field is bounded on its own, so day 31 is kept even for shorter months, and
                // year 513 from the example is raised to 1753. The zeros from a failed exchange
                // become the minimum year, month 1 and day 1.
                resultValue1 = Math.Max(resultValue1, 1753);
                resultValue2 = Math.Max(resultValue2, 1);
                resultValue3 = Math.Max(resultValue3, 1);

                dataToWrite = new byte[4];
                // A 200 ms pause separates the two exchanges. Query's lock is not held across the
                // pause, so another exchange can run in the gap and the two halves may be read at
                // different moments.
                System.Threading.Thread.Sleep(200);
                byte[] read2 = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_TIME2, dataToWrite);

                // CMD_TIME2 holds the hour, minute and second in bytes 0 to 2. They are capped at
                // 23, 59 and 59; bytes cannot be negative, so no lower bound is needed.
                byte resultValue4 = Math.Min(read2[0], (byte)23);
                byte resultValue5 = Math.Min(read2[1], (byte)59);
                byte resultValue6 = Math.Min(read2[2], (byte)59);
                // Numbers are joined without zero padding, so minute 5 appears as "5", not "05".
                string result = resultValue1 + "-" + resultValue2 + "-" + resultValue3 + " " + resultValue4 + ":" + resultValue5 + ":" + resultValue6;

                return result;
            }
            set
            {
                // The text is parsed by Convert.ToDateTime using the current culture. Text that
                // cannot be parsed throws FormatException before anything is sent, and null gives
                // DateTime.MinValue.
                DateTime date = Convert.ToDateTime(value);
                byte[] dataToWrite = { 0x01, 0x00, 0x00, 0x00 };
                // The year is split low byte first to match the getter. Year/256 fits in a byte
                // for every DateTime year.
                dataToWrite[0] = Convert.ToByte((date.Year % 256));
                dataToWrite[1] = Convert.ToByte((date.Year / 256));
                dataToWrite[2] = Convert.ToByte(date.Month);
                dataToWrite[3] = Convert.ToByte(date.Day);
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_TIME1, dataToWrite);

                System.Threading.Thread.Sleep(200);

                // The same array is reused for the second write, and byte 3 is sent as zero. If
                // the process stops during the pause, the date has been written but the time has
                // not.
                dataToWrite[0] = Convert.ToByte(date.Hour);
                dataToWrite[1] = Convert.ToByte(date.Minute);
                dataToWrite[2] = Convert.ToByte(date.Second);
                dataToWrite[3] = Convert.ToByte(0);
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_TIME2, dataToWrite);

            }

        }

        /// <summary>
        /// 出厂时间(读0x6b,写0x6b)
        /// </summary>
        public string MachineManufactureTime
        {
            get
            {
                byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
                byte[] read = Query(CmmdTypeEnum.Read, CmmdEnum.CMD_TIME3, dataToWrite);
                // Uses the same date layout and per-field bounds as the first half of MachineTime,
                // read from CMD_TIME3, with no time part.
                int resultValue1 = (read[1] << 8) + read[0];
                int resultValue2 = read[2];
                int resultValue3 = read[3];

                //防止数据越界
                resultValue1 = Math.Min(resultValue1, 9998);
                resultValue2 = Math.Min(resultValue2, 12);
                resultValue3 = Math.Min(resultValue3, 31);
                resultValue1 = Math.Max(resultValue1, 1753);
                resultValue2 = Math.Max(resultValue2, 1);
                resultValue3 = Math.Max(resultValue3, 1);
				
                return resultValue1 + "-" + resultValue2 + "-" + resultValue3;
            }
            set
            {
                // Parses with the current culture, as MachineTime does, and writes only the date
                // part. The hour, minute and second are dropped.
                DateTime date = Convert.ToDateTime(value);
                byte[] dataToWrite = { 0x01, 0x00, 0x00, 0x00 };
                dataToWrite[0] = Convert.ToByte((date.Year % 256));
                dataToWrite[1] = Convert.ToByte((date.Year / 256));
                dataToWrite[2] = Convert.ToByte(date.Month);
                dataToWrite[3] = Convert.ToByte(date.Day);
                Query(CmmdTypeEnum.Write, CmmdEnum.CMD_TIME3, dataToWrite);
            }
        }

        /// <summary>
        /// 查询本级激光器密码对
        /// </summary>
        public int[] QueryPassWord(SecurityType _SecurityType, int queryNumber)
        {
            // The result pair: element 0 comes from the limit-time register and element 1 from the
            // matching password register. An element stays 0 when its reply is all FF or its
            // exchange fails.
            int[] passWord ={ 0, 0 };
            CmmdEnum cmmd1, cmmd2;
            cmmd1 = CmmdEnum.CMD_S11;
            cmmd2 = CmmdEnum.CMD_S11;
            // Query numbers 1 to 8 select register pair n. Manufacturer pairs are CMD_HLimitTimen
            // with CMD_HPassWordn, and supplier pairs are CMD_SLimitTimen with CMD_SPassWordn.
            if (_SecurityType == SecurityType.Manufactor)
            {
                switch (queryNumber)
                {
                    case 1:
                        cmmd1 = CmmdEnum.CMD_HLimitTime1;
                        cmmd2 = CmmdEnum.CMD_HPassWord1;
                        break;
                    case 2:
                        cmmd1 = CmmdEnum.CMD_HLimitTime2;
                        cmmd2 = CmmdEnum.CMD_HPassWord2;
                        break;
                    case 3:
                        cmmd1 = CmmdEnum.CMD_HLimitTime3;
                        cmmd2 = CmmdEnum.CMD_HPassWord3;
                        break;
                    case 4:
                        cmmd1 = CmmdEnum.CMD_HLimitTime4;
                        cmmd2 = CmmdEnum.CMD_HPassWord4;
                        break;
                    case 5:
                        cmmd1 = CmmdEnum.CMD_HLimitTime5;
                        cmmd2 = CmmdEnum.CMD_HPassWord5;
                        break;
                    case 6:
                        cmmd1 = CmmdEnum.CMD_HLimitTime6;
                        cmmd2 = CmmdEnum.CMD_HPassWord6;
                        break;
                    case 7:
                        cmmd1 = CmmdEnum.CMD_HLimitTime7;
                        cmmd2 = CmmdEnum.CMD_HPassWord7;
                        break;
                    case 8:
                        cmmd1 = CmmdEnum.CMD_HLimitTime8;
                        cmmd2 = CmmdEnum.CMD_HPassWord8;
                        break;
                    default:
                        new Exception("Invild Query number!");
                        break;
                }
            }
            else
            {
                switch (queryNumber)
                {
                    case 1:
                        cmmd1 = CmmdEnum.CMD_SLimitTime1;
                        cmmd2 = CmmdEnum.CMD_SPassWord1;
                        break;
                    case 2:
                        cmmd1 = CmmdEnum.CMD_SLimitTime2;
                        cmmd2 = CmmdEnum.CMD_SPassWord2;
                        break;
                    case 3:
                        cmmd1 = CmmdEnum.CMD_SLimitTime3;
                        cmmd2 = CmmdEnum.CMD_SPassWord3;
                        break;
                    case 4:
                        cmmd1 = CmmdEnum.CMD_SLimitTime4;
                        cmmd2 = CmmdEnum.CMD_SPassWord4;
                        break;
                    case 5:
                        cmmd1 = CmmdEnum.CMD_SLimitTime5;
                        cmmd2 = CmmdEnum.CMD_SPassWord5;
                        break;
                    case 6:
                        cmmd1 = CmmdEnum.CMD_SLimitTime6;
                        cmmd2 = CmmdEnum.CMD_SPassWord6;
                        break;
                    case 7:
                        cmmd1 = CmmdEnum.CMD_SLimitTime7;
                        cmmd2 = CmmdEnum.CMD_SPassWord7;
                        break;
                    case 8:
                        cmmd1 = CmmdEnum.CMD_SLimitTime8;
                        cmmd2 = CmmdEnum.CMD_SPassWord8;
                        break;
                    default:
                        new Exception("Invild Query number!");
                        break;
                }
            }
            byte[] dataToWrite = { 0x00, 0x00, 0x00, 0x00 };
            byte[] read = Query(CmmdTypeEnum.Read, cmmd1, dataToWrite);
            string resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
            //判断返回信息是否成功
            if (resultString.ToUpper() == "FFFFFFFF")
            {
                // When the first read is all FF, the password register is not read at all.
                return passWord;
            }
            else
            {
                // Convert.ToInt32 on eight hex digits gives negative values for words with the top
                // bit set.
                passWord[0] = Convert.ToInt32(resultString, 16);
                // The pause between the two reads matches MachineTime. The lock is not held across
                // it.
                System.Threading.Thread.Sleep(200);
                read = Query(CmmdTypeEnum.Read, cmmd2, dataToWrite);
                resultString = read[3].ToString("X2") + read[2].ToString("X2") + read[1].ToString("X2") + read[0].ToString("X2");
                //判断返回信息是否成功
                if (resultString.ToUpper() == "FFFFFFFF")
                {
                    return passWord;
                }
                else
                {
                    // Parsed the same way as the first value: a little-endian word, negative when
                    // the top bit is set.
                    passWord[1] = Convert.ToInt32(resultString, 16);
                    return passWord;
                }
            }
        }
    }
}
