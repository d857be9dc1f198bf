/*
 * Keeps the application's settings and the main form's screen position in a string-keyed indexer
 * inherited from the base settings class. Load fills that indexer from a per-user registry key,
 * and Save writes it back. Typed properties wrap the stored strings. Each getter parses the text
 * and falls back to a fixed default when the key is missing or the text does not parse. Each
 * setter stores the value's string form. Save first copies the form's current Left and Top into
 * the indexer, so it reflects where the form is at the moment it is called.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace FirmwareManager
{
    public class Settings : Selvinex.Common.AppSettings
    {
        private const string FORM_LEFT = "FormLeft";
        private const string FORM_TOP = "FormTop";

        private const string FILE_PATH = "FilePath";
        private const string FLASH_PORT = "FlashPort";
        private const string FLASH_BOUNDS = "FlashBounds";

        private const string SMP_PORT = "SmpPort";
        private const string SMP_COMMAND = "SmpCommand";
        private const string SMP_IDENTIFIER = "SmpIdentifier";

        /// <summary>
        /// Load moves this form and Save reads its position; Load also uses its Size to check that
        /// the whole window would be on screen.
        /// </summary>
        private Form form;

        public Settings(Form form)
        {
            this.form = form;
        }

        public string FilePath {

            get {

                // Both a missing value and whitespace-only text give an empty string, so callers
                // never receive null.
                if (!string.IsNullOrWhiteSpace(this[FILE_PATH]))
                    return this[FILE_PATH];
                else
                    return string.Empty;

            }
            set {

                this[FILE_PATH] = value;
            }
        }

        public Selvinex.IO.SerialPort FlashPort
        {
            get
            {
                Selvinex.IO.SerialPort port;

                // A missing key or text that TryParse rejects falls back to port 1 at 9600 baud,
                // and a new default object is built on every read.
                if (this[FLASH_PORT] == null || !Selvinex.IO.SerialPort.TryParse(this[FLASH_PORT], out port))
                    port = new Selvinex.IO.GenericSerial(1, Selvinex.IO.SerialPortBaudRate.Baud9600);

                return port;
            }
            set
            {
                // The getter later hands this text to TryParse, so a ToString form it cannot parse
                // reads back as the default port.
                this[FLASH_PORT] = value.ToString();
            }
        }

        public System.Drawing.Rectangle FlashBounds
        {
            get
            {
                System.Drawing.Rectangle bounds = System.Drawing.Rectangle.Empty;

                try
                {
                    // Any conversion failure, including a missing value, ends up in the catch
                    // below.
                    bounds = (System.Drawing.Rectangle)(new System.Drawing.RectangleConverter()).ConvertFromString(this[FLASH_BOUNDS]);
                }
                catch
                {
                    // The fallback is the bounds of the last form in Application.OpenForms, so at
                    // least one form must be open.
                    bounds = Application.OpenForms[Application.OpenForms.Count - 1].Bounds;
                }

                return bounds;
            }
            set
            {

                // This uses the same converter the getter reads with, so the stored text can be
                // converted back.
                this[FLASH_BOUNDS] = (new System.Drawing.RectangleConverter()).ConvertToString(value);
            }
        }

        public Selvinex.IO.SerialPort SmpPort
        {
            get
            {
                Selvinex.IO.SerialPort port;

                // This uses the same fallback as FlashPort but keeps its value under its own key.
                if (this[SMP_PORT] == null || !Selvinex.IO.SerialPort.TryParse(this[SMP_PORT], out port))
                    port = new Selvinex.IO.GenericSerial(1, Selvinex.IO.SerialPortBaudRate.Baud9600);

                return port;
            }
            set
            {
                this[SMP_PORT] = value.ToString();
            }
        }

        public Selvinex.SMP.SmpCmdCode SmpCommand
        {
            get
            {
                Selvinex.SMP.SmpCmdCode command;

                // Enum.TryParse accepts a member name or a numeric string; other text gives
                // CMD_FLASH_MODE_SWITCH.
                if (this[SMP_COMMAND] == null || !Enum.TryParse(this[SMP_COMMAND], out command))
                    command = Selvinex.SMP.SmpCmdCode.CMD_FLASH_MODE_SWITCH;

                return command;
            }
            set
            {
                this[SMP_COMMAND] = value.ToString();
            }
        }

        public byte SmpIdentifier
        {
            get
            {
                byte identifier;

                // Text that is not numeric or falls outside 0–255 fails byte.TryParse and gives
                // the fixed default identifier.
                if (this[SMP_IDENTIFIER] == null || !byte.TryParse(this[SMP_IDENTIFIER], out identifier))
                    identifier = 0x0C;

                return identifier;
            }
            set
            {
                this[SMP_IDENTIFIER] = value.ToString();
            }
        }

        public void Load()
        {
            // The stored values must be in the indexer before the position keys below are read.
            LoadFromRegistry(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Selvinex.Common.Utils.GetSelvinexRegistry()));

            try
            {

                // int.Parse throws on missing or non-numeric text, and the empty catch then leaves
                // the form where it already is.
                var x = int.Parse(this[FORM_LEFT]);
                var y = int.Parse(this[FORM_TOP]);

                System.Drawing.Rectangle screen = System.Windows.Forms.SystemInformation.VirtualScreen;

                // The position is applied only if the whole window fits inside the virtual screen.
                // For example, with a virtual screen 1920 wide, x = 1800 and a form width of 300
                // give a right edge of 2100, so the position is ignored.
                if (screen.Contains(new System.Drawing.Rectangle(new System.Drawing.Point(x, y), form.Size)))
                {

                    form.Left = x;
                    form.Top = y;

                }

            }
            catch { }
        }

        public void Save()
        {
            // The position goes into the indexer first so that SaveToRegistry writes it together
            // with the other settings; CreateSubKey makes the key if it does not exist yet.
            var x = form.Left;
            var y = form.Top;

            this[FORM_LEFT] = x.ToString();
            this[FORM_TOP] = y.ToString();

            SaveToRegistry(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Selvinex.Common.Utils.GetSelvinexRegistry()));
        }
    }

}
