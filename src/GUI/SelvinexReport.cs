/*
 * Collects rows of styled text items and writes them to a multi-page PDF through the PdfFileWriter
 * library. Callers append header rows and body rows through the Add overloads. Each overload wraps
 * its arguments in one item and forwards to the params version, which appends a single row.
 * SaveToPdf splits header rows from body rows and computes page breaks over the body rows. It then
 * draws each page: every header row, a separator line, that page's body rows, and a footer with a
 * line, the application's company name and a page count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Selvinex.Foreign.PdfFileWriter;

namespace Selvinex.GUI {

  internal class SelvinexReport {

    private const string FONT_FAMILY = "Microsoft Sans Serif";
    private const float FONT_SIZE = 8.25F;

    private object tag;
    /// <summary>
    /// Rows in insertion order. Header and body rows share this list and are only split apart when
    /// saving, so a header added late still prints at the top of every page.
    /// </summary>
    private List<SelvinexReportRow> rows = new List<SelvinexReportRow>();

    public SelvinexReport() {
    }

    /// <summary>
    /// A free slot for the caller; nothing in this class reads it.
    /// </summary>
    public object Tag {
      get { return this.tag; }
      set { this.tag = value; }
    }

    public int Count {
      get { return this.rows.Count; }
    }

    /// <summary>
    /// Every AddHeader overload ends here and appends exactly one row, so items passed together
    /// share one line.
    /// </summary>
    public void AddHeader(params SelvinexReportItem[] items) {
      this.rows.Add(
        new SelvinexReportRow(
          SelvinexReportRow.RowType.Header, items));
    }

    public void AddHeader(string text, int indent, SelvinexColor.BrandDye dye, bool bold, bool italic) {
      this.AddHeader(new
        SelvinexReportItem(text, indent, dye, bold, italic));
    }

    public void AddHeader(string text, int indent, SelvinexColor.BrandDye dye) {
      this.AddHeader(new
        SelvinexReportItem(text, indent, dye));
    }

    public void AddHeader(string text, int indent) {
      this.AddHeader(new
        SelvinexReportItem(text, indent));
    }

    public void AddHeader(string text, SelvinexColor.BrandDye dye) {
      this.AddHeader(new
        SelvinexReportItem(text, dye));
    }

    public void AddHeader(string text) {
      this.AddHeader(new
        SelvinexReportItem(text));
    }


    /// <summary>
    /// A First row starts a new page in SaveToPdf, unless it is the first body row.
    /// </summary>
    public void AddFirst(params SelvinexReportItem[] items) {
      this.rows.Add(
        new SelvinexReportRow(
          SelvinexReportRow.RowType.First, items));
    }

    public void AddFirst(string text, int indent, SelvinexColor.BrandDye dye, bool bold, bool italic) {
      this.AddFirst(new
        SelvinexReportItem(text, indent, dye, bold, italic));
    }

    public void AddFirst(string text, int indent, SelvinexColor.BrandDye dye) {
      this.AddFirst(new
        SelvinexReportItem(text, indent, dye));
    }

    public void AddFirst(string text, int indent) {
      this.AddFirst(new
        SelvinexReportItem(text, indent));
    }

    public void AddFirst(string text, SelvinexColor.BrandDye dye) {
      this.AddFirst(new
        SelvinexReportItem(text, dye));
    }

    public void AddFirst(string text) {
      this.AddFirst(new
        SelvinexReportItem(text));
    }


    public void AddNext(params SelvinexReportItem[] items) {
      this.rows.Add(
        new SelvinexReportRow(
          SelvinexReportRow.RowType.Next, items));
    }

    public void AddNext(string text, int indent, SelvinexColor.BrandDye dye, bool bold, bool italic) {
      this.AddNext(new
        SelvinexReportItem(text, indent, dye, bold, italic));
    }

    public void AddNext(string text, int indent, SelvinexColor.BrandDye dye) {
      this.AddNext(new
        SelvinexReportItem(text, indent, dye));
    }

    public void AddNext(string text, int indent) {
      this.AddNext(new
        SelvinexReportItem(text, indent));
    }

    public void AddNext(string text, SelvinexColor.BrandDye dye) {
      this.AddNext(new
        SelvinexReportItem(text, dye));
    }

    public void AddNext(string text) {
      this.AddNext(new
        SelvinexReportItem(text));
    }

    /// <summary>
    /// Body means both First and Next rows; passing false for both removes nothing.
    /// </summary>
    public void RemoveRows(bool header, bool body) {
      this.rows.RemoveAll(i => (i.Type == SelvinexReportRow.RowType.Header && header) ||
        (i.Type != SelvinexReportRow.RowType.Header && body));
    }

    public void RemoveRows() {
      this.rows.Clear();
    }

    public void SaveToPdf(string file) {
      PdfDocument document = new PdfDocument(595, 842, UnitOfMeasure.Point);
      PdfFont[] fonts = new PdfFont[] {
        new PdfFont(document, SelvinexReport.FONT_FAMILY, FontStyle.Regular, false),
        new PdfFont(document, SelvinexReport.FONT_FAMILY, FontStyle.Bold, false),
        new PdfFont(document, SelvinexReport.FONT_FAMILY, FontStyle.Italic, false),
        new PdfFont(document, SelvinexReport.FONT_FAMILY, FontStyle.Bold | FontStyle.Italic, false),
      };

      // Text area inside a 50 point margin, 495 by 742 points. Text is drawn at Bottom minus a
      // growing offset and the footer below Y, so Bottom (792) acts as the top edge and Y (50) as
      // the bottom edge.
      Rectangle rectangle = new Rectangle(50, 50, (int)document.PageSize.Width - 100, (int)document.PageSize.Height - 100);
      List<SelvinexReportRow> headers = (this.rows.FindAll(i => i.Type == SelvinexReportRow.RowType.Header));
      List<SelvinexReportRow> bodies = (this.rows.FindAll(i => i.Type != SelvinexReportRow.RowType.Header));

      // One spacing, measured on the regular font and widened by 40 percent, is used for every
      // style and for the page-break arithmetic.
      double lineSpacing = fonts[0].LineSpacing(FONT_SIZE) * 1.4;
      List<int> breaks = new List<int>();
      double y = 0;
      // Each entry in breaks is the index of the last body row on a page. Row i closes a page when
      // the next row is First, or when one more line would enter the reserved space. The reserve
      // is the header count plus four spacings, or two spacings with no headers; for example, 3
      // header rows reserve 7 spacings.
      for (int i = 0; i < bodies.Count - 1; i++) {
        if (bodies[i + 1].Type == SelvinexReportRow.RowType.First ||
            y + lineSpacing > rectangle.Height -
            ((headers.Count > 0 ? headers.Count + 4 : 2) * lineSpacing)) {
          breaks.Add(i);
          y = 0;
        } else {
          y += lineSpacing;
        }
      }
      // The last page ends at the last row. With no body rows this is -1, which gives one page
      // holding only headers and footer.
      breaks.Add(bodies.Count - 1);

      // j is the index of the first body row on the current page, moved past the previous break at
      // the end of each pass.
      for (int i = 0, j = 0; i < breaks.Count; i++) {
        PdfPage page = new PdfPage(document);
        PdfContents contents = new PdfContents(page);
        SelvinexColor dye = new SelvinexColor(SelvinexColor.BrandDye.LayoutText);
        Color color = dye.Color;
        contents.SetColorStroking(color);

        // j1 is the distance down from the top edge, advanced one spacing before each line is
        // drawn.
        double j1 = 0;
        foreach (SelvinexReportRow row in headers) {
          j1 += lineSpacing;
          // All items of a row share a baseline. An Indent of 50 gives x = 50 + 495 * 50 / 100 =
          // 297 with integer division.
          foreach (SelvinexReportItem item in row.Items) {
            // fonts is ordered regular, bold, italic, bold italic.
            PdfFont font = fonts[0];
            if (item.Bold && item.Italic)
              font = fonts[3];
            else if (item.Italic)
              font = fonts[2];
            else if (item.Bold)
              font = fonts[1];

            contents.DrawText(
              font,
              FONT_SIZE,
              rectangle.X + (rectangle.Width * item.Indent / 100),
              rectangle.Bottom - j1,
              new SelvinexColor(item.Dye).Color,
              this.ValidatePdfText(item.Text, font));
          }
        }

        // Separator with one spacing above and below it, drawn only when headers exist.
        if (headers.Count > 0) {
          j1 += lineSpacing;
          contents.DrawLine(
            rectangle.X,
            rectangle.Bottom - j1,
            rectangle.X + rectangle.Width,
            rectangle.Bottom - j1);
          j1 += lineSpacing;
        }

        for (int k = j; k <= breaks[i]; k++) {
          j1 += lineSpacing;

          for (int k2 = 0; k2 < bodies[k].Items.Count; k2++) {

            PdfFont font = fonts[0];
            if (bodies[k].Items[k2].Bold && bodies[k].Items[k2].Italic)
              font = fonts[3];
            else if (bodies[k].Items[k2].Italic)
              font = fonts[2];
            else if (bodies[k].Items[k2].Bold)
              font = fonts[1];

            contents.DrawText(
              font,
              FONT_SIZE,
              rectangle.X + (rectangle.Width * bodies[k].Items[k2].Indent / 100),
              rectangle.Bottom - j1,
              new SelvinexColor(bodies[k].Items[k2].Dye).Color,
              this.ValidatePdfText(bodies[k].Items[k2].Text, font));
          }
        }

        // Footer line at the bottom edge of the text area. Beneath it come the company name on the
        // left and a right-aligned page number with the total, all in the layout text color.
        contents.DrawLine(
          rectangle.X,
          rectangle.Y,
          rectangle.X + rectangle.Width,
          rectangle.Y);

        contents.DrawText(
          fonts[0],
          FONT_SIZE,
          rectangle.X,
          rectangle.Y - lineSpacing,
          color,
          Application.CompanyName);

        contents.DrawText(
          fonts[0],
          FONT_SIZE,
          rectangle.Right,
          rectangle.Y - lineSpacing,
          TextJustify.Right,
          DrawStyle.Normal,
          color,
          string.Format("Seite {0} von {1}",
            i + 1,
            breaks.Count));

        j = breaks[i] + 1;
      }

      document.CreateFile(file);
    }

    /// <summary>
    /// ValidateChar rejects a character by throwing; each rejected character becomes a space, so
    /// the text keeps its length and the other characters keep their positions.
    /// </summary>
    private string ValidatePdfText(string text, PdfFont font) {
      StringBuilder sb = new StringBuilder(text);
      for (int i = 0; i < sb.Length; i++)
        try {
          font.ValidateChar(sb[i]);
        } catch {
          sb[i] = ' ';
        }
      return sb.ToString();
    }
  }

  /// <summary>
  /// One piece of text in a row. Indent is a percentage of the text area width, Dye selects the
  /// color, and Bold and Italic pick one of the four fonts.
  /// </summary>
  internal class SelvinexReportItem {

    public const SelvinexColor.BrandDye DEFAULT_DYE = SelvinexColor.BrandDye.LayoutText;

    public string Text { get; private set; }
    public int Indent { get; private set; }
    public SelvinexColor.BrandDye Dye { get; private set; }
    public bool Bold { get; private set; }
    public bool Italic { get; private set; }
  }

  internal class SelvinexReportRow {

    /// <summary>
    /// Copies the items into a new list owned by the row.
    /// </summary>
    public SelvinexReportRow(RowType type, params SelvinexReportItem[] items) {
      this.Type = type;
      this.Items = new List<SelvinexReportItem>();
      this.Items.AddRange(items);
    }

    public RowType Type { get; private set; }
    public List<SelvinexReportItem> Items { get; private set; }


    /// <summary>
    /// Header rows are drawn at the top of every page. First and Next are body rows, and a First
    /// row forces a page break before itself.
    /// </summary>
    public enum RowType : int {
      Header = 0,
      First,
      Next,
    }
  }
}
