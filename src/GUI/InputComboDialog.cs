/*
 * Shows a fixed-size modal dialog that asks the user to pick one item from a drop-down list,
 * placed in a labelled group box above OK and Cancel buttons. The constructor fills the list,
 * builds the layout from the button sizes and wires two handlers that share one enable rule for
 * OK. That rule runs once on Load and again on each selection change. Callers read or preset the
 * choice as a zero-based index through Input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Selvinex.Common;

namespace Selvinex.GUI
{
    class InputComboDialog : SelvinexForm
    {
        #region Constants

        private const int OUTER_INDENT = 12;

        private const int INPUT_CONTROL_HEIGHT = 24;

        private const int GROUP_BOX_TOP_PADDING = 22;

        #endregion

        #region Fields

        /// <summary>
        /// When true, OK stays disabled until some item is selected; when false, OK is always
        /// enabled.
        /// </summary>
        private bool mandatory;

        private SelvinexButton buttonOk = new SelvinexButton(string.Empty, DialogResult.OK, SelvinexButtonColorScheme.Azure);

        private SelvinexButton buttonCancel = new SelvinexButton(string.Empty, DialogResult.Cancel, SelvinexButtonColorScheme.Azure);

        private SelvinexDropDownList comboBox = new SelvinexDropDownList();

        private SelvinexGroupBox groupBox = new SelvinexGroupBox();

        #endregion

        #region Constructors

        public InputComboDialog(string caption, string label, bool mandatory, params object[] items)
        {
            Text = caption;
            this.mandatory = mandatory;

            comboBox.Items.AddRange(items);
            comboBox.ShowBorder = false;
            comboBox.SelectedIndexChanged += OnSelectedIndexChanged;

            groupBox.Text = label;
            groupBox.Controls.Add(comboBox);
            Controls.Add(groupBox);

            buttonOk.Text = Localizer.GetString(LocalizerCaption.ButtonOk);
            AcceptButton = buttonOk;
            Controls.Add(buttonOk);

            buttonCancel.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
            CancelButton = buttonCancel;
            Controls.Add(buttonCancel);

            groupBox.Location = new Point(OUTER_INDENT, OUTER_INDENT);
            // The group box is as wide as both buttons plus the 6-pixel gap between them, e.g. two
            // 75-pixel buttons give 156; its height is the 22-pixel caption area, the 24-pixel
            // list and 6 below, so 52.
            groupBox.Size = new Size(buttonOk.Width + buttonCancel.Width + 6, GROUP_BOX_TOP_PADDING + INPUT_CONTROL_HEIGHT + 6);

            comboBox.Location = new Point(6, GROUP_BOX_TOP_PADDING);
            // Subtracting 12 leaves 6 pixels on each side, matching the left offset of 6: with a
            // 156-wide box the list spans x 6 to 150.
            comboBox.Width = groupBox.Width - OUTER_INDENT;

            buttonOk.Location = new Point(OUTER_INDENT, groupBox.Bottom + 6);
            buttonCancel.Location = new Point(buttonOk.Right + 6, groupBox.Bottom + 6);

            // The client area wraps the Cancel button with a 12-pixel margin on the right and
            // bottom, the same as the outer indent on the left and top.
            ClientSize = new Size(buttonCancel.Right + OUTER_INDENT, buttonCancel.Bottom + OUTER_INDENT);

            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            // The selection-change event does not fire for the initial state, so Load applies the
            // OK rule once before the dialog is shown.
            Load += OnFormLoad;
        }

        #endregion

        #region Properties

        public int Input
        {
            // Returns -1 when no item is selected.
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                buttonOk.Dispose();
                buttonCancel.Dispose();
                comboBox.Dispose();
                groupBox.Dispose();
            }

            base.Dispose(disposing);
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            OnSelectedIndexChanged(sender, e);
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // With mandatory set, OK is enabled only when the selected index is 0 or more.
            buttonOk.Enabled = mandatory ? Input >= 0 : true;
        }

        #endregion
    }
}
