/*
 * Lists the indexes of the boards the driver reports as available, either directly through
 * GetAvailable or on a TaskThread that stores the list in Result.
 */
using System;
using System.Collections.Generic;


using Selvinex.Common;
using Selvinex.Wrapping;


namespace Selvinex.IO {
    internal class HilscherProfibusScan : TaskThread {

        public Byte[] Result = new Byte[] { };

        protected override void ExecuteTask() {

            Result = GetAvailable();
        }

        public static Byte[] GetAvailable() {

            List<Byte> result = new List<Byte>();

            // If the driver does not open, the list stays empty and nothing is closed; once it
            // opens, it is closed again whether or not the board info could be read.
            if (Cif32dll.DevOpenDriver(0) == Cif32dllReturnCode.BRDHW_NO_ERROR) {

                Cif32dllDriverInfo driver;
                if (Cif32dll.DevGetBoardInfo(0, (UInt16)System.Runtime.InteropServices.Marshal.SizeOf(typeof(Cif32dllDriverInfo)), out driver) == Cif32dllReturnCode.BRDHW_NO_ERROR) {
                    foreach (Cif32dllBoardInfo board in (driver.Boards)) {
                        // Every board not marked NotAvailable is listed, in the order the driver
                        // reports it.
                        if (board.Availability != Cif32dllBoardAvailability.NotAvailable) {
                            result.Add((Byte)board.Index);
                        }
                    }
                }

                Cif32dll.DevCloseDriver(0);
            }

            return result.ToArray();
        }
    }
}
