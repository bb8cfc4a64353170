using System;
using UnityEngine;

/// <summary>
/// A window that asks for the name of a new player profile and creates it,
/// or creates a copy of an existing profile under the new name.
/// </summary>
public class CreateProfileDialog
{
    private GUIData_CreateProfile settings;

    private EvtWindow guiWindow;
    private EvtBox guiWindowFrame;
    private EvtLabel guiHeader;
    private EvtTextField guiNameField;
    private SetFocusHelper guiSetFocus;
    private EvtButton guiCreateButton;
    private EvtButton guiCancelButton;

    private Action<bool> resultCallback;
    private PlayerProfile profileToCopy;
    private Sound acceptSound;
    private Sound backSound;
    private bool messageVisible;
    private bool skipInputOneFrame;

    /// <summary>
    /// Creates a new object with the specified parameters.
    /// </summary>
    public CreateProfileDialog(GUIData_CreateProfile guiSettings)
    {
        settings = guiSettings;
        CreateGUIObjects();
    }

    /// <summary>
    /// True while the dialog is shown.
    /// </summary>
    public bool DialogActive
    {
        get { return resultCallback != null; }
    }

    /// <summary>
    /// Shows the dialog for creating a new profile. The callback is told whether the profile was created.
    /// </summary>
    /// <param name="cancelAllowed">If false there is no cancel: a profile has to be created (first run).</param>
    public void ShowCreate(Action<bool> callback, bool cancelAllowed, Sound acceptSound, Sound backSound)
    {
        Show(callback, null, cancelAllowed, acceptSound, backSound);
        guiHeader.content = new GUIContent(settings.CreateProfile);
    }

    /// <summary>
    /// Shows the dialog for copying the given profile. The callback is told whether the copy was made.
    /// </summary>
    public void ShowCopy(Action<bool> callback, PlayerProfile profile, Sound acceptSound, Sound backSound)
    {
        if (profile == null)
            throw new ArgumentNullException("profile");

        Show(callback, profile, true, acceptSound, backSound);
        guiHeader.content = new GUIContent(String.Format(settings.CopyProfile, profile.Name));
    }

    /// <summary>
    /// Hides the dialog without calling the callback.
    /// </summary>
    public void Hide()
    {
        EvtWidgetManager.RemoveWidget(guiWindow);
        resultCallback = null;
    }

    /// <summary>
    /// Called once per frame.
    /// </summary>
    public void Update()
    {
        if (!DialogActive)
            return;

        UpdateGUISettings();
        UpdateButtons();
        HandleInput();

        if (DialogActive)
            guiWindow.SetFocus();
    }

    private void Show(Action<bool> callback, PlayerProfile profile, bool cancelAllowed, Sound acceptSound, Sound backSound)
    {
        if (callback == null)
            throw new ArgumentNullException("callback");

        resultCallback = callback;
        profileToCopy = profile;
        this.acceptSound = acceptSound;
        this.backSound = backSound;

        guiNameField.text = string.Empty;
        guiNameField.readOnly = false;
        guiCancelButton.enabled = cancelAllowed;
        messageVisible = false;

        // The key that opened the dialog must not act on it.
        skipInputOneFrame = true;

        UpdateGUISettings();
        UpdateButtons();

        EvtWidgetManager.AddWidget(guiWindow);
        guiWindow.SetFocus();
    }

    /// <summary>
    /// Hides the dialog and tells the callback whether the user accepted.
    /// </summary>
    private void Hide(bool accepted)
    {
        Action<bool> callback = resultCallback;
        Hide();
        callback(accepted);
    }

    /// <summary>
    /// The name typed in, without leading and trailing blanks.
    /// </summary>
    private string ProfileName
    {
        get { return guiNameField.text.Trim(); }
    }

    private void HandleInput()
    {
        if (messageVisible)
            return;

        if (skipInputOneFrame)
        {
            skipInputOneFrame = false;
            return;
        }

        if (guiCreateButton.buttonEnabled && Input.GetButtonDown("MenuAccept"))
        {
            Accept();
        }
        else if (guiCancelButton.enabled && Input.GetButtonDown("MenuCancel") && !Input.GetKeyDown(KeyCode.Backspace))
        {
            Cancel();
        }
    }

    private void CreateButtonPressed(IEvtWidget sender)
    {
        if (messageVisible || !guiCreateButton.buttonEnabled)
            return;

        Accept();
    }

