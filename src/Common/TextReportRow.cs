/*
 * Groups the items drawn on one report line under a type that SaveToPdf uses: Header rows repeat
 * on every page, First rows force a page break before them, Next rows continue the page.
 */
using System;
using System.Collections.Generic;

namespace Selvinex.Common {
  internal class TextReportRow {

    public enum RowType {
      Header,
      First,
      Next
    };

    private RowType type;
    private List<TextReportItem> items;

    public TextReportRow(RowType type, params TextReportItem[] items) {
      this.Type = type;
      this.Items = new List<TextReportItem>();
      this.Items.AddRange(items);
    }

    public RowType Type {
      get { return this.type; }
      private set { this.type = value; }
    }

    public List<TextReportItem> Items {
      get { return this.items; }
      private set { this.items = value; }
    }

    public TextReportItem[] GetItems() {
      return this.Items.ToArray();
    }

  } // class

}
