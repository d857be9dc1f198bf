using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.GUI
{
  // The SelvinexGraphics contain all the graphical ressources and all the drawing methods
  internal class SelvinexGraphics
  {
    /// <summary>
    /// Static fields initialise in textual order: the family must load before STANDARD_FONT, and
    /// that font before FONT_HEIGHT is measured.
    /// </summary>
    public static readonly FontFamily FONT_FAMILY = LoadFont();
    public static readonly Font STANDARD_FONT = new Font(UsableFamily(FONT_FAMILY), 13f, FontStyle.Regular, GraphicsUnit.Pixel);
    /// <summary>
    /// One line of text measured in the standard font, as a line height for layout.
    /// </summary>
    public static readonly int FONT_HEIGHT = TextRenderer.MeasureText(STANDARD_FONT.Name, STANDARD_FONT).Height;

    public SelvinexGraphics(Graphics graphics) { this.graphics = graphics; }

    public void Clear(SelvinexColorBrandDye dye) { graphics.Clear(new SelvinexColor(dye).Color); }
    public void Clear() { Clear(SelvinexColorBrandDye.LayoutAzure); }

    /// <summary>
    /// Radii run clockwise from top-left: radius1 top-left, radius2 top-right, radius3
    /// bottom-right, radius4 bottom-left. A radius of zero gives a square corner, since GDI+ cannot
    /// add an arc with zero size. Each radius should be at most half the shorter side or the edges
    /// cross.
    /// </summary>
    private GraphicsPath CreateBox(RectangleF rectangle, float radius1, float radius2, float radius3, float radius4)
    {
      GraphicsPath path = new GraphicsPath();

      // Each edge ends where the next corner's arc begins, so the lines and arcs join into one
      // continuous outline.
      path.AddLine(rectangle.X + radius1, rectangle.Y, rectangle.X + rectangle.Width - radius2, rectangle.Y);
      if(radius2 != 0f) { path.AddArc(rectangle.X + rectangle.Width - radius2 * 2, rectangle.Y, radius2 * 2, radius2 * 2, 270, 90); }
      path.AddLine(rectangle.X + rectangle.Width, rectangle.Y + radius2, rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height - radius3);
      if(radius3 != 0f) { path.AddArc(rectangle.X + rectangle.Width - radius3 * 2, rectangle.Y + rectangle.Height - radius3 * 2, radius3 * 2, radius3 * 2, 0, 90); }
      path.AddLine(rectangle.X + rectangle.Width - radius3, rectangle.Y + rectangle.Height, rectangle.X + radius4, rectangle.Y + rectangle.Height);
      if(radius4 != 0f) { path.AddArc(rectangle.X, rectangle.Y + rectangle.Height - radius4 * 2, radius4 * 2, radius4 * 2, 90, 90); }
      path.AddLine(rectangle.X, rectangle.Y + rectangle.Height - radius4, rectangle.X, rectangle.Y + radius1);
      if(radius1 != 0f) { path.AddArc(rectangle.X, rectangle.Y, radius1 * 2, radius1 * 2, 180, 90); }
      path.CloseFigure();

      return path;
    }

    // Draw a box with complete attributes
    public void DrawBox(RectangleF rectangle, SelvinexColor background, SelvinexColor border, float radius1, float radius2, float radius3, float radius4)
    {
      using(GraphicsPath path = CreateBox(rectangle, radius1, radius2, radius3, radius4))
      using(SolidBrush backgroundBrush = new SolidBrush(background.Color))
      using(Pen borderPen = new Pen(border.Color))
      {
        // The fill comes first so the border is drawn on top and stays fully visible.
        graphics.FillPath(backgroundBrush, path);
        graphics.DrawPath(borderPen, path);
      }
    }

    // Draw a box with simple attributes
    public void DrawBox(RectangleF rectangle, SelvinexColor background, SelvinexColor border, float radius) { DrawBox(rectangle, background, border, radius, radius, radius, radius); }

    // Draw a frame (outline only) with complete attributes
    public void DrawFrame(RectangleF rectangle, SelvinexColor border, DashStyle dash, float radius1, float radius2, float radius3, float radius4)
    {
      using(GraphicsPath path = CreateBox(rectangle, radius1, radius2, radius3, radius4))
      using(Pen pen = new Pen(border.Color))
      {
        pen.DashStyle = dash;
        graphics.DrawPath(pen, path);
      }
    }

    // Draw a frame (outline only) with simple attributes
    public void DrawFrame(RectangleF rectangle, SelvinexColor border, DashStyle dash, float radius) { DrawFrame(rectangle, border, dash, radius, radius, radius, radius); }

    // Draw a frame filled with a background color and without outline (then described as a "box") with complete attributes
    public void FillFrame(RectangleF rectangle, SelvinexColor background, float radius1, float radius2, float radius3, float radius4)
    {
      using(GraphicsPath path = CreateBox(rectangle, radius1, radius2, radius3, radius4))
      using(SolidBrush backgroundBrush = new SolidBrush(background.Color))
        graphics.FillPath(backgroundBrush, path);
    }

    // Draw a frame (box) with simple attributes
    public void FillFrame(RectangleF rectangle, SelvinexColor background, float radius) { FillFrame(rectangle, background, radius, radius, radius, radius); }

    // Draw text inside the given frame
    // The text is simply center in the frame if wrap is used
    // The text is positioned according to the given alignment and location otherwise
    public void DrawText(string text, SelvinexColor color, ContentAlignment alignment, PointF point)
    {
      // The point is an anchor; the text's measured size is subtracted so that the chosen edge or
      // centre of the text lands on it.
      SizeF textSize = TextRenderer.MeasureText(text, STANDARD_FONT);

      // For 80-pixel-wide text centred at x=200, drawing starts at x=160.
      if(alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.BottomCenter) { point.X -= textSize.Width / 2; }
      else if(alignment == ContentAlignment.TopRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.BottomRight) { point.X -= textSize.Width; }

      if(alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.MiddleRight) { point.Y -= textSize.Height / 2; }
      else if(alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.BottomRight) { point.Y -= textSize.Height; }

      // The one-pixel offset on both axes matches the x shift used by the rectangle overload.
      TextRenderer.DrawText(
        graphics,
        text,
        STANDARD_FONT,
        new Rectangle((int)point.X + 1, (int)point.Y + 1, (int)textSize.Width, (int)textSize.Height),
        color.Color,
        TextFormatFlags.NoPrefix
      );
    }

    public void DrawText(string text, SelvinexColor color, ContentAlignment alignment, RectangleF rectangle, bool wrap)
    {
      // Word wrap and end ellipsis exclude each other: wrapped text breaks across lines, otherwise
      // a long line is cut off with "...".
      TextFormatFlags flags = TextFormatFlags.NoPrefix | (wrap ? TextFormatFlags.WordBreak : TextFormatFlags.EndEllipsis);

      // TopLeft adds no flag because it is the default of TextRenderer.
      if(alignment == ContentAlignment.TopCenter) { flags |= TextFormatFlags.HorizontalCenter; }
      else if(alignment == ContentAlignment.TopRight) { flags |= TextFormatFlags.Right; }
      else if(alignment == ContentAlignment.MiddleLeft) { flags |= TextFormatFlags.VerticalCenter; }
      else if(alignment == ContentAlignment.MiddleCenter) { flags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter; }
      else if(alignment == ContentAlignment.MiddleRight) { flags |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter; }
      else if(alignment == ContentAlignment.BottomLeft) { flags |= TextFormatFlags.Bottom; }
      else if(alignment == ContentAlignment.BottomCenter) { flags |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter; }
      else if(alignment == ContentAlignment.BottomRight) { flags |= TextFormatFlags.Bottom | TextFormatFlags.Right; }

      TextRenderer.DrawText(
        graphics,
        text,
        STANDARD_FONT,
        new Rectangle((int)rectangle.X + 1, (int)rectangle.Y, (int)rectangle.Width, (int)rectangle.Height),
        color.Color,
        flags
      );
    }

    private static FontFamily LoadFont()
    {
      byte[] fontData;

      Type type = typeof(SelvinexGraphics);
      // The resource name is the class's namespace followed by the font file name, so the file
      // must be embedded in that same namespace folder.
      using(Stream resourceStream = Utils.FindResource(Assembly.GetAssembly(type), type.FullName.Replace(type.Name, "Gotham-Book.ttf")))
      {
        fontData = new byte[resourceStream.Length];
        // A single Read is trusted to fill the whole buffer; a stream that returns fewer bytes
        // would leave the rest of the font data zeroed.
        resourceStream.Read(fontData, 0, fontData.Length);
      }

      IntPtr unmanagedPtr = Marshal.AllocCoTaskMem(fontData.Length); // Get the pointer to the font data
      Marshal.Copy(fontData, 0, unmanagedPtr, fontData.Length); // Copy the bits to the unmanaged memory bloc.

      PrivateFontCollection fontCollection = new PrivateFontCollection(); // pfc object that allocates a private font

      uint fontCount = 0; // not is used, but required in the method
      // Registering the font with GDI as well lets TextRenderer, which draws through GDI, find the
      // family; AddMemoryFont alone only serves GDI+.
      Gdi32.AddFontMemResourceEx(unmanagedPtr, (uint)fontData.Length, IntPtr.Zero, ref fontCount); 
      fontCollection.AddMemoryFont(unmanagedPtr, fontData.Length);

      // The private font collection keeps reading from the unmanaged block, so it is not freed
      // but kept for the life of the process.

      // The collection is never disposed, since the returned family must stay valid for the life
      // of the process.
      return fontCollection.Families[0];
    }

    // Under mono (libgdiplus 6.1 with pango) a family of a private font collection answers no
    // metrics (FontFamilyNotFound), and every control asking its font's height throws; there the
    // installed family of the same name is taken instead. On Windows the loaded family is kept.
    private static FontFamily UsableFamily(FontFamily family)
    {
      try { family.GetEmHeight(FontStyle.Regular); return family; }
      catch(ArgumentException) { return new FontFamily(family.Name); }
    }

    // Graphical resources
    private Graphics graphics;
  }
}
