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

        /// <summary>
        /// Each area is given by its process image address and its length in bytes.
        /// </summary>
        public HilscherProfibusSlave(Byte address, UInt16 ident, Byte outputAddress, Byte outputLength, Byte inputAddress, Byte inputLength)
            : base(address, ident, outputLength, outputAddress, inputLength, inputAddress) {

            Buffer = new Byte[inputLength];
        }

        private ProfibusPortDiagnostics diagnostics;
        /// <summary>
        /// Last diagnostics reported for this slave, used to suppress repeats.
        /// </summary>
        public ProfibusPortDiagnostics Diagnostics { get { return diagnostics; } set { diagnostics = value; } }
    }
}
