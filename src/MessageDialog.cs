using System;
using UnityEngine;

/// <summary>
/// GUI for showing a message with an OK button.
/// </summary>
public class MessageDialog
{
    /// <summary>
    /// Supplies the sizes, styles and button metrics that the constructor and every Update apply to
    /// the widgets.
    /// </summary>
    private GUIData_MessageDialog settings;

    private EvtWindow guiWindow;

    private EvtBox guiWindowFrame;
    private EvtLabel guiText;
    private EvtButton guiOK;

    public Action resultCallback;

    public MessageDialog(GUIData_MessageDialog guiSettings)
    {
        settings = guiSettings;        
        
        CreateGUIObjects();
        UpdateGUISettings();
    }

    /// <summary> Gets a value indicating whether the dialog is active (being shown). </summary>
    /// <value> true if dialog active, false if not. </value>
    public bool DialogActive
    {
        get
        {
            // The callback doubles as the shown flag: Show sets it, and Hide and the OK press
            // clear it, so there is no separate state to keep in sync.
            return resultCallback != null;
        }
    }

    /// <summary> Shows the specified result callback. </summary>
    /// <param name="resultCallback"> The result callback. </param>
    /// <param name="text">           The text. </param>
    public void Show(Action resultCallback, string text, string okTooltip)
    {
        Show(resultCallback, text, okTooltip, null);
    }

    /// <summary> Shows the specified result callback. </summary>
    /// <param name="resultCallback"> The result callback. </param>
    /// <param name="text">           The text. </param>
    /// <param name="okTooltip">The tooltip for the ok button</param>
    /// <param name="buttonStyle">Style for the ok button</param>
    public void Show(Action resultCallback, string text, string okTooltip, GUIStyle buttonStyle)
    {
        // A null callback would add the window while DialogActive reports false, so Update would
        // stop refreshing it.
        if (resultCallback == null)
        {
            throw new ArgumentNullException("resultCallback");
        }

        this.resultCallback = resultCallback;

        guiText.content = new GUIContent(text);        
        // The button shows no text; the okTooltip string reaches the user only through the
        // tooltip, behind TimedTooltip.TooltipPrefix.
        guiOK.content   = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + okTooltip);

        if (buttonStyle == null)
        {
            guiOK.enabledStyle = settings.OKButton;
        }
        else
        {
            guiOK.enabledStyle = buttonStyle;
        }

        EvtWidgetManager.AddWidget(guiWindow);
        guiWindow.SetFocus();
    }

    /// <summary> Updates this object. </summary>
    public void Update()
    {
        if (DialogActive == true)
        {
            // Settings are re-applied every frame while shown, so edits to them appear without
            // reopening, and focus is re-taken so the dialog stays in front.
            UpdateGUISettings();
            guiWindow.SetFocus();
        }
    }

    /// <summary> Hides this object. </summary>
    public void Hide()
    {
        EvtWidgetManager.RemoveWidget(guiWindow);

        resultCallback = null;
    }

    /// <summary> OK button pressed. </summary>
    /// <param name="sender"> Source of the event. </param>
    private void OKButtonPressed(IEvtWidget sender)
    {
        EvtWidgetManager.RemoveWidget(guiWindow);

        // The field is cleared before the callback runs, so a callback that calls Show again keeps
        // its new callback instead of having it wiped afterwards.
        Action callback = resultCallback;
        resultCallback = null;
        callback();
    }

    /// <summary> Creates the GUI objects. </summary>
    private void CreateGUIObjects()
    {
        guiWindowFrame = new EvtBox();
        guiText        = new EvtLabel();
        guiOK          = new EvtButton();

        guiWindowFrame.content = GUIContent.none;

        guiOK.Pressed         += OKButtonPressed;

        guiWindow       = new EvtWindow();
        
        guiWindow.AddWidget(guiWindowFrame);
        guiWindow.AddWidget(guiText);
        guiWindow.AddWidget(guiOK);

        guiWindow.Movable = false;

        // Centred once, at construction; for example, a manager width of 1024 and a dialog width
        // of 400 give x = 312. Update does not recentre it if the screen size changes later.
        guiWindow.position = new Rect((EvtWidgetManager.Width - settings.Width) / 2.0f,
                                      (EvtWidgetManager.Height - settings.Height) / 2.0f,
                                      settings.Width,
                                      settings.Height);
    }

    /// <summary> Updates the GUI settings. </summary>
    private void UpdateGUISettings()
    {
        guiWindowFrame.style = settings.Window;
        guiText.style        = settings.Label;

        guiWindowFrame.position = new Rect(0, 0, settings.Width, settings.Height);

        guiText.position     = settings.Text;

        // Centres the button and measures y up from the window bottom; for example, a 400 wide,
        // 300 high window with a 100 wide button and a bottom offset of 50 gives x = 150, y = 250.
        float x = guiWindow.width / 2.0f - settings.ButtonWidth / 2.0f;
        float y = guiWindow.height - settings.ButtonBottomOffset;
        
        guiOK.position = new Rect(x, y,  settings.ButtonWidth, settings.ButtonHeight);
    }
}
