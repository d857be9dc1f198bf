namespace Selvinex.Common {
  /// <summary>
  /// One piece of styled text. Argb is a 32-bit ARGB value for Color.FromArgb, so an alpha byte of
  /// zero draws invisible text.
  /// </summary>
  internal class TextReportItem {

    private string text;
    private int indent;
    private int argb;
    private bool bold;
    private bool italic;

    public string Text {
      get { return this.text; }
      private set { this.text = value; }
    }

    /// <summary>
    /// A percentage of the text area width, measured from its left edge.
    /// </summary>
    public int Indent {
      get { return this.indent; }
      private set { this.indent = value; }
    }

    public int Argb {
      get { return this.argb; }
      private set { this.argb = value; }
    }

    public bool Bold {
      get { return this.bold; }
      private set { this.bold = value; }
    }

    public bool Italic {
      get { return this.italic; }
      private set { this.italic = value; }
    }

    public TextReportItem(string text, int indent, int argb, bool bold, bool italic) {
      this.Text = text;
      this.Indent = indent;
      this.Argb = argb;
      this.Bold = bold;
      this.Italic = italic;
    }

    public TextReportItem(string text, int indent, int argb) : this(text, indent, argb, false, false) {
    }

    /// <summary>
    /// The default colour is opaque black (alpha 0xFF), not 0, which would draw nothing.
    /// </summary>
    public TextReportItem(string text, int indent) : this(text, indent, unchecked((int)0xFF000000)) {
    }

    public TextReportItem(string text) : this(text, 0) {
    }

  }

}
