/*
 * Holds one piece of report text with its indent percentage, packed ARGB color and bold and italic
 * flags, all read-only from outside, which TextReport uses to place and style PDF text.
 */
namespace Selvinex.Common {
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

  }

}
