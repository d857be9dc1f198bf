/*
 * Shows a fixed-size dialog that collects a command code, a one-byte identifier and a password,
 * with the command and identifier given by the caller preselected. The constructor builds the
 * controls, sets localized captions, fills both lists and then validates the children. One handler
 * is attached to both list selections, the password text and the Execute button's Validated event.
 * It enables Execute only when both lists have a selection and the password is not blank. After
 * the dialog closes with OK, callers read Command, Identifier and Password straight from the
 * controls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace FirmwareManager
{
    public class SmpCommand : Selvinex.GUI.SelvinexForm
    {
        private IContainer components = null;
        private Selvinex.GUI.SelvinexButton selvinexButtonExecute;
        private Selvinex.GUI.SelvinexButton selvinexButtonCancel;
        private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxCommand;
        private Selvinex.GUI.SelvinexDropDownList selvinexDropDownListCommand;
        private Selvinex.GUI.SelvinexToolTip selvinexToolTip;
        private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxIdentifier;
        private Selvinex.GUI.SelvinexDropDownList selvinexDropDownListIdentifier;
        private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxPassword;
        private Selvinex.GUI.SelvinexTextBox selvinexTextBoxPassword;

        public SmpCommand(string title, Selvinex.SMP.SmpCmdCode command, byte identifier)
        {
            InitializeComponent();

            this.Text = title;

            this.selvinexGroupBoxCommand.Text = Selvinex.Common.Localizer.GetString(SmpCommandCaption.LabelCommand);
            this.selvinexGroupBoxIdentifier.Text = Selvinex.Common.Localizer.GetString(SmpCommandCaption.LabelIdentifier);
            this.selvinexGroupBoxPassword.Text = Selvinex.Common.Localizer.GetString(SmpCommandCaption.LabelPassword);

            this.selvinexButtonExecute.Text = Selvinex.Common.Localizer.GetString(Selvinex.Common.LocalizerCaption.ButtonExecute);
            this.selvinexToolTip.SetToolTip(this.selvinexButtonExecute, Selvinex.Common.Localizer.GetString(Selvinex.Common.LocalizerCaption.ToolTipExecuteTask));
            this.selvinexButtonCancel.Text = Selvinex.Common.Localizer.GetString(Selvinex.Common.LocalizerCaption.ButtonCancel);
            this.selvinexToolTip.SetToolTip(this.selvinexButtonCancel, Selvinex.Common.Localizer.GetString(Selvinex.Common.LocalizerCaption.ToolTipCancelInput));
            
            // Only these two codes can be chosen.
            this.selvinexDropDownListCommand.Items.Add(Selvinex.SMP.SmpCmdCode.CMD_FLASH_MODE_SWITCH);
            this.selvinexDropDownListCommand.Items.Add(Selvinex.SMP.SmpCmdCode.CMD_DISCONNECT);
            // A code that is not in the list leaves the list with no selection, which keeps
            // Execute disabled.
            this.selvinexDropDownListCommand.SelectedItem = command;

            // The list gets 256 entries, 0 to 255, added in order so that each entry's index
            // equals its value; the Identifier property relies on this.
            for (int b = 0x00; b <= 0xFF; b++)
            { this.selvinexDropDownListIdentifier.Items.Add(b); continue; }
            // Any byte is a valid index into the 256 entries.
            this.selvinexDropDownListIdentifier.SelectedIndex = identifier;

            // The password box is still empty at this point, so the shared handler leaves Execute
            // disabled until a password is typed.
            this.ValidateChildren();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.selvinexButtonExecute = new Selvinex.GUI.SelvinexButton();
            this.selvinexButtonCancel = new Selvinex.GUI.SelvinexButton();
            this.selvinexGroupBoxCommand = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexDropDownListCommand = new Selvinex.GUI.SelvinexDropDownList();
            this.selvinexToolTip = new Selvinex.GUI.SelvinexToolTip();
            this.selvinexGroupBoxIdentifier = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexDropDownListIdentifier = new Selvinex.GUI.SelvinexDropDownList();
            this.selvinexGroupBoxPassword = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexTextBoxPassword = new Selvinex.GUI.SelvinexTextBox();
            this.selvinexGroupBoxCommand.SuspendLayout();
            this.selvinexGroupBoxIdentifier.SuspendLayout();
            this.selvinexGroupBoxPassword.SuspendLayout();
            this.SuspendLayout();
            // 
            // selvinexButtonExecute
            // 
            this.selvinexButtonExecute.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Azure;
            this.selvinexButtonExecute.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.selvinexButtonExecute.Image = null;
            this.selvinexButtonExecute.Location = new System.Drawing.Point(12, 186);
            this.selvinexButtonExecute.Name = "selvinexButtonExecute";
            this.selvinexButtonExecute.Size = new System.Drawing.Size(100, 30);
            this.selvinexButtonExecute.TabIndex = 3;
            this.selvinexButtonExecute.Text = "Execute";
            this.selvinexButtonExecute.UseVisualStyleBackColor = false;
            this.selvinexButtonExecute.Validated += new System.EventHandler(this.selvinexButtonExecute_Validated);
            // 
            // selvinexButtonCancel
            // 
            this.selvinexButtonCancel.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Azure;
            this.selvinexButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.selvinexButtonCancel.Image = null;
            this.selvinexButtonCancel.Location = new System.Drawing.Point(118, 186);
            this.selvinexButtonCancel.Name = "selvinexButtonCancel";
            this.selvinexButtonCancel.Size = new System.Drawing.Size(100, 30);
            this.selvinexButtonCancel.TabIndex = 4;
            this.selvinexButtonCancel.Text = "Cancel";
            this.selvinexButtonCancel.UseVisualStyleBackColor = false;
            // 
            // selvinexGroupBoxCommand
            // 
            this.selvinexGroupBoxCommand.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBoxCommand.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Blue;
            this.selvinexGroupBoxCommand.Controls.Add(this.selvinexDropDownListCommand);
            this.selvinexGroupBoxCommand.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.selvinexGroupBoxCommand.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBoxCommand.Location = new System.Drawing.Point(12, 12);
            this.selvinexGroupBoxCommand.Name = "selvinexGroupBoxCommand";
            this.selvinexGroupBoxCommand.Size = new System.Drawing.Size(206, 52);
            this.selvinexGroupBoxCommand.TabIndex = 0;
            this.selvinexGroupBoxCommand.TabStop = false;
            this.selvinexGroupBoxCommand.Text = "Command :";
            // 
            // selvinexDropDownListCommand
            // 
            this.selvinexDropDownListCommand.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexDropDownListCommand.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.selvinexDropDownListCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selvinexDropDownListCommand.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.selvinexDropDownListCommand.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexDropDownListCommand.FormattingEnabled = true;
            this.selvinexDropDownListCommand.HintEmpty = true;
            this.selvinexDropDownListCommand.HintUnselected = true;
            this.selvinexDropDownListCommand.Location = new System.Drawing.Point(6, 22);
            this.selvinexDropDownListCommand.MaxDropDownItems = 16;
            this.selvinexDropDownListCommand.Name = "selvinexDropDownListCommand";
            this.selvinexDropDownListCommand.ShowBorder = false;
            this.selvinexDropDownListCommand.Size = new System.Drawing.Size(194, 24);
            this.selvinexDropDownListCommand.TabIndex = 0;
            this.selvinexDropDownListCommand.SelectedIndexChanged += new System.EventHandler(this.selvinexButtonExecute_Validated);
            // 
            // selvinexToolTip
            // 
            this.selvinexToolTip.AutoPopDelay = 5000;
            this.selvinexToolTip.InitialDelay = 500;
            this.selvinexToolTip.OwnerDraw = true;
            this.selvinexToolTip.ReshowDelay = 100;
            // 
            // selvinexGroupBoxIdentifier
            // 
            this.selvinexGroupBoxIdentifier.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBoxIdentifier.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Blue;
            this.selvinexGroupBoxIdentifier.Controls.Add(this.selvinexDropDownListIdentifier);
            this.selvinexGroupBoxIdentifier.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.selvinexGroupBoxIdentifier.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBoxIdentifier.Location = new System.Drawing.Point(12, 70);
            this.selvinexGroupBoxIdentifier.Name = "selvinexGroupBoxIdentifier";
            this.selvinexGroupBoxIdentifier.Size = new System.Drawing.Size(206, 52);
            this.selvinexGroupBoxIdentifier.TabIndex = 1;
            this.selvinexGroupBoxIdentifier.TabStop = false;
            this.selvinexGroupBoxIdentifier.Text = "Identifier :";
            // 
            // selvinexDropDownListIdentifier
            // 
            this.selvinexDropDownListIdentifier.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexDropDownListIdentifier.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.selvinexDropDownListIdentifier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selvinexDropDownListIdentifier.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.selvinexDropDownListIdentifier.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexDropDownListIdentifier.FormattingEnabled = true;
            this.selvinexDropDownListIdentifier.HintEmpty = true;
            this.selvinexDropDownListIdentifier.HintUnselected = true;
            this.selvinexDropDownListIdentifier.Location = new System.Drawing.Point(6, 22);
            this.selvinexDropDownListIdentifier.MaxDropDownItems = 16;
            this.selvinexDropDownListIdentifier.Name = "selvinexDropDownListIdentifier";
            this.selvinexDropDownListIdentifier.ShowBorder = false;
            this.selvinexDropDownListIdentifier.Size = new System.Drawing.Size(194, 24);
            this.selvinexDropDownListIdentifier.TabIndex = 0;
            this.selvinexDropDownListIdentifier.SelectedIndexChanged += new System.EventHandler(this.selvinexButtonExecute_Validated);
            // 
            // selvinexGroupBoxPassword
            // 
            this.selvinexGroupBoxPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBoxPassword.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Blue;
            this.selvinexGroupBoxPassword.Controls.Add(this.selvinexTextBoxPassword);
            this.selvinexGroupBoxPassword.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.selvinexGroupBoxPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBoxPassword.Location = new System.Drawing.Point(12, 128);
            this.selvinexGroupBoxPassword.Name = "selvinexGroupBoxPassword";
            this.selvinexGroupBoxPassword.Size = new System.Drawing.Size(206, 52);
            this.selvinexGroupBoxPassword.TabIndex = 2;
            this.selvinexGroupBoxPassword.TabStop = false;
            this.selvinexGroupBoxPassword.Text = "Password :";
            // 
            // selvinexTextBoxPassword
            // 
            this.selvinexTextBoxPassword.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.selvinexTextBoxPassword.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.selvinexTextBoxPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexTextBoxPassword.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.selvinexTextBoxPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexTextBoxPassword.HintEmpty = true;
            this.selvinexTextBoxPassword.Location = new System.Drawing.Point(6, 22);
            this.selvinexTextBoxPassword.Name = "selvinexTextBoxPassword";
            this.selvinexTextBoxPassword.PasswordChar = '*';
            this.selvinexTextBoxPassword.ReadOnly = false;
            this.selvinexTextBoxPassword.ShowBorder = false;
            this.selvinexTextBoxPassword.Size = new System.Drawing.Size(194, 24);
            this.selvinexTextBoxPassword.TabIndex = 0;
            this.selvinexTextBoxPassword.TextChanged += new System.EventHandler(this.selvinexButtonExecute_Validated);
            // 
            // SmpCommand
            // 
            this.AcceptButton = this.selvinexButtonExecute;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.selvinexButtonCancel;
            this.ClientSize = new System.Drawing.Size(230, 228);
            this.Controls.Add(this.selvinexGroupBoxPassword);
            this.Controls.Add(this.selvinexGroupBoxIdentifier);
            this.Controls.Add(this.selvinexGroupBoxCommand);
            this.Controls.Add(this.selvinexButtonCancel);
            this.Controls.Add(this.selvinexButtonExecute);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmpCommand";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.selvinexGroupBoxCommand.ResumeLayout(false);
            this.selvinexGroupBoxIdentifier.ResumeLayout(false);
            this.selvinexGroupBoxPassword.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        public Selvinex.SMP.SmpCmdCode Command
        {
            get
            {
                // With no selection, SelectedItem is null and unboxing it throws; Execute is
                // enabled only when a command is selected.
                return (Selvinex.SMP.SmpCmdCode)this.selvinexDropDownListCommand.SelectedItem;
            }
        }

        public byte Identifier
        {
            get
            {
                // The index is the identifier value because of the fill order. With no selection
                // the index is -1, and the unchecked cast turns it into 255.
                return (byte)this.selvinexDropDownListIdentifier.SelectedIndex;
            }
        }

        public string Password
        {
            get
            {
                // The text is returned untrimmed; blank text only matters for enabling Execute.
                return this.selvinexTextBoxPassword.Text;
            }
        }

        /// <summary>
        /// This one handler serves four events and ignores its sender and arguments.
        /// </summary>
        private void selvinexButtonExecute_Validated(object sender, EventArgs e)
        {
            this.selvinexButtonExecute.Enabled = this.selvinexDropDownListCommand.SelectedIndex >= 0
                && this.selvinexDropDownListIdentifier.SelectedIndex >= 0
                && !string.IsNullOrWhiteSpace(this.selvinexTextBoxPassword.Text);
        }
    }
}
