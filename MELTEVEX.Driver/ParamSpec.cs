/*
 * Holds paired minimum and maximum limits for instrument settings as public static fields. None of
 * them is const or readonly, so any code can overwrite a limit at runtime, and every later reader
 * sees the new value.
 */
using System.IO.Ports;
using MELTEVEX;

namespace MELTEVEX
{
    public static class ParamSpec
    {
        /// <summary>
        /// 仪器相关参数
        /// </summary>
        public static int maxEquipmentID = 255;                 //最大设备号
        /// <summary>
        /// Together with the maximum, 0 to 255 spans exactly the range of one byte.
        /// </summary>
        public static int minEquipmentID = 0;                   //最小设备号

        public static int maxForwardOptRefVolt_mV = 2500;       //最大正向光功率参考电压
        public static int minForwardOptRefVolt_mV = 0;          //最小正向光功率参考电压

        public static int maxBackwardOptRefVolt_mV = 2000;      //最大反向光功率参考电压
        public static int minBackwardOptRefVolt_mV = 0;         //最小反向光功率参考电压

        public static int maxPowerSetting_pecent = 100;         //最大激光器输出功率设置
        public static int minPowerSetting_pecent = 0;           //最小激光器输出功率设置

        public static int maxRedLightRefVolt_mV = 2000;         //最大红光参考电压
        public static int minRedLightRefVolt_mV = 0;            //最小红光参考电压

        public static int maxOverCurrentRef_mA = 1300;          //最大过流参考电压
        public static int minOverCurrentRef_mA = 0;             //最小过流参考电压

        public static int maxOverVoltageRef_mV = 2000;          //最大过压参考电压
        public static int minOverVoltageRef_mV = 0;             //最小过压参考电压

        public static int maxFullPwrRtnLighPdVolt_mV = 2000;    //最大满功率回光的电压参考
        public static int minFullPwrRtnLighPdVolt_mV = 0;      //最小满功率回光的电压参考  

        /// <summary>
        /// This is the only pair with a negative lower bound, so the range runs from -20 up to 10
        /// and includes zero.
        /// </summary>
        public static int maxFullPwrOutputPowerCal_pecent = 10;     //最大满功率输出功率校正
        public static int minFullPwrOutputPowerCal_pecent = -20;    //最小满功率输出功率校正

        /// <summary>
        /// Unlike the other limits, the serial number limits are long rather than int; 99999999 is
        /// the largest eight-digit number.
        /// </summary>
        public static long maxMachineSN = 99999999;                 //最大机器序列号
        public static long minMachineSN = 0;                        //最小机器序列号
    }
}
