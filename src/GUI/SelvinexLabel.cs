using System.Drawing;
using System.Windows.Forms;

namespace Selvinex.GUI
{
  /// <summary>
  /// A label that draws its Image and its word-wrapped Text (in LayoutText, aligned by TextAlign)
  /// with the brand font.
  /// </summary>
  internal class SelvinexLabel : Label
  {
    public SelvinexLabel()
    {
      BackColor = new SelvinexColor(SelvinexColorBrandDye.LayoutAzure).Color;
      ForeColor = new SelvinexColor(SelvinexColorBrandDye.LayoutText).Color;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      if(Image != null) { DrawImage(e.Graphics, Image, ClientRectangle, ImageAlign); }
      new SelvinexGraphics(e.Graphics).DrawText(Text, SelvinexColor.TextColor(Enabled, false), TextAlign, ClientRectangle, true);
    }
  }
}
