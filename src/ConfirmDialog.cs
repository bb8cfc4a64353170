using System;
using UnityEngine;

// Widget for a yes/no confirmation (e.g. exit).
// Its window is managed through the EvtWidgetManager.
public class ConfirmDialog
{
    // The GUIData holder for this control.
    GUIData_ConfirmDialog settings;			// The visual/textual dialog settings
    /// <summary>
    /// The window is added to EvtWidgetManager by each Show and removed by both Hide overloads, so
    /// it is only managed while the dialog is open.
    /// </summary>
    EvtWindow guiWindow;					// The window in which we are held
	EvtLabel guiText;						// The scope the user has to be made aware of.
	EvtButton guiYes;						// The always existent allow/accept button
	EvtButton guiNo;						// The possibly omitted deny button
	EvtButton guiCancel;					// The always existent cancel button

	/// <summary>
	/// Every Show sets this, and HandleInput spends the next frame without reading keys. Without
	/// it, the press that opened the dialog could confirm or cancel it at once.
	/// </summary>
	bool firstFrame;						// Until we go to the next frame, we are ignoring the input.

	/// <summary>
	/// Also serves as the "open" flag: non-null means shown (see DialogActive). Both Hide overloads
	/// clear it, and the Show overloads refuse null.
	/// </summary>
	System.Action<Result> resultCallback;	// The function to be called when we're done

	Sound yesSound;                         // Sound played when yes is pressed.
	Sound noSound;                          // Sound played when no is pressed.
	Sound cancelSound;                      // Sound played when cancel is pressed.

	// The enum to determine which button was pressed. "Yes" equals "OK".
	public enum Result
	{
		/// <summary>
		/// Cancel is the first member and so the default value of Result.
		/// </summary>
		Cancel,
		OK,
		/// <summary>
		/// Yes and OK share one value, so a callback cannot tell them apart. A switch listing both
		/// as case labels does not compile.
		/// </summary>
		Yes = OK,
		No
	}

	// Constructor, gets an instance of the underlying GUI settings.
	public ConfirmDialog(GUIData_ConfirmDialog guiSettings)
	{
		settings = guiSettings;

		CreateGUIObjects();
		UpdateGUISettings();
	}

	// Returns true if the dialog is currently active and showed to the player.
	public bool DialogActive
	{
		get { return resultCallback != null; }
	}

	// Returns true if the dialog window displays two buttons and Yes/No functionality.
	public bool IsYesNoCancelMode
	{
		get {
			// The mode is read from guiNo.enabled, so it is set by whichever Show overload ran
			// last. The constructor's UpdateGUISettings reads it before any Show has set it.
			return guiNo.enabled;
		}
	}

	// Returns true if the dialog window displays one button with OK/Cancel functionality
	public bool IsOKCancelMode
	{
		get {
			return !guiNo.enabled;
		}
	}

	// Shows the OK/Cancel dialog box
	public void Show(System.Action<Result> resultCallback, string text, string confirmTooltip, string cancelTooltip)
	{
		Sound acceptSound = null;
		Sound cancelSound = null;
		// All sounds purposefully left blank
		Show(resultCallback, text, confirmTooltip, cancelTooltip, acceptSound, cancelSound);
	}

	// Shows the OK/Cancel dialog box and auto-plays sounds.
	public void Show(System.Action<Result> resultCallback, string text, string confirmTooltip, string cancelTooltip, Sound acceptSound, Sound cancelSound)
	{
		// Set up the buttons provided.
		if (resultCallback == null) {
			// Throws before any field changes, so a dialog already on screen keeps its callback
			// and content.
			throw new System.ArgumentNullException("resultCallback");
		}
		this.resultCallback = resultCallback;
		this.yesSound = acceptSound;
		// Cleared so a sound left over from an earlier Yes/No/Cancel showing cannot play in
		// OK/Cancel mode.
		this.noSound = null;
		this.cancelSound = cancelSound;

		// Update the tooltips.
		guiText.content = new GUIContent(text);
		// Buttons get empty text. Only the prefixed tooltip is set here; the look comes from the
		// styles below.
		guiYes.content = new GUIContent("", TimedTooltip.TooltipPrefix + confirmTooltip);
		guiCancel.content = new GUIContent("", TimedTooltip.TooltipPrefix + cancelTooltip);

		// Disable the no button.
		guiNo.enabled = false;

		// Setup the skins for OK/Cancel mode.
		guiYes.enabledStyle = settings.buttonYes;
		guiCancel.enabledStyle = settings.buttonCancel;

		// Setup button positions.
		PositionConfirmButtons();

		// Get us into the fray.
		EvtWidgetManager.AddWidget(guiWindow);
		guiWindow.SetFocus();

		// Toggle the first frame flag, we're ignoring the click (stray from pressing the dialog open button).
		firstFrame = true;
	}

