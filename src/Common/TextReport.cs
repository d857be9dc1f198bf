/*
 * Collects rows of styled text and renders them as a paginated A4 PDF. All AddHeader, AddFirst and
 * AddNext overloads wrap their arguments in TextReportItem values and append them to one row list.
 * SaveToPdf splits header rows from body rows, plans the page breaks for the body, then draws each
 * page with the headers on top. Each page ends with a footer rule, the Utils.GetAppCompany text
 * and a page counter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Selvinex.Foreign;

namespace Selvinex.Common {
  internal class TextReport {

    #region Constants

    private const string FONT_FAMILY = "Microsoft Sans Serif";
    private const float FONT_SIZE = 8.25f;

    #endregion

    /// <summary>
    /// Caller-supplied value carried with the report; nothing in this class reads it.
    /// </summary>
    private object tag;

    /// <summary>
    /// Header and body rows share this list in insertion order and are separated only when
    /// SaveToPdf runs.
    /// </summary>
    private List<TextReportRow> rows = new List<TextReportRow>();

    public TextReport() {
    }

    public object Tag {
      get { return this.tag; }
      set { this.tag = value; }
    }

    public int Count {
      get { return this.rows.Count; }
    }

    /// <summary>
    /// Header rows are drawn at the top of every page in the order added, wherever they fall among
    /// the body rows.
    /// </summary>
    public void AddHeader(params TextReportItem[] items) {
      this.rows.Add(new TextReportRow(TextReportRow.RowType.Header, items));
    }

    public void AddHeader(string text, int indent, int argb, bool bold, bool italic) {
      this.AddHeader(new TextReportItem(text, indent, argb, bold, italic));
    }

    public void AddHeader(string text, int indent, int argb) {
      this.AddHeader(new TextReportItem(text, indent, argb));
    }

    public void AddHeader(string text, int indent) {
      this.AddHeader(new TextReportItem(text, indent));
    }

    public void AddHeader(string text) {
      this.AddHeader(new TextReportItem(text));
    }

    /// <summary>
    /// A First row opens a new page in SaveToPdf unless it is the first body row, which already
    /// starts page one.
    /// </summary>
    public void AddFirst(params TextReportItem[] items) {
      this.rows.Add(new TextReportRow(TextReportRow.RowType.First, items));
    }

    public void AddFirst(string text, int indent, int argb, bool bold, bool italic) {
      this.AddFirst(new TextReportItem(text, indent, argb, bold, italic));
    }

    public void AddFirst(string text, int indent, int argb) {
      this.AddFirst(new TextReportItem(text, indent, argb));
    }

    public void AddFirst(string text, int indent) {
      this.AddFirst(new TextReportItem(text, indent));
    }

    public void AddFirst(string text) {
      this.AddFirst(new TextReportItem(text));
    }

    public void AddNext(params TextReportItem[] items) {
      this.rows.Add(new TextReportRow(TextReportRow.RowType.Next, items));
    }

    public void AddNext(string text, int indent, int argb, bool bold, bool italic) {
      this.AddNext(new TextReportItem(text, indent, argb, bold, italic));
    }

    public void AddNext(string text, int indent, int argb) {
      this.AddNext(new TextReportItem(text, indent, argb));
    }

    public void AddNext(string text, int indent) {
      this.AddNext(new TextReportItem(text, indent));
    }

    public void AddNext(string text) {
      this.AddNext(new TextReportItem(text));
    }

    /// <summary>
    /// One array per row in insertion order, header rows included; each array is a new copy of the
    /// row's item list.
    /// </summary>
    public TextReportItem[][] GetItems() {
      List<TextReportItem[]> items = new List<TextReportItem[]>();
      foreach (TextReportRow row in this.rows) {
        items.Add(row.GetItems());
      }
      return items.ToArray();
    }

    /// <summary>
    /// Header rows are removed when header is true, and First and Next rows when body is true;
    /// passing true for both empties the report, as the parameterless overload does.
    /// </summary>
    public void RemoveRows(bool header, bool body) {
      this.rows.RemoveAll(delegate(TextReportRow i) {
        if (i.Type == TextReportRow.RowType.Header) {
          return header;
        } else {
          return body;
        }
      });
    }

    public void RemoveRows() {
      this.rows.Clear();
    }

    public void SaveToPdf(string file) {
      Foreign.PdfFileWriter.PdfDocument doc = new Foreign.PdfFileWriter.PdfDocument(
        595, 842, Foreign.PdfFileWriter.UnitOfMeasure.Point);
      // Order matters: the style choice below uses index 1 for bold, 2 for italic and 3 for both.
      Foreign.PdfFileWriter.PdfFont[] fonts = new Foreign.PdfFileWriter.PdfFont[] {
        new Foreign.PdfFileWriter.PdfFont(doc, FONT_FAMILY, FontStyle.Regular, false), 
        new Foreign.PdfFileWriter.PdfFont(doc, FONT_FAMILY, FontStyle.Bold, false), 
        new Foreign.PdfFileWriter.PdfFont(doc, FONT_FAMILY, FontStyle.Italic, false), 
        new Foreign.PdfFileWriter.PdfFont(doc, FONT_FAMILY, FontStyle.Italic | FontStyle.Bold, false) 
      };
      // 50-point margin on each side; PDF y grows upward, so Rectangle.Bottom (Y + Height) is the
      // top edge and lines are placed at Bottom minus a running offset.
      Rectangle textArea = new Rectangle(
        50, 50, (int)doc.PageSize.Width - 100, (int)doc.PageSize.Height - 100);
      List<TextReportRow> headers = this.rows.FindAll(delegate(TextReportRow i) {
        return i.Type == TextReportRow.RowType.Header;
      });
      List<TextReportRow> rows = this.rows.FindAll(delegate(TextReportRow i) {
        return i.Type != TextReportRow.RowType.Header;
      });
      double dy = fonts[0].LineSpacing(FONT_SIZE) * 1.4;
      // For each page, dyp records the index of its last body row.
      List<int> dyp = new List<int>();
      double dya = 0;
      // Example: with dy = 10, a 742-point area and two headers the budget is 742 - 6 * 10 = 682,
      // so a fresh page breaks after its 69th row, once 68 steps have accumulated.
      for (int i = 0; i < rows.Count - 1; i++) {
        // Break after row i when the next row is a First row, or when one more step would exceed
        // the area minus headers.Count + 4 steps (2 steps if there are no headers).
        if (rows[i + 1].Type == TextReportRow.RowType.First || 
          dya + dy > textArea.Height - ((headers.Count > 0) ? headers.Count + 4 : 2) * dy) {
          dyp.Add(i);
          dya = 0;
        } else {
          dya += dy;
        }
      }
      // The last page ends at the last row; with no body rows this adds -1, so a single page with
      // only headers and footer is written.
      dyp.Add(rows.Count - 1);
      int pi = 0;
      for (int p = 0; p < dyp.Count; p++) {
        Foreign.PdfFileWriter.PdfPage page = new Foreign.PdfFileWriter.PdfPage(doc);
        Foreign.PdfFileWriter.PdfContents contents = new Foreign.PdfFileWriter.PdfContents(page);
        contents.SetColorStroking(Color.Black);
        dya = 0;
        foreach (TextReportRow header in headers) {
          // Each header row moves down one step; its items share that line and differ only by
          // indent.
          dya += dy;
          foreach (TextReportItem item in header.Items) {
            Foreign.PdfFileWriter.PdfFont font = fonts[0];
            if (item.Bold && item.Italic) {
              font = fonts[3];
            } else if (item.Italic) {
              font = fonts[2];
            } else if (item.Bold) {
              font = fonts[1];
            }
            // Indent is a percentage of the text width in integer math: Indent 50 on a 495-point
            // width gives x = 50 + 24750 / 100 = 297.
            contents.DrawText(font, FONT_SIZE,
              textArea.X + textArea.Width * item.Indent / 100,
              textArea.Bottom - dya, Color.FromArgb(item.Argb),
              this.ValidatePdfText(item.Text, font));
          }
        }
        // A rule separates the headers from the body, with one step above it and one below.
        if (headers.Count > 0) {
          dya += dy;
          contents.DrawLine(textArea.X, textArea.Bottom - dya, textArea.X + textArea.Width, textArea.Bottom - dya);
          dya += dy;
        }
        for (int i = pi; i <= dyp[p]; i++) {
          dya += dy;
          for (int j = 0; j < rows[i].Items.Count; j++) {
            Foreign.PdfFileWriter.PdfFont font = fonts[0];
            if (rows[i].Items[j].Bold && rows[i].Items[j].Italic) {
              font = fonts[3];
            } else if (rows[i].Items[j].Italic) {
              font = fonts[2];
            } else if (rows[i].Items[j].Bold) {
              font = fonts[1];
            }
            contents.DrawText(font, FONT_SIZE,
              textArea.X + textArea.Width * rows[i].Items[j].Indent / 100,
              textArea.Bottom - dya, Color.FromArgb(rows[i].Items[j].Argb),
              this.ValidatePdfText(rows[i].Items[j].Text, font));
          }
        }
        // The footer rule runs along the bottom margin, and the text sits one step below it, the
        // company at the left and "page / pages" at the right.
        contents.DrawLine(textArea.X, textArea.Y, textArea.X + textArea.Width, textArea.Y);
        contents.DrawText(fonts[0], FONT_SIZE, textArea.X, textArea.Y - dy, Color.Black, Utils.GetAppCompany());
        contents.DrawText(fonts[0], FONT_SIZE, textArea.Right, textArea.Y - dy,
          Foreign.PdfFileWriter.TextJustify.Right, Foreign.PdfFileWriter.DrawStyle.Normal,
          Color.Black, string.Format("{0} / {1}", p + 1, dyp.Count));
        // The next page starts right after this page's last row.
        pi = dyp[p] + 1;
      }
      doc.CreateFile(file);
    }

    /// <summary>
    /// Replaces each character the font rejects (ValidateChar throws) with a space, so the text
    /// keeps its length.
    /// </summary>
    private string ValidatePdfText(string text, Foreign.PdfFileWriter.PdfFont font) {
      StringBuilder sb = new StringBuilder(text);
      for (int i = 0; i < sb.Length; i++) {
        try {
          font.ValidateChar(sb[i]);
        } catch {
          sb[i] = ' ';
        }
      }
      return sb.ToString();
    }

  }

}
