// Stand-in for the laser's controller board, which is not on these machines. It reads the
// driver's 11-byte frames (AB CD FF, type, command, four data bytes least significant first,
// byte 9, 00) from standard input and answers each on standard output: type 05 to a read and
// 06 to a write, the same command, and the register's four data bytes in bytes 5 to 8.
// It keeps one register per command: a write stores its data (a power write, command 06, carries
// its value in byte 9), a read answers what is stored. The unlock command (F6) clears the
// forward-light lock bit (bit 15) of the status word (22).
//
// Usage: LaserController.exe [registers file] [command=value ...]
// The registers file (default: registers.txt beside the exe) and the overrides give starting
// values, both in hexadecimal, for example 22=8000 to raise the forward-light alarm.
using System;
using System.Collections.Generic;
using System.IO;

namespace MELTEVEX.Stubs
{
    public static class LaserController
    {
        private const byte Read = 0x01, Write = 0x02, ReplyRead = 0x05, ReplyWrite = 0x06;
        private const byte Power = 0x06, ErrorStatus = 0x22, Unlock = 0xf6;
        private const uint ForwardLightLock = 0x8000;

        public static void Main(string[] args)
        {
            Dictionary<byte, uint> registers = new Dictionary<byte, uint>();
            int first = 0;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registers.txt");
            if (args.Length > 0 && !args[0].Contains("="))
            {
                file = args[0];
                first = 1;
            }
            foreach (string line in File.ReadAllLines(file))
                Load(registers, line.Split('#')[0]);
            for (int i = first; i < args.Length; i++)
                Load(registers, args[i]);

            Stream input = Console.OpenStandardInput();
            Stream output = Console.OpenStandardOutput();
            byte[] frame = new byte[11];
            while (ReadFrame(input, frame))
            {
                if (frame[0] != 0xab || frame[1] != 0xcd || frame[2] != 0xff)
                    continue;
                byte command = frame[4];
                if (frame[3] == Write)
                {
                    registers[command] = command == Power ? frame[9] : BitConverter.ToUInt32(frame, 5);
                    if (command == Unlock && registers.ContainsKey(ErrorStatus))
                        registers[ErrorStatus] &= ~ForwardLightLock;
                }
                uint value;
                registers.TryGetValue(command, out value);
                byte[] reply = { 0xab, 0xcd, 0xff, frame[3] == Read ? ReplyRead : ReplyWrite, command, 0, 0, 0, 0, 0, 0 };
                BitConverter.GetBytes(value).CopyTo(reply, 5);
                output.Write(reply, 0, reply.Length);
                output.Flush();
            }
        }

        /// <summary>Takes "command = value" (hexadecimal); a blank line is passed over.</summary>
        private static void Load(Dictionary<byte, uint> registers, string line)
        {
            string[] parts = line.Split('=');
            if (parts.Length == 2)
                registers[Convert.ToByte(parts[0].Trim(), 16)] = Convert.ToUInt32(parts[1].Trim(), 16);
        }

        private static bool ReadFrame(Stream input, byte[] frame)
        {
            for (int got = 0; got < frame.Length; )
            {
                int n = input.Read(frame, got, frame.Length - got);
                if (n <= 0)
                    return false;
                got += n;
            }
            return true;
        }
    }
}
