/*
 * Shows a modal input dialog with a caller-given title, caption and initial text, and enables
 * Accept only while the text fits the requested input type. The constructor and every text change
 * call UpdateAccept. UpdateAccept copies the box text into Input and sets the Accept button's
 * enabled state from the per-type rule. The Accept and Cancel buttons carry the OK and Cancel
 * dialog results. Callers read Input after the dialog closes.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.GUI;

namespace FirmwareManager
{
    /// <summary>
    /// This class shows the user input popup.
    /// </summary>
    public class TextEdit : SelvinexForm
    {
        /// <summary>
        /// The type.
        /// </summary>
        private TextEditInputType type;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private SelvinexButton selvinexButtonAccept;
        private SelvinexButton selvinexButtonCancel;
        private SelvinexGroupBox selvinexGroupBox;
        private SelvinexTextBox selvinexTextBox;
        private SelvinexToolTip selvinexToolTip;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="caption">Caption.</param>
        /// <param name="input">Input.</param>
        /// <param name="type">Type.</param>
        public TextEdit(string title, string caption, string input, TextEditInputType type)
        {
            InitializeComponent();
            this.Text = title;
            this.selvinexGroupBox.Text = caption;
            this.selvinexButtonAccept.Text = Localizer.GetString(LocalizerCaption.ButtonAccept);
            this.selvinexToolTip.SetToolTip(this.selvinexButtonAccept, Localizer.GetString(LocalizerCaption.ToolTipAcceptInput));
            this.selvinexButtonCancel.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
            this.selvinexToolTip.SetToolTip(this.selvinexButtonCancel, Localizer.GetString(LocalizerCaption.ToolTipCancelInput));
            this.selvinexTextBox.Text = input;
            this.type = type;
            // Only the password variant is masked; its acceptance rule is the same as
            // NonEmptyString14.
            if (type == TextEditInputType.NonEmptyPassword14) this.selvinexTextBox.PasswordChar = '*';
            // Validates again now that type is stored, because the Text assignment above happens
            // before type is set; the button state then matches the initial input.
            UpdateAccept();
        }

        /// <summary>
        /// Gets the text box text.
        /// </summary>
        /// <value>The input.</value>
        public string Input
        {
            // Refreshed on every validation, so it holds the box text even when that text fails
            // the rule.
            get;
            private set;
        }

        private void selvinexTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdateAccept();
        }

        /// <summary>
        /// This method updates the accept button in its enabled state.
        /// </summary>
        private void UpdateAccept()
        {
            Input = this.selvinexTextBox.Text;
            // Any input type not handled below leaves Accept disabled.
            bool enabled = false;
            if (type == TextEditInputType.String4) {
                // An empty or blank string is accepted here; only length above 4 disables accept.
                enabled = !(Input.Length > 4);
            } else if (type == TextEditInputType.NonEmptyString8) {
                // Needs 1 to 8 characters and not all blank: "ab" enables, while "   " or
                // "abcdefghi" disables.
                enabled = !string.IsNullOrWhiteSpace(Input) && !(Input.Length > 8);
            } else if (type == TextEditInputType.NonEmptyString14 || type == TextEditInputType.NonEmptyPassword14) {
                // Needs non-blank text of even length no greater than 14: "abcd" enables, while
                // "abc" (odd) or a 16-character string disables.
                enabled = !string.IsNullOrWhiteSpace(Input) && Input.Length <= 14 && Input.Length % 2 == 0;
            } else if (type == TextEditInputType.ValueByte) {
                byte ch = 0x00;
                // Only success counts and the parsed value is discarded; the range is 0 to 255, so
                // "256" disables.
                enabled = byte.TryParse(Input, out ch);
            } else if (type == TextEditInputType.ValueFloat) {
                float ch = 0x00;
                // Parsed with the current culture, so the accepted decimal separator depends on
                // the user's settings.
                enabled = float.TryParse(Input, out ch);
            } else if (type == TextEditInputType.ValueUInt16) {
                ushort ch = 0x00;
                // Range is 0 to 65535, so "65536" or "-1" disables.
                enabled = ushort.TryParse(Input, out ch);
            } else if (type == TextEditInputType.HexValueUInt16) {
                ushort ch = 0x00;
                // Needs a lowercase "0x" prefix followed by at most FFFF in hex: "0x1A2F" enables,
                // while "0X1A2F", "1A2F", "0x" alone or "0x10000" disables.
                enabled = Input.StartsWith("0x") && ushort.TryParse(Input.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ch);
            } else if (type == TextEditInputType.ValueUInt32) {
                uint ch = 0x00;
                // Accepts decimal text from 0 to 4294967295.
                enabled = uint.TryParse(Input, out ch);
            }
            this.selvinexButtonAccept.Enabled = enabled;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.selvinexButtonAccept = new Selvinex.GUI.SelvinexButton();
            this.selvinexButtonCancel = new Selvinex.GUI.SelvinexButton();
            this.selvinexGroupBox = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexTextBox = new Selvinex.GUI.SelvinexTextBox();
            this.selvinexToolTip = new Selvinex.GUI.SelvinexToolTip();
            this.selvinexGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // selvinexButtonAccept
            // 
            this.selvinexButtonAccept.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Azure;
            this.selvinexButtonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.selvinexButtonAccept.Image = null;
            this.selvinexButtonAccept.Location = new System.Drawing.Point(12, 70);
            this.selvinexButtonAccept.Name = "selvinexButtonAccept";
            this.selvinexButtonAccept.Size = new System.Drawing.Size(90, 30);
            this.selvinexButtonAccept.TabIndex = 1;
            this.selvinexButtonAccept.Text = "selvinexButton1";
            this.selvinexButtonAccept.UseVisualStyleBackColor = false;
            // 
            // selvinexButtonCancel
            // 
            this.selvinexButtonCancel.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Azure;
            this.selvinexButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.selvinexButtonCancel.Image = null;
            this.selvinexButtonCancel.Location = new System.Drawing.Point(108, 70);
            this.selvinexButtonCancel.Name = "selvinexButtonCancel";
            this.selvinexButtonCancel.Size = new System.Drawing.Size(90, 30);
            this.selvinexButtonCancel.TabIndex = 2;
            this.selvinexButtonCancel.Text = "selvinexButton1";
            this.selvinexButtonCancel.UseVisualStyleBackColor = false;
            // 
            // selvinexGroupBox
            // 
            this.selvinexGroupBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBox.Controls.Add(this.selvinexTextBox);
            this.selvinexGroupBox.Font = new System.Drawing.Font("Segoe UI Semilight", 9.75F);
            this.selvinexGroupBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBox.Location = new System.Drawing.Point(12, 12);
            this.selvinexGroupBox.Name = "selvinexGroupBox";
            this.selvinexGroupBox.Size = new System.Drawing.Size(186, 52);
            this.selvinexGroupBox.TabIndex = 0;
            this.selvinexGroupBox.TabStop = false;
            this.selvinexGroupBox.Text = "selvinexGroupBox1";
            // 
            // selvinexTextBox
            // 
            this.selvinexTextBox.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.selvinexTextBox.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.selvinexTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexTextBox.Font = new System.Drawing.Font("Segoe UI Semilight", 9.75F);
            this.selvinexTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexTextBox.HintEmpty = true;
            this.selvinexTextBox.Location = new System.Drawing.Point(6, 22);
            this.selvinexTextBox.Name = "selvinexTextBox";
            this.selvinexTextBox.PasswordChar = '\0';
            this.selvinexTextBox.ReadOnly = false;
            this.selvinexTextBox.ShowBorder = false;
            this.selvinexTextBox.Size = new System.Drawing.Size(174, 24);
            this.selvinexTextBox.TabIndex = 0;
            this.selvinexTextBox.TextChanged += new System.EventHandler(this.selvinexTextBox_TextChanged);
            // 
            // selvinexToolTip
            // 
            this.selvinexToolTip.AutoPopDelay = 5000;
            this.selvinexToolTip.InitialDelay = 500;
            this.selvinexToolTip.OwnerDraw = true;
            this.selvinexToolTip.ReshowDelay = 100;
            // 
            // TextEdit
            // 
            this.AcceptButton = this.selvinexButtonAccept;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.selvinexButtonCancel;
            this.ClientSize = new System.Drawing.Size(210, 112);
            this.Controls.Add(this.selvinexGroupBox);
            this.Controls.Add(this.selvinexButtonCancel);
            this.Controls.Add(this.selvinexButtonAccept);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.selvinexGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
