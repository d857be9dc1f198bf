using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selvinex.GUI
{
  /// <summary>
  /// A round progress display: a LayoutLavender disc filled clockwise from the top in PrimaryCyan100
  /// by ProgressValue percent.
  /// </summary>
  internal class SelvinexProgressPie : SelvinexProgressBar
  {
    protected override void OnPaint(PaintEventArgs e)
    {
      // Width - 1 and Height - 1 keep the outline's right and bottom pixels inside the control.
      Rectangle rectangle = new Rectangle(0, 0, Width - 1, Height - 1);
      // Clearing to the parent's colour makes the corners outside the disc match what lies behind
      // the control.
      e.Graphics.Clear(Parent == null ? BackColor : Parent.BackColor);
      e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
      using(SolidBrush back = new SolidBrush(new SelvinexColor(SelvinexColorBrandDye.LayoutLavender, Enabled).Color))
        e.Graphics.FillEllipse(back, rectangle);
      // Zero draws no pie. The sweep starts at -90 degrees, the top, so 25 percent sweeps 90
      // degrees clockwise.
      if(ProgressValue > 0)
      {
        using(SolidBrush fill = new SolidBrush(new SelvinexColor(SelvinexColorBrandDye.PrimaryCyan100, Enabled).Color))
          e.Graphics.FillPie(fill, rectangle, -90f, 360f * ProgressValue / 100f);
      }
      using(Pen pen = new Pen(new SelvinexColor(SelvinexColorBrandDye.SecondaryDarkGray, Enabled).Color))
        e.Graphics.DrawEllipse(pen, rectangle);
    }
  }
}
