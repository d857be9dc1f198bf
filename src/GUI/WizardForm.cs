using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selvinex.GUI {
    /// <summary>
    /// Bereitet ein Looknfeelobjekt fuer den Assistenten (Wizard) vor.
    /// </summary>
    internal class WizardForm : SelvinexForm {
        /// <summary>
        /// Ueberschreibt das Ereignis OnPaint der Fenstervererbung.
        /// </summary>
        /// <param name="e">Argumente, die mit dem Ereignis transportiert werden.</param>
        protected override void OnPaint(PaintEventArgs e) {
            // Korrektur Hoehen
            Int32 heigthBox = 100, heigthStrip = 56;
            // Two filled bands in the brand colour: one starting 100 px from the top, the other
            // ending 1 px above the bottom edge, each 56 px high.
            using (Brush brush = new SolidBrush(new SelvinexColor(SelvinexColorBrandDye.LayoutLavender, Enabled).Color)) {
                // Horizontal Strip
                e.Graphics.FillRectangle(brush, 0, heigthBox, ClientRectangle.Width - 1, heigthStrip);
                e.Graphics.FillRectangle(brush, 0, ClientRectangle.Height - 1 - heigthStrip,
                    ClientRectangle.Width - 1, heigthStrip);
            }
            // Separator lines lie on the bottom edge of the top band (y = 156) and the top edge of
            // the bottom band. Both take the disabled colour when the form is disabled.
            using (Pen pen = new Pen(new SelvinexColor(SelvinexColorBrandDye.SecondaryDarkGray, Enabled).Color)) {
                // Horizontal Line
                e.Graphics.DrawLine(pen, 0, heigthBox + heigthStrip, ClientRectangle.Width - 1,
                    heigthBox + heigthStrip);
                e.Graphics.DrawLine(pen, 0, ClientRectangle.Height - 1 - heigthStrip, ClientRectangle.Width - 1,
                    ClientRectangle.Height - 1 - heigthStrip);
            }
        }
    }
}
