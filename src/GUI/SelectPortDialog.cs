using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.GUI {
    /// <summary>
    /// Modale Dialogprozedur zur Ermittlung eines im System vorhandenen Kommunikationsanschlusses.
    /// </summary>
    internal class SelectPortDialog : SelvinexForm {
        private const Int32 OUTER_INDENT = 12;
        private const Int32 GROUP_BOX_TOP_PADDING = 22;
        private const Int32 DROP_DOWN_LIST_HEIGHT = 24;
        /// <summary>
        /// Created once per dialog; it runs the port search off the UI thread, and the timer polls
        /// it until it stops running.
        /// </summary>
        private SelectPortDialogTask task;
        /// <summary>
        /// Holds the caller's initial port until the user picks a matching interface and baud rate;
        /// only then is it replaced.
        /// </summary>
        private CommunicationPort port;
        private SelvinexButton buttonOk = new SelvinexButton(String.Empty, DialogResult.OK, SelvinexButtonColorScheme.Azure);
        private SelvinexButton buttonCancel = new SelvinexButton(String.Empty, DialogResult.Cancel, SelvinexButtonColorScheme.Azure);
        private SelvinexDropDownList dropDownListCommunicationInterface = new SelvinexDropDownList();
        private SelvinexGroupBox groupBoxCommunicationInterface = new SelvinexGroupBox();
        private SelvinexDropDownList dropDownListBaudRate = new SelvinexDropDownList();
        private SelvinexGroupBox groupBoxBaudRate = new SelvinexGroupBox();
        private Timer timer = new Timer();

        /// <summary>
        /// Initialisiert das Renderobjekt.
        /// </summary>
        /// <param name="caption">Der Titel der Dialogproezedur.</param>
        /// <param name="port">
        /// Der in der Dialogprozedur initial selektierte Kommunikationsanschluss.
        /// </param>
        /// <param name="types">Die in der Ermittlung zu beruecksichtigenden Kommunikationsanschlusstypen.</param>
        public SelectPortDialog(String caption, CommunicationPort port, CommunicationPortInterfaceType[] types) {
            // Titeltext setzen
            Text = caption;
            // verwaltetes Kommunikationsanschlussobjekt initialisieren
            Port = port;
            // Ermittlungsaufgabenobjekt initialisieren
            task = new SelectPortDialogTask(types == null ? 
                (CommunicationPortInterfaceType[])Enum.GetValues(typeof(CommunicationPortInterfaceType)) : types);
            // Schaltflaeche OK deaktivieren und Probatext setzen               
            buttonOk.Enabled = false;
            // OK stays disabled and shows a searching hint until the search ends; the timer tick
            // sets the real caption and enables it.
            buttonOk.Text = Localizer.GetString(LocalizerCaption.HintSearching);
            // Schaltflaeche OK hinzufuegen und als Standard eines Dialogs bestimmen
            Controls.Add(buttonOk);
            // AcceptButton lets Enter close the dialog with OK, but only once the button is
            // enabled after ports were found.
            AcceptButton = buttonOk;
            // Schaltflaeche Abbrechen hinzufuegen und als Abbruch eines Dialogs bestimmen            
            buttonCancel.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
            Controls.Add(buttonCancel);
            // CancelButton lets Escape close the dialog; closing by any route stops the search
            // task in OnFormClosing.
            CancelButton = buttonCancel;
            // Auswahlliste 'Kommunikationsanschluss deaktivieren, Umrandung ausblenden und SelectedIndexChanged-Ereignis zuweisen            
            dropDownListCommunicationInterface.Enabled = false;
            dropDownListCommunicationInterface.ShowBorder = false;
            // Selecting an interface rebuilds the baud rate list from the found ports, so this
            // list must be filled only after the search has finished.
            dropDownListCommunicationInterface.SelectedIndexChanged += OnCommunicationInterfaceChange;
            // Schaltflaeche Kommunikationsanschlussableiten und Auswahlliste der Schaltflaeche hinzufuegen
            groupBoxCommunicationInterface.Text = Localizer.GetString(LocalizerCaption.LabelCommunicationInterface);
            groupBoxCommunicationInterface.Controls.Add(dropDownListCommunicationInterface);
            Controls.Add(groupBoxCommunicationInterface);
            // Auswahlliste 'Baudrate deaktivieren, Umrandung ausblenden und SelectedIndexChanged-Ereignis zuweisen            
            dropDownListBaudRate.Enabled = false;
            dropDownListBaudRate.ShowBorder = false;
            // Choosing a baud rate is the only place Port changes; a changed interface with no
            // baud selection leaves Port at its previous value.
            dropDownListBaudRate.SelectedIndexChanged += OnBaudRateChange;
            // Schaltflaeche Baudrate ableiten und Auswahlliste der Schaltflaeche hinzufuegen
            groupBoxBaudRate.Text = Localizer.GetString(LocalizerCaption.LabelBaudRate);
            groupBoxBaudRate.Controls.Add(dropDownListBaudRate);
            Controls.Add(groupBoxBaudRate);
            // Positionen zuweisen
            groupBoxCommunicationInterface.Location = new System.Drawing.Point(OUTER_INDENT, OUTER_INDENT);
            // Both group boxes get the combined width of the two buttons plus the 6 px gap between
            // them, so the boxes line up with the button row.
            groupBoxCommunicationInterface.Size = groupBoxBaudRate.Size = new System.Drawing.Size(buttonOk.Width + buttonCancel.Width + 6, 52);
            groupBoxBaudRate.Location = new System.Drawing.Point(OUTER_INDENT, groupBoxCommunicationInterface.Bottom + 6);
            // The drop-down lists are placed inside their group boxes, below the caption band
            // given by GROUP_BOX_TOP_PADDING.
            dropDownListCommunicationInterface.Location = dropDownListBaudRate.Location = new System.Drawing.Point(6, GROUP_BOX_TOP_PADDING);
            // Leaves 6 px on each side inside the group box, because OUTER_INDENT (12) equals
            // twice the 6 px left offset.
            dropDownListCommunicationInterface.Width = dropDownListBaudRate.Width = groupBoxCommunicationInterface.Width - OUTER_INDENT;
            buttonOk.Location = new System.Drawing.Point(OUTER_INDENT, groupBoxBaudRate.Bottom + 6);
            buttonCancel.Location = new System.Drawing.Point(buttonOk.Right + 6, groupBoxBaudRate.Bottom + 6);
            // The client area ends OUTER_INDENT past the Cancel button, which gives the same 12 px
            // margin on the right and bottom as on the top and left.
            ClientSize = new System.Drawing.Size(buttonCancel.Right + OUTER_INDENT, buttonCancel.Bottom + OUTER_INDENT);
            // Darstellungsparameter
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // Ereignisse zuweisen            
            Load += OnFormLoad;
            FormClosing += OnFormClosing;
            // The timer is started only in OnFormLoad, so polling does not begin before the search
            // task has been launched.
            timer.Tick += OnTimerTick;
        }

        /// <summary>
        /// Der in der Dialogprozedur verwaltete Kommunikationsanschluss.
        /// </summary>
        public CommunicationPort Port { 
            get { return port; } 
            private set { port = value; } 
        }

        /// <summary>
        /// Ueberschreibt den Standardaufraeummechanismus eines Fensterobjektes.
        /// </summary>
        /// <param name="disposing">Ein Schluesselwert, der angibt, ob der Aufraeumcode ausgefuehrt werden soll.</param>
        protected override void Dispose(Boolean disposing) {
            if (disposing) {
                // Interne Objekte terminieren
                buttonOk.Dispose();
                buttonCancel.Dispose();
                dropDownListCommunicationInterface.Dispose();
                groupBoxCommunicationInterface.Dispose();
                dropDownListBaudRate.Dispose();
                groupBoxBaudRate.Dispose();
                timer.Dispose();
            }
            // Aufraeumen des uebergeordneten Objektes
            base.Dispose(disposing);
        }

        /// <summary>
        /// Ereignisprozedur, die den Hauptvorgang startet, sobald das Listobjekt geladen wurde.
        /// </summary>
        /// <param name="sender">Die Quelle des Ereignisses.</param>
        /// <param name="e">Argumente, die mit dem Ereignis transportiert werden.</param>
        private void OnFormLoad(Object sender, EventArgs e) {
            // Suche starten und zeitgesteuertenen Prozess initialisieren
            task.Launch();
            // The search is started on Load, not in the constructor, so the window is visible
            // while ports are being searched.
            timer.Start();
        }

        /// <summary>
        /// Ereignisprozedur, die den Hauptvorgang beim Schliessen des Fensterobjektes stoppt.
        /// </summary>
        /// <param name="sender">Die Quelle des Ereignisses.</param>
        /// <param name="e">Argumente, die mit dem Ereignis transportiert werden.</param>
        private void OnFormClosing(Object sender, FormClosingEventArgs e) {
            // Task terminieren
            task.Terminate(0);
        }

        /// <summary>
        /// Ereignisprozedur, die den Ereignishandler des zeitgesteuerten Prozesses ausfuehrt.
        /// </summary>
        /// <param name="sender">Die Quelle des Ereignisses.</param>
        /// <param name="e">Argumente, die mit dem Ereignis transportiert werden.</param>
        private void OnTimerTick(Object sender, EventArgs e) {
            // ist die Suche noch im Gange?
            if (!task.Running) {
                // Timer terminieren
                timer.Stop();
                // wurden Kommunikationsanschluesse ermittelt?
                if (task.Ports.Length > 0) {
                    // vorhergende Werte der Kommunikationsanschssse sichern
                    String name = String.Empty;
                    // Name and rate are captured as text because both lists hold display strings.
                    // A port that is neither serial nor CAN keeps an empty rate, so no baud rate
                    // is restored for it.
                    String rate = String.Empty;
                    if (Port != null) {
                        name = Port.Name;
                        // The rate enum is cast to Int32 before formatting so that the text
                        // matches the entries OnCommunicationInterfaceChange puts into the baud
                        // rate list.
                        if (Port is SerialPort)
                            rate = ((Int32)(Port as SerialPort).Rate).ToString();
                        else if (Port is CanPort)
                            rate = ((Int32)(Port as CanPort).Rate).ToString();
                    }
                    // Schleife ueber alle gefundenen Kommunikationsanschluesse
                    foreach (CommunicationPort item in task.Ports) {
                        // enthaehlt via Liste
                        if (!dropDownListCommunicationInterface.Items.Contains(item.Name))
                            dropDownListCommunicationInterface.Items.Add(item.Name);
                    }
                    // ist der vorherige Anschluss ermittelt und wurde zur Liste hinzugefuegt ?
                    if (dropDownListCommunicationInterface.Items.IndexOf(name) >= 0) {
                        // anschluss und Baudrate wiederherstellen
                        dropDownListCommunicationInterface.SelectedIndex = dropDownListCommunicationInterface.Items.IndexOf(name);
                        // Setting SelectedIndex above already raised
                        // OnCommunicationInterfaceChange and refilled the baud rate list, so the
                        // previous rate can be looked up here.
                        if (dropDownListBaudRate.Items.IndexOf(rate) >= 0)
                            dropDownListBaudRate.SelectedIndex = dropDownListBaudRate.Items.IndexOf(rate);
                    } else {
                        // alternativ erste Auswahl setzen
                        dropDownListCommunicationInterface.SelectFirst();
                    }
                    // Listbox aktivieren
                    dropDownListCommunicationInterface.Enabled = true;
                    // Schaltflaeche OK aktivieren
                    buttonOk.Text = Localizer.GetString(LocalizerCaption.ButtonOk);
                    // OK is enabled only when at least one port was found; otherwise it stays
                    // disabled and shows the none-found hint.
                    buttonOk.Enabled = true;
                } else {
                    // keine Kommunikationsanschluesse wurden gefunden
                    buttonOk.Text = Localizer.GetString(LocalizerCaption.HintNoneFound);
                }
            } 
        }

        /// <summary>
        /// Ereignisprozedur, die den mit dem Wechsel des Kommunikationsanschlusstyps refreshed.
        /// </summary>
        /// <param name="sender">Die Quelle des Ereignisses.</param>
        /// <param name="e">Argumente, die mit dem Ereignis transportiert werden.</param>
        private void OnCommunicationInterfaceChange(Object sender, EventArgs e) {
            // Baudrateauswahlliste leeren
            dropDownListBaudRate.Items.Clear();
            // ueber die ermittelten Anschluesse iterieren
            foreach (CommunicationPort port in task.Ports) {
                // pruefen ob Selektionstext und Anzeigename uebereinstimmen
                if (dropDownListCommunicationInterface.Text == port.Name) {
                    // Inhalt vorbereiten
                    String value = String.Empty;
                    // ist der gefundene Anschluss vom Typ Serial?
                    if (port is SerialPort)
                        value = ((Int32)(port as SerialPort).Rate).ToString();
                    // ist der gefundene Anschluss vom Typ Can?
                    else if (port is CanPort)
                        value = ((Int32)(port as CanPort).Rate).ToString();
                    // verfuegbare Baudrate zur Auswahlliste hinzufuegen
                    dropDownListBaudRate.Items.Add(value);                    
                    // bei bei einigen Kommunikationsanschlusstypen die vorgsellte Auswahl sofort treffen
                    if (value == 9600.ToString() || value == 500000.ToString() || port is ProfibusPort || 
                        port is SingleUsbPort || port is MultiUsbPort)
                        dropDownListBaudRate.SelectedIndex = dropDownListBaudRate.Items.Count - 1;
                    // Liste aktivieren (deaktiveren) sofern Werte ermittelt werden konnten
                    dropDownListBaudRate.Enabled = value != String.Empty;
                }
            }
        }

        /// <summary>
        /// Ereignisprozedur, die das externe komboboxcontrol aktualisiert, sobald sich dessen Wert aendert.
        /// </summary>
        /// <param name="sender">Die Quelle des Ereignisses.</param>
        /// <param name="e">Argumente, die mit dem Ereignis transportiert werden.</param>
        private void OnBaudRateChange(Object sender, EventArgs e) {
            // Schleife ueber alle gefundenen Kommunikationsanschluesse
            foreach (CommunicationPort port in task.Ports) {
                // soll- und istwerte der Selektionslisten vorbereiten
                String baudRate = String.Empty;
                // ist der gefundene Anschluss vom Typ Serial?
                if (port is SerialPort)
                    baudRate = ((Int32)(port as SerialPort).Rate).ToString();
                // ist der gefundene Anschluss vom Typ Can?
                else if (port is CanPort)
                    baudRate = ((Int32)(port as CanPort).Rate).ToString();
                // sind die selektierten Anzeigewerte gleich den Aufloesemitteln der gefundenen Kommunikationsanschluesse?
                if (dropDownListCommunicationInterface.Text == port.Name && dropDownListBaudRate.Text == baudRate) {
                    // selektiertes Kommunikationsanschlussobjekt aktualisieren
                    Port = port;
                    // Several found ports can share one name with different rates, so a match
                    // needs both the name and the rate; the first match wins.
                    break;
                }
            }
        }

        /// <summary>
        /// Ermittelt die auf dem System vorhandenen Kommunikationsanschluesse.
        /// </summary>
        /// <param name="types">Die in der Suche zu beruecksichtigenden Kommunikationsanschlusstypen.</param>
        /// <returns>
        /// Ein Feld mit beruecksichtigten und auffindbaren Kommunikationsanschlussobjekten 
        /// die uber das Schnittstellenklassifikationskennzeichen Anforderungen erfuellen.
        /// </returns>
        public static CommunicationPort[] FindPorts(CommunicationPortInterfaceType[] types) {
            // Rueckgabeinhalt initialisieren
            List<CommunicationPort> ports = new List<CommunicationPort>();
            // unterstuetzte Schnittstellenhersteller ableiten
            CommunicationPortInterfaceVendor[] vendors = (CommunicationPortInterfaceVendor[])
                Enum.GetValues(typeof(CommunicationPortInterfaceVendor));
            // Schleife ueber alle Portschnittstellenhersteller (unterstuetzte Schnittstellen) 
            //   wie zum Beispiel Serial, von allen vorhandenen
            if (Array.Exists(types, delegate(CommunicationPortInterfaceType i) {
                // Serial ports are searched only when the caller asks for that interface type.
                // Every COM index is combined with every SerialPortBaudRate value, so one physical
                // port becomes several list entries that differ only in rate.
                return i == CommunicationPortInterfaceType.Serial;
            })) {
                // Baudraten ermitteln
                SerialPortBaudRate[] rates = (SerialPortBaudRate[])
                    Enum.GetValues(typeof(SerialPortBaudRate));
                // Generic Serial?
                if (Array.Exists(vendors, delegate(CommunicationPortInterfaceVendor i) {
                    // All enum values are always present in vendors, so these vendor checks always
                    // pass. They only gate which vendor blocks run.
                    return i == CommunicationPortInterfaceVendor.Generic;
                })) {
                    // Schleife ueber die zu ermittelten COM Ports
                    foreach (Byte index in GenericSerial.Find()) {
                        // Schleife ueber die zu ermittelten Baudraten
                        foreach (SerialPortBaudRate rate in rates)
                            // Portobjekt mit Kennung und Drate erstellen
                            ports.Add(new GenericSerial(index, rate));
                    }
                }  
                // Selvinex Serial?
                if (Array.Exists(vendors, delegate(CommunicationPortInterfaceVendor i) {
                    return i == CommunicationPortInterfaceVendor.SELVINEX;
                })) {
                    // Schleife ueber die zu ermittelten COM Ports
                    foreach (Byte index in SelvinexSerial.Find()) {
                        // Schleife ueber die zu ermittelten Baudraten
                        foreach (SerialPortBaudRate rate in rates)
                            // Portobjekt mit Kennung und Drate erstellen
                            ports.Add(new SelvinexSerial(index, rate));
                    }
                } 
            }
            // Schleife ueber alle Portschnittstellenhersteller (unterstuetzte Schnittstellen) 
            //   wie zum Beispiel CAN, von allen vorhandenen
            if (Array.Exists(types, delegate (CommunicationPortInterfaceType i) {
                // CAN channels are multiplied by every CanPortBaudRate value in the same way as
                // serial ports. Each vendor's Find returns its own kind of channel key.
                return i == CommunicationPortInterfaceType.CAN;
            })) {
                // Baudraten ermitteln
                CanPortBaudRate[] rates = (CanPortBaudRate[])
                    Enum.GetValues(typeof(CanPortBaudRate));
                // ESD CAN?
                if (Array.Exists(vendors, delegate(CommunicationPortInterfaceVendor i) {
                    return i == CommunicationPortInterfaceVendor.ESD;
                })) {
                    // Schleife ueber die zu ermittelten Kanaele
                    foreach (Byte index in EsdCan.Find()) {
                        // Schleife ueber die zu ermittelten Baudraten
                        foreach (CanPortBaudRate rate in rates)
                            // Portobjekt mit Kennung und Drate erstellen
                            ports.Add(new EsdCan(index, rate));
                    }
                }
                // Vector CAN?
                if (Array.Exists(vendors, delegate(CommunicationPortInterfaceVendor i) {
                    return i == CommunicationPortInterfaceVendor.Vector;
                })) {
                    // Schleife ueber die zu ermittelten Kanaele
                    foreach (Byte index in VectorCan.Find()) {
                        // Schleife ueber die zu ermittelten Baudraten
                        foreach (CanPortBaudRate rate in rates)
                            // Portobjekt mit Kennung und Drate erstellen
                            ports.Add(new VectorCan(index, rate));
                    }
                }
                // Peak CAN?
                if (Array.Exists(vendors, delegate(CommunicationPortInterfaceVendor i) {
                    return i == CommunicationPortInterfaceVendor.PEAK;
                })) {
                    // Schleife ueber die zu ermittelten Kanaele
                    foreach (Wrapping.PcanbasicCanDevice index in PeakCan.Find()) {
                        // Schleife ueber die zu ermittelten Baudraten
                        foreach (CanPortBaudRate rate in rates)
                            // Portobjekt mit Kennung und Drate erstellen
                            ports.Add(new PeakCan(index, rate));
                    }
                }
                // Ixxat CAN?
                if (Array.Exists(vendors, delegate(CommunicationPortInterfaceVendor i) {
                    return i == CommunicationPortInterfaceVendor.IXXAT;
                })) {
                    // Schleife ueber die zu ermittelten Kanaele
                    foreach (Int64 index in IxxatCan.Find()) {
                        // Schleife ueber die zu ermittelten Baudraten
                        foreach (CanPortBaudRate rate in rates)
                            // Portobjekt mit Kennung und Drate erstellen
                            ports.Add(new IxxatCan(index, rate));
                    }
                }
                // Softing CAN?
                if (Array.Exists(vendors, delegate(CommunicationPortInterfaceVendor i) {
                    return i == CommunicationPortInterfaceVendor.Softing;
                })) {
                    // Schleife ueber die zu ermittelten Kanaele
                    foreach (String index in SoftingCan.Find()) {
                        // Schleife ueber die zu ermittelten Baudraten
                        foreach (CanPortBaudRate rate in rates)
                            // Portobjekt mit Kennung und Drate erstellen
                            ports.Add(new SoftingCan(index, rate));
                    }
                }
            }            
            // Schleife ueber alle Portschnittstellenhersteller (unterstuetzte Schnittstellen) 
            //   wie zum Beispiel Profibus, von allen vorhandenen
            if (Array.Exists(types, delegate(CommunicationPortInterfaceType i) {
                // Profibus ports are created without a baud rate, so their baud rate entry stays
                // empty and that list remains disabled.
                return i == CommunicationPortInterfaceType.Profibus;
            })) {
                // Hilscher Profibus?
                if (Array.Exists(vendors, delegate (CommunicationPortInterfaceVendor i) {
                    return i == CommunicationPortInterfaceVendor.Hilscher;
                })) {
                    // Schleife ueber die zu ermittelten Kanaele
                    foreach (Byte index in HilscherProfibus.Find())
                        // Portobjekt mit Kennung erstellen
                        ports.Add(new HilscherProfibus(index));
                }  
                // Siemens Profibus?
                if (Array.Exists(vendors, delegate (CommunicationPortInterfaceVendor i) {
                    return i == CommunicationPortInterfaceVendor.Siemens;
                })) {
                    // Schleife ueber die zu ermittelten Kanaele
                    foreach (Byte index in SiemensProfibus.Find())
                        // Portobjekt mit Kennung erstellen
                        ports.Add(new SiemensProfibus(index));
                }  
            }   
            // Schleife ueber alle Portschnittstellenhersteller (unterstuetzte Schnittstellen) 
            //   wie zum Beispiel USB, von allen vorhandenen
            if (Array.Exists(types, delegate(CommunicationPortInterfaceType i) {
                return i == CommunicationPortInterfaceType.USB;
            })) {
                // Generic USB (Selvinex Controller)?
                if (Array.Exists(vendors, delegate(CommunicationPortInterfaceVendor i) {
                    // A single MultiUsbPort is added only when at least one device of
                    // SelvinexUsb.CLASS_GUID is listed, however many devices are found.
                    return i == CommunicationPortInterfaceVendor.Generic;
                }) && Utils.ListDevices(SelvinexUsb.CLASS_GUID, false).Length > 0)
                    ports.Add(new MultiUsbPort(MultiUsbPortInterfaceChannel.SELVINEX));
            }
            // das Feld der gefundenen Kommunikationsanschlussobjekte zurueckgeben            
            return ports.ToArray();
        }
    }
}
