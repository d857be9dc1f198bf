/*
 * Gives a form a fixed look when it is built: double buffering, no automatic scaling, the app
 * icon, brand colors and the shared standard font from SelvinexGraphics. The appearance properties
 * and their change events are redeclared with new and forward to the base Form, so they still work
 * at runtime while staying out of the designer and code completion. ShowCenteredDialog places the
 * form over a control's screen rectangle and shows it modally, owned by that control's form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selvinex.Common;

namespace Selvinex.GUI
{
  /// <summary>
  /// A form with the standard look and linked with the colors from SelvinexColor
  /// </summary>
  public class SelvinexForm : Form
  {
    public SelvinexForm()
    {
      // Painting goes through an off-screen buffer, so redraws of the custom look do not flicker.
      DoubleBuffered = true;
      // With no automatic scaling, child controls keep the pixel sizes they were given whatever
      // the font or DPI.
      AutoScaleMode = AutoScaleMode.None;
      Icon = Utils.GetAppIcon();

      BackColor = new SelvinexColor(SelvinexColorBrandDye.LayoutAzure).Color;
      ForeColor = new SelvinexColor(SelvinexColorBrandDye.LayoutText).Color;
      // Copies the family and 13-pixel size of the shared font, so every form matches the text
      // drawn by SelvinexGraphics.
      Font = new Font(SelvinexGraphics.STANDARD_FONT, FontStyle.Regular);
    }

    // Additional control over the properties in the form designer (to hide them there)
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new AutoScaleMode AutoScaleMode { get { return base.AutoScaleMode; } set { base.AutoScaleMode = value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new Image BackgroundImage { get { return base.BackgroundImage; } set { base.BackgroundImage = value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new ImageLayout BackgroundImageLayout { get { return base.BackgroundImageLayout; } set { base.BackgroundImageLayout = value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new Font Font { get { return base.Font; } set { base.Font = value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new Color ForeColor { get { return base.ForeColor; } set { base.ForeColor = value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new Icon Icon { get { return base.Icon; } set { base.Icon = value; } }
    /// <summary>
    /// Subscriptions pass straight to the base event, so handlers added here still fire.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new event EventHandler BackColorChanged { add { base.BackColorChanged += value; } remove { base.BackColorChanged -= value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new event EventHandler BackgroundImageChanged { add { base.BackgroundImageChanged += value; } remove { base.BackgroundImageChanged -= value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new event EventHandler BackgroundImageLayoutChanged { add { base.BackgroundImageLayoutChanged += value; } remove { base.BackgroundImageLayoutChanged -= value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new event EventHandler FontChanged { add { base.FontChanged += value; } remove { base.FontChanged -= value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new event EventHandler ForeColorChanged { add { base.ForeColorChanged += value; } remove { base.ForeColorChanged -= value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new event EventHandler StyleChanged { add { base.StyleChanged += value; } remove { base.StyleChanged -= value; } }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] public new event EventHandler SystemColorsChanged { add { base.SystemColorsChanged += value; } remove { base.SystemColorsChanged -= value; } }

    // Define a better method for centered dialogs
    public DialogResult ShowCenteredDialog(Control control)
    {
      // Without Manual, ShowDialog would apply its own start position and override the Left and
      // Top set below.
      StartPosition = FormStartPosition.Manual;

      // PointToScreen of the origin gives the control's client area in screen coordinates, so the
      // form centers over it even inside nested containers.
      Rectangle controlRect = new Rectangle(control.PointToScreen(new Point()), control.Size);
      // Example: control at left 100 and 400 wide, form 200 wide, gives 100 + 100 = 200; a form
      // wider than the control gets a negative offset and overhangs both sides.
      Left = controlRect.Left + (controlRect.Width - Width) / 2;
      Top = controlRect.Top + (controlRect.Height - Height) / 2;

      return ShowDialog(control.FindForm());
    }
  }
}
