using Selvinex.Common;
using Selvinex.WPF;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Selvinex.WPF {
  #region WpfMessageDialog

  /// <summary>
  /// Custom message-dialog showing a message, an optional context picture
  /// and a set of buttons, returning the button chosen by the user.
  /// </summary>
  internal class WpfMessageDialog : ZoomWindow {
    #region Public static properties

    /// <summary>
    /// Content of the information text-box
    /// </summary>
    public static readonly DependencyProperty MessageProperty =
      DependencyProperty.Register("Message", typeof(string), typeof(WpfMessageDialog), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Maximum width of the information textbox
    /// </summary>
    public static readonly DependencyProperty MessageMaxWidthProperty =
      DependencyProperty.Register("MessageMaxWidth", typeof(double), typeof(WpfMessageDialog), new PropertyMetadata(double.PositiveInfinity));

    /// <summary>
    /// Auxiliary picture to be shown at the left edge of the dialog
    /// </summary>
    public static readonly DependencyProperty PictureProperty =
      DependencyProperty.Register("Picture", typeof(WpfMessageDialogPicture), typeof(WpfMessageDialog), new PropertyMetadata(WpfMessageDialogPicture.None));

    /// <summary>
    /// Available buttons of the dialog
    /// </summary>
    public static readonly DependencyProperty ButtonsProperty =
      DependencyProperty.Register("Buttons", typeof(WpfMessageDialogButtons), typeof(WpfMessageDialog), new PropertyMetadata(WpfMessageDialogButtons.Ok));

    /// <summary>
    /// Button the dialog result is preselected with
    /// </summary>
    public static readonly DependencyProperty PreselectionProperty =
      DependencyProperty.Register("Preselection", typeof(WpfMessageDialogResult), typeof(WpfMessageDialog), new PropertyMetadata(WpfMessageDialogResult.None));

    /// <summary>
    /// Result of the user interaction, set by closing over one of the available buttons
    /// </summary>
    public static readonly DependencyProperty ResultProperty =
      DependencyProperty.Register("Result", typeof(WpfMessageDialogResult), typeof(WpfMessageDialog), new PropertyMetadata(WpfMessageDialogResult.None));

    /// <summary>
    /// Text in actual language as caption of the ok button
    /// </summary>
    public static readonly DependencyProperty CaptionButtonOkProperty =
      DependencyProperty.Register("CaptionButtonOk", typeof(string), typeof(WpfMessageDialog), new PropertyMetadata(Localizer.GetString(LocalizerCaption.ButtonOk)));

    /// <summary>
    /// Text in actual language as caption of the yes button
    /// </summary>
    public static readonly DependencyProperty CaptionButtonYesProperty =
      DependencyProperty.Register("CaptionButtonYes", typeof(string), typeof(WpfMessageDialog), new PropertyMetadata(Localizer.GetString(LocalizerCaption.ButtonYes)));

    /// <summary>
    /// Text in actual language as caption of the no button
    /// </summary>
    public static readonly DependencyProperty CaptionButtonNoProperty =
      DependencyProperty.Register("CaptionButtonNo", typeof(string), typeof(WpfMessageDialog), new PropertyMetadata(Localizer.GetString(LocalizerCaption.ButtonNo)));

    /// <summary>
    /// Text in actual language as caption of the cancel button
    /// </summary>
    public static readonly DependencyProperty CaptionButtonCancelProperty =
      DependencyProperty.Register("CaptionButtonCancel", typeof(string), typeof(WpfMessageDialog), new PropertyMetadata(Localizer.GetString(LocalizerCaption.ButtonCancel)));
    #endregion

    #region Overridden methods from base class

    /// <summary>
    /// Override method which is called to apply a visual template on this framework element
    /// and to insert all click-event method from interface.
    /// </summary>
    public override void OnApplyTemplate() {
      // Handlers are attached once the template exists, because before that the visual tree holds
      // no buttons. Every WpfButton in the tree closes the dialog on click, so the template must
      // contain only result buttons.
      foreach (WpfButton button in Helpers.FindVisualChildren<WpfButton>(this))
        button.Click += OnClick;
    }

    /// <summary>
    /// Override method to react only on the Escape key,
    /// by pressing the Escape-Key the dialog result is set to NONE and the window will be closed.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyDown(KeyEventArgs e) {
      // Only Escape is handled here, and the base handler is not called. Escape closes without a
      // choice, so the caller sees None, the same value Result starts with.
      if (e.Key == Key.Escape) {
        Result = WpfMessageDialogResult.None;
        Close();
      }
    }
    #endregion


    #region Public properties all read only and accessable as static properties

    /// <summary>
    /// Content of the information text-box
    /// </summary>
    [System.ComponentModel.Description("Main message of the dialog")]
    public string Message {
      // The setters of these properties are private, so they can be set only inside this class,
      // mainly by Show.
      get { return (string)GetValue(MessageProperty); }
      private set { SetValue(MessageProperty, value); }
    }

    /// <summary>
    /// Maximum width of the information textbox
    /// </summary>
    [System.ComponentModel.Description("Specifies maximum width of the main message")]
    public double MessageMaxWidth {
      // Starts as positive infinity, which leaves the width unlimited until Show sets a measured
      // limit.
      get { return (double)GetValue(MessageMaxWidthProperty); }
      private set { SetValue(MessageMaxWidthProperty, value); }
    }

    /// <summary>
    /// Auxiliary picture to be shown at the left edge of the dialog
    /// </summary>
    [System.ComponentModel.Description("Context picture to be shown at the left edge")]
    public WpfMessageDialogPicture Picture {
      get { return (WpfMessageDialogPicture)GetValue(PictureProperty); }
      private set { SetValue(PictureProperty, value); }
    }

    /// <summary>
    /// Available buttons of the dialog
    /// </summary>
    [System.ComponentModel.Description("Specifies available buttons for the user interaction")]
    public WpfMessageDialogButtons Buttons {
      get { return (WpfMessageDialogButtons)GetValue(ButtonsProperty); }
      private set { SetValue(ButtonsProperty, value); }
    }

    /// <summary>
    /// Button the dialog result is preselected with
    /// </summary>
    [System.ComponentModel.Description("Preselected result of the dialog by pressing the enter-key")]
    public WpfMessageDialogResult Preselection {
      get { return (WpfMessageDialogResult)GetValue(PreselectionProperty); }
      private set { SetValue(PreselectionProperty, value); }
    }

    /// <summary>
    /// Result of the user interaction, set by closing over one of the available buttons
    /// </summary>
    [System.ComponentModel.Description("Dialog result after the window is closed")]
    public WpfMessageDialogResult Result {
      // Stays None unless a button click sets it, so a window closed without a click also reports
      // None.
      get { return (WpfMessageDialogResult)GetValue(ResultProperty); }
      private set { SetValue(ResultProperty, value); }
    }

    /// <summary>
    /// Text in actual language as caption of the ok button
    /// </summary>
    [System.ComponentModel.Description("Caption text of the button Ok")]
    public string CaptionButtonOk {
      // The caption defaults are read from the Localizer once, when the class registers its
      // properties. A language switch afterwards does not change captions of dialogs created
      // later.
      get { return (string)GetValue(CaptionButtonOkProperty); }
      private set { SetValue(CaptionButtonOkProperty, value); }
    }

    /// <summary>
    /// Text in actual language as caption of the yes button
    /// </summary>
    [System.ComponentModel.Description("Caption text of the button Yes")]
    public string CaptionButtonYes {
      get { return (string)GetValue(CaptionButtonYesProperty); }
      private set { SetValue(CaptionButtonYesProperty, value); }
    }

    /// <summary>
    /// Text in actual language as caption of the no button
    /// </summary>
    [System.ComponentModel.Description("Caption text of the button No")]
    public string CaptionButtonNo {
      get { return (string)GetValue(CaptionButtonNoProperty); }
      private set { SetValue(CaptionButtonNoProperty, value); }
    }

    /// <summary>
    /// Text in actual language as caption of the cancel button
    /// </summary>
    [System.ComponentModel.Description("Caption text of the button Cancel")]
    public string CaptionButtonCancel {
      get { return (string)GetValue(CaptionButtonCancelProperty); }
      private set { SetValue(CaptionButtonCancelProperty, value); }
    }
    #endregion

    #region Event handler click, returns the result to the caller

    private void OnClick(WpfButtonClick e) {
      // The button's Tag must hold a WpfMessageDialogResult; the cast assumes every clicked button
      // carries one, and the clicked value becomes the result.
      Result = (WpfMessageDialogResult)(e.Sender as WpfButton).Tag;
      Close();
    }
    #endregion

    #region StaticShow, shows the dialog, for the caller this is the only way to interact

    /// <summary>
    /// Initiates the dialog with a given message, title, image and set of buttons .
    /// </summary>
    /// <param name="message">Text of the message to be shown witing the dialog</param>
    /// <param name="title">Title to be shown in the window caption</param>
    /// <param name="picture">Picture to be shown at the left edge as context information</param>
    /// <param name="buttons">Available buttons to interact with the dialog</param>
    /// <param name="preselection">Button the dialog result is preselected with</param>
    /// <param name="anchor">Window, the dialog is bound to</param>
    /// <returns>Returns the dialog result</returns>
    public static WpfMessageDialogResult Show(string message, string title, WpfMessageDialogPicture picture, WpfMessageDialogButtons buttons, WpfMessageDialogResult preselection, ZoomWindow anchor) {
      // The setters are private, so this method is the only place where a caller's values reach
      // the dialog.
      WpfMessageDialog dialog = new WpfMessageDialog();
      dialog.Message = message;
      dialog.Title = title;
      dialog.Picture = picture;
      dialog.Buttons = buttons;
      // Preselection is only stored here; nothing in this method checks that it names one of the
      // chosen buttons.
      dialog.Preselection = preselection;

      // Format the current message to check the width
      FormattedText text = BrandStyle.FormatText(message);
      // adjust the maximum width of the formatted text by indirect calculation on the device area
      Rect bounds = ScreenInfo.FromWindow(anchor).Bounds;
      // The assignment inside the divisor copies the anchor's zoom onto the dialog and divides by
      // it, so the limit is in unzoomed units. With a 1920 wide screen and zoom 1.5 the message
      // may take at most 1920 / 1.5 * 0.6 = 768 units.
      text.MaxTextWidth = bounds.Width / (dialog.ContentZoom = anchor.ContentZoom) * 0.6;
      // Each pass shrinks the width to 80% of the current line width until it is at most 20 times
      // the height. A single 700 wide line of 20 high (ratio 35) drops to 560, then wraps. An
      // empty message has zero height, so the loop is skipped.
      while (text.Height > 0 && text.Width / text.Height > 20) // narrow the text while it is too wide in relation to its height
        text.MaxTextWidth = text.Width * 0.8;
      // Only the final limit is handed to the dialog; the formatted text is used for measuring
      // alone and is not shown.
      dialog.MessageMaxWidth = text.MaxTextWidth;

      // Owner must be set before ShowDialog so that CenterOwner has a window to center on and the
      // dialog stays above the anchor.
      dialog.Owner = anchor;
      dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      // ShowDialog blocks until Close is called from a button click or the Escape key, so Result
      // is final when it is read below.
      dialog.ShowDialog();
      return dialog.Result;
    }
    #endregion
  }
  #endregion
}
