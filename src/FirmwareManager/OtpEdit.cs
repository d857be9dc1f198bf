/*
 * Shows a fixed dialog where the user picks a board version, a build year and a build week, and
 * exposes the choices as BoardVersion, BuildYear and BuildWeek. The constructor fills the three
 * drop-down lists and preselects entries from the given board, the current year and the current
 * week. Each list's SelectedIndexChanged handler turns its selection into the matching property
 * and then calls UpdateAccept. UpdateAccept enables the Accept button only when all three values
 * are set. Accept closes the dialog with DialogResult.OK and Cancel with DialogResult.Cancel, so
 * the caller reads the properties after an OK result.
 */
namespace FirmwareManager
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	using Selvinex.GUI;
	using Selvinex.Common;
	using Selvinex.IO;
	using Selvinex.Flash;

	/// <summary>
	/// Edits the board version and build date stored in OTP.
	/// </summary>
	public class OtpEdit : SelvinexForm
	{

		#region Constructor, Destructor

		/// <summary>
		/// Create a new instance.
		/// </summary>
		public OtpEdit(ushort board, ushort[] versions)
		{
			// Must run first, because it creates the controls that the lines below fill and wires
			// their SelectedIndexChanged handlers.
			InitializeComponent();
		
			// Starting value; the board-version handler overwrites it whenever a list entry
			// becomes selected.
			BoardVersion = board;

			Text = Localizer.GetString(OtpEditCaption.FormTitle);

			selvinexGroupBoxBoardVersion.Text = Localizer.GetString(OtpEditCaption.LabelBoardVersion);
			selvinexGroupBoxBuildYear.Text = Localizer.GetString(OtpEditCaption.LabelBuildYear);
			selvinexGroupBoxBuildWeek.Text = Localizer.GetString(OtpEditCaption.LabelBuildWeek);

			selvinexButtonAccept.Text = Localizer.GetString(LocalizerCaption.ButtonAccept);
			selvinexToolTip.SetToolTip(selvinexButtonAccept, Localizer.GetString(LocalizerCaption.ToolTipAcceptInput));
			selvinexButtonCancel.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
			selvinexToolTip.SetToolTip(selvinexButtonCancel, Localizer.GetString(LocalizerCaption.ToolTipCancelInput));

			foreach (ushort v in versions)
			{
				// Each version is shown as hundreds, a dot, then the remainder in two digits, e.g.
				// 123 becomes "1.23" and 105 becomes "1.05".
				selvinexDropDownListBoardVersion.Items.Add(string.Format(@"{0}.{1:d2}", v / 100, v % 100));

				if (v == board)
				{
					selvinexDropDownListBoardVersion.SelectedIndex = selvinexDropDownListBoardVersion.Items.Count - 1;
				}
			}

			// With exactly one version it is always selected and the list is locked, whether or
			// not it matches board.
			if (versions.Length == 1)
			{
				selvinexDropDownListBoardVersion.SelectedIndex = 0;
				selvinexDropDownListBoardVersion.Enabled = false;
			}

			// If no entry matched and board is neither of the unset values 0 and MaxValue, board
			// is still written into the list's text in the same format.
			if (selvinexDropDownListBoardVersion.Text == string.Empty && board != 0 && board != ushort.MaxValue)
			{
				selvinexDropDownListBoardVersion.Text = string.Format(@"{0}.{1:d2}", board / 100, board % 100);
			}

			// Offers every year from 2008 through the current year and preselects the last one.
			for (int i = 2008; i <= DateTime.Now.Year; i++)
			{
				selvinexDropDownListBuildYear.Items.Add(i);
			}
			selvinexDropDownListBuildYear.SelectedIndex = selvinexDropDownListBuildYear.Items.Count - 1;

			int week = Utils.GetGermanWeekOfYear(DateTime.Now);

			// Only weeks 1 to 52 are listed, so a current week of 53 leaves no week preselected.
			for (int i = 1; i <= 52; i++)
			{
				selvinexDropDownListBuildWeek.Items.Add(i);
				if (i == week)
				{
					selvinexDropDownListBuildWeek.SelectedIndex = selvinexDropDownListBuildWeek.Items.Count - 1;
				}
			}
		}

		/// <summary>
		/// Releases the resources used by this instance.
		/// </summary>
		/// <param name="disposing">True to release resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Designer
		private System.ComponentModel.IContainer components;
		private SelvinexButton selvinexButtonAccept;
		private SelvinexButton selvinexButtonCancel;

		private void InitializeComponent()
		{
			this.selvinexButtonAccept = new Selvinex.GUI.SelvinexButton();
			this.selvinexButtonCancel = new Selvinex.GUI.SelvinexButton();
			this.selvinexGroupBoxBoardVersion = new Selvinex.GUI.SelvinexGroupBox();
			this.selvinexDropDownListBoardVersion = new Selvinex.GUI.SelvinexDropDownList();
			this.selvinexGroupBoxBuildYear = new Selvinex.GUI.SelvinexGroupBox();
			this.selvinexDropDownListBuildYear = new Selvinex.GUI.SelvinexDropDownList();
			this.selvinexGroupBoxBuildWeek = new Selvinex.GUI.SelvinexGroupBox();
			this.selvinexDropDownListBuildWeek = new Selvinex.GUI.SelvinexDropDownList();
			this.selvinexToolTip = new Selvinex.GUI.SelvinexToolTip();
			this.selvinexGroupBoxBoardVersion.SuspendLayout();
			this.selvinexGroupBoxBuildYear.SuspendLayout();
			this.selvinexGroupBoxBuildWeek.SuspendLayout();
			this.SuspendLayout();
			// 
			// selvinexButtonAccept
			// 
			this.selvinexButtonAccept.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Azure;
			this.selvinexButtonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.selvinexButtonAccept.Image = null;
			this.selvinexButtonAccept.Location = new System.Drawing.Point(12, 186);
			this.selvinexButtonAccept.Name = "selvinexButtonAccept";
			this.selvinexButtonAccept.Size = new System.Drawing.Size(90, 30);
			this.selvinexButtonAccept.TabIndex = 0;
			this.selvinexButtonAccept.Text = "OK";
			this.selvinexButtonAccept.UseVisualStyleBackColor = false;
			// 
			// selvinexButtonCancel
			// 
			this.selvinexButtonCancel.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Azure;
			this.selvinexButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.selvinexButtonCancel.Image = null;
			this.selvinexButtonCancel.Location = new System.Drawing.Point(108, 186);
			this.selvinexButtonCancel.Name = "selvinexButtonCancel";
			this.selvinexButtonCancel.Size = new System.Drawing.Size(90, 30);
			this.selvinexButtonCancel.TabIndex = 1;
			this.selvinexButtonCancel.Text = "Cancel";
			this.selvinexButtonCancel.UseVisualStyleBackColor = false;
			// 
			// selvinexGroupBoxBoardVersion
			// 
			this.selvinexGroupBoxBoardVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
			this.selvinexGroupBoxBoardVersion.Controls.Add(this.selvinexDropDownListBoardVersion);
			this.selvinexGroupBoxBoardVersion.Font = new System.Drawing.Font("Arial", 9.75F);
			this.selvinexGroupBoxBoardVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
			this.selvinexGroupBoxBoardVersion.Location = new System.Drawing.Point(12, 12);
			this.selvinexGroupBoxBoardVersion.Name = "selvinexGroupBoxBoardVersion";
			this.selvinexGroupBoxBoardVersion.Size = new System.Drawing.Size(186, 52);
			this.selvinexGroupBoxBoardVersion.TabIndex = 2;
			this.selvinexGroupBoxBoardVersion.TabStop = false;
			this.selvinexGroupBoxBoardVersion.Text = "Board version";
			// 
			// selvinexDropDownListBoardVersion
			// 
			this.selvinexDropDownListBoardVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
			this.selvinexDropDownListBoardVersion.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.selvinexDropDownListBoardVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.selvinexDropDownListBoardVersion.Font = new System.Drawing.Font("Arial", 9.75F);
			this.selvinexDropDownListBoardVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
			this.selvinexDropDownListBoardVersion.FormattingEnabled = true;
			this.selvinexDropDownListBoardVersion.HintEmpty = true;
			this.selvinexDropDownListBoardVersion.HintUnselected = true;
			this.selvinexDropDownListBoardVersion.Location = new System.Drawing.Point(6, 22);
			this.selvinexDropDownListBoardVersion.Name = "selvinexDropDownListBoardVersion";
			this.selvinexDropDownListBoardVersion.ShowBorder = false;
			this.selvinexDropDownListBoardVersion.Size = new System.Drawing.Size(174, 24);
			this.selvinexDropDownListBoardVersion.TabIndex = 0;
			this.selvinexDropDownListBoardVersion.SelectedIndexChanged += new System.EventHandler(this.selvinexDropDownListBoardVersion_SelectedIndexChanged);
			// 
			// selvinexGroupBoxBuildYear
			// 
			this.selvinexGroupBoxBuildYear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
			this.selvinexGroupBoxBuildYear.Controls.Add(this.selvinexDropDownListBuildYear);
			this.selvinexGroupBoxBuildYear.Font = new System.Drawing.Font("Arial", 9.75F);
			this.selvinexGroupBoxBuildYear.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
			this.selvinexGroupBoxBuildYear.Location = new System.Drawing.Point(12, 70);
			this.selvinexGroupBoxBuildYear.Name = "selvinexGroupBoxBuildYear";
			this.selvinexGroupBoxBuildYear.Size = new System.Drawing.Size(186, 52);
			this.selvinexGroupBoxBuildYear.TabIndex = 3;
			this.selvinexGroupBoxBuildYear.TabStop = false;
			this.selvinexGroupBoxBuildYear.Text = "Build year";
			// 
			// selvinexDropDownListBuildYear
			// 
			this.selvinexDropDownListBuildYear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
			this.selvinexDropDownListBuildYear.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.selvinexDropDownListBuildYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.selvinexDropDownListBuildYear.Font = new System.Drawing.Font("Arial", 9.75F);
			this.selvinexDropDownListBuildYear.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
			this.selvinexDropDownListBuildYear.FormattingEnabled = true;
			this.selvinexDropDownListBuildYear.HintEmpty = true;
			this.selvinexDropDownListBuildYear.HintUnselected = true;
			this.selvinexDropDownListBuildYear.Location = new System.Drawing.Point(6, 22);
			this.selvinexDropDownListBuildYear.Name = "selvinexDropDownListBuildYear";
			this.selvinexDropDownListBuildYear.ShowBorder = false;
			this.selvinexDropDownListBuildYear.Size = new System.Drawing.Size(174, 24);
			this.selvinexDropDownListBuildYear.TabIndex = 0;
			this.selvinexDropDownListBuildYear.SelectedIndexChanged += new System.EventHandler(this.selvinexDropDownListBuildYear_SelectedIndexChanged);
			// 
			// selvinexGroupBoxBuildWeek
			// 
			this.selvinexGroupBoxBuildWeek.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
			this.selvinexGroupBoxBuildWeek.Controls.Add(this.selvinexDropDownListBuildWeek);
			this.selvinexGroupBoxBuildWeek.Font = new System.Drawing.Font("Arial", 9.75F);
			this.selvinexGroupBoxBuildWeek.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
			this.selvinexGroupBoxBuildWeek.Location = new System.Drawing.Point(12, 128);
			this.selvinexGroupBoxBuildWeek.Name = "selvinexGroupBoxBuildWeek";
			this.selvinexGroupBoxBuildWeek.Size = new System.Drawing.Size(186, 52);
			this.selvinexGroupBoxBuildWeek.TabIndex = 4;
			this.selvinexGroupBoxBuildWeek.TabStop = false;
			this.selvinexGroupBoxBuildWeek.Text = "Build week";
			// 
			// selvinexDropDownListBuildWeek
			// 
			this.selvinexDropDownListBuildWeek.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
			this.selvinexDropDownListBuildWeek.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.selvinexDropDownListBuildWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.selvinexDropDownListBuildWeek.Font = new System.Drawing.Font("Arial", 9.75F);
			this.selvinexDropDownListBuildWeek.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
			this.selvinexDropDownListBuildWeek.FormattingEnabled = true;
			this.selvinexDropDownListBuildWeek.HintEmpty = true;
			this.selvinexDropDownListBuildWeek.HintUnselected = true;
			this.selvinexDropDownListBuildWeek.Location = new System.Drawing.Point(6, 22);
			this.selvinexDropDownListBuildWeek.Name = "selvinexDropDownListBuildWeek";
			this.selvinexDropDownListBuildWeek.ShowBorder = false;
			this.selvinexDropDownListBuildWeek.Size = new System.Drawing.Size(174, 24);
			this.selvinexDropDownListBuildWeek.TabIndex = 0;
			this.selvinexDropDownListBuildWeek.SelectedIndexChanged += new System.EventHandler(this.selvinexDropDownListBuildWeek_SelectedIndexChanged);
			// 
			// selvinexToolTip
			// 
			this.selvinexToolTip.AutoPopDelay = 5000;
			this.selvinexToolTip.InitialDelay = 500;
			this.selvinexToolTip.OwnerDraw = true;
			this.selvinexToolTip.ReshowDelay = 100;
			// 
			// OtpEdit
			// 
			this.AcceptButton = this.selvinexButtonAccept;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.selvinexButtonCancel;
			this.ClientSize = new System.Drawing.Size(210, 228);
			this.Controls.Add(this.selvinexGroupBoxBuildWeek);
			this.Controls.Add(this.selvinexGroupBoxBuildYear);
			this.Controls.Add(this.selvinexGroupBoxBoardVersion);
			this.Controls.Add(this.selvinexButtonCancel);
			this.Controls.Add(this.selvinexButtonAccept);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OtpEdit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.selvinexGroupBoxBoardVersion.ResumeLayout(false);
			this.selvinexGroupBoxBuildYear.ResumeLayout(false);
			this.selvinexGroupBoxBuildWeek.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods
		private SelvinexGroupBox selvinexGroupBoxBoardVersion;
		private SelvinexGroupBox selvinexGroupBoxBuildYear;
		private SelvinexGroupBox selvinexGroupBoxBuildWeek;
		private SelvinexDropDownList selvinexDropDownListBoardVersion;
		private SelvinexDropDownList selvinexDropDownListBuildYear;
		private SelvinexDropDownList selvinexDropDownListBuildWeek;

		private ushort boardVersion;
		private byte buildYear;
		private byte buildWeek;
		private SelvinexToolTip selvinexToolTip;

		/// <summary>
		/// Board version
		/// </summary>
		public ushort BoardVersion
		{
			get
			{
				return boardVersion;
			}
			private set
			{
				boardVersion = value;
			}
		}

		/// <summary>
		/// The software build year
		/// </summary>
		public byte BuildYear
		{
			get
			{
				return buildYear;
			}
			private set
			{
				buildYear = value;
			}
		}

		/// <summary>
		/// The software build week
		/// </summary>
		public byte BuildWeek
		{
			get
			{
				return buildWeek;
			}
			private set
			{
				buildWeek = value;
			}
		}

		private void selvinexDropDownListBoardVersion_SelectedIndexChanged(object sender, EventArgs e)
		{
			// MaxValue marks "unset", so any text that fails to parse below leaves Accept
			// disabled.
			BoardVersion = ushort.MaxValue;

			string[] sa = selvinexDropDownListBoardVersion.Text.Split(new string[] { @"." }, StringSplitOptions.RemoveEmptyEntries);

			if (sa.Length == 1)
			{
				ushort result;

				if (ushort.TryParse(sa[0], out result))
				{
					BoardVersion = result;
				}
			}
			else if (sa.Length == 2 && sa[1].Length < 3)
			{
				byte a;
				byte b;

				if (byte.TryParse(sa[0], out a) && byte.TryParse(sa[1], out b))
				{
					// A one-digit fraction counts as tenths, e.g. "1.5" gives 1*100 + 50 = 150,
					// while "1.23" gives 123; a first part above 255 fails byte parsing.
					BoardVersion = (ushort)((a * 100) + ((sa[1].Length == 1 ? b * 10 : b) % 100));
				}
			}

			UpdateAccept();
		}

		private void selvinexDropDownListBuildYear_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is 2008 and is stored as 8, so the year is kept as its offset from 2000,
			// e.g. 2015 at index 7 becomes 15.
			BuildYear = (byte)((selvinexDropDownListBuildYear.SelectedIndex % 100) + 8);
			UpdateAccept();
		}

		private void selvinexDropDownListBuildWeek_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is week 1.
			BuildWeek = (byte)(selvinexDropDownListBuildWeek.SelectedIndex + 1);
			UpdateAccept();
		}

		private void UpdateAccept()
		{
			// Accept needs a board version other than 0 and MaxValue, plus nonzero year and week.
			selvinexButtonAccept.Enabled = (BoardVersion != 0) && (BoardVersion != ushort.MaxValue) && (BuildYear != 0) && (BuildWeek != 0);
		}
		#endregion

	}
}
