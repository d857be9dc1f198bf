/*
 * Shows a fixed-size modal dialog that asks the user for one line of text in a labelled group box
 * above OK and Cancel buttons, with an option to hide the typed characters. The constructor sets
 * up the text box, builds the layout from the button sizes and wires two handlers that share one
 * enable rule for OK. That rule runs once on Load and again on each text change. Callers read or
 * preset the text through Input.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selvinex.Common;

namespace Selvinex.GUI
{
    class InputTextDialog : SelvinexForm
    {
        #region Constants

        private const int OUTER_INDENT = 12;

        private const int INPUT_CONTROL_HEIGHT = 24;

        private const int GROUP_BOX_TOP_PADDING = 22;

        #endregion

        #region Fields

        /// <summary>
        /// When true, OK stays disabled while the text is empty.
        /// </summary>
        private bool mandatory;

        private SelvinexButton buttonOk = new SelvinexButton(string.Empty, DialogResult.OK, SelvinexButtonColorScheme.Azure);

        private SelvinexButton buttonCancel = new SelvinexButton(string.Empty, DialogResult.Cancel, SelvinexButtonColorScheme.Azure);

        private SelvinexTextBox textBox = new SelvinexTextBox();

        private SelvinexGroupBox groupBox = new SelvinexGroupBox();

        #endregion

        #region Constructors

        public InputTextDialog(string caption, string label, bool mandatory, bool mask)
        {
            Text = caption;
            this.mandatory = mandatory;

            // Masking shows each typed character as an asterisk; the text read through Input is
            // unaffected.
            if (mask)
                textBox.PasswordChar = '*';
            textBox.ShowBorder = false;
            textBox.TextChanged += OnTextChanged;

            groupBox.Text = label;
            groupBox.Controls.Add(textBox);
            Controls.Add(groupBox);

            buttonOk.Text = Localizer.GetString(LocalizerCaption.ButtonOk);
            AcceptButton = buttonOk;
            Controls.Add(buttonOk);

            buttonCancel.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
            CancelButton = buttonCancel;
            Controls.Add(buttonCancel);

            groupBox.Location = new Point(OUTER_INDENT, OUTER_INDENT);
            // The group box is as wide as both buttons plus their 6-pixel gap, and as tall as the
            // 22-pixel caption area, the 24-pixel text box and 6 below.
            groupBox.Size = new Size(buttonOk.Width + buttonCancel.Width + 6, GROUP_BOX_TOP_PADDING + INPUT_CONTROL_HEIGHT + 6);

            textBox.Location = new Point(6, GROUP_BOX_TOP_PADDING);
            // Subtracting 12 leaves a 6-pixel margin on each side of the text box inside the group
            // box.
            textBox.Width = groupBox.Width - OUTER_INDENT;

            buttonOk.Location = new Point(OUTER_INDENT, groupBox.Bottom + 6);
            buttonCancel.Location = new Point(buttonOk.Right + 6, groupBox.Bottom + 6);

            // The client area wraps the Cancel button with a 12-pixel margin on the right and
            // bottom.
            ClientSize = new Size(buttonCancel.Right + OUTER_INDENT, buttonCancel.Bottom + OUTER_INDENT);

            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            // Load applies the OK rule once, so text preset through Input before showing is taken
            // into account.
            Load += OnFormLoad;
        }

        #endregion

        #region Properties

        public string Input
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                buttonOk.Dispose();
                buttonCancel.Dispose();
                textBox.Dispose();
                groupBox.Dispose();
            }

            base.Dispose(disposing);
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            OnTextChanged(sender, e);
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // With mandatory set, OK is enabled for any non-empty text, including text of only
            // spaces.
            buttonOk.Enabled = mandatory ? !String.IsNullOrEmpty(Input) : true;
        }

        #endregion
    }
}
