/*
 * A modal dialog that lets the user pick one entry from a list of strings and reports its
 * position. The constructor sets the caption, group label and localized button texts, loads the
 * items and preselects the given index. Each selection change refreshes Index and enables Accept
 * only while an entry is selected. The buttons close the dialog with OK or Cancel through their
 * DialogResult, so callers read Index after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.GUI;

namespace FirmwareManager
{
    public class ComboEdit : SelvinexForm
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the selected position, or -1 when nothing is selected, kept in step with the list
        /// by UpdateAccept.
        /// </summary>
        public int Index { get; private set; }

        public ComboEdit(string title, string label, string[] items, int index)
        {
            InitializeComponent();
            Text = title;
            selvinexGroupBox.Text = label;
            selvinexButtonAccept.Text = Localizer.GetString(LocalizerCaption.ButtonAccept);
            selvinexToolTip.SetToolTip(selvinexButtonAccept, Localizer.GetString(LocalizerCaption.ToolTipAcceptInput));
            selvinexButtonCancel.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
            selvinexToolTip.SetToolTip(selvinexButtonCancel, Localizer.GetString(LocalizerCaption.ToolTipCancelInput));
            selvinexDropDownList.Items.AddRange(items);
            // Passing -1 leaves nothing selected; an index outside -1 to items.Length - 1 makes
            // the list throw ArgumentOutOfRangeException.
            selvinexDropDownList.SelectedIndex = index;
            // Needed because assigning -1 to a list with no selection raises no change event, so
            // Index and Accept would otherwise stay unset.
            UpdateAccept();
        }

        private void selvinexDropDownList_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAccept();
        }

        private void UpdateAccept()
        {
            Index = selvinexDropDownList.SelectedIndex;
            // An empty item list therefore keeps Accept disabled, leaving Cancel as the only way
            // out.
            selvinexButtonAccept.Enabled = Index >= 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        
        #region Windows-Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.selvinexButtonAccept = new Selvinex.GUI.SelvinexButton();
            this.selvinexButtonCancel = new Selvinex.GUI.SelvinexButton();
            this.selvinexGroupBox = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexDropDownList = new Selvinex.GUI.SelvinexDropDownList();
            this.selvinexToolTip = new Selvinex.GUI.SelvinexToolTip();
            this.selvinexGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // selvinexButtonAccept
            // 
            this.selvinexButtonAccept.ColorScheme = SelvinexButtonColorScheme.Azure;
            this.selvinexButtonAccept.DialogResult = DialogResult.OK;
            this.selvinexButtonAccept.Image = null;
            this.selvinexButtonAccept.Location = new Point(12, 70);
            this.selvinexButtonAccept.Name = GS.A("@FC334EA0648654861A ");
            this.selvinexButtonAccept.Size = new Size(90, 30);
            this.selvinexButtonAccept.TabIndex = 1;
            this.selvinexButtonAccept.Text = GS.A("DSEDkwYM");
            this.selvinexButtonAccept.UseVisualStyleBackColor = false;
            // 
            // selvinexButtonCancel
            // 
            this.selvinexButtonCancel.ColorScheme = SelvinexButtonColorScheme.Azure;
            this.selvinexButtonCancel.DialogResult = DialogResult.Cancel;
            this.selvinexButtonCancel.Image = null;
            this.selvinexButtonCancel.Location = new Point(108, 70);
            this.selvinexButtonCancel.Name = GS.A("@FC334EA06486548642 ");
            this.selvinexButtonCancel.Size = new Size(90, 30);
            this.selvinexButtonCancel.TabIndex = 2;
            this.selvinexButtonCancel.Text = GS.A("TRISCBg=");
            this.selvinexButtonCancel.UseVisualStyleBackColor = false;
            // 
            // selvinexGroupBox
            // 
            this.selvinexGroupBox.BackColor = Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBox.Controls.Add(this.selvinexDropDownList);
            this.selvinexGroupBox.Font = new Font(GS.A("BhQAJQsDFwMo"), 9.75F);
            this.selvinexGroupBox.ForeColor = Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBox.Location = new Point(12, 12);
            this.selvinexGroupBox.Name = GS.A("@FC334EA06486548654 ");
            this.selvinexGroupBox.Size = new Size(186, 52);
            this.selvinexGroupBox.TabIndex = 0;
            this.selvinexGroupBox.TabStop = false;
            this.selvinexGroupBox.Text = GS.A("MQMH");
            // 
            // selvinexDropDownList
            // 
            this.selvinexDropDownList.BackColor = Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexDropDownList.DrawMode = DrawMode.OwnerDrawFixed;
            this.selvinexDropDownList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.selvinexDropDownList.Font = new Font(GS.A("BhQAJQsDFwMo"), 9.75F);
            this.selvinexDropDownList.ForeColor = Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexDropDownList.FormattingEnabled = true;
            this.selvinexDropDownList.HintEmpty = true;
            this.selvinexDropDownList.HintUnselected = true;
            this.selvinexDropDownList.Location = new Point(6, 22);
            this.selvinexDropDownList.MaxDropDownItems = 16;
            this.selvinexDropDownList.Name = GS.A("@FC334EA0648654861X ");
            this.selvinexDropDownList.ShowBorder = false;
            this.selvinexDropDownList.Size = new Size(174, 24);
            this.selvinexDropDownList.TabIndex = 0;
            this.selvinexDropDownList.SelectedIndexChanged += new System.EventHandler(this.selvinexDropDownList_SelectedIndexChanged);
            // 
            // selvinexToolTip
            // 
            this.selvinexToolTip.AutoPopDelay = 5000;
            this.selvinexToolTip.InitialDelay = 500;
            this.selvinexToolTip.OwnerDraw = true;
            this.selvinexToolTip.ReshowDelay = 100;
            // 
            // ComboEdit
            // 
            this.AcceptButton = this.selvinexButtonAccept;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.selvinexButtonCancel;
            this.ClientSize = new Size(210, 112);
            this.Controls.Add(this.selvinexGroupBox);
            this.Controls.Add(this.selvinexButtonCancel);
            this.Controls.Add(this.selvinexButtonAccept);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = GS.A("FC334EA06486548661X0");
            this.StartPosition = FormStartPosition.CenterParent;
            this.selvinexGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SelvinexButton selvinexButtonAccept;
        private SelvinexButton selvinexButtonCancel;
        private SelvinexGroupBox selvinexGroupBox;
        private SelvinexDropDownList selvinexDropDownList;
        private SelvinexToolTip selvinexToolTip;
    }
}
