/*
 * Builds and shows a modal message dialog with wrapped text, an optional hand-drawn round icon and
 * a centered row of buttons. The static Create and Show methods build the button array for OK,
 * OK/Cancel, Yes/No or Yes/No/Cancel. They pass it with a picture kind to the private constructor,
 * which sizes the window to the measured text, places and tab-orders the buttons, chooses the
 * cancel button and centers the form. OnPaint redraws the text and icon from the stored fields on
 * every repaint. Show methods dispose the form after ShowDialog returns, while forms returned by
 * public Create methods are left for the caller to dispose.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Selvinex.Common;

namespace Selvinex.GUI
{
  internal class SelvinexDialog : SelvinexForm
  {
    /// <summary>
    /// Margin in pixels around the content and between text, icon and button row; the Error cross
    /// also uses it as its inset inside the icon circle.
    /// </summary>
    const int INDENT = 12;
    /// <summary>
    /// Side length in pixels of the square that holds the round icon.
    /// </summary>
    const int PICTURE = 48;
    /// <summary>
    /// Message body, kept apart from Text, which the constructor sets to the caption shown in the
    /// title bar.
    /// </summary>
    string text;
    SelvinexDialogPicture picture;
    /// <summary>
    /// Buttons in display order, left to right; the size of element 0 drives the layout math, so
    /// the array must hold at least one button.
    /// </summary>
    SelvinexButton[] buttons;

    #region Construction

    /// <summary>
    /// `button` is the index of the button that gets tab index 0 and so the first focus. A non-null
    /// control supplies both the screen used for the wrap width and the rectangle the dialog is
    /// centered over; with null, the screen under the mouse cursor serves for both.
    /// </summary>
    private SelvinexDialog(string text, string caption, Control control, byte button, SelvinexDialogPicture picture, SelvinexButton[] buttons)
    {
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      this.Text = caption;
      this.text = text;
      this.picture = picture;
      Screen screen = control == null ? Screen.FromPoint(Cursor.Position) : Screen.FromControl(control);
      // The first measure wraps at 60 percent of the screen width, so on a 1920-pixel-wide screen
      // the text wraps at 1152 pixels.
      Size size = TextRenderer.MeasureText(text, SelvinexGraphics.STANDARD_FONT, new Size((int)(screen.Bounds.Width * 0.6), int.MaxValue), TextFormatFlags.WordBreak);
      // Narrows the wrap width by a fifth per pass until the text block is at most 20 times as
      // wide as it is tall, or until the width stops shrinking, so short messages don't end up on
      // one very long line. Integer division means a ratio like 20.9 still counts as 20 and
      // passes. The Height > 0 test stops the loop from dividing by zero when the text measures
      // empty.
      int width = int.MaxValue;
      while (size.Height > 0 && size.Width / size.Height > 20 && size.Width < width)
        size = TextRenderer.MeasureText(text, SelvinexGraphics.STANDARD_FONT, new Size((int)((width = size.Width) * 0.8), int.MaxValue), TextFormatFlags.WordBreak);
      // Ensure space for picture and button
      size.Width += (picture == SelvinexDialogPicture.None ? 0 : (PICTURE + 12)) + 2 * 12;
      // Height is the larger of the icon size and the text plus one extra line, then the button
      // row and three 12-pixel gaps; with 40-pixel text, a font height of 16 and 30-pixel buttons
      // that is max(48, 56) + 30 + 36 = 122.
      size.Height = Math.Max(PICTURE, size.Height + SelvinexGraphics.FONT_HEIGHT) + buttons[0].Height + 3 * 12;
      // The client area is at least one button wider than the whole button row, so three 80-pixel
      // buttons force a width of at least 320 even for a short message.
      ClientSize = new Size(Math.Max((buttons.Length + 1) * buttons[0].Width, size.Width), size.Height);
      // The loop condition stores the array into the field on each pass before the length test.
      for (int i = 0; i < (this.buttons = buttons).Length; ++i)
      {
        // Buttons form a centered row with 6-pixel gaps, INDENT above the bottom edge; the row's
        // total width is computed from buttons[0].Width for every button.
        buttons[i].Location = new Point((ClientSize.Width - buttons[0].Width * buttons.Length - (buttons.Length - 1) * 6) / 2 + (buttons[i].Width + 6) * i, ClientSize.Height - buttons[i].Height - INDENT);
        // Tab order rotates starting at `button`: with two buttons and button = 1, buttons[1] gets
        // tab index 0 and buttons[0] gets 1, making the second button the first focus.
        buttons[button++ % buttons.Length].TabIndex = i;
        // In the test below, the first button becomes CancelButton, a No button replaces it unless
        // a Cancel button already holds the role, and a Cancel button always takes it. So OK alone
        // maps Esc to OK, Yes/No maps it to No, and OK/Cancel or Yes/No/Cancel map it to Cancel.
        Controls.Add(buttons[i]);
        // Button == CANCEL if DialogResult == NO
        if (this.CancelButton == null || buttons[i].DialogResult == DialogResult.No && CancelButton.DialogResult != DialogResult.Cancel || buttons[i].DialogResult == DialogResult.Cancel)
          CancelButton = buttons[i];
      }
      // Manual start position lets the computed Left and Top take effect; they center the outer
      // window size, border and title bar included, within the control's screen rectangle or the
      // screen bounds.
      StartPosition = FormStartPosition.Manual;
      Rectangle area = control == null ? screen.Bounds : new Rectangle(control.PointToScreen(new Point(0, 0)), control.Size);
      Left = area.Left + (area.Width - Width) / 2;
      Top = area.Top + (area.Height - Height) / 2;
    }

    #endregion
    #region Drawing

    protected override void OnPaint(PaintEventArgs e)
    {
      SelvinexGraphics graphics = new SelvinexGraphics(e.Graphics);
      graphics.Clear();
      Point point = picture == SelvinexDialogPicture.None ? new Point(INDENT, INDENT) : new Point(INDENT + PICTURE + INDENT, INDENT);
      // The text rectangle lies right of the icon column and leaves out the button row plus two
      // INDENT gaps; the text is drawn vertically centered in it.
      Rectangle rectangle = new Rectangle(point, new Size(ClientSize.Width - point.X - INDENT, ClientSize.Height - point.Y - buttons[0].Height - 2 * INDENT));
      graphics.DrawText(text, SelvinexColor.TextColor(true, false), ContentAlignment.MiddleLeft, rectangle, true);
      // ICON
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      // The icon square sits at the left margin, vertically centered on the text rectangle: a
      // 100-pixel-high text area puts it at y = 12 + (100 - 48) / 2 = 38.
      rectangle = new Rectangle(INDENT, INDENT + (rectangle.Height - PICTURE) / 2, PICTURE, PICTURE);
      // Each picture kind fills the circle in its own brand color, then strokes a glyph with an
      // 8-pixel pen in the contrasting text color, using fixed pixel offsets from the square's top
      // edge and vertical center line.
      if (picture == SelvinexDialogPicture.Info)
      {
        SelvinexColor color = new SelvinexColor(SelvinexColorBrandDye.PrimaryDarkBlue);
        using (SolidBrush back = new SolidBrush(color.Color))
          e.Graphics.FillEllipse(back, rectangle);
        color = SelvinexColor.TextColor(true, true);
        using (Pen pen = new Pen(color.Color, 8))
        {
          // The short top stroke forms the dot and the polyline below forms the stem with a
          // widened foot.
          e.Graphics.DrawLine(pen, rectangle.X + rectangle.Width / 2, rectangle.Y + 6, rectangle.X + rectangle.Width / 2, rectangle.Y + 14);
          e.Graphics.DrawLines(pen, new Point[]{
                                         new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + 19),
                                         new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + 21),
                                         new Point(rectangle.X + rectangle.Width / 2 - 5, rectangle.Y + rectangle.Height - 14),
                                         new Point(rectangle.X + rectangle.Width / 2 + 5, rectangle.Y + rectangle.Height - 14),
                                         new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + 21),
                                       });
        }
      }
      else if (picture == SelvinexDialogPicture.Question)
      {
        SelvinexColor color = new SelvinexColor(SelvinexColorBrandDye.SecondaryDeepGreen);
        using (SolidBrush back = new SolidBrush(color.Color))
          e.Graphics.FillEllipse(back, rectangle);
        color = SelvinexColor.TextColor(true, true);
        using (Pen pen = new Pen(color.Color, 8))
        {
          // The polyline draws the hook, ending just above the separate bottom stroke that forms
          // the dot.
          e.Graphics.DrawLines(pen, new Point[]{
                                         new Point(rectangle.X + rectangle.Width / 2 - 6, rectangle.Y + 23),
                                         new Point(rectangle.X + rectangle.Width / 2 - 9, rectangle.Y + 14),
                                         new Point(rectangle.X + rectangle.Width / 2 + 8, rectangle.Y + 14),
                                         new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 22),
                                         new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 18),
                                       });
          e.Graphics.DrawLine(pen, rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 14, rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 6);
        }
      }
      else if (picture == SelvinexDialogPicture.Warning)
      {
        SelvinexColor color = new SelvinexColor(SelvinexColorBrandDye.SecondaryDarkOrange);
        using (SolidBrush back = new SolidBrush(color.Color))
          e.Graphics.FillEllipse(back, rectangle);
        color = SelvinexColor.TextColor(true, true);
        using (Pen pen = new Pen(color.Color, 8))
        {
          // The polyline draws a narrow wedge tapering to a point above the separate bottom dot
          // stroke.
          e.Graphics.DrawLines(pen, new Point[]{
                                         new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 20),
                                         new Point(rectangle.X + rectangle.Width / 2 - 6, rectangle.Y + 13),
                                         new Point(rectangle.X + rectangle.Width / 2 + 5, rectangle.Y + 13),
                                         new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 20),
                                         new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 18),
                                       });
          e.Graphics.DrawLine(pen, rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 14, rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height - 6);
        }
      }
      else if (picture == SelvinexDialogPicture.Error)
      {
        SelvinexColor color = new SelvinexColor(SelvinexColorBrandDye.SecondaryMaroon);
        using (SolidBrush back = new SolidBrush(color.Color))
          e.Graphics.FillEllipse(back, rectangle);
        color = SelvinexColor.TextColor(true, true);
        using (Pen pen = new Pen(color.Color, 8))
        {
          // Two diagonals inset by INDENT from the corners, running from 12 to 36 within the
          // 48-pixel square.
          e.Graphics.DrawLine(pen, rectangle.X + INDENT, rectangle.Y + INDENT, rectangle.X + rectangle.Width - INDENT, rectangle.Y + rectangle.Height - INDENT);
          e.Graphics.DrawLine(pen, rectangle.X + INDENT, rectangle.Y + rectangle.Height - INDENT, rectangle.X + rectangle.Width - INDENT, rectangle.Y + INDENT);
        }
      }
      // Every picture other than None gets a thin dark gray outline drawn over the filled circle.
      if (picture != SelvinexDialogPicture.None)
      {
        SelvinexColor color = new SelvinexColor(SelvinexColorBrandDye.SecondaryDarkGray);
        using (Pen pen = new Pen(color.Color))
          e.Graphics.DrawEllipse(pen, rectangle);
      }
    }

    #endregion
    #region Destruction

    /// <summary>
    /// On explicit disposal the dialog disposes the buttons it holds, then lets the base form
    /// release its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        Array.ForEach(buttons, i => i.Dispose());
      base.Dispose(disposing);
    }

    #endregion

    #region Constructors and locator methods

    /// <summary>
    /// A single OK button; passing 0 gives it tab index 0.
    /// </summary>
    private static SelvinexDialog CreateOk(string text, string caption, Control control, SelvinexDialogPicture picture)
    {
      SelvinexButton[] buttons = new SelvinexButton[]
      {
        new SelvinexButton(Localizer.GetString(LocalizerCaption.ButtonOk), DialogResult.OK, SelvinexButtonColorScheme.Azure),
      };
      return new SelvinexDialog(text, caption, control, 0, picture, buttons);
    }

    /// <summary>
    /// Blocks until the dialog closes, then disposes it.
    /// </summary>
    private static void ShowOk(string text, string caption, Control control, SelvinexDialogPicture picture)
    {
      using (SelvinexDialog form = CreateOk(text, caption, control, picture))
        form.ShowDialog();
    }

    public static void ShowOk(string text, string caption, Control control)
    {
      ShowOk(text, caption, control, SelvinexDialogPicture.None);
    }

    public static void ShowOkInfo(string text, string caption, Control control)
    {
      ShowOk(text, caption, control, SelvinexDialogPicture.Info);
    }

    /// <summary>
    /// Overloads without a control pass null, so the dialog centers on the screen under the mouse
    /// cursor.
    /// </summary>
    public static void ShowOkInfo(string text, string caption)
    {
      ShowOkInfo(text, caption, null);
    }

    public static void ShowOkWarning(string text, string caption, Control control)
    {
      ShowOk(text, caption, control, SelvinexDialogPicture.Warning);
    }

    public static void ShowOkWarning(string text, string caption)
    {
      ShowOkWarning(text, caption, null);
    }

    public static void ShowOkError(string text, string caption, Control control)
    {
      ShowOk(text, caption, control, SelvinexDialogPicture.Error);
    }

    public static void ShowOkError(string text, string caption)
    {
      ShowOkError(text, caption, null);
    }


    /// <summary>
    /// OK then Cancel; `button` 0 gives OK the first focus and 1 gives Cancel the first focus.
    /// </summary>
    private static SelvinexDialog CreateOkCancel(string text, string caption, Control control, byte button, SelvinexDialogPicture picture)
    {
      SelvinexButton[] buttons = new SelvinexButton[]
      {
        new SelvinexButton(Localizer.GetString(LocalizerCaption.ButtonOk), DialogResult.OK, SelvinexButtonColorScheme.Azure),
        new SelvinexButton(Localizer.GetString(LocalizerCaption.ButtonCancel), DialogResult.Cancel, SelvinexButtonColorScheme.Azure)
      };
      return new SelvinexDialog(text, caption, control, button, picture, buttons);
    }

    /// <summary>
    /// Returns a dialog that has not been shown; the caller shows it and must dispose it.
    /// </summary>
    public static SelvinexDialog CreateOkCancelWarning(string text, string caption, Control control, byte button)
    {
      return CreateOkCancel(text, caption, control, button, SelvinexDialogPicture.Warning);
    }

    /// <summary>
    /// Returns OK or Cancel from ShowDialog after the using block disposes the form.
    /// </summary>
    private static DialogResult ShowOkCancel(string text, string caption, Control control, byte button, SelvinexDialogPicture picture)
    {
      using (SelvinexDialog form = CreateOkCancel(text, caption, control, button, picture))
        return form.ShowDialog();
    }

    public static DialogResult ShowOkCancelWarning(string text, string caption, Control control, byte button)
    {
      return ShowOkCancel(text, caption, control, button, SelvinexDialogPicture.Warning);
    }


    /// <summary>
    /// Yes then No; under the constructor's rule the No button becomes the cancel button, so Esc
    /// returns No.
    /// </summary>
    private static SelvinexDialog CreateYesNo(string text, string caption, Control control, byte button, SelvinexDialogPicture picture)
    {
      SelvinexButton[] buttons = new SelvinexButton[]
      {
        new SelvinexButton(Localizer.GetString(LocalizerCaption.ButtonYes), DialogResult.Yes, SelvinexButtonColorScheme.Azure),
        new SelvinexButton(Localizer.GetString(LocalizerCaption.ButtonNo), DialogResult.No, SelvinexButtonColorScheme.Azure)
      };
      return new SelvinexDialog(text, caption, control, button, picture, buttons);
    }

    /// <summary>
    /// Like the other Create methods, the returned form is owned by the caller.
    /// </summary>
    public static SelvinexDialog CreateYesNoQuestion(string text, string caption, Control control, byte button)
    {
      return CreateYesNo(text, caption, control, button, SelvinexDialogPicture.Question);
    }

    public static SelvinexDialog CreateYesNoWarning(string text, string caption, Control control, byte button)
    {
      return CreateYesNo(text, caption, control, button, SelvinexDialogPicture.Warning);
    }

    private static DialogResult ShowYesNo(string text, string caption, Control control, byte button, SelvinexDialogPicture picture)
    {
      using (SelvinexDialog form = CreateYesNo(text, caption, control, button, picture))
        return form.ShowDialog();
    }

    public static DialogResult ShowYesNoQuestion(string text, string caption, Control control, byte button)
    {
      return ShowYesNo(text, caption, control, button, SelvinexDialogPicture.Question);
    }

    public static DialogResult ShowYesNoWarning(string text, string caption, Control control, byte button)
    {
      return ShowYesNo(text, caption, control, button, SelvinexDialogPicture.Warning);
    }

    /// <summary>
    /// Yes, No and Cancel; the Cancel button takes the cancel role over No.
    /// </summary>
    private static SelvinexDialog CreateYesNoCancel(string text, string caption, Control control, byte button, SelvinexDialogPicture picture)
    {
      SelvinexButton[] buttons = new SelvinexButton[]
      {
        new SelvinexButton(Localizer.GetString(LocalizerCaption.ButtonYes), DialogResult.Yes, SelvinexButtonColorScheme.Azure),
        new SelvinexButton(Localizer.GetString(LocalizerCaption.ButtonNo), DialogResult.No, SelvinexButtonColorScheme.Azure),
        new SelvinexButton(Localizer.GetString(LocalizerCaption.ButtonCancel), DialogResult.Cancel, SelvinexButtonColorScheme.Azure),
      };
      return new SelvinexDialog(text, caption, control, button, picture, buttons);
    }

    /// <summary>
    /// Returns Yes, No or Cancel once the form has been disposed.
    /// </summary>
    private static DialogResult ShowYesNoCancel(string text, string caption, Control control, byte button, SelvinexDialogPicture picture)
    {
      using (SelvinexDialog form = CreateYesNoCancel(text, caption, control, button, picture))
        return form.ShowDialog();
    }

    #endregion
  }
}
