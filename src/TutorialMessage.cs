using UnityEngine;

/// <summary>
/// The message window of the ship builder tutorials: a text with a Next and a Skip button.
/// Its window is managed through the EvtWidgetManager; its settings are the Resources asset "Data/TutorialMessage".
/// </summary>
public class TutorialMessage
{
    /// <summary>
    /// Raised when the Next button is pressed.
    /// </summary>
    public event Action OnNextPressed;

    /// <summary>
    /// Raised when the Skip button is pressed.
    /// </summary>
    public event Action OnSkippedPressed;

    /// <summary>
    /// The message currently shown, if any.
    /// </summary>
    private static TutorialMessage shownMessage;

    private GUIData_TutorialMessage settings;
    private ITutorialScript.WindowPositions position;

    private EvtWindow guiWindow;
    private EvtLabel guiText;
    private EvtButton guiNext;
    private EvtButton guiSkip;

    public TutorialMessage()
    {
        // The asset must exist under Resources with this type. Otherwise data is null and the
        // constructor fails here.
        var data = Resources.Load("Data/TutorialMessage", typeof(GUIData_TutorialMessage_LanguageSwitcher)) as GUIData_TutorialMessage_LanguageSwitcher;
        settings = data.Convert();

        guiWindow = new EvtWindow();
        guiText = new EvtLabel();
        guiNext = new EvtButton();
        guiSkip = new EvtButton();

        guiWindow.WindowStyle = settings.SkinToUse.window;
        guiWindow.Movable = false;

        guiText.content = new GUIContent();
        guiText.style = settings.SkinToUse.label;

        // The buttons have no text of their own. Their look comes from the skin style, and the
        // tooltip carries the TimedTooltip prefix.
        guiNext.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.NextTooltip);
        guiNext.enabledStyle = settings.SkinToUse.GetStyle("TutorialNext");
        guiNext.buttonEnabled = true;
        guiNext.Pressed += NextPressed;

        guiSkip.content = new GUIContent(string.Empty, TimedTooltip.TooltipPrefix + settings.SkipTooltip);
        guiSkip.enabledStyle = settings.SkinToUse.GetStyle("TutorialSkip");
        guiSkip.buttonEnabled = true;
        guiSkip.Pressed += SkipPressed;

        guiWindow.AddWidget(guiText);
        guiWindow.AddWidget(guiNext);
        guiWindow.AddWidget(guiSkip);
    }

    /// <summary>
    /// Shows the message, replacing the one shown.
    /// </summary>
    /// <param name="position">Where the window is, for each aspect ratio.</param>
    /// <param name="forwardOnly">True if the player can only go on (Next); false if the step waits for an action of the player, who may skip the tutorial.</param>
    /// <param name="explicitlyForwardOnly">True to show Next in a step that waits for an action as well.</param>
    public void Show(ITutorialScript.WindowPositions position, string message, bool forwardOnly = true, bool explicitlyForwardOnly = false)
    {
        this.position = position;
        guiText.content.text = message;
        // Next is enabled when the player can only go on, or when the caller asks for it
        // explicitly. Skip is enabled only when the step waits for an action.
        guiNext.enabled = forwardOnly || explicitlyForwardOnly;
        guiSkip.enabled = !forwardOnly;

        // Only one message is registered with the EvtWidgetManager at a time. Another shown
        // message is hidden first. Showing this one again only changes its text, buttons and
        // layout.
        if (shownMessage != this)
        {
            if (shownMessage != null)
            {
                shownMessage.Hide();
            }
            EvtWidgetManager.AddWidget(guiWindow);
            shownMessage = this;
        }

        // Update must come after shownMessage is set, because it lays out nothing for a message
        // that is not shown.
        Update();
        guiWindow.SetFocus();
    }

    /// <summary>
    /// Hides the message.
    /// </summary>
    public void Hide()
    {
        EvtWidgetManager.RemoveWidget(guiWindow);

        // The static is cleared only when this message is the one shown, so hiding an older
        // message leaves the current one in place.
        if (shownMessage == this)
        {
            shownMessage = null;
        }
    }

    /// <summary>
    /// Lays the window out for the current aspect ratio: the text above, Skip at the bottom left, Next at the bottom right.
    /// </summary>
    public void Update()
    {
        // A message that is not shown is not laid out. Show calls this again once the message is
        // registered.
        if (shownMessage != this)
        {
            return;
        }

        Rect rect = position.Position;
        // The text ends above the taller button, so neither button overlaps it. For example, a
        // height of 200 with buttons 30 and 40 high leaves the text 160 high.
        float buttonsHeight = Mathf.Max(settings.NextButtonHeight, settings.SkipButtonHeight);

        guiWindow.position = rect;
        guiText.position = new Rect(0, 0, rect.width, rect.height - buttonsHeight);
        // Each button sits on the bottom edge and is placed using its own height, so buttons of
        // different heights stay aligned at the bottom.
        guiSkip.position = new Rect(0, rect.height - settings.SkipButtonHeight, settings.SkipButtonWidth, settings.SkipButtonHeight);
        guiNext.position = new Rect(rect.width - settings.NextButtonWidth, rect.height - settings.NextButtonHeight, settings.NextButtonWidth, settings.NextButtonHeight);
    }

    /// <summary>
    /// Checks whether a point (in EvtWidgetManager coordinates) lies on the message shown.
    /// </summary>
    internal static bool Contains(Vector2 guiPoint)
    {
        // False when no message is shown.
        return shownMessage != null && shownMessage.guiWindow.position.Contains(guiPoint);
    }

    private void NextPressed(IEvtWidget sender)
    {
        // With no handler attached, pressing the button does nothing.
        if (OnNextPressed != null)
        {
            OnNextPressed();
        }
    }

    private void SkipPressed(IEvtWidget sender)
    {
        if (OnSkippedPressed != null)
        {
            OnSkippedPressed();
        }
    }
}
