/*
 * Wraps the Windows Forms tooltip so its tips are sized and painted in the brand look by its own
 * handlers. The constructor subscribes OnPopup and OnDraw to the base events. OnPopup measures the
 * caption with the standard font and pads it, and that size becomes the bounds OnDraw fills with a
 * bordered box and centred text. Most inherited settings are re-declared with attributes that hide
 * them from the designer and IntelliSense. SetToolTip copies a caption onto a control's direct
 * children so that hovering a child shows the same tip.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Selvinex.GUI
{
	// --------------------------------------------------------------------------------------
	//
	// | ToolTip
	// | A customized ToolTip for Selvinex brand.
	// | We inherit from standard ToolTip and hide most api we can't style ourselves.
	//
	// --------------------------------------------------------------------------------------

	class SelvinexToolTip : ToolTip
	{
		// The designer sets OwnerDraw; these handlers size and paint the tip in the brand look.
		public SelvinexToolTip()
		{
			// Popup is raised before Draw, so the size chosen in OnPopup arrives as e.Bounds in
			// OnDraw.
			base.Popup += OnPopup;
			base.Draw  += OnDraw;
		}

		// --------------------------------------------------------------------------------------
		// | API Hiding
		// --------------------------------------------------------------------------------------

		#region - api hiding -

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public int AutomaticDelay
		{
			get { return base.AutomaticDelay; }
			set { base.AutomaticDelay = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public int AutoPopDelay
		{
			get { return base.AutoPopDelay; }
			set { base.AutoPopDelay = value; }
		}

		/// <summary>
		/// These members hide rather than override the base ones, so code holding a plain ToolTip
		/// reference still reaches the original setters; the attributes only keep them out of the
		/// property grid and IntelliSense.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public new Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public new Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public int InitialDelay
		{
			get { return base.InitialDelay; }
			set { base.InitialDelay = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public bool IsBalloon
		{
			get { return base.IsBalloon; }
			set { base.IsBalloon = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public bool OwnerDraw
		{
			get { return base.OwnerDraw; }
			set { base.OwnerDraw = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public int ReshowDelay
		{
			get { return base.ReshowDelay; }
			set { base.ReshowDelay = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public bool ShowAlways
		{
			get { return base.ShowAlways; }
			set { base.ShowAlways = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public bool StripAmpersands
		{
			get { return base.StripAmpersands; }
			set { base.StripAmpersands = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public new object Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public ToolTipIcon ToolTipIcon
		{
			get { return base.ToolTipIcon; }
			set { base.ToolTipIcon = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public string ToolTipTitle
		{
			get { return base.ToolTipTitle; }
			set { base.ToolTipTitle = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public bool UseAnimation
		{
			get { return base.UseAnimation; }
			set { base.UseAnimation = value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public bool UseFading
		{
			get { return base.UseFading; }
			set { base.UseFading = value; }
		}

		/// <summary>
		/// Both events forward to the base events, so handlers added here run alongside OnPopup and
		/// OnDraw and may change the size or painting after them.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public new event DrawToolTipEventHandler Draw
		{
			add { base.Draw += value; }
			remove { base.Draw -= value; }
		}

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public new event PopupEventHandler Popup
		{
			add { base.Popup += value; }
			remove { base.Popup -= value; }
		}

		#endregion

		// --------------------------------------------------------------------------------------
		// | Event Handlers
		// --------------------------------------------------------------------------------------

		#region - event handlers -

		void OnPopup( object sender, PopupEventArgs e )
		{
			// GetToolTip returns the caption registered for the hovered control, so the tip is
			// sized to that text rather than to any title or icon.
			Size size = TextRenderer.MeasureText( GetToolTip( e.AssociatedControl ), SelvinexGraphics.STANDARD_FONT );

			// Adds 8 pixels to each dimension, 4 per side. For example, text measuring 60x14 gives
			// a 68x22 tip.
			size.Width  += 8;
			size.Height += 8;

			e.ToolTipSize = size;
		}

		void OnDraw( object sender, DrawToolTipEventArgs e )
		{
			SelvinexGraphics graphics = new SelvinexGraphics( e.Graphics );

			// Subtracting one keeps the rectangle's right and bottom edges on the last pixel
			// column and row. A 68x22 tip gives a 67x21 rectangle at the origin.
			int
				x	 = 0,
				y	 = 0,
				width  = e.Bounds.Width	 - 1,
				height = e.Bounds.Height - 1;

			Rectangle bounds = new Rectangle( x, y, width, height );

			graphics.DrawBox( bounds, new SelvinexColor( SelvinexColorBrandDye.LayoutLavender ), new SelvinexColor( SelvinexColorBrandDye.SecondaryDarkGray ), 0f );
			// The anchor point is the rectangle's centre, and MiddleCenter places the text around
			// it. For 67x21, integer division gives (33, 10).
			graphics.DrawText( e.ToolTipText, new SelvinexColor( SelvinexColorBrandDye.LayoutText ), ContentAlignment.MiddleCenter, new Point( bounds.Width / 2, bounds.Height / 2 ) );
		}

		#endregion

		// --------------------------------------------------------------------------------------
		// | Core Functions
		// --------------------------------------------------------------------------------------

		public void SetToolTip( Control control, string caption )
		{
			// This hides the base SetToolTip instead of overriding it, so a call through a ToolTip
			// reference skips the loop over children.
			base.SetToolTip( control, caption );

			// Only immediate children get the caption. Deeper descendants and controls added after
			// this call get none.
			foreach ( Control child in control.Controls )
				base.SetToolTip( child, caption );
		}
	}
}
