using Selvinex.Common;
using Selvinex.IO;
using Selvinex.SMP;
using System;
using System.Text;
using System.Threading;

namespace FirmwareManager
{
    /// <summary>
    /// This task sends a single protocol command to a module.
    /// </summary>
    public class SmpTask : TaskThread
    {
        /// <summary>
        /// The port.
        /// </summary>
        private SerialPort port;

        /// <summary>
        /// The command.
        /// </summary>
        private SmpCmdCode command;

        /// <summary>
        /// The module identifier.
        /// </summary>
        private byte identifier;

        /// <summary>
        /// The password.
        /// </summary>
        private string password;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="port">Port.</param>
        /// <param name="command">Command.</param>
        /// <param name="identifier">Identifier.</param>
        /// <param name="password">Password.</param>
        public SmpTask(SerialPort port, SmpCmdCode command, byte identifier, string password)
        {
            this.port = port;
            this.command = command;
            this.identifier = identifier;
            this.password = password;
        }

        /// <summary>
        /// Sends the command and waits for the module to settle, reporting progress meanwhile.
        /// </summary>
        protected override void ExecuteTask()
        {
            // The port is opened here and always closed in the finally block, even when Execute
            // throws.
            port.Open();
            try {
                // Create the protocol module on top of the serial port.
                Selvinex.SMP.Legacy.ProtocolModule smp = Selvinex.SMP.Legacy.ProtocolModule.Initialize(identifier, new SerialSocket(port));

                // Provide the most basic range of feedback possible given an unknown runtime on the target.
                Progress(5);

                // Send the command.
                smp.Execute(command, Encoding.ASCII.GetBytes(password));

                // A switch to flash mode takes much longer for the module to settle than other commands.
                DateTime start = DateTime.Now;
                // The wait is fixed rather than measured: 33 seconds after a flash mode switch, 2
                // seconds otherwise.
                DateTime end = start.AddSeconds(command == SmpCmdCode.CMD_FLASH_MODE_SWITCH ? 33 : 2);

                // Wait for the delay period to expire.
                while (end > DateTime.Now) {
                    Thread.Sleep(100);
                    // Maps elapsed time onto 5 to 100. Example: 1 second into a 2 second wait
                    // gives 0.5 * 95 + 5 = 52.
                    Progress((int)(DateTime.Now.Subtract(start).TotalMilliseconds / end.Subtract(start).TotalMilliseconds * 95) + 5);
                }

            } finally {
                port.Close();
            }
        }
    }
}
