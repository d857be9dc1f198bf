using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.GUI {
    /// <summary>
    /// Thread, welcher die Ermittlung der verfuegbaren Kommunikationsanschluesse ausfuehrt.
    /// </summary>
    internal class SelectPortDialogTask : TaskThread {
        /// <summary>
        /// These are set from the dialog constructor, where null is replaced by every
        /// CommunicationPortInterfaceType value.
        /// </summary>
        private CommunicationPortInterfaceType[] types;
        /// <summary>
        /// Stays null until ExecuteTask finishes. The dialog reads it only after Running turns
        /// false.
        /// </summary>
        private CommunicationPort[] ports;

        /// <summary>
        /// Initialisiert die Ermittlungsaufgabe.
        /// </summary>
        /// <param name="types">Die in der Ermittlung zu beruecksichtigenden Kommunikationsanschlusstypen.</param>
        public SelectPortDialogTask(CommunicationPortInterfaceType[] types) {
            Types = types;
        }

        /// <summary>
        /// Die in der Ermittlung zu beruecksichtigenden Kommunikationsanschlusstypen.
        /// </summary>
        public CommunicationPortInterfaceType[] Types {
            get { return types; }
            private set { types = value; }
        }

        /// <summary>
        /// Die ermittelten Kommunikationsanschluesse.
        /// </summary>
        public CommunicationPort[] Ports {
            // Read from the UI thread after the task has stopped; ExecuteTask assigns it once on
            // the worker thread.
            get { return ports; }
            private set { ports = value; }
        }

        /// <summary>
        /// Ueberschreibt die Ausfuehrungsmethode der Aufgabe.
        /// </summary>
        protected override void ExecuteTask() {
            // Anschluesse ermitteln
            Ports = SelectPortDialog.FindPorts(Types);
        }
    }
}
