using System.Drawing;
using System.Windows.Forms;

namespace Selvinex.GUI
{
  /// <summary>
  /// A details list view drawn in the brand colours (set OwnerDraw): a PrimaryDarkBlue header with
  /// white text and plain rows; with ShowSelection the selected row is filled PrimaryCyan100.
  /// ItemSpacing adds pixels to the height of every row.
  /// </summary>
  internal class SelvinexGrid : ListView
  {
    private int itemSpacing;
    private bool showSelection = true;

    public SelvinexGrid()
    {
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      BackColor = new SelvinexColor(SelvinexColorBrandDye.LayoutAzure).Color;
      ForeColor = new SelvinexColor(SelvinexColorBrandDye.LayoutText).Color;
    }

    public int ItemSpacing
    {
      get { return itemSpacing; }
      set
      {
        itemSpacing = value;
        // A list view takes its row height from the small image list, so an empty list of that
        // height makes the rows taller.
        SmallImageList = value > 0 ? new ImageList() { ImageSize = new Size(1, SelvinexGraphics.FONT_HEIGHT + value) } : null;
      }
    }

    public bool ShowSelection
    {
      get { return showSelection; }
      set { showSelection = value; Invalidate(); }
    }

    protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
    {
      SelvinexGraphics graphics = new SelvinexGraphics(e.Graphics);
      graphics.FillFrame(e.Bounds, new SelvinexColor(SelvinexColorBrandDye.PrimaryDarkBlue, Enabled), 0f);
      graphics.DrawText(e.Header.Text, SelvinexColor.TextColor(true, true), ContentAlignment.MiddleLeft, new RectangleF(e.Bounds.X + 2, e.Bounds.Y, e.Bounds.Width - 4, e.Bounds.Height), false);
    }

    protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
    {
      SelvinexGraphics graphics = new SelvinexGraphics(e.Graphics);
      bool selected = showSelection && e.Item.Selected;
      graphics.FillFrame(e.Bounds, selected ? new SelvinexColor(SelvinexColorBrandDye.PrimaryCyan100, Enabled) : new SelvinexColor(SelvinexColorBrandDye.LayoutAzure), 0f);
      graphics.DrawText(e.SubItem.Text, SelvinexColor.TextColor(Enabled, selected), ContentAlignment.MiddleLeft, new RectangleF(e.Bounds.X + 2, e.Bounds.Y, e.Bounds.Width - 4, e.Bounds.Height), false);
    }
  }
}
