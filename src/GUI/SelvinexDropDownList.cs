using System.Drawing;
using System.Windows.Forms;
using Selvinex.Common;

namespace Selvinex.GUI
{
  /// <summary>
  /// An owner-drawn drop-down list in the brand colours. Without items it can show the hint
  /// LocalizerCaption.HintEmpty, with items but none selected the hint LocalizerCaption.HintUnselected.
  /// </summary>
  internal class SelvinexDropDownList : ComboBox
  {
    private bool showBorder = true;
    private bool hintEmpty;
    private bool hintUnselected;

    public SelvinexDropDownList()
    {
      DrawMode = DrawMode.OwnerDrawFixed;
      DropDownStyle = ComboBoxStyle.DropDownList;
      BackColor = new SelvinexColor(SelvinexColorBrandDye.LayoutAzure).Color;
      ForeColor = new SelvinexColor(SelvinexColorBrandDye.LayoutText).Color;
    }

    public bool ShowBorder
    {
      get { return showBorder; }
      set { showBorder = value; Invalidate(); }
    }

    public bool HintEmpty
    {
      get { return hintEmpty; }
      set { hintEmpty = value; Invalidate(); }
    }

    public bool HintUnselected
    {
      get { return hintUnselected; }
      set { hintUnselected = value; Invalidate(); }
    }

    /// <summary>
    /// Selects the first item; does nothing when the list is empty.
    /// </summary>
    public void SelectFirst()
    {
      if(Items.Count > 0) { SelectedIndex = 0; }
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      SelvinexGraphics graphics = new SelvinexGraphics(e.Graphics);
      // The closed list (the edit part) is drawn with Index -1 when nothing is selected.
      bool edit = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit || e.Index < 0;
      bool selected = e.Index >= 0 && (e.State & DrawItemState.Selected) == DrawItemState.Selected && !(edit && !Focused);
      string text = e.Index >= 0 && e.Index < Items.Count ? GetItemText(Items[e.Index]) : string.Empty;
      SelvinexColor textColor = SelvinexColor.TextColor(Enabled, selected);

      if(e.Index < 0 && Items.Count == 0 && hintEmpty) { text = Localizer.GetString(LocalizerCaption.HintEmpty); textColor = SelvinexColor.TextColor(false, false); }
      else if(e.Index < 0 && Items.Count > 0 && hintUnselected) { text = Localizer.GetString(LocalizerCaption.HintUnselected); textColor = SelvinexColor.TextColor(false, false); }

      using(SolidBrush brush = new SolidBrush(selected ? new SelvinexColor(SelvinexColorBrandDye.PrimaryCyan100, Enabled).Color : BackColor))
        e.Graphics.FillRectangle(brush, e.Bounds);
      if(edit && showBorder)
      {
        graphics.DrawFrame(new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1), new SelvinexColor(SelvinexColorBrandDye.SecondaryDarkGray, Enabled), System.Drawing.Drawing2D.DashStyle.Solid, 0f);
      }
      graphics.DrawText(text, textColor, ContentAlignment.MiddleLeft, new RectangleF(e.Bounds.X + 2, e.Bounds.Y, e.Bounds.Width - 4, e.Bounds.Height), false);
    }
  }
}
