/*
 * Lists the COM numbers of the serial ports Windows reports as a sorted byte array, either
 * directly or on a TaskThread that stores it in Result.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;


using Selvinex.Common;


namespace Selvinex.IO {
    internal class GenericSerialScan : TaskThread {

        public Byte[] Result = new Byte[] { };

        protected override void ExecuteTask() {

            Result = GetAvailable();
        }

        public static Byte[] GetAvailable() {

            List<Byte> result = new List<Byte>();

            foreach (String name in (System.IO.Ports.SerialPort.GetPortNames())) {

                // Parses the text after the first three characters, so "COM12" gives 12; names
                // whose number does not fit a byte are skipped.
                if (Byte.TryParse(name.Substring(3), out Byte com)) {

                    result.Add(com);
                }
            }

            result.Sort(); return result.ToArray();
        }
    }
}
