using System.Drawing;

namespace Selvinex.GUI
{
  /// <summary>
  /// A brand colour: one value of SelvinexColorBrandDye as a System.Drawing.Color. The colour-scheme
  /// enums use the same 0xRRGGBB numbers, so a scheme value casts to its brand dye.
  /// </summary>
  internal class SelvinexColor
  {
    public SelvinexColor(SelvinexColorBrandDye dye) : this(dye, true) { }

    /// <summary>
    /// A disabled colour is the dye blended half-way into the LayoutAzure background.
    /// </summary>
    public SelvinexColor(SelvinexColorBrandDye dye, bool enabled)
    {
      Color color = Color.FromArgb(0xff, Color.FromArgb((int)dye));
      if(!enabled)
      {
        Color back = Color.FromArgb((int)SelvinexColorBrandDye.LayoutAzure);
        color = Color.FromArgb((color.R + back.R) / 2, (color.G + back.G) / 2, (color.B + back.B) / 2);
      }
      Color = color;
    }

    public Color Color { get; private set; }

    /// <summary>
    /// Text colour: LayoutText on the light layout colours, PrimaryText (white) when inverted, that is
    /// on a coloured area; SecondaryGray when disabled.
    /// </summary>
    public static SelvinexColor TextColor(bool enabled, bool inverted)
    {
      if(!enabled) { return new SelvinexColor(SelvinexColorBrandDye.SecondaryGray); }
      return new SelvinexColor(inverted ? SelvinexColorBrandDye.PrimaryText : SelvinexColorBrandDye.LayoutText);
    }
  }
}