	// Shows the Yes/No/Cancel dialog box.
	public void Show(System.Action<Result> resultCallback, string text, string yesTooltip, string noTooltip, string cancelTooltip)
	{
		Sound yesSound = null;
		Sound noSound = null;
		Sound cancelSound = null;
		// All sounds purposefully left blank
		Show(resultCallback, text, yesTooltip, noTooltip, cancelTooltip, yesSound, noSound, cancelSound);
	}

	// Shows the Yes/No/Cancel dialog box
	public void Show(System.Action<Result> resultCallback, string text, string yesTooltip, string noTooltip, string cancelTooltip, Sound yesSound, Sound noSound, Sound cancelSound)
	{
		// Set up the buttons provided.
		if (resultCallback == null) {
			throw new System.ArgumentNullException("resultCallback");
		}
		this.resultCallback = resultCallback;
		this.yesSound = yesSound;
		this.noSound = noSound;
		this.cancelSound = cancelSound;
	
		// Update the tooltips.
		guiText.content.text = text;
		guiYes.content = new GUIContent("", TimedTooltip.TooltipPrefix + yesTooltip);  // Uses the old tooltip formatting, instead of the new component!
		guiNo.content = new GUIContent("", TimedTooltip.TooltipPrefix + noTooltip);        // Uses the old tooltip formatting, instead of the new component!
		guiCancel.content = new GUIContent("", TimedTooltip.TooltipPrefix + cancelTooltip);  // Uses the old tooltip formatting, instead of the new component!

		// Enable the no button.
		guiNo.enabled = true;

		// Setup the skins for Yes/No/Cancel mode.
		guiYes.enabledStyle = settings.buttonYes;
		guiNo.enabledStyle = settings.buttonNo;
		guiCancel.enabledStyle = settings.buttonCancel;

		// Setup button positions.
		PositionYesNoButtons();

		// Get us into the widget manager.
		EvtWidgetManager.AddWidget(guiWindow);

		// Request focus.
		guiWindow.SetFocus();

		// Make sure that the first frame won't interpret the click sent to it stray.
		firstFrame = true;
	}

	// Called for each frame that we're active, handles skin updates, as well as position of the widget.
	public void Update()
	{
		if (DialogActive) {
			UpdateGUISettings();
			// HandleInput may call Hide, which clears the callback, so DialogActive is checked
			// again. If the callback re-showed the dialog, focus is requested for the new showing.
			HandleInput ();

			// Re-request focus.
			if(DialogActive) {
				guiWindow.SetFocus();
			}
		}
	}

	// Safely hides the dialog box.
	public void Hide()
	{
		// Remove the window from the above (call back) managed system.
		EvtWidgetManager.RemoveWidget(guiWindow);

		// Clear out the callback.
		resultCallback = null;
	}

	// Hides the dialog box and returns the result
	void Hide(Result result)
	{
		// Remove the window from the above (call back) managed system.
		EvtWidgetManager.RemoveWidget(guiWindow);

		// Clear out the callback before firing it, so that the callback may show the dialog again.
		System.Action<Result> callback = resultCallback;
		// Copy, then clear, then fire. If the callback calls Show, its new callback must survive,
		// so clearing after the call would wipe it.
		resultCallback = null;

		// Fire off our result.
		callback(result);
	}

	// Internal method which takes care of the input data
	void HandleInput()
	{
		if (firstFrame) {
			firstFrame = false;
			return;
		}

		// The Cancel key works in both modes. The Accept key only works in OK/Cancel mode, so it
		// never silently picks Yes over No. Key paths call Hide directly and play no sound.
		if (Input.GetButtonDown("MenuCancel")) {
			Hide (Result.Cancel);
		}

		// Auto-activate OK button if used in OK/Cancel mode
		else if (IsOKCancelMode && Input.GetButtonDown("MenuAccept")) {
			Hide (Result.OK);
		}
	}

