using System;


using Selvinex.Wrapping;


namespace Selvinex.IO {
    internal class HilscherProfibusSlave : ProfibusPortSlave {

        /// <summary>
        /// Scratch area for each input exchange. Input holds the last value that was actually
        /// reported.
        /// </summary>
        private Byte[] buffer;
        public Byte[] Buffer { get { return buffer; } private set { buffer = value; } }

        private ProfibusPortDiagnostics diagnostics;
        /// <summary>
        /// Last diagnostics reported for this slave, used to suppress repeats.
        /// </summary>
        public ProfibusPortDiagnostics Diagnostics { get { return diagnostics; } set { diagnostics = value; } }
    }
}
