namespace FirmwareManager
{
    partial class FlashForm
    {
        private System.Windows.Forms.Timer timer;
        private Selvinex.GUI.SelvinexButton selvinexButtonExecute;
        private Selvinex.GUI.SelvinexButton selvinexButtonCancel;
        private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxPort;
        private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxBaudRate;
        private Selvinex.GUI.SelvinexDropDownList selvinexDropDownListPort;
        private Selvinex.GUI.SelvinexDropDownList selvinexDropDownListBaudRate;
        private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxProtocol;
        private Selvinex.GUI.SelvinexRichTextBox selvinexRichTextBox;
        private Selvinex.GUI.SelvinexGroupBox selvinexGroupBoxFlow;
        private Selvinex.GUI.SelvinexFlow selvinexFlow;
        private Selvinex.GUI.SelvinexToolTip selvinexToolTip;
        private Selvinex.GUI.SelvinexProgressBar selvinexProgressBar;
        private System.ComponentModel.IContainer components;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.selvinexButtonExecute = new Selvinex.GUI.SelvinexButton();
            this.selvinexButtonCancel = new Selvinex.GUI.SelvinexButton();
            this.selvinexGroupBoxPort = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexDropDownListPort = new Selvinex.GUI.SelvinexDropDownList();
            this.selvinexGroupBoxBaudRate = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexDropDownListBaudRate = new Selvinex.GUI.SelvinexDropDownList();
            this.selvinexGroupBoxProtocol = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexRichTextBox = new Selvinex.GUI.SelvinexRichTextBox();
            this.selvinexGroupBoxFlow = new Selvinex.GUI.SelvinexGroupBox();
            this.selvinexFlow = new Selvinex.GUI.SelvinexFlow();
            this.selvinexToolTip = new Selvinex.GUI.SelvinexToolTip();
            this.selvinexProgressBar = new Selvinex.GUI.SelvinexProgressBar();
            this.selvinexGroupBoxPort.SuspendLayout();
            this.selvinexGroupBoxBaudRate.SuspendLayout();
            this.selvinexGroupBoxProtocol.SuspendLayout();
            this.selvinexGroupBoxFlow.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // selvinexButtonExecute
            // 
            this.selvinexButtonExecute.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Green;
            this.selvinexButtonExecute.Image = null;
            this.selvinexButtonExecute.Location = new System.Drawing.Point(462, 410);
            this.selvinexButtonExecute.Name = "selvinexButtonExecute";
            this.selvinexButtonExecute.Size = new System.Drawing.Size(100, 30);
            this.selvinexButtonExecute.TabIndex = 4;
            this.selvinexButtonExecute.Text = "Execute";
            this.selvinexButtonExecute.UseVisualStyleBackColor = false;
            this.selvinexButtonExecute.Click += new System.EventHandler(this.selvinexButtonExecute_Click);
            // 
            // selvinexButtonCancel
            // 
            this.selvinexButtonCancel.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Red;
            this.selvinexButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.selvinexButtonCancel.Image = null;
            this.selvinexButtonCancel.Location = new System.Drawing.Point(568, 410);
            this.selvinexButtonCancel.Name = "selvinexButtonCancel";
            this.selvinexButtonCancel.Size = new System.Drawing.Size(100, 30);
            this.selvinexButtonCancel.TabIndex = 5;
            this.selvinexButtonCancel.Text = "Cancel";
            this.selvinexButtonCancel.UseVisualStyleBackColor = false;
            // 
            // selvinexGroupBoxPort
            // 
            this.selvinexGroupBoxPort.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBoxPort.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Blue;
            this.selvinexGroupBoxPort.Controls.Add(this.selvinexDropDownListPort);
            this.selvinexGroupBoxPort.Font = new System.Drawing.Font("Consolas", 9.75F);
            this.selvinexGroupBoxPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBoxPort.Location = new System.Drawing.Point(462, 12);
            this.selvinexGroupBoxPort.Name = "selvinexGroupBoxPort";
            this.selvinexGroupBoxPort.Size = new System.Drawing.Size(206, 52);
            this.selvinexGroupBoxPort.TabIndex = 1;
            this.selvinexGroupBoxPort.TabStop = false;
            this.selvinexGroupBoxPort.Text = "Port";
            // 
            // selvinexDropDownListPort
            // 
            this.selvinexDropDownListPort.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexDropDownListPort.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.selvinexDropDownListPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selvinexDropDownListPort.Font = new System.Drawing.Font("Consolas", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.selvinexDropDownListPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexDropDownListPort.FormattingEnabled = true;
            this.selvinexDropDownListPort.HintEmpty = true;
            this.selvinexDropDownListPort.HintUnselected = true;
            this.selvinexDropDownListPort.Location = new System.Drawing.Point(6, 22);
            this.selvinexDropDownListPort.Name = "selvinexDropDownListPort";
            this.selvinexDropDownListPort.ShowBorder = false;
            this.selvinexDropDownListPort.Size = new System.Drawing.Size(194, 24);
            this.selvinexDropDownListPort.TabIndex = 0;
            this.selvinexDropDownListPort.SelectedIndexChanged += new System.EventHandler(this.selvinexDropDownListPort_SelectedIndexChanged);
            // 
            // selvinexGroupBoxBaudRate
            // 
            this.selvinexGroupBoxBaudRate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBoxBaudRate.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Blue;
            this.selvinexGroupBoxBaudRate.Controls.Add(this.selvinexDropDownListBaudRate);
            this.selvinexGroupBoxBaudRate.Font = new System.Drawing.Font("Consolas", 9.75F);
            this.selvinexGroupBoxBaudRate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBoxBaudRate.Location = new System.Drawing.Point(462, 70);
            this.selvinexGroupBoxBaudRate.Name = "selvinexGroupBoxBaudRate";
            this.selvinexGroupBoxBaudRate.Size = new System.Drawing.Size(206, 52);
            this.selvinexGroupBoxBaudRate.TabIndex = 2;
            this.selvinexGroupBoxBaudRate.TabStop = false;
            this.selvinexGroupBoxBaudRate.Text = "Baudrate";
            // 
            // selvinexDropDownListBaudRate
            // 
            this.selvinexDropDownListBaudRate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexDropDownListBaudRate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.selvinexDropDownListBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selvinexDropDownListBaudRate.Font = new System.Drawing.Font("Consolas", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.selvinexDropDownListBaudRate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexDropDownListBaudRate.FormattingEnabled = true;
            this.selvinexDropDownListBaudRate.HintEmpty = true;
            this.selvinexDropDownListBaudRate.HintUnselected = true;
            this.selvinexDropDownListBaudRate.Location = new System.Drawing.Point(6, 22);
            this.selvinexDropDownListBaudRate.Name = "selvinexDropDownListBaudRate";
            this.selvinexDropDownListBaudRate.ShowBorder = false;
            this.selvinexDropDownListBaudRate.Size = new System.Drawing.Size(194, 24);
            this.selvinexDropDownListBaudRate.TabIndex = 0;
            // 
            // selvinexGroupBoxProtocol
            // 
            this.selvinexGroupBoxProtocol.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBoxProtocol.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Blue;
            this.selvinexGroupBoxProtocol.Controls.Add(this.selvinexRichTextBox);
            this.selvinexGroupBoxProtocol.Font = new System.Drawing.Font("Consolas", 9.75F);
            this.selvinexGroupBoxProtocol.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBoxProtocol.Location = new System.Drawing.Point(12, 12);
            this.selvinexGroupBoxProtocol.Name = "selvinexGroupBoxProtocol";
            this.selvinexGroupBoxProtocol.Size = new System.Drawing.Size(444, 428);
            this.selvinexGroupBoxProtocol.TabIndex = 0;
            this.selvinexGroupBoxProtocol.TabStop = false;
            this.selvinexGroupBoxProtocol.Text = "Protocol";
            // 
            // selvinexRichTextBox
            // 
            this.selvinexRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selvinexRichTextBox.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.selvinexRichTextBox.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.selvinexRichTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexRichTextBox.Font = new System.Drawing.Font("Consolas", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.selvinexRichTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexRichTextBox.Lines = new string[0];
            this.selvinexRichTextBox.Location = new System.Drawing.Point(6, 22);
            this.selvinexRichTextBox.Name = "selvinexRichTextBox";
            this.selvinexRichTextBox.ReadOnly = true;
            this.selvinexRichTextBox.ShowBorder = false;
            this.selvinexRichTextBox.Size = new System.Drawing.Size(432, 400);
            this.selvinexRichTextBox.TabIndex = 0;
            this.selvinexRichTextBox.WordWrap = true;
            // 
            // selvinexGroupBoxFlow
            // 
            this.selvinexGroupBoxFlow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexGroupBoxFlow.ColorScheme = Selvinex.GUI.SelvinexGroupBoxColorScheme.Blue;
            this.selvinexGroupBoxFlow.Controls.Add(this.selvinexFlow);
            this.selvinexGroupBoxFlow.Font = new System.Drawing.Font("Consolas", 9.75F);
            this.selvinexGroupBoxFlow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexGroupBoxFlow.Location = new System.Drawing.Point(462, 128);
            this.selvinexGroupBoxFlow.Name = "selvinexGroupBoxFlow";
            this.selvinexGroupBoxFlow.Size = new System.Drawing.Size(206, 254);
            this.selvinexGroupBoxFlow.TabIndex = 3;
            this.selvinexGroupBoxFlow.TabStop = false;
            this.selvinexGroupBoxFlow.Text = "Task steps";
            // 
            // selvinexFlow
            // 
            this.selvinexFlow.ActualStep = -1;
            this.selvinexFlow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.selvinexFlow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexFlow.BlinkingHighlight = false;
            this.selvinexFlow.FlowDirection = System.Windows.Forms.Orientation.Vertical;
            this.selvinexFlow.FlowSteps = new string[] {
        "?",
        "?"};
            this.selvinexFlow.Font = new System.Drawing.Font("Consolas", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.selvinexFlow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexFlow.Location = new System.Drawing.Point(6, 22);
            this.selvinexFlow.Name = "selvinexFlow";
            this.selvinexFlow.Padding = new System.Windows.Forms.Padding(0, 25, 0, 25);
            this.selvinexFlow.ShowBorder = false;
            this.selvinexFlow.Size = new System.Drawing.Size(194, 226);
            this.selvinexFlow.TabIndex = 2;
            this.selvinexFlow.TabStop = false;
            // 
            // selvinexToolTip
            // 
            this.selvinexToolTip.AutoPopDelay = 5000;
            this.selvinexToolTip.InitialDelay = 500;
            this.selvinexToolTip.OwnerDraw = true;
            this.selvinexToolTip.ReshowDelay = 100;
            // 
            // selvinexProgressBar
            // 
            this.selvinexProgressBar.Location = new System.Drawing.Point(462, 388);
            this.selvinexProgressBar.Name = "selvinexProgressBar";
            this.selvinexProgressBar.ProgressValue = 0;
            this.selvinexProgressBar.Size = new System.Drawing.Size(206, 16);
            this.selvinexProgressBar.TabIndex = 6;
            this.selvinexProgressBar.TabStop = false;
            // 
            // FlashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.selvinexButtonCancel;
            this.ClientSize = new System.Drawing.Size(680, 452);
            this.Controls.Add(this.selvinexProgressBar);
            this.Controls.Add(this.selvinexGroupBoxFlow);
            this.Controls.Add(this.selvinexGroupBoxProtocol);
            this.Controls.Add(this.selvinexGroupBoxBaudRate);
            this.Controls.Add(this.selvinexGroupBoxPort);
            this.Controls.Add(this.selvinexButtonCancel);
            this.Controls.Add(this.selvinexButtonExecute);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FlashForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FlashForm_FormClosing);
            this.Load += new System.EventHandler(this.FlashForm_Load);
            this.selvinexGroupBoxPort.ResumeLayout(false);
            this.selvinexGroupBoxBaudRate.ResumeLayout(false);
            this.selvinexGroupBoxProtocol.ResumeLayout(false);
            this.selvinexGroupBoxFlow.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
