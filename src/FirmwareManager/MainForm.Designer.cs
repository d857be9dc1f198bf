namespace FirmwareManager
{
  public partial class MainForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.selvinexGroupBoxFirmware = new Selvinex.GUI.SelvinexGroupBox();
      this.selvinexGridFirmware = new Selvinex.GUI.SelvinexGrid();
      this.columnHeaderFirmwareAttribute = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderFirmwareValue = new System.Windows.Forms.ColumnHeader();
      this.selvinexGroupBoxSettings = new Selvinex.GUI.SelvinexGroupBox();
      this.selvinexGridSettings = new Selvinex.GUI.SelvinexGrid();
      this.columnHeaderSettingsParameter = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderSettingsValue = new System.Windows.Forms.ColumnHeader();
      this.selvinexTop = new Selvinex.GUI.SelvinexTop();
      this.selvinexToolTip = new Selvinex.GUI.SelvinexToolTip();
      this.selvinexButtonFlash = new Selvinex.GUI.SelvinexButton();
      this.selvinexButtonSave = new Selvinex.GUI.SelvinexButton();
      this.selvinexButtonLoad = new Selvinex.GUI.SelvinexButton();
      this.selvinexButtonWrite = new Selvinex.GUI.SelvinexButton();
      this.selvinexButtonRead = new Selvinex.GUI.SelvinexButton();
      this.selvinexButtonEdit = new Selvinex.GUI.SelvinexButton();
      this.selvinexButtonSmp = new Selvinex.GUI.SelvinexButton();
      this.selvinexGroupBoxFirmware.SuspendLayout();
      this.selvinexGroupBoxSettings.SuspendLayout();
      this.SuspendLayout();
      // 
      // selvinexGroupBoxFirmware
      // 
      this.selvinexGroupBoxFirmware.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexGroupBoxFirmware.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexGroupBoxFirmware.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Blue;
      this.selvinexGroupBoxFirmware.Controls.Add(this.selvinexGridFirmware);
      this.selvinexGroupBoxFirmware.Font = new System.Drawing.Font("Segoe UI", 9.75F);
      this.selvinexGroupBoxFirmware.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexGroupBoxFirmware.Location = new System.Drawing.Point(12, 112);
      this.selvinexGroupBoxFirmware.Name = "selvinexGroupBoxFirmware";
      this.selvinexGroupBoxFirmware.Size = new System.Drawing.Size(424, 154);
      this.selvinexGroupBoxFirmware.TabIndex = 0;
      this.selvinexGroupBoxFirmware.TabStop = false;
      this.selvinexGroupBoxFirmware.Text = "selvinexGroupBox";
      // 
      // selvinexGridFirmware
      // 
      this.selvinexGridFirmware.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexGridFirmware.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexGridFirmware.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.selvinexGridFirmware.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFirmwareAttribute,
            this.columnHeaderFirmwareValue});
      this.selvinexGridFirmware.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexGridFirmware.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexGridFirmware.FullRowSelect = true;
      this.selvinexGridFirmware.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.selvinexGridFirmware.ItemSpacing = 0;
      this.selvinexGridFirmware.Location = new System.Drawing.Point(6, 22);
      this.selvinexGridFirmware.MultiSelect = false;
      this.selvinexGridFirmware.Name = "selvinexGridFirmware";
      this.selvinexGridFirmware.OwnerDraw = true;
      this.selvinexGridFirmware.ShowSelection = false;
      this.selvinexGridFirmware.Size = new System.Drawing.Size(412, 126);
      this.selvinexGridFirmware.TabIndex = 0;
      this.selvinexGridFirmware.TabStop = false;
      this.selvinexGridFirmware.UseCompatibleStateImageBehavior = false;
      this.selvinexGridFirmware.View = System.Windows.Forms.View.Details;
      // 
      // columnHeaderFirmwareAttribute
      // 
      this.columnHeaderFirmwareAttribute.Text = "selvinexColumnHeader1";
      this.columnHeaderFirmwareAttribute.Width = 190;
      // 
      // columnHeaderFirmwareValue
      // 
      this.columnHeaderFirmwareValue.Text = "selvinexColumnHeader2";
      this.columnHeaderFirmwareValue.Width = 170;
      // 
      // selvinexGroupBoxSettings
      // 
      this.selvinexGroupBoxSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexGroupBoxSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexGroupBoxSettings.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Gray;
      this.selvinexGroupBoxSettings.Controls.Add(this.selvinexGridSettings);
      this.selvinexGroupBoxSettings.Font = new System.Drawing.Font("Segoe UI", 9.75F);
      this.selvinexGroupBoxSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexGroupBoxSettings.Location = new System.Drawing.Point(12, 272);
      this.selvinexGroupBoxSettings.Name = "selvinexGroupBoxSettings";
      this.selvinexGroupBoxSettings.Size = new System.Drawing.Size(424, 447);
      this.selvinexGroupBoxSettings.TabIndex = 1;
      this.selvinexGroupBoxSettings.TabStop = false;
      this.selvinexGroupBoxSettings.Text = "selvinexGroupBox";
      // 
      // selvinexGridSettings
      // 
      this.selvinexGridSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexGridSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexGridSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.selvinexGridSettings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderSettingsParameter,
            this.columnHeaderSettingsValue});
      this.selvinexGridSettings.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexGridSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexGridSettings.FullRowSelect = true;
      this.selvinexGridSettings.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.selvinexGridSettings.HideSelection = false;
      this.selvinexGridSettings.ItemSpacing = 0;
      this.selvinexGridSettings.Location = new System.Drawing.Point(6, 22);
      this.selvinexGridSettings.MultiSelect = false;
      this.selvinexGridSettings.Name = "selvinexGridSettings";
      this.selvinexGridSettings.OwnerDraw = true;
      this.selvinexGridSettings.ShowSelection = true;
      this.selvinexGridSettings.Size = new System.Drawing.Size(412, 419);
      this.selvinexGridSettings.TabIndex = 0;
      this.selvinexGridSettings.UseCompatibleStateImageBehavior = false;
      this.selvinexGridSettings.View = System.Windows.Forms.View.Details;
      this.selvinexGridSettings.DoubleClick += new System.EventHandler(this.listViewSettings_DoubleClick);
      this.selvinexGridSettings.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listViewSettings_KeyPress);
      this.selvinexGridSettings.SelectedIndexChanged += new System.EventHandler(this.listViewSettings_SelectedIndexChanged);
      // 
      // columnHeaderSettingsParameter
      // 
      this.columnHeaderSettingsParameter.Text = "selvinexColumnHeader1";
      this.columnHeaderSettingsParameter.Width = 190;
      // 
      // columnHeaderSettingsValue
      // 
      this.columnHeaderSettingsValue.Text = "selvinexColumnHeader2";
      this.columnHeaderSettingsValue.Width = 170;
      // 
      // selvinexTop
      // 
      this.selvinexTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.selvinexTop.Location = new System.Drawing.Point(0, 0);
      this.selvinexTop.Name = "selvinexTop";
      this.selvinexTop.Size = new System.Drawing.Size(594, 100);
      this.selvinexTop.TabIndex = 2;
      this.selvinexTop.TabStop = false;
      // 
      // selvinexToolTip
      // 
      this.selvinexToolTip.AutoPopDelay = 5000;
      this.selvinexToolTip.InitialDelay = 500;
      this.selvinexToolTip.OwnerDraw = true;
      this.selvinexToolTip.ReshowDelay = 100;
      // 
      // selvinexButtonFlash
      // 
      this.selvinexButtonFlash.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexButtonFlash.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexButtonFlash.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Blue;
      this.selvinexButtonFlash.Enabled = false;
      this.selvinexButtonFlash.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexButtonFlash.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexButtonFlash.Image = null;
      this.selvinexButtonFlash.Location = new System.Drawing.Point(442, 184);
      this.selvinexButtonFlash.Name = "selvinexButtonFlash";
      this.selvinexButtonFlash.Size = new System.Drawing.Size(140, 30);
      this.selvinexButtonFlash.TabIndex = 4;
      this.selvinexButtonFlash.Text = "selvinexButton";
      this.selvinexButtonFlash.UseVisualStyleBackColor = false;
      this.selvinexButtonFlash.Click += new System.EventHandler(this.selvinexButtonFlash_Click);
      // 
      // selvinexButtonSave
      // 
      this.selvinexButtonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexButtonSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexButtonSave.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Blue;
      this.selvinexButtonSave.Enabled = false;
      this.selvinexButtonSave.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexButtonSave.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexButtonSave.Image = null;
      this.selvinexButtonSave.Location = new System.Drawing.Point(442, 148);
      this.selvinexButtonSave.Name = "selvinexButtonSave";
      this.selvinexButtonSave.Size = new System.Drawing.Size(140, 30);
      this.selvinexButtonSave.TabIndex = 3;
      this.selvinexButtonSave.Text = "selvinexButton";
      this.selvinexButtonSave.UseVisualStyleBackColor = false;
      this.selvinexButtonSave.Click += new System.EventHandler(this.selvinexButtonSave_Click);
      // 
      // selvinexButtonLoad
      // 
      this.selvinexButtonLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexButtonLoad.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexButtonLoad.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Blue;
      this.selvinexButtonLoad.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexButtonLoad.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexButtonLoad.Image = null;
      this.selvinexButtonLoad.Location = new System.Drawing.Point(442, 112);
      this.selvinexButtonLoad.Name = "selvinexButtonLoad";
      this.selvinexButtonLoad.Size = new System.Drawing.Size(140, 30);
      this.selvinexButtonLoad.TabIndex = 2;
      this.selvinexButtonLoad.Text = "selvinexButton";
      this.selvinexButtonLoad.UseVisualStyleBackColor = false;
      this.selvinexButtonLoad.Click += new System.EventHandler(this.selvinexButtonLoad_Click);
      // 
      // selvinexButtonWrite
      // 
      this.selvinexButtonWrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexButtonWrite.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexButtonWrite.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Gray;
      this.selvinexButtonWrite.Enabled = false;
      this.selvinexButtonWrite.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexButtonWrite.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexButtonWrite.Image = null;
      this.selvinexButtonWrite.Location = new System.Drawing.Point(442, 308);
      this.selvinexButtonWrite.Name = "selvinexButtonWrite";
      this.selvinexButtonWrite.Size = new System.Drawing.Size(140, 30);
      this.selvinexButtonWrite.TabIndex = 6;
      this.selvinexButtonWrite.Text = "selvinexButton";
      this.selvinexButtonWrite.UseVisualStyleBackColor = false;
      this.selvinexButtonWrite.Click += new System.EventHandler(this.selvinexButtonWrite_Click);
      // 
      // selvinexButtonRead
      // 
      this.selvinexButtonRead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexButtonRead.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexButtonRead.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Gray;
      this.selvinexButtonRead.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexButtonRead.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexButtonRead.Image = null;
      this.selvinexButtonRead.Location = new System.Drawing.Point(442, 272);
      this.selvinexButtonRead.Name = "selvinexButtonRead";
      this.selvinexButtonRead.Size = new System.Drawing.Size(140, 30);
      this.selvinexButtonRead.TabIndex = 5;
      this.selvinexButtonRead.Text = "selvinexButton";
      this.selvinexButtonRead.UseVisualStyleBackColor = false;
      this.selvinexButtonRead.Click += new System.EventHandler(this.selvinexButtonRead_Click);
      // 
      // selvinexButtonEdit
      // 
      this.selvinexButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexButtonEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexButtonEdit.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Gray;
      this.selvinexButtonEdit.Enabled = false;
      this.selvinexButtonEdit.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexButtonEdit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexButtonEdit.Image = null;
      this.selvinexButtonEdit.Location = new System.Drawing.Point(442, 344);
      this.selvinexButtonEdit.Name = "selvinexButtonEdit";
      this.selvinexButtonEdit.Size = new System.Drawing.Size(140, 30);
      this.selvinexButtonEdit.TabIndex = 7;
      this.selvinexButtonEdit.Text = "selvinexButton";
      this.selvinexButtonEdit.UseVisualStyleBackColor = false;
      this.selvinexButtonEdit.Click += new System.EventHandler(this.selvinexButtonEdit_Click);
      // 
      // selvinexButtonSmp
      // 
      this.selvinexButtonSmp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.selvinexButtonSmp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
      this.selvinexButtonSmp.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Azure;
      this.selvinexButtonSmp.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.selvinexButtonSmp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
      this.selvinexButtonSmp.Image = null;
      this.selvinexButtonSmp.Location = new System.Drawing.Point(442, 689);
      this.selvinexButtonSmp.Name = "selvinexButtonSmp";
      this.selvinexButtonSmp.Size = new System.Drawing.Size(140, 30);
      this.selvinexButtonSmp.TabIndex = 8;
      this.selvinexButtonSmp.Text = "selvinexButton";
      this.selvinexButtonSmp.UseVisualStyleBackColor = false;
      this.selvinexButtonSmp.Click += new System.EventHandler(this.selvinexButtonSmp_Click);
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(594, 731);
      this.Controls.Add(this.selvinexButtonSmp);
      this.Controls.Add(this.selvinexButtonWrite);
      this.Controls.Add(this.selvinexButtonRead);
      this.Controls.Add(this.selvinexButtonEdit);
      this.Controls.Add(this.selvinexButtonFlash);
      this.Controls.Add(this.selvinexButtonSave);
      this.Controls.Add(this.selvinexButtonLoad);
      this.Controls.Add(this.selvinexTop);
      this.Controls.Add(this.selvinexGroupBoxSettings);
      this.Controls.Add(this.selvinexGroupBoxFirmware);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.Name = "MainForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
      this.selvinexGroupBoxFirmware.ResumeLayout(false);
      this.selvinexGroupBoxSettings.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxFirmware;
    private Selvinex.GUI.SelvinexGrid selvinexGridFirmware;
    private System.Windows.Forms.ColumnHeader columnHeaderFirmwareAttribute;
    private System.Windows.Forms.ColumnHeader columnHeaderFirmwareValue;
    private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxSettings;
    private Selvinex.GUI.SelvinexGrid selvinexGridSettings;
    private System.Windows.Forms.ColumnHeader columnHeaderSettingsParameter;
    private System.Windows.Forms.ColumnHeader columnHeaderSettingsValue;
    private Selvinex.GUI.SelvinexTop selvinexTop;
    private Selvinex.GUI.SelvinexToolTip selvinexToolTip;
    private Selvinex.GUI.SelvinexButton selvinexButtonFlash;
    private Selvinex.GUI.SelvinexButton selvinexButtonSave;
    private Selvinex.GUI.SelvinexButton selvinexButtonLoad;
    private Selvinex.GUI.SelvinexButton selvinexButtonWrite;
    private Selvinex.GUI.SelvinexButton selvinexButtonRead;
    private Selvinex.GUI.SelvinexButton selvinexButtonEdit;
    private Selvinex.GUI.SelvinexButton selvinexButtonSmp;
  }
}