	// Rearranges the buttons to provide uniformity in YesNoCancel mode.
	void PositionYesNoButtons()
	{
		// Calculate our offsets.
		float offsetX = settings.ButtonArea.width / 3.0f;
		// Buttons are centred on the middle of each third. Example: ButtonArea.x 100, width 300,
		// ButtonWidth 80 gives offsetX 100 and areaX 60. Yes sits at x 110, No at 210 and Cancel
		// at 310, centred on 150, 250 and 350.
		float areaX = settings.ButtonArea.x - settings.ButtonWidth / 2.0f;
		float y = settings.ButtonArea.y;
		
		// Move our buttons.
		guiYes.position = new Rect(areaX + offsetX * 0.5f, y, settings.ButtonWidth, settings.ButtonHeight);
		guiNo.position = new Rect(areaX + offsetX * 1.5f, y, settings.ButtonWidth, settings.ButtonHeight);
		guiCancel.position = new Rect(areaX + offsetX * 2.5f, y, settings.ButtonWidth, settings.ButtonHeight);
	}

	// Rearranges the buttons to provide uniformity in OkCancel mode.
	void PositionConfirmButtons()
	{
		// Calculate our offsets.
		float offsetX = settings.ButtonArea.width / 2.0f;
		// Buttons are centred on the middle of each half. Example: ButtonArea.x 100, width 300,
		// ButtonWidth 80 gives offsetX 150 and areaX 60. Yes sits at x 135 and Cancel at 285,
		// centred on 175 and 325.
		float areaX = settings.ButtonArea.x - settings.ButtonWidth / 2.0f;
		float y = settings.ButtonArea.y;
		
		// Move our buttons.
		guiYes.position = new Rect(areaX + offsetX * 0.5f, y, settings.ButtonWidth, settings.ButtonHeight);
		guiCancel.position = new Rect(areaX + offsetX * 1.5f, y, settings.ButtonWidth, settings.ButtonHeight);
	}

	// Sets up the GUI objects, hooks into the buttons too.
	void CreateGUIObjects()
	{
		// Create the EvtWindow
		guiWindow = NewMainMenu.Window(settings.window);
		
		// Create the Label.
		guiText = NewMainMenu.Label(settings.text);
		
		// Create the buttons.
		guiYes = new EvtButton();
		// The No button always exists, even in OK/Cancel mode. The mode only toggles its enabled
		// flag.
		guiNo = new EvtButton();
		guiCancel = new EvtButton();

		// Hook them to their callbacks so we hide if pressed.
		guiYes.Pressed += YesPressed;
		guiNo.Pressed += NoPressed;
		guiCancel.Pressed += CancelPressed;

		// Add them to the window for management purposes.
		guiWindow.AddWidget(guiText);
		guiWindow.AddWidget(guiYes);
		guiWindow.AddWidget(guiNo);
		guiWindow.AddWidget(guiCancel);
		
		// Finally mark the window as non-movable (stop users from doing funky things)
		guiWindow.Movable = false;
	}

	// Updates the GUI settings (accounts for changing resolution as well as custom skins).
	void UpdateGUISettings()
	{
		// Update the window.
		VRScreen.UpdateWindow (guiWindow, settings.window);
		
		// Update the label.
		VRScreen.UpdateLabel (guiText, settings.text);
		
		// Layout is redone every frame while active, so resolution or settings changes apply
		// without reopening.
		if (IsOKCancelMode) {
			// OK/Cancel
			// Move the buttons.
			PositionConfirmButtons ();
		} else {
			// Yes/No/Cancel
			// Move the buttons.
			PositionYesNoButtons ();
		}
	}
	
	# region Callbacks
	
	// The yes/ok button
	void YesPressed(IEvtWidget sender)
	{
		if(yesSound != null) {
			yesSound.Play();
		}

		// The sound plays before Hide, so it starts even if the callback opens the dialog again.
		Hide(Result.OK);
	}
	
	// The no button.
	void NoPressed(IEvtWidget sender)
	{
		if(noSound != null) {
			noSound.Play();
		}

		Hide(Result.No);
	}
	
	// The cancel button
	void CancelPressed(IEvtWidget sender)
	{
		if(cancelSound != null) {
			cancelSound.Play();
		}

		Hide(Result.Cancel);
	}
	# endregion
}