    private void CancelButtonPressed(IEvtWidget sender)
    {
        if (messageVisible)
            return;

        Cancel();
    }

    /// <summary>
    /// Creates or copies the profile. When Profiles refuses the name, the reason is shown and the dialog stays open.
    /// </summary>
    private void Accept()
    {
        acceptSound.Play();

        try
        {
            if (profileToCopy == null)
                Profiles.CreateProfile(ProfileName, true);
            else
                Profiles.CopyProfile(profileToCopy, ProfileName, false);
        }
        catch (InvalidOperationException e)
        {
            ShowMessage(e.Message);
            return;
        }
        catch (ArgumentException e)
        {
            ShowMessage(e.Message);
            return;
        }

        Hide(true);
    }

    private void Cancel()
    {
        backSound.Play();
        Hide(false);
    }

    private void ShowMessage(string text)
    {
        messageVisible = true;
        guiNameField.readOnly = true;
        GUIDialogs.MessageDialog.Show(MessageDialogDone, text, "OK");
    }

    /// <summary>
    /// Called when the message dialog closes.
    /// </summary>
    private void MessageDialogDone()
    {
        messageVisible = false;
        guiNameField.readOnly = false;
        skipInputOneFrame = true;
    }

    /// <summary>
    /// Enables Create only for a name that is not blank, and sets the tooltips of the buttons.
    /// </summary>
    private void UpdateButtons()
    {
        bool copy = profileToCopy != null;
        guiCreateButton.buttonEnabled = ProfileName.Length > 0;

        string createTooltip;
        if (guiCreateButton.buttonEnabled)
            createTooltip = copy ? settings.CopyEnabledTooltip : settings.CreateEnabledTooltip;
        else
            createTooltip = copy ? settings.CopyDisabledTooltip : settings.CreateDisabledTooltip;

        guiCreateButton.content.tooltip = TimedTooltip.TooltipPrefix + createTooltip;
        guiCancelButton.content.tooltip = TimedTooltip.TooltipPrefix + (copy ? settings.CancelCopyTooltip : settings.CancelCreateTooltip);
    }

    /// <summary>
    /// Creates all GUI objects.
    /// </summary>
    private void CreateGUIObjects()
    {
        guiWindow = new EvtWindow();
        guiWindowFrame = new EvtBox();
        guiHeader = new EvtLabel();
        guiNameField = new EvtTextField();
        guiSetFocus = new SetFocusHelper();
        guiCreateButton = new EvtButton();
        guiCancelButton = new EvtButton();

        guiWindowFrame.content = GUIContent.none;
        guiHeader.content = GUIContent.none;
        guiCreateButton.content = new GUIContent(string.Empty);
        guiCancelButton.content = new GUIContent(string.Empty);
        guiCancelButton.buttonEnabled = true;

        guiNameField.text = string.Empty;
        guiNameField.maxLength = Profiles.MaxProfileNameLength;
        guiNameField.controlName = "CreateProfileName";
        guiSetFocus.TargetControl = guiNameField.controlName;

        guiCreateButton.Pressed += CreateButtonPressed;
        guiCancelButton.Pressed += CancelButtonPressed;

        guiWindow.AddWidget(guiWindowFrame);
        guiWindow.AddWidget(guiHeader);
        guiWindow.AddWidget(guiNameField);
        guiWindow.AddWidget(guiCreateButton);
        guiWindow.AddWidget(guiCancelButton);
        guiWindow.AddWidget(guiSetFocus);

        guiWindow.Movable = false;
    }

    /// <summary>
    /// Updates the layout and styles (accounts for a changed resolution).
    /// </summary>
    private void UpdateGUISettings()
    {
        guiWindow.position = new Rect((EvtWidgetManager.Width - settings.Width) / 2.0f,
                                      (EvtWidgetManager.Height - settings.Height) / 2.0f,
                                      settings.Width,
                                      settings.Height);

        guiWindowFrame.position = new Rect(0, 0, settings.Width, settings.Height);
        guiHeader.position = settings.Header;
        guiNameField.position = settings.TextField;
        guiCreateButton.position = settings.CreateButton;
        guiCancelButton.position = settings.CancelButton;

        GUISkin skin = settings.SkinToUse;
        guiWindowFrame.style = skin.window;
        guiHeader.style = skin.label;
        guiNameField.style = skin.textField;
        guiCreateButton.enabledStyle = skin.button;
        guiCreateButton.disabledStyle = skin.button;
        guiCancelButton.enabledStyle = skin.button;
    }
}
