/*
 * Loads a firmware image file, shows its attributes and embedded parameter block in two grids, and
 * moves images and parameter blocks to and from a board through modal progress forms. Loading a
 * file creates a FlashProgram and asks it for an InfoView. Reading from a board replaces only the
 * InfoView. Every handler shares these two fields: the grids are rebuilt from them, Save and Flash
 * use the program, and Write and Edit use the info. Parameter edits change the settings object
 * inside the InfoView in place and patch the grid row, so a later Write sends the edited values.
 * Options and persisted settings are loaded when the form loads, and settings are saved when it
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.Flash;
using Selvinex.GUI;
using Selvinex.IO;
using Selvinex.SMP;

namespace FirmwareManager
{
  public partial class MainForm : SelvinexForm
  {
    /// <summary>
    /// Persisted user settings: the last used file folder and the SMP port, command and identifier.
    /// Loaded at the end of MainForm_Load, saved in MainForm_FormClosing, and handed to every
    /// FlashForm so it can use them too.
    /// </summary>
    private Settings settings;
    /// <summary>
    /// Start options. Load() must run before Language and Supervisor are read in MainForm_Load;
    /// until then they hold whatever the StartOptions constructor set.
    /// </summary>
    private StartOptions options = new StartOptions();

    /// <summary>
    /// Image parsed from the chosen file; null until the first successful load. Save, Flash and
    /// BuildAttributeList read it without a null check. The Save and Flash buttons stay disabled
    /// until a load succeeds, which keeps those paths from running first.
    /// </summary>
    private FlashProgram program;
    /// <summary>
    /// Parameter view found in the loaded image or read from a board. When it is null,
    /// BuildParameterList returns no rows, the type row is left out of the attribute list, and Load
    /// leaves Write disabled.
    /// </summary>
    private InfoView info;

    /// <summary>
    /// Debug logger bound to this form, created once in the constructor.
    /// </summary>
    private DebugLogger logger;

    /// <summary>
    /// Builds the designer controls before anything touches them, sets the caption without a file
    /// name, and creates the logger and settings for this form. Options and settings are not read
    /// here but in MainForm_Load.
    /// </summary>
    public MainForm()
    {
      InitializeComponent();

      // Caption without a file name. Load and Save later replace it with one that ends in the file
      // name, and Save reads that ending back to choose its default extension.
      Text = Utils.GetAppCaption();

      logger = new DebugLogger(this);
      settings = new Settings(this);
    }

    /// <summary>
    /// Runs once when the form is first shown. It reads the options, sets the UI culture and then
    /// overwrites every placeholder text the designer assigned, so the captions appear in the
    /// chosen language.
    /// </summary>
    private void MainForm_Load(object sender, EventArgs e)
    {
      // laden der Anwendungsoptionen
      options.Load();

      // Set before any GetString call below, so that every caption and tooltip filled in this
      // method is looked up in the chosen language.
      Localizer.Culture = options.Language;

      // Edit and SMP are hidden unless the options turn on supervisor mode. Ctrl+Alt+K in
      // MainForm_KeyDown can still show them later in the session.
      selvinexButtonEdit.Visible = options.Supervisor;
      selvinexButtonSmp.Visible = options.Supervisor;

      selvinexTop.Text = Localizer.GetString(MainFormCaption.HeaderText);
      selvinexGroupBoxFirmware.Text = Localizer.GetString(MainFormCaption.GroupBoxFirmware);
      selvinexGroupBoxSettings.Text = Localizer.GetString(MainFormCaption.GroupBoxSettings);
      // Button texts come from GetEllipsisString and tooltips from plain GetString; each button
      // gets its own caption key and tooltip key.
      selvinexButtonLoad.Text = Localizer.GetEllipsisString(MainFormCaption.ButtonLoad);
      selvinexToolTip.SetToolTip(selvinexButtonLoad, Localizer.GetString(MainFormCaption.ButtonLoadToolTip));
      selvinexButtonSave.Text = Localizer.GetEllipsisString(MainFormCaption.ButtonSave);
      selvinexToolTip.SetToolTip(selvinexButtonSave, Localizer.GetString(MainFormCaption.ButtonSaveToolTip));
      selvinexButtonFlash.Text = Localizer.GetEllipsisString(MainFormCaption.ButtonFlash);
      selvinexToolTip.SetToolTip(selvinexButtonFlash, Localizer.GetString(MainFormCaption.ButtonFlashToolTip));
      selvinexButtonRead.Text = Localizer.GetEllipsisString(MainFormCaption.ButtonRead);
      selvinexToolTip.SetToolTip(selvinexButtonRead, Localizer.GetString(MainFormCaption.ButtonReadToolTip));
      selvinexButtonWrite.Text = Localizer.GetEllipsisString(MainFormCaption.ButtonWrite);
      selvinexToolTip.SetToolTip(selvinexButtonWrite, Localizer.GetString(MainFormCaption.ButtonWriteToolTip));
      selvinexButtonEdit.Text = Localizer.GetEllipsisString(MainFormCaption.ButtonEdit);
      selvinexToolTip.SetToolTip(selvinexButtonEdit, Localizer.GetString(MainFormCaption.ButtonEditToolTip));
      selvinexButtonSmp.Text = Localizer.GetEllipsisString(MainFormCaption.ButtonSmp);
      selvinexToolTip.SetToolTip(selvinexButtonSmp, Localizer.GetString(MainFormCaption.ButtonSmpToolTip));

      columnHeaderFirmwareAttribute.Text = Localizer.GetString(MainFormCaption.ColumnHeaderAttribute);
      columnHeaderFirmwareValue.Text = Localizer.GetString(MainFormCaption.ColumnHeaderValue);

      columnHeaderSettingsParameter.Text = Localizer.GetString(MainFormCaption.ColumnHeaderParameter);
      // The value column header uses the same caption key in both grids; only the first column
      // differs between attribute and parameter.
      columnHeaderSettingsValue.Text = Localizer.GetString(MainFormCaption.ColumnHeaderValue);

      // Tweak to locale string width
      selvinexGridFirmware.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);
      // Column 1 is the last column in both grids. For a last column, ListView's HeaderSize resize
      // stretches it to fill the remaining width, after the header text has changed to the chosen
      // language.
      selvinexGridSettings.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);

      // Settings load last, after all controls have their captions. Their FilePath then seeds the
      // initial folder of the load and save dialogs.
      settings.Load();
    }

    /// <summary>
    /// Saves settings on every close. This keeps the folder and SMP values changed during this
    /// session, whether or not any device operation succeeded.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      settings.Save();
    }

    /// <summary>
    /// Lets the user pick an image, parses it into a FlashProgram, looks for its parameter view and
    /// refills both grids. The chosen folder is remembered in settings before parsing, so it is
    /// kept even when the file then fails to load.
    /// </summary>
    private void selvinexButtonLoad_Click(object sender, EventArgs e)
    {
      // The dialog is disposed by the using block whatever the result; Cancel simply skips
      // everything inside the if.
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        string defaultExtension;

        // BIN becomes the default extension. The filter string receives BIN, CFW, HEX and FW as
        // format arguments, in that order.
        dialog.DefaultExt = defaultExtension = "BIN";
        dialog.Filter = Localizer.GetString(MainFormCaption.LoadFirmwareFile, defaultExtension, "CFW", "HEX", "FW");
        dialog.Title = Localizer.GetString(MainFormCaption.LoadFirmware);
        // Uses the executable's folder when the remembered folder no longer exists or was never
        // set.
        dialog.InitialDirectory = Directory.Exists(settings.FilePath) ? settings.FilePath : Path.GetDirectoryName(Application.ExecutablePath);

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          // save filepath
          settings.FilePath = Path.GetDirectoryName(dialog.FileName);

          try
          {
            // Reads the whole file into memory and hands it to FlashProgram. Any exception from
            // reading, parsing or the grid refresh below lands in the catch and is shown with its
            // message.
            program = new FlashProgram(File.ReadAllBytes(dialog.FileName));

            // The code below allows a null result: the attribute list then has no type row, the
            // parameter grid stays empty and Write stays disabled.
            info = program.FindInfo();

            // The caption now ends in the file name; Save takes its default extension from this
            // ending.
            Text = Utils.GetAppCaption(Path.GetFileName(dialog.FileName));

            selvinexGridFirmware.Items.Clear();
            // BuildAttributeList reads both program and info, so both must be assigned before this
            // call.
            selvinexGridFirmware.Items.AddRange(BuildAttributeList());

            selvinexGridFirmware.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);

            selvinexGridSettings.Items.Clear();
            selvinexGridSettings.Items.AddRange(BuildParameterList());

            selvinexGridSettings.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);

            // Save and Flash need only the program, while Write needs a parameter view. Edit is
            // disabled because clearing the grid dropped the selection that enabled it.
            selvinexButtonSave.Enabled = true;
            selvinexButtonFlash.Enabled = true;
            selvinexButtonWrite.Enabled = info != null;
            selvinexButtonEdit.Enabled = false;
          }
          catch (Exception ex)
          {
            // The error box is titled with the localized Load button text.
            SelvinexDialog.ShowOkError(ex.Message, Localizer.GetString(MainFormCaption.ButtonLoad), this);
          }
        }
      }
    }

    /// <summary>
    /// Writes program.Data to a file the user chooses. The default extension is taken from the file
    /// name that currently ends the window caption.
    /// </summary>
    private void selvinexButtonSave_Click(object sender, EventArgs e)
    {
      using (SaveFileDialog dialog = new SaveFileDialog())
      {
        string defaultExtension;

        // Example: with a caption ending in "motor.HEX", GetExtension gives ".HEX" and
        // Substring(1) drops the dot, so "HEX" becomes the default extension and the single filter
        // argument.
        dialog.DefaultExt = defaultExtension = Path.GetExtension(Text).Substring(1);
        dialog.Filter = Localizer.GetString(MainFormCaption.SaveFirmwareFile, defaultExtension);
        dialog.Title = Localizer.GetString(MainFormCaption.SaveFirmware);
        dialog.InitialDirectory = Directory.Exists(settings.FilePath) ? settings.FilePath : Path.GetDirectoryName(Application.ExecutablePath);

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          // save filepath
          settings.FilePath = Path.GetDirectoryName(dialog.FileName);

          try
          {
            // Writes the program's current bytes. On success the caption switches to the new file
            // name, so a later Save offers that file's extension.
            File.WriteAllBytes(dialog.FileName, program.Data);

            Text = Utils.GetAppCaption(Path.GetFileName(dialog.FileName));
          }
          catch (Exception ex)
          {
            // The error box is titled with the localized Save button text; the caption keeps the
            // old file name.
            SelvinexDialog.ShowOkError(ex.Message, Localizer.GetString(MainFormCaption.ButtonSave), this);
          }
        }
      }
    }

    /// <summary>
    /// Flashes the loaded image through a modal FlashForm that runs a WriteFirmware job built from
    /// program. The dialog result is not used, and the grids and buttons stay as they are.
    /// </summary>
    private void selvinexButtonFlash_Click(object sender, EventArgs e)
    {
      using (FlashForm form = new FlashForm(Localizer.GetString(MainFormCaption.FlashFirmware), new WriteFirmware(program), settings))
      {
        form.ShowDialog(this);
      }
    }

    /// <summary>
    /// Reads the parameter view from a board. The processor comes from the loaded image or, without
    /// one, from a board type dialog. On success, info is replaced and only the settings grid is
    /// rebuilt.
    /// </summary>
    private void selvinexButtonRead_Click(object sender, EventArgs e)
    {
      FlashProgramTargetProcessor processor;

      // board type selektieren ?
      if (program != null)
      {
        // With an image loaded, its processor is used and no dialog is shown.
        processor = program.Processor;
      }
      else
      {
        // Without a loaded image the board type must be chosen by hand. Index 1 means F28035, and
        // anything else means F281x.
        using (ComboEdit dialog = new ComboEdit(Localizer.GetString(MainFormCaption.ReadSettings), Localizer.GetString(MainFormCaption.BoardType), new string[] { "F281x", "F28035" }, 0))
        {
          // Cancelling the board type dialog ends the handler without reading anything.
          if (dialog.ShowCenteredDialog(selvinexGridSettings) != DialogResult.OK)
          {
            return;
          }

          processor = dialog.Index == 1 ? FlashProgramTargetProcessor.F28035 : FlashProgramTargetProcessor.F281x;
        }
      }

      // The ReadInfo job is kept in a local so its Info can be collected after the form closes
      // with OK.
      ReadInfo read = new ReadInfo(processor);
      using (FlashForm form = new FlashForm(Localizer.GetString(MainFormCaption.ReadSettings), read, settings))
      {
        if (form.ShowDialog(this) == DialogResult.OK)
        {
          // Replaces any view taken from the loaded image, so a later Write or Edit works on the
          // board's parameters. The firmware attribute grid is not rebuilt and keeps its earlier
          // type row.
          info = read.Info;

          selvinexGridSettings.Items.Clear();
          selvinexGridSettings.Items.AddRange(BuildParameterList());

          selvinexGridSettings.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);

          // Write is enabled here without checking info, unlike after Load. Edit is disabled
          // because the rebuilt grid has no selection.
          selvinexButtonWrite.Enabled = true;
          selvinexButtonEdit.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Sends the current info, including any edits made in the settings grid, to the board through
    /// a WriteInfo job. The button is enabled only once a view has been found in an image or read
    /// from a board.
    /// </summary>
    private void selvinexButtonWrite_Click(object sender, EventArgs e)
    {
      using (FlashForm form = new FlashForm(Localizer.GetString(MainFormCaption.WriteSettings), new WriteInfo(info), settings))
      {
        form.ShowDialog(this);
      }
    }

    /// <summary>
    /// Dispatches on the runtime type of the parameter block to the matching editor, passing the
    /// first selected row. The first matching type check wins, and a type that matches none does
    /// nothing. Edit is enabled only while a row is selected, so SelectedItems[0] exists when the
    /// button can be clicked.
    /// </summary>
    private void selvinexButtonEdit_Click(object sender, EventArgs e)
    {
      // Each branch passes the same localized dialog title; only the settings type and its editor
      // differ.
      if (info.FirmwareParameters is PtaSettings)
      {
        PtaSettings pta = info.FirmwareParameters as PtaSettings;
        EditParameterPta(pta, Localizer.GetString(MainFormCaption.EditParameter), selvinexGridSettings.SelectedItems[0]);
      }
      else if (info.FirmwareParameters is SixSettings)
      {
        SixSettings six = info.FirmwareParameters as SixSettings;
        EditParameterSix(six, Localizer.GetString(MainFormCaption.EditParameter), selvinexGridSettings.SelectedItems[0]);
      }
      else if (info.FirmwareParameters is EamvSettings)
      {
        EamvSettings eamv = info.FirmwareParameters as EamvSettings;
        EditParameterEamv(eamv, Localizer.GetString(MainFormCaption.EditParameter), selvinexGridSettings.SelectedItems[0]);
      }
      else if (info.FirmwareParameters is DdfiSettings)
      {
        DdfiSettings ddfi = info.FirmwareParameters as DdfiSettings;
        EditParameterDdfi(ddfi, Localizer.GetString(MainFormCaption.EditParameter), selvinexGridSettings.SelectedItems[0]);
      }
    }

    /// <summary>
    /// Runs an SMP command over a serial port in three nested modal steps: choose the port, enter
    /// the command, identifier and password, then run the task inside a progress dialog. Cancelling
    /// any step stops there.
    /// </summary>
    private void selvinexButtonSmp_Click(object sender, EventArgs e)
    {
      // Only the serial interface type is offered in the port dialog.
      CommunicationPortInterfaceType[] cptiArray = new CommunicationPortInterfaceType[]
      {
        CommunicationPortInterfaceType.Serial
      };

      string caption = Localizer.GetString(MainFormCaption.ButtonSmp);

      // The last used port from settings preselects the dialog. The local is overwritten with the
      // chosen port only after both dialogs are confirmed.
      SerialPort serialport = settings.SmpPort;

      // Auswahl des Kommunikationsports
      using (SelectPortDialog sp = new SelectPortDialog(caption, serialport, cptiArray))
      {
        if (sp.ShowCenteredDialog(this) == DialogResult.OK)
        {
          // The command dialog starts with the command and identifier stored in settings.
          using (SmpCommand sc = new SmpCommand(Localizer.GetString(MainFormCaption.ButtonSmp), settings.SmpCommand, settings.SmpIdentifier))
          {
            if (sc.ShowCenteredDialog(this) == DialogResult.OK)
            {
              // Port, command and identifier are stored only once both dialogs are confirmed. The
              // cast gives null if the chosen port is not a SerialPort. The password is passed to
              // the task but never stored in settings.
              settings.SmpPort = serialport = sp.Port as SerialPort;
              settings.SmpCommand = sc.Command;
              settings.SmpIdentifier = sc.Identifier;

              SmpTask ST = new SmpTask(serialport, sc.Command, sc.Identifier, sc.Password);

              // The progress dialog runs the task and exposes its result text through Message.
              using (SmpProgress pd = new SmpProgress(Localizer.GetString(MainFormCaption.ButtonSmp), ST))
              {
                // OK shows the task's message as information. Any other result shows it as an
                // error only when it holds visible text, so a result with an empty or blank
                // message shows nothing.
                if (pd.ShowCenteredDialog(this) == DialogResult.OK)
                {
                  SelvinexDialog.ShowOkInfo(pd.Message, Localizer.GetString(MainFormCaption.ButtonSmp), this);
                }
                else if (!string.IsNullOrWhiteSpace(pd.Message))
                {
                  SelvinexDialog.ShowOkError(pd.Message, Localizer.GetString(MainFormCaption.ButtonSmp), this);
                }
              }
            }
          }
        }
      }
    }

    #region EditPta - Methoden
    /// <summary>
    /// Edits one PTA parameter, chosen by comparing the row caption with each localized parameter
    /// name. These are the same captions BuildParameterList wrote, so both must run under the same
    /// culture. Each branch opens a dialog with a fitting input type, writes the parsed value into
    /// the settings object and shows it again in column 1. Cancel leaves both unchanged, and a
    /// caption that matches no branch does nothing.
    /// </summary>
    private void EditParameterPta(PtaSettings pta, string title, ListViewItem item)
    {
      if (item.Text == Localizer.GetString(MainFormCaption.ParameterModuleName))
      {
        // The entered text goes to both the model and the grid cell in one chained assignment.
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.ModuleName, TextEditInputType.NonEmptyString8))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = pta.ModuleName = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterOrderNumber))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.OrderNumber.ToString(), TextEditInputType.ValueUInt32))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // The dialog is opened with the ValueUInt32 input type before UInt32.Parse. The cell
            // shows the parsed value, not the typed text, so "0042" appears as "42".
            pta.OrderNumber = UInt32.Parse(dialog.Input);
            item.SubItems[1].Text = pta.OrderNumber.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterModuleId))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.ModuleId.ToString(), TextEditInputType.ValueByte))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // Module id and group number are single bytes, 0 to 255, parsed after a ValueByte
            // dialog.
            pta.ModuleId = Byte.Parse(dialog.Input);
            item.SubItems[1].Text = pta.ModuleId.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterGroupNumber))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.GroupNumber.ToString(), TextEditInputType.ValueByte))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.GroupNumber = Byte.Parse(dialog.Input);
            item.SubItems[1].Text = pta.GroupNumber.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterCommunicationMode))
      {
        // One localized entry per communication mode, from COMM_MODE_AUTO up to
        // COMM_MODE_LIN_AND_J1939.
        List<string> items = new List<string>();

        for (SmpCommModeType mode = SmpCommModeType.COMM_MODE_AUTO; mode <= SmpCommModeType.COMM_MODE_LIN_AND_J1939; mode++)
        {
          items.Add(Localizer.GetString(mode));
        }

        // The current mode's numeric value is the preselected index, and the chosen index is cast
        // straight back to the mode. List position and enum value must therefore match: the modes
        // from COMM_MODE_AUTO upward have to be numbered 0, 1, 2 and so on without gaps.
        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), (UInt16)pta.CommunicationMode))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // Assigns the new mode and shows its localized name in one expression, the same text
            // BuildParameterList uses for this row.
            item.SubItems[1].Text = Localizer.GetString(pta.CommunicationMode = (SmpCommModeType)dialog.Index);
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterBaudRateSerial))
      {
        List<string> items = new List<string>();

        // Entries are the numeric values of the SerialPortBaudRate members, in the order
        // Enum.GetValues returns them.
        foreach (SerialPortBaudRate val in Enum.GetValues(typeof(SerialPortBaudRate)))
        {
          items.Add(((Int32)val).ToString());
        }

        // The stored field is 16 bits wide, so entries above 65535 are compared with the stored
        // value times ten: for an entry of 115200, a stored 11520 matches. Smaller entries are
        // compared directly. FindIndex gives -1 when no entry matches.
        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), items.FindIndex(i => i == (Int32.Parse(i) > 65535 ? pta.BaudRateSerial * 10 : pta.BaudRateSerial).ToString())))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // Reverse of the preselection. Entries above 65535 are divided by ten before the
            // ushort cast, so 115200 is stored as 11520, while 9600 is stored as is. The cell
            // shows the full entry text.
            pta.BaudRateSerial = Int32.Parse(items[dialog.Index]) > 65535 ? (ushort)(Int32.Parse(items[dialog.Index]) / 10) : (ushort)Int32.Parse(items[dialog.Index]);
            item.SubItems[1].Text = items[dialog.Index];
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterBaudRateCan))
      {
        List<string> items = new List<string>();

        foreach (CanPortBaudRate val in Enum.GetValues(typeof(CanPortBaudRate)))
        {
          items.Add(((Int32)val).ToString());
        }

        // The CAN rate is stored in thousands, so a stored 500 preselects the entry "500000".
        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), items.FindIndex(i => i == (pta.BaudRateCan * 1000).ToString())))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // Integer division by 1000: the entry 500000 is stored as 500, and any remainder below
            // 1000 is dropped.
            pta.BaudRateCan = (UInt16)(Int32.Parse(items[dialog.Index]) / 1000);
            item.SubItems[1].Text = items[dialog.Index];
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterDefaultJerk))
      {
        // float.Parse and ToString use the current culture here, so the decimal separator follows
        // the user's regional settings both in the dialog and in the cell.
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.DefaultJerk.ToString(), TextEditInputType.ValueFloat))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.DefaultJerk = float.Parse(dialog.Input);
            item.SubItems[1].Text = pta.DefaultJerk.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterDefaultVelocity))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.DefaultVelocity.ToString(), TextEditInputType.ValueFloat))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.DefaultVelocity = float.Parse(dialog.Input);
            item.SubItems[1].Text = pta.DefaultVelocity.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterDefaultAcceleration))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.DefaultAcceleration.ToString(), TextEditInputType.ValueFloat))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.DefaultAcceleration = float.Parse(dialog.Input);
            item.SubItems[1].Text = pta.DefaultAcceleration.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMaxMotorVoltage))
      {
        // Voltage limits are unsigned 16-bit values, 0 to 65535, entered through ValueUInt16
        // dialogs; each limit is edited on its own.
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.MaxMotorVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.MaxMotorVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = pta.MaxMotorVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMinMotorVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.MinMotorVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.MinMotorVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = pta.MinMotorVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMaxLogicVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.MaxLogicVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.MaxLogicVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = pta.MaxLogicVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMinLogicVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.MinLogicVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.MinLogicVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = pta.MinLogicVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordDiagnostics))
      {
        // The diagnostics and profi passwords open with their current value and, once changed,
        // appear in the grid in plain text.
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.PasswordDiagnostics, TextEditInputType.NonEmptyString14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = pta.PasswordDiagnostics = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordProfi))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.PasswordProfi, TextEditInputType.NonEmptyString14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = pta.PasswordProfi = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordAdvanced))
      {
        // The advanced, root and flash passwords open empty in a password dialog and are written
        // to the model only. The grid cell keeps the four asterisks from BuildParameterList.
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.PasswordAdvanced = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordRoot))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.PasswordRoot = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordFlash))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.PasswordFlash = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterCustomerOption))
      {
        // The String4 input type is the only text type in this editor without NonEmpty in its
        // name; the entered text goes to the model and then to the cell.
        using (TextEdit dialog = new TextEdit(title, item.Text, pta.CustomerOption, TextEditInputType.String4))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            pta.CustomerOption = dialog.Input;
            item.SubItems[1].Text = item.SubItems[1].Text = pta.CustomerOption;
          }
        }
      }
    }
    #endregion
    #region EditSix - Methoden
    /// <summary>
    /// Same caption-driven editor as EditParameterPta, with two differences. Communication modes
    /// reach up to COMM_MODE_TP_11898e_AND_J1939. Serial and CAN rates are enum members chosen by
    /// index and shown by localized name, with no numeric scaling.
    /// </summary>
    private void EditParameterSix(SixSettings six, string title, ListViewItem item)
    {
      if (item.Text == Localizer.GetString(MainFormCaption.ParameterModuleName))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.ModuleName, TextEditInputType.NonEmptyString8))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = six.ModuleName = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterOrderNumber))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.OrderNumber.ToString(), TextEditInputType.ValueUInt32))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.OrderNumber = UInt32.Parse(dialog.Input);
            item.SubItems[1].Text = six.OrderNumber.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterModuleId))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.ModuleId.ToString(), TextEditInputType.ValueByte))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.ModuleId = Byte.Parse(dialog.Input);
            item.SubItems[1].Text = six.ModuleId.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterGroupNumber))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.GroupNumber.ToString(), TextEditInputType.ValueByte))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.GroupNumber = Byte.Parse(dialog.Input);
            item.SubItems[1].Text = six.GroupNumber.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterCommunicationMode))
      {
        List<string> items = new List<string>();

        // Upper bound differs from the PTA editor; the same rule applies that list index and enum
        // value must match from COMM_MODE_AUTO upward.
        for (SmpCommModeType mode = SmpCommModeType.COMM_MODE_AUTO; mode <= SmpCommModeType.COMM_MODE_TP_11898e_AND_J1939; mode++)
        {
          items.Add(Localizer.GetString(mode));
        }

        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), (UInt16)six.CommunicationMode))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = Localizer.GetString(six.CommunicationMode = (SmpCommModeType)dialog.Index);
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterBaudRateSerial))
      {
        List<string> items = new List<string>();

        // Entries are the localized names of the SmpRs232Baud members in value order. The member's
        // numeric value serves as the list index both ways, so the members must be numbered 0, 1,
        // 2 and so on without gaps.
        foreach (SmpRs232Baud val in Enum.GetValues(typeof(SmpRs232Baud)))
        {
          items.Add(Localizer.GetString(val));
        }

        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), (UInt16)six.BaudRateSerial))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // Stores the member at the chosen index and shows its localized name, the same text
            // BuildParameterList shows for this row.
            item.SubItems[1].Text = Localizer.GetString(six.BaudRateSerial = (SmpRs232Baud)dialog.Index);
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterBaudRateCan))
      {
        List<string> items = new List<string>();

        // Same index-as-value rule as the serial rate, applied to the SmpCanBaud members.
        foreach (SmpCanBaud val in Enum.GetValues(typeof(SmpCanBaud)))
        {
          items.Add(Localizer.GetString(val));
        }

        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), (UInt16)six.BaudRateCan))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = Localizer.GetString(six.BaudRateCan = (SmpCanBaud)dialog.Index);
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterDefaultJerk))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.DefaultJerk.ToString(), TextEditInputType.ValueFloat))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.DefaultJerk = float.Parse(dialog.Input);
            item.SubItems[1].Text = six.DefaultJerk.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterDefaultVelocity))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.DefaultVelocity.ToString(), TextEditInputType.ValueFloat))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.DefaultVelocity = float.Parse(dialog.Input);
            item.SubItems[1].Text = six.DefaultVelocity.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterDefaultAcceleration))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.DefaultAcceleration.ToString(), TextEditInputType.ValueFloat))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.DefaultAcceleration = float.Parse(dialog.Input);
            item.SubItems[1].Text = six.DefaultAcceleration.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMaxMotorVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.MaxMotorVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.MaxMotorVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = six.MaxMotorVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMinMotorVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.MinMotorVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.MinMotorVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = six.MinMotorVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMaxLogicVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.MaxLogicVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.MaxLogicVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = six.MaxLogicVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMinLogicVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.MinLogicVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.MinLogicVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = six.MinLogicVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordDiagnostics))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.PasswordDiagnostics, TextEditInputType.NonEmptyString14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = six.PasswordDiagnostics = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordProfi))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.PasswordProfi, TextEditInputType.NonEmptyString14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = six.PasswordProfi = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordAdvanced))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // As in the PTA editor, the new password reaches only the model; the masked grid cell
            // is left as it was.
            six.PasswordAdvanced = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordRoot))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.PasswordRoot = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordFlash))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.PasswordFlash = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterCustomerOption))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, six.CustomerOption, TextEditInputType.String4))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            six.CustomerOption = dialog.Input;
            item.SubItems[1].Text = item.SubItems[1].Text = six.CustomerOption;
          }
        }
      }
    }
    #endregion
    #region EditEamv - Methoden
    /// <summary>
    /// Caption-driven editor for EAMV parameters. It has no motion default or motor voltage rows,
    /// and its communication modes stop at COMM_MODE_LIN_ONLY. Serial and CAN rates use the same
    /// numeric scaling as the PTA editor.
    /// </summary>
    private void EditParameterEamv(EamvSettings eamv, string title, ListViewItem item)
    {
      if (item.Text == Localizer.GetString(MainFormCaption.ParameterModuleName))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.ModuleName, TextEditInputType.NonEmptyString8))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = eamv.ModuleName = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterOrderNumber))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.OrderNumber.ToString(), TextEditInputType.ValueUInt32))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.OrderNumber = UInt32.Parse(dialog.Input);
            item.SubItems[1].Text = eamv.OrderNumber.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterModuleId))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.ModuleId.ToString(), TextEditInputType.ValueByte))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.ModuleId = Byte.Parse(dialog.Input);
            item.SubItems[1].Text = eamv.ModuleId.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterGroupNumber))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.GroupNumber.ToString(), TextEditInputType.ValueByte))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.GroupNumber = Byte.Parse(dialog.Input);
            item.SubItems[1].Text = eamv.GroupNumber.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterCommunicationMode))
      {
        List<string> items = new List<string>();

        // Shortest mode list of the editors; the chosen index is still cast straight to the mode,
        // so the same contiguous numbering rule applies.
        for (SmpCommModeType mode = SmpCommModeType.COMM_MODE_AUTO; mode <= SmpCommModeType.COMM_MODE_LIN_ONLY; mode++)
        {
          items.Add(Localizer.GetString(mode));
        }

        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), (UInt16)eamv.CommunicationMode))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = Localizer.GetString(eamv.CommunicationMode = (SmpCommModeType)dialog.Index);
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterBaudRateSerial))
      {
        List<string> items = new List<string>();

        foreach (SerialPortBaudRate val in Enum.GetValues(typeof(SerialPortBaudRate)))
        {
          items.Add(((Int32)val).ToString());
        }

        // Same rule as the PTA editor: entries above 65535 are matched against the stored value
        // times ten, smaller ones directly.
        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), items.FindIndex(i => i == (Int32.Parse(i) > 65535 ? eamv.BaudRateSerial * 10 : eamv.BaudRateSerial).ToString())))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.BaudRateSerial = Int32.Parse(items[dialog.Index]) > 65535 ? (ushort)(Int32.Parse(items[dialog.Index]) / 10) : (ushort)Int32.Parse(items[dialog.Index]);
            item.SubItems[1].Text = items[dialog.Index];
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterBaudRateCan))
      {
        List<string> items = new List<string>();

        foreach (CanPortBaudRate val in Enum.GetValues(typeof(CanPortBaudRate)))
        {
          items.Add(((Int32)val).ToString());
        }

        // The stored CAN rate times 1000 selects the entry; a stored 125 matches "125000".
        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), items.FindIndex(i => i == (eamv.BaudRateCan * 1000).ToString())))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.BaudRateCan = (UInt16)(Int32.Parse(items[dialog.Index]) / 1000);
            item.SubItems[1].Text = items[dialog.Index];
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMaxLogicVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.MaxLogicVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.MaxLogicVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = eamv.MaxLogicVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMinLogicVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.MinLogicVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.MinLogicVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = eamv.MinLogicVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordDiagnostics))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.PasswordDiagnostics, TextEditInputType.NonEmptyString14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = eamv.PasswordDiagnostics = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordProfi))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.PasswordProfi, TextEditInputType.NonEmptyString14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = eamv.PasswordProfi = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordAdvanced))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // The password goes to the model only; the row keeps showing asterisks.
            eamv.PasswordAdvanced = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordRoot))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.PasswordRoot = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordFlash))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.PasswordFlash = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterCustomerOption))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, eamv.CustomerOption, TextEditInputType.String4))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            eamv.CustomerOption = dialog.Input;
            item.SubItems[1].Text = item.SubItems[1].Text = eamv.CustomerOption;
          }
        }
      }
    }
    #endregion
    #region EditDdfi - Methoden
    /// <summary>
    /// Caption-driven editor for DDFI parameters. Unlike the other three types, it has no module
    /// id, group, communication mode, motion, motor voltage, diagnostics, profi, advanced or root
    /// password rows. It adds life-sign time and id, temperature limits and a write access count.
    /// Rates use the PTA scaling.
    /// </summary>
    private void EditParameterDdfi(DdfiSettings ddfi, string title, ListViewItem item)
    {
      if (item.Text == Localizer.GetString(MainFormCaption.ParameterModuleName))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.ModuleName, TextEditInputType.NonEmptyString8))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            item.SubItems[1].Text = ddfi.ModuleName = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterOrderNumber))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.OrderNumber.ToString(), TextEditInputType.ValueUInt32))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            ddfi.OrderNumber = UInt32.Parse(dialog.Input);
            item.SubItems[1].Text = ddfi.OrderNumber.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterBaudRateSerial))
      {
        List<string> items = new List<string>();

        foreach (SerialPortBaudRate val in Enum.GetValues(typeof(SerialPortBaudRate)))
        {
          items.Add(((Int32)val).ToString());
        }

        // Same ×10 scaling for entries above 65535 as in the PTA and EAMV editors.
        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), items.FindIndex(i => i == (Int32.Parse(i) > 65535 ? ddfi.BaudRateSerial * 10 : ddfi.BaudRateSerial).ToString())))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            ddfi.BaudRateSerial = Int32.Parse(items[dialog.Index]) > 65535 ? (ushort)(Int32.Parse(items[dialog.Index]) / 10) : (ushort)Int32.Parse(items[dialog.Index]);
            item.SubItems[1].Text = items[dialog.Index];
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterBaudRateCan))
      {
        List<string> items = new List<string>();

        foreach (CanPortBaudRate val in Enum.GetValues(typeof(CanPortBaudRate)))
        {
          items.Add(((Int32)val).ToString());
        }

        using (ComboEdit dialog = new ComboEdit(title, item.Text, items.ToArray(), items.FindIndex(i => i == (ddfi.BaudRateCan * 1000).ToString())))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            ddfi.BaudRateCan = (UInt16)(Int32.Parse(items[dialog.Index]) / 1000);
            item.SubItems[1].Text = items[dialog.Index];
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterLifeSignTime))
      {
        // Life-sign time is an unsigned 32-bit value, edited in decimal.
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.LifeSignTime.ToString(), TextEditInputType.ValueUInt32))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            ddfi.LifeSignTime = UInt32.Parse(dialog.Input);
            item.SubItems[1].Text = ddfi.LifeSignTime.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterLifeSignId))
      {
        // The id is shown and edited as 0x followed by four upper-case hex digits, e.g. 416
        // appears as 0x01A0.
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Format("0x{0:X4}", ddfi.LifeSignId), TextEditInputType.HexValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // Substring(2) drops the two prefix characters, and the rest is parsed as hex with the
            // invariant culture: "0x01A0" gives 01A0, which is 416. The cell is then reformatted,
            // so "0x1a0" is shown as 0x01A0.
            ddfi.LifeSignId = UInt16.Parse(dialog.Input.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            item.SubItems[1].Text = String.Format("0x{0:X4}", ddfi.LifeSignId);
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMaxTemperature))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.MaxTemperature.ToString(), TextEditInputType.ValueFloat))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // Temperature limits are floats parsed and printed in the current culture, like the
            // motion defaults in the other editors.
            ddfi.MaxTemperature = float.Parse(dialog.Input);
            item.SubItems[1].Text = ddfi.MaxTemperature.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMinTemperature))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.MinTemperature.ToString(), TextEditInputType.ValueFloat))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            ddfi.MinTemperature = float.Parse(dialog.Input);
            item.SubItems[1].Text = ddfi.MinTemperature.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMaxLogicVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.MaxLogicVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            ddfi.MaxLogicVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = ddfi.MaxLogicVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterMinLogicVoltage))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.MinLogicVoltage.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            ddfi.MinLogicVoltage = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = ddfi.MinLogicVoltage.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterPasswordFlash))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, String.Empty, TextEditInputType.NonEmptyPassword14))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // DDFI has only the flash password; like the others, it is entered blank and never
            // shown.
            ddfi.PasswordFlash = dialog.Input;
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterWriteAccessCount))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.WriteAccessCount.ToString(), TextEditInputType.ValueUInt16))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            // Write access count is an unsigned 16-bit value, 0 to 65535, and the cell shows the
            // parsed number.
            ddfi.WriteAccessCount = UInt16.Parse(dialog.Input);
            item.SubItems[1].Text = ddfi.WriteAccessCount.ToString();
          }
        }
      }
      else if (item.Text == Localizer.GetString(MainFormCaption.ParameterCustomerOption))
      {
        using (TextEdit dialog = new TextEdit(title, item.Text, ddfi.CustomerOption, TextEditInputType.String4))
        {
          if (dialog.ShowCenteredDialog(selvinexGridSettings) == DialogResult.OK)
          {
            ddfi.CustomerOption = dialog.Input;
            item.SubItems[1].Text = item.SubItems[1].Text = ddfi.CustomerOption;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Edit follows the selection only while the button is visible. While hidden, it stays
    /// disabled, so the double-click and Enter shortcuts below have no effect.
    /// </summary>
    private void listViewSettings_SelectedIndexChanged(object sender, EventArgs e)
    {
      selvinexButtonEdit.Enabled = selvinexButtonEdit.Visible ? selvinexGridSettings.SelectedItems.Count > 0 : false;
    }

    private void listViewSettings_DoubleClick(object sender, EventArgs e)
    {
      // Double-click reuses the Edit button's click. Button.PerformClick does nothing while that
      // button is disabled or hidden, so the selection and supervisor rules still apply.
      selvinexButtonEdit.PerformClick();
    }

    private void listViewSettings_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Character 13 is Enter (carriage return), handled the same way as a double-click.
      if (e.KeyChar == 13)
      {
        selvinexButtonEdit.PerformClick();
      }
    }

    /// <summary>
    /// Ctrl+Alt+K reveals Edit and SMP whatever the supervisor option says. KeyPreview is set on
    /// the form, so it sees the keys even while a grid or button has focus.
    /// </summary>
    private void MainForm_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Control && e.Alt && e.KeyCode == Keys.K)
      {
        selvinexButtonEdit.Visible = true;
        selvinexButtonSmp.Visible = true;

        // Now that Edit is visible, only the selection decides whether it is enabled, the same as
        // listViewSettings_SelectedIndexChanged.
        selvinexButtonEdit.Enabled = selvinexGridSettings.SelectedItems.Count > 0;
      }
    }

    /// <summary>
    /// Builds the firmware grid rows from program, which must be set. The type identification row
    /// is added only when a parameter view exists.
    /// </summary>
    private ListViewItem[] BuildAttributeList()
    {
      List<ListViewItem> items = new List<ListViewItem>();
      // Size row formats program.Length through a localized byte-count pattern.
      items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ProgramSize), Localizer.GetString(MainFormCaption.ByteAmount, program.Length) }));
      // Entry point as 0x followed by eight upper-case hex digits, e.g. 4096 shows as 0x00001000.
      items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.EntryPoint), String.Format("0x{0:X8}", program.EntryPoint) }));
      items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.OccupiedSectors), program.SectorList }));
      items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.TargetProcessor), program.Processor.ToString() }));
      if (info != null)
      {
        // The version is split by 100: 312 shows as "3.12", and 305 as "3.05" because D2 pads the
        // remainder to two digits. The identifier follows after "ID".
        items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.TypeIdentification), String.Format("{0}.{1:D2} - ID {2}", info.FirmwareVersion / 100, info.FirmwareVersion % 100, info.FirmwareIdentifier) }));
      }

      return items.ToArray();
    }

    /// <summary>
    /// Builds the settings grid rows for the concrete parameter type, in display order. The row
    /// captions are the same localized names the editors compare against, so a new row needs a
    /// matching branch in that type's EditParameter method to be editable. Returns an empty array
    /// when info is null or its type matches no branch.
    /// </summary>
    private ListViewItem[] BuildParameterList()
    {
      List<ListViewItem> items = new List<ListViewItem>();

      if (info != null)
      {
        // Four asterisks shown for the advanced, root and flash passwords; their stored values
        // never reach the grid, not even after an edit.
        string passwordGui = new string('*', 4);

        if (info.FirmwareParameters is PtaSettings)
        {
          PtaSettings pta = info.FirmwareParameters as PtaSettings;

          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterModuleName), pta.ModuleName }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterOrderNumber), pta.OrderNumber.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterModuleId), pta.ModuleId.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterGroupNumber), pta.GroupNumber.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterCommunicationMode), Localizer.GetString(pta.CommunicationMode) }));
          // Shows the stored serial value as a number; the PTA editor stores entries above 65535
          // divided by ten.
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterBaudRateSerial), pta.BaudRateSerial.ToString() }));
          // The CAN rate is stored in thousands and shown multiplied: a stored 250 appears as
          // 250000, which is the text the editor's combo entries use.
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterBaudRateCan), (pta.BaudRateCan * 1000).ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterDefaultJerk), pta.DefaultJerk.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterDefaultVelocity), pta.DefaultVelocity.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterDefaultAcceleration), pta.DefaultAcceleration.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMaxMotorVoltage), pta.MaxMotorVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMinMotorVoltage), pta.MinMotorVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMaxLogicVoltage), pta.MaxLogicVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMinLogicVoltage), pta.MinLogicVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordDiagnostics), pta.PasswordDiagnostics }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordProfi), pta.PasswordProfi }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordAdvanced), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordRoot), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordFlash), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterCustomerOption), pta.CustomerOption }));
        }
        else if (info.FirmwareParameters is SixSettings)
        {
          SixSettings six = info.FirmwareParameters as SixSettings;

          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterModuleName), six.ModuleName }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterOrderNumber), six.OrderNumber.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterModuleId), six.ModuleId.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterGroupNumber), six.GroupNumber.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterCommunicationMode), Localizer.GetString(six.CommunicationMode) }));
          // Six rates are enum members shown by their localized names, the same text the Six
          // editor writes back after a change.
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterBaudRateSerial), Localizer.GetString(six.BaudRateSerial) }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterBaudRateCan), Localizer.GetString(six.BaudRateCan) }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterDefaultJerk), six.DefaultJerk.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterDefaultVelocity), six.DefaultVelocity.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterDefaultAcceleration), six.DefaultAcceleration.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMaxMotorVoltage), six.MaxMotorVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMinMotorVoltage), six.MinMotorVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMaxLogicVoltage), six.MaxLogicVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMinLogicVoltage), six.MinLogicVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordDiagnostics), six.PasswordDiagnostics }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordProfi), six.PasswordProfi }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordAdvanced), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordRoot), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordFlash), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterCustomerOption), six.CustomerOption }));
        }
        else if (info.FirmwareParameters is EamvSettings)
        {
          EamvSettings eamv = info.FirmwareParameters as EamvSettings;

          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterModuleName), eamv.ModuleName }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterOrderNumber), eamv.OrderNumber.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterModuleId), eamv.ModuleId.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterGroupNumber), eamv.GroupNumber.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterCommunicationMode), Localizer.GetString(eamv.CommunicationMode) }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterBaudRateSerial), eamv.BaudRateSerial.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterBaudRateCan), (eamv.BaudRateCan * 1000).ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMaxLogicVoltage), eamv.MaxLogicVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMinLogicVoltage), eamv.MinLogicVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordDiagnostics), eamv.PasswordDiagnostics }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordProfi), eamv.PasswordProfi }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordAdvanced), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordRoot), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordFlash), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterCustomerOption), eamv.CustomerOption }));
        }
        else if (info.FirmwareParameters is DdfiSettings)
        {
          DdfiSettings ddfi = info.FirmwareParameters as DdfiSettings;

          // DDFI rows leave out module id, group, communication mode, motion and motor voltage.
          // They add life-sign, temperature and write access rows, which only the DDFI editor
          // knows.
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterModuleName), ddfi.ModuleName }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterOrderNumber), ddfi.OrderNumber.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterBaudRateSerial), ddfi.BaudRateSerial.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterBaudRateCan), (ddfi.BaudRateCan * 1000).ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterLifeSignTime), ddfi.LifeSignTime.ToString() }));
          // Same 0x plus four hex digits format that the DDFI editor starts from and parses back.
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterLifeSignId), String.Format("0x{0:X4}", ddfi.LifeSignId) }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMaxTemperature), ddfi.MaxTemperature.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMinTemperature), ddfi.MinTemperature.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMaxLogicVoltage), ddfi.MaxLogicVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterMinLogicVoltage), ddfi.MinLogicVoltage.ToString() }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterPasswordFlash), passwordGui }));
          items.Add(new ListViewItem(new string[] { Localizer.GetString(MainFormCaption.ParameterCustomerOption), ddfi.CustomerOption }));
        }
      }

      // An empty array leaves the settings grid blank after Clear, which is what Load and Read
      // show when no view is available.
      return items.ToArray();
    }
  }
}
