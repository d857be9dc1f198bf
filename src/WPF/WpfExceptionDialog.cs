/*
 * Shows a modal dialog that presents one or more exceptions as text summaries, one at a time. The
 * static Show method creates the window, measures every exception's summary to settle one shared
 * width and, when there are several exceptions, one shared height, so the layout stays fixed while
 * paging. It then displays the first summary and opens the window modally. OnApplyTemplate hooks
 * each templated button to OnClick, which closes the dialog or moves the shared index.
 * DisplaySummary refreshes the text and the Back and Next flags, and BuildSummary flattens an
 * exception chain and its notices into one string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Selvinex.Common;

namespace Selvinex.WPF
{
    using Button = Selvinex.WPF.WpfButton;

    /// <summary>
    /// Represents the dialog window used to display system exceptions.
    /// </summary>
    internal class WpfExceptionDialog:ZoomWindow 
    {  
        #region  [Fields - private]
            /// <summary>
            /// Assigned once by Show without copying; index is the position of the summary on
            /// display and is changed only by Show and OnClick.
            /// </summary>
            private Exception[] exceptions;
            private int index;
        #endregion
        #region  [Fields - public dependency properties]
            /// <summary>
            /// An empty summary stays in place when Show receives no exceptions.
            /// </summary>
            public static readonly DependencyProperty SummaryProperty             = DependencyProperty.Register("Summary", typeof(string), typeof(WpfExceptionDialog), new PropertyMetadata(string.Empty));
            /// <summary>
            /// NaN means no measurement yet, and Show uses double.IsNaN to take the first measured
            /// width.
            /// </summary>
            public static readonly DependencyProperty SummaryWidthProperty        = DependencyProperty.Register("SummaryWidth", typeof(double), typeof(WpfExceptionDialog), new PropertyMetadata(double.NaN));
            /// <summary>
            /// Stays NaN unless there are at least two exceptions, because only then does Show
            /// measure heights.
            /// </summary>
            public static readonly DependencyProperty SummaryHeightProperty       = DependencyProperty.Register("SummaryHeight", typeof(double), typeof(WpfExceptionDialog), new PropertyMetadata(double.NaN));
            /// <summary>
            /// The localized captions are read once, in static initialization, and OnClick depends
            /// on them matching the button texts.
            /// </summary>
            public static readonly DependencyProperty CaptionButtonOkProperty     = DependencyProperty.Register("CaptionButtonOk", typeof(string), typeof(WpfExceptionDialog), new PropertyMetadata(Localizer.GetString(LocalizerCaption.ButtonOk)));
            public static readonly DependencyProperty CaptionButtonBackProperty   = DependencyProperty.Register("CaptionButtonBack", typeof(string), typeof(WpfExceptionDialog), new PropertyMetadata(Localizer.GetString(LocalizerCaption.ButtonBack)));
            public static readonly DependencyProperty CaptionButtonNextProperty   = DependencyProperty.Register("CaptionButtonNext", typeof(string), typeof(WpfExceptionDialog), new PropertyMetadata(Localizer.GetString(LocalizerCaption.ButtonNext)));
            /// <summary>
            /// Collapsed by default, and Show switches it to Visible only for more than one
            /// exception.
            /// </summary>
            public static readonly DependencyProperty NavigationVisibilityProperty = DependencyProperty.Register("NavigationVisibility", typeof(Visibility), typeof(WpfExceptionDialog), new PropertyMetadata(Visibility.Collapsed));
            /// <summary>
            /// DisplaySummary recomputes both flags on each call, so these defaults matter only
            /// before the first summary is shown.
            /// </summary>
            public static readonly DependencyProperty IsButtonBackEnabledProperty  = DependencyProperty.Register("IsButtonBackEnabled", typeof(bool), typeof(WpfExceptionDialog),new PropertyMetadata(false));
            public static readonly DependencyProperty IsButtonNextEnabledProperty  = DependencyProperty.Register("IsButtonNextEnabled", typeof(bool), typeof(WpfExceptionDialog),new PropertyMetadata(false));
        #endregion

        #region  [Methods - Overrides]
            /// <summary>
            /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call System.Windows.Controls.Control.ApplyTemplate(). In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
            /// </summary>
            public override void OnApplyTemplate() 
            {
                // add button click event to buttons
                foreach (Button button in Helpers.FindVisualChildren<Button>(this)) button.Click += OnClick;
            }
        #endregion
        #region  [Properties - dependency properties]
            /// <summary>
            /// Gets or sets the summary.
            /// </summary>
            [Description("Summary of the current displayed exception")]
            public string Summary 
            {
                get { return (string)GetValue(SummaryProperty);  }                   
                // Private setters leave Show and DisplaySummary as the only writers of these bound
                // values.
                private set {SetValue(SummaryProperty, value);}
            }

            /// <summary>
            /// Gets the width of the summary.
            /// </summary>
            [Description("Width of the summary text")]
            public double SummaryWidth
            {
                get { return (double)GetValue(SummaryWidthProperty);}
                private set { SetValue(SummaryWidthProperty, value);}
            }

            /// <summary>
            /// Gets the height of the summary.
            /// </summary>
            [Description("Height of the summary text")]
            public double SummaryHeight
            {
                get { return (double)GetValue(SummaryHeightProperty);}
                private set { SetValue(SummaryHeightProperty, value);}
            }

            /// <summary>
            /// Gets or sets the caption button Ok.
            /// </summary>
            [Description("Caption text of the button Ok")]
            public string CaptionButtonOk 
            {
                get { return (string)GetValue(CaptionButtonOkProperty);  }                   
                private set {SetValue(CaptionButtonOkProperty, value);}
            }

            /// <summary>
            /// Gets or sets the caption button back.
            /// </summary>
            [Description("Caption text of the button Back")]
            public string CaptionButtonBack 
            {
                get { return (string)GetValue(CaptionButtonBackProperty);  }                   
                private set {SetValue(CaptionButtonBackProperty, value);}
            }

            /// <summary>
            /// Gets or sets the caption button next.
            /// </summary>
            [Description("Caption text of the button Next")]
            public string CaptionButtonNext 
            {
                get { return (string)GetValue(CaptionButtonNextProperty);  }                   
                private set {SetValue(CaptionButtonNextProperty, value);}
            }

            /// <summary>
            /// Gets the navigation visibility.
            /// </summary>
            [Description("Visibility setting of the navigation buttons")]
            public Visibility NavigationVisibility
            {
                get { return (Visibility)GetValue(NavigationVisibilityProperty);}
                private set { SetValue(NavigationVisibilityProperty, value);}
            }

            /// <summary>
            /// Gets a value indicating whether is button back enabled.
            /// </summary>
            [Description("Indicates whether the button Back is enabled")]
            public bool IsButtonBackEnabled
            {
                get { return (bool)GetValue(IsButtonBackEnabledProperty);}
                private set { SetValue(IsButtonBackEnabledProperty, value);}
            }

            /// <summary>
            /// Gets a value indicating whether is button next enabled.
            /// </summary>
            [Description("Indicates whether the button Next is enabled")]
            public bool IsButtonNextEnabled
            {
                get { return (bool)GetValue(IsButtonNextEnabledProperty);}
                private set { SetValue(IsButtonNextEnabledProperty, value);}
            }
        #endregion

        #region  [Methods - private]
            /// <summary>
            /// Identifies the clicked button by comparing its text with the captions in order, so a
            /// button whose text matches no caption does nothing. Back and Next change the field
            /// before passing it on, which keeps the field and the displayed summary in step.
            /// </summary>
            private void OnClick(WpfButtonClick e) 
            {
                if((e.Sender as Button).Text == CaptionButtonOk) Close();
                else if((e.Sender as Button).Text == CaptionButtonBack) DisplaySummary(--index);
                else if((e.Sender as Button).Text == CaptionButtonNext) DisplaySummary(++index);
            }

            /// <summary>
            /// The parameter hides the field of the same name, so only the passed value is used
            /// here. For example, with three exceptions and index 2, Back is enabled and Next is
            /// disabled because 2 &lt; 2 is false.
            /// </summary>
            private void DisplaySummary(int index)
            {                    
                // The exceptions array is indexed directly, so the index must lie within the
                // array.
                Summary              = BuildSummary(exceptions[index]);
                IsButtonBackEnabled  = (index > 0);
                IsButtonNextEnabled  = (index < exceptions.Length - 1);
            }                

            /// <summary>
            /// Builds the text from the outermost exception inward, one message per level, followed
            /// by the notices gathered from each ErrorInfo in the chain.
            /// </summary>
            private string BuildSummary(Exception exception)
            {
                List<string> messages = new List<string>();
                List<string> notices = new List<string>();

                // The do-while loop always adds the outer exception before following
                // InnerException until it reaches null.
                do
                {
                    messages.Add(exception.Message.Trim());

                    // Notices are trimmed and appended in chain order, so notices from outer
                    // levels come first.
                    if (exception is ErrorInfo) Array.ForEach((exception as ErrorInfo).Notices, i => notices.Add(i.Trim()));
                }
                while ((exception = exception.InnerException) != null);

                // The dash prefix is added only to a list with more than one entry, so an outer
                // "A" with an inner "B" becomes "- A" and "- B", while a lone message stays bare.
                if (messages.Count > 1) for (int i = 0; i < messages.Count; i++) messages[i] = "- " + messages[i];

                if (notices.Count > 1) for (int i = 0; i < notices.Count; i++)    notices[i] = "- " + notices[i];

                // Without notices the result is only the messages, one per line.
                if (notices.Count <= 0) return string.Join(Environment.NewLine, messages);

                // Placeholder {1} appears twice, which puts a blank line between the message block
                // and the notice block.
                return string.Format("{0}{1}{1}{2}", string.Join(Environment.NewLine, messages), Environment.NewLine, string.Join(Environment.NewLine, notices));
            }                     
        #endregion

        #region  [Methods - public]
            /// <summary>
            /// Shows the specified title.
            /// </summary>
            /// <param name="title">The title.</param>
            /// <param name="anchor">The anchor.</param>
            /// <param name="exceptions">The exceptions.</param>
            public static void Show(string title, ZoomWindow anchor, params Exception[] exceptions)
            {
                // Sets up the window completely before measuring, because the measurements are
                // written into its dependency properties.
                WpfExceptionDialog window   = new WpfExceptionDialog();
                window.Title                = title;
                window.Owner                = anchor;
                // Copies the owner's zoom, which the width limit below divides by.
                window.ContentZoom          = anchor.ContentZoom;
                window.WindowStartupLocation= WindowStartupLocation.CenterOwner;
                // Passing no exceptions skips all measuring and shows an empty dialog.
                window.exceptions           = exceptions;

                if (exceptions.Length > 0) 
                {
                    // calculates the exact possible width of the text element
                    foreach(Exception exception in exceptions)
                    {
                        // The text width is limited to 60% of the screen width divided by the
                        // zoom. For example, a 1920 px screen at zoom 1.5 gives 1920 / 1.5 * 0.6 =
                        // 768. While the text is more than 20 times wider than it is tall, the
                        // limit shrinks to 80% of the current width so that long single lines wrap
                        // into a more compact block. SummaryWidth keeps the largest width found
                        // across all exceptions, plus the trailing overhang and one unit.
                        FormattedText text = BrandStyle.FormatText(window.BuildSummary(exception));

                        // only use percentage of screen width and related to the current zoom factor and to avoid word wrap
                        text.MaxTextWidth = ScreenInfo.FromWindow(anchor).Bounds.Width / anchor.ContentZoom * .6;
                        while(text.Height > 0 && text.Width / text.Height > 20) text.MaxTextWidth = text.Width * .8;

                        // SummaryWidth wins
                        if(double.IsNaN(window.SummaryWidth) || window.SummaryWidth < text.Width + text.OverhangTrailing + 1) window.SummaryWidth = text.Width + text.OverhangTrailing + 1;
                    }

                    // navigation only with more than one exception
                    if (exceptions.Length > 1) 
                    {
                        // The Back and Next buttons become visible only on this path.
                        window.NavigationVisibility = Visibility.Visible;

                        // calculate the exact possible height of the text element
                        foreach(Exception exception in exceptions)
                        {
                            // Each summary is measured again at the final shared width, so the
                            // heights reflect the real wrapping.
                            FormattedText text = BrandStyle.FormatText(window.BuildSummary(exception));
                            // SummaryHeight becomes the tallest summary, so paging never changes
                            // the window size.
                            text.MaxTextWidth = window.SummaryWidth;

                            // SummaryHeight wins
                            if(double.IsNaN(window.SummaryHeight) || window.SummaryHeight < text.Height) window.SummaryHeight = text.Height;
                        }
                    }

                    // The field and the argument are both set to zero. This shows the first
                    // exception with Back disabled and Next enabled only when more exceptions
                    // follow.
                    window.DisplaySummary(window.index = 0);
                }
                
                // ShowDialog blocks until the dialog closes, which the Ok button does through
                // OnClick.
                window.ShowDialog();
            }
        #endregion
    }
}
