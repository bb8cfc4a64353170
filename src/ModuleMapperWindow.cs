using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Controller for the key binding window for modules that use key bindings.
/// </summary>
public class ModuleMapperWindow {
    /// <summary>
    /// Display modes for this instanced window.
    /// </summary>
    private enum Mode {
        /// <summary>
        /// Window only display a single binding and no means to map a binding.
        /// </summary>
        SingleHover,
        /// <summary>
        /// Window display two bindings and no means to map a binding.
        /// </summary>
        DoubleHover,
        /// <summary>
        /// Window display one binding and provide a means to map a primary and
        /// alternative binding.
        /// </summary>
        SingleMapping,
        /// <summary>
        /// Window display two binding and provides the option to map each
        /// binding.
        /// </summary>
        DoubleMapping
    }

    #region Settings
    // Window references
    /// <summary>
    /// Tweakable settings for this class.
    /// </summary>
    private ModuleMapperData settings;

    /// <summary>
    /// Event window controlling the other GUI elements.
    /// </summary>
    private EvtWindow guiWindow;
    /// <summary>
    /// Text description of what this window is for and what is happening.
    /// </summary>
    private EvtLabel guiHeader;
    /// <summary>
    /// Text prompt to the player for mapping.
    /// </summary>
    private EvtLabel guiInstructions;
    /// <summary>
    /// Mouse and Keyboard or Gamepad images.
    /// </summary>
    private EvtLabel[] guiImage;
    /// <summary>
    /// Controls for holding mapping names.
    /// </summary>
    private EvtButton[] guiMappingField;
    /// <summary>
    /// Button to enable manipulating secondary bindings.
    /// </summary>
    private EvtButton guiAddBindingButton;
    /// <summary>
    /// Button to exit the window.
    /// </summary>
    private EvtButton guiCloseButton;
    /// <summary>
    /// Animation to give indication that the player must press a button.
    /// </summary>
    private EvtLabel guiMappingAnimation;
    /// <summary>
    /// Animation object for the label image.
    /// </summary>
    private GUIAnimation mappingAnimation;

    // Internal fields
    /// <summary>
    /// Module being handled in this window.
    /// </summary>
    private ShipModuleSB targetModule;
    /// <summary>
    /// The callback to call when the window is closed.
    /// </summary>
    private Action mappingDoneCallback;
    /// <summary>
    /// The controller containing this window.
    /// </summary>
    private ShipBuilderController controller;
    /// <summary>
    /// Reference to the grid supplied by the controller.
    /// </summary>
    private ShipBuilderGrid grid;
    /// <summary>
    /// Is the window currently visible.
    /// </summary>
    private bool windowVisible;

    /// <summary>
    /// Is the window being closed.
    /// </summary>
    private bool isWindowFading;
    /// <summary>
    /// Used to interrupt an ongoing fading coroutine.
    /// </summary>
    private bool abortFading;

    /// <summary>
    /// Indicates that the exit process has begun but hasn't finished yet.
    /// </summary>
    private bool queuedExit;
    /// <summary>
    /// Which binding index is being edited.
    /// </summary>
    private int bindingTarget;
    /// <summary>
    /// Indicates that we are waiting for a valid key.
    /// </summary>
    private bool waitForRelease;
    /// <summary>
    /// Keeps track of which bindings have been edited.
    /// </summary>
    private bool[] acquiredBinding;
    /// <summary>
    /// What display mode this window is currently in.
    /// </summary>
    private Mode windowMode;
    #endregion

    #region Initialization
    /// <summary>
    /// Create a new window controller.
    /// </summary>
    /// <param name="controller">
    /// Controller containing this window.
    /// </param>
    /// <param name="grid">
    /// Grid used by the controller.
    /// </param>
    /// <param name="settings">
    /// Tweakable settings asset object.
    /// </param>
    public ModuleMapperWindow(ShipBuilderController controller,
      ShipBuilderGrid grid, ModuleMapperData settings) {
        if(controller == null) {
            throw new ArgumentNullException("controller");
        }
        if(grid == null) {
            throw new ArgumentNullException("grid");
        }
        if(settings == null) {
            throw new ArgumentNullException("settings", "settings is null.");
        }

        this.controller = controller;
        this.grid = grid;
        this.settings = settings;

        windowVisible = false;
        // There are two slots: index 0 is the primary binding and index 1 is the alternative.
        acquiredBinding = new bool[2];
        // The window works on a clone of the settings animation, not on the settings object
        // itself.
        mappingAnimation = settings.mappingAnimationFrames.Clone();

        // Construct the GUI elements last because they might use the properties
        // and/or rely on member fields being constructed.
        CreateGUI();
    }
    #endregion

    #region Properties
    /// <summary>
    /// Is this objected handling user input to map a key binding?
    /// </summary>
    /// <value>
    /// <c>true</c> if handling a user input; otherwise, <c>false</c>.
    /// </value>
    public bool IsMapping {
        get {
            return mappingDoneCallback != null;
        }
    }

    /// <summary>
    /// Button events are ignored outside a mapping session and during a fade-out.
    /// </summary>
    private bool IgnoreInput {
        get {
            return !IsMapping || isWindowFading;
        }
    }

    /// <summary>
    /// The key binding object from the target module.
    /// </summary>
    /// <value>
    /// The key binding.
    /// </value>
    private KeyBinding keyBinding {
        get {
            return targetModule.KeyBinding;
        }
    }
    #endregion

    #region Remap
    /// <summary>
    /// Enable the exposure of configurable elements and listening for key
    /// presses.
    /// </summary>
    /// <param name="module">
    /// The module whose settings should be changed. This is the module the GUI
    /// window is tracking.
    /// </param>
    /// <param name="doneCallback">
    /// An action that is called when the changes to the object are considered
    /// complete.
    /// </param>
    public void ChangeModuleMapping(ShipModuleSB module, Action doneCallback) {
        if(module == null) {
            throw new ArgumentNullException("module", "module is null.");
        }
        if(doneCallback == null) {
            throw new ArgumentNullException("doneCallback", "doneCallback is null.");
        }
        // Only modules flagged as requiring a key binding can be mapped.
        if(!module.RequireKeyBinding) {
            throw new ArgumentException(
              "The module must require a key binding", "module");
        }

        targetModule = module;
        mappingDoneCallback = doneCallback;

        SetupMapping();
    }

    /// <summary>
    /// Is the specified <see cref="module"/> a rocket.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the specified module is a rocket; otherwise,
    /// <c>false</c>.
    /// </returns>
    /// <param name="module">
    /// The module to test.
    /// </param>
    private bool IsRocket(ShipModuleSB module) {
        // This is a case-sensitive substring match on the module's name.
        return module.name.Contains("Rocket");
    }
    #endregion

    #region Update
    /// <summary>
    /// Update the mapping and hover states and aligns the GUI element based on
    /// the current user input.
    /// </summary>
    public void Update() {
        if(IsMapping) {
            MappingUpdate();
        }
        else {
            HoverUpdate();
        }

        // The layout is frozen while a fade-out runs or while modules are selected.
        if(!controller.HasModulesSelected && !isWindowFading) {
            UpdateGUI();
        }

        // Check for close requests
        if(IsMapping) {
            // The window can only be closed, by button or by BindingCancel, once the module has
            // some binding.
            guiCloseButton.buttonEnabled = keyBinding.HaveBinding;
            guiMappingField[bindingTarget].enabledStyle =
              settings.activeMappingField;

            if(keyBinding.HaveBinding && Input.GetButtonDown("BindingCancel")) {
                QueueExit();
            }
        }

        // The exit is deferred to the end of Update, so a key captured this frame, the close
        // button and the cancel button all finish the frame before the state is cleared.
        if(queuedExit && IsMapping) {
            BindingDone();
        }
    }

    #region Mapping
    /// <summary>
    /// Update that checks and stores the keys pressed when attaching key
    /// bindings to an instance of a module.
    /// </summary>
    private void MappingUpdate() {
        if(waitForRelease) {
            // After one binding is captured, the code waits until that input reads exactly 0
            // before moving to the other slot. Otherwise the same held key would be captured again
            // as the second binding.
            if(acquiredBinding[bindingTarget] && keyBinding.GetValue(bindingTarget) == 0f) {
                waitForRelease = false;
                SetBindingTarget(GetOtherBinding(bindingTarget));
            }
        }
        else {
            WaitForBinding();
        }
    }

    /// <summary>
    /// Prepares the GUI window for mapping of a key binding to a module.
    /// </summary>
    private void SetupMapping() {
        if(targetModule == null) {
            throw new Exception("targetModule is null.");
        }

        // Acquisition flags are per session, so every session starts with neither slot captured.
        acquiredBinding[1] = false;
        acquiredBinding[0] = false;
        waitForRelease = false;
        queuedExit = false;
        SetText(0);

        // An alternative binding without a primary is an invalid state and is rejected.
        if(keyBinding.IsInitialized(1)) {
            if(!keyBinding.IsInitialized(0)) {
                throw new Exception(
                  "An alternative binding is defined without a primary binding.");
            }

            EnableAlternativeBinding();
        }
        else {
            DisableAlternativeBinding();
        }

        SetBindingTarget(0);
        // The button is shown here, but Update keeps it disabled until a binding exists.
        guiCloseButton.enabled = true;

        ShowWindow();
    }

    /// <summary>
    /// Changing the target also cancels any pending wait for key release.
    /// </summary>
    private void SetBindingTarget(int bindingIndex) {
        bindingTarget = bindingIndex;
        waitForRelease = false;
        guiMappingAnimation.enabled = true;
    }

    /// <summary>
    /// Checks for a key binding.
    /// </summary>
    private void WaitForBinding() {
        // Check if the binding should be removed
        if(Input.GetButtonDown("BindingRemove")) {
            keyBinding.ClearBinding(bindingTarget);
            acquiredBinding[bindingTarget] = false;

            // Disable the secondary binding if the primary is cleared
            if(windowMode == Mode.DoubleMapping) {
                DisableActiveBinding();
            }
            else {
                SetText(bindingTarget);
            }
        }

        // Check current key and handle setting binding as well as automatically
        // setting a binding as a primary or secondary
        KeyBinding key;
        if(KeyBinding.FromCurrentKey(out key)) {
            if(windowMode == Mode.SingleMapping) {
                var currentBindingType = keyBinding.GetBindingType(0);
                var newBindingType = key.GetBindingType(0);

                // A single-binding module takes a new key as its primary when the key has the same
                // binding type as the current primary, or when there is no primary yet. A key of a
                // different type is stored as the alternative instead. Either way, the session
                // ends after one key.
                if(currentBindingType == newBindingType
                  || currentBindingType == BindingType.None) {
                    keyBinding.ChangeBinding(0);
                    SetText(0);
                }
                else {
                    keyBinding.ChangeBinding(1);
                    EnableAlternativeBinding();
                }

                QueueExit();
            }
            else {
                keyBinding.ChangeBinding(bindingTarget);
                SetText(bindingTarget);

                acquiredBinding[bindingTarget] = true;
                int index = GetOtherBinding(bindingTarget);

                // The session ends only after both slots have been captured in this session.
                // Otherwise it waits for release and then moves to the other slot.
                if(acquiredBinding[index]) {
                    QueueExit();
                }
                else {
                    waitForRelease = true;
                }
            }
        }
    }

    private int GetOtherBinding(int bindingIndex) {
        // Only indices 0 and 1 exist. Any value other than 0 maps to 0.
        return bindingIndex == 0 ? 1 : 0;
    }

    /// <summary>
    /// Disables the active binding. If the active binding is the primary
    /// binding, then the secondary binding is made into the primary binding.
    /// </summary>
    private void DisableActiveBinding() {
        DisableAlternativeBinding();

        // When the primary was the one cleared, the swap moves the remaining alternative into slot
        // 0, so a single binding always lives in slot 0.
        if(bindingTarget == 0) {
            keyBinding.SwapBindings();
        }

        SetBindingTarget(0);
        SetText(0);
    }

    private void DisableAlternativeBinding() {
        guiImage[1].enabled = false;
        guiMappingField[1].enabled = false;
        guiAddBindingButton.enabled = true;
        windowMode = Mode.SingleMapping;
    }

    private void EnableAlternativeBinding() {
        SetText(1);
        guiAddBindingButton.enabled = false;
        windowMode = Mode.DoubleMapping;

        // The alternative slot becomes the target only when a primary exists to keep.
        if(keyBinding.IsInitialized(0)) {
            SetBindingTarget(1);
        }
    }

    /// <summary>
    /// Indicate that the exit sequence should start.
    /// </summary>
    private void QueueExit() {
        queuedExit = true;
    }

    /// <summary>
    /// Clean up done after mapping is complete or cancelled.
    /// </summary>
    private void BindingDone() {
        // Swap the bindings if player removed the primary.
        if(!keyBinding.IsInitialized(0)) {
            if(!keyBinding.IsInitialized(1)) {
                Debug.LogWarning("No key binding have been assigned.");
            }

            keyBinding.SwapBindings();
        }

        // Let the controller know the key bindings changed.
        controller.ModuleSettingsChanged();

        // Clean up
        mappingDoneCallback();
        targetModule = null;
        mappingDoneCallback = null;

        // Disable elements last
        guiMappingAnimation.enabled = false;
        guiCloseButton.enabled = false;
        guiAddBindingButton.enabled = false;
    }
    #endregion

    #region Hover
    /// <summary>
    /// Update used to check against the mouse position and to set the module
    /// key binding information.
    /// </summary>
    private void HoverUpdate() {
        // Hide window while modules are selected
        if(controller.HasModulesSelected) {
            HideWindow();
            return;
        }

        ShipModuleSB previousTarget = targetModule;
        // The previous target is kept so that SetupHover runs only when the hovered module
        // changes, not on every frame.
        targetModule = controller.GetModule(Cursor.Position);

        if(targetModule != null
          && targetModule.RequireKeyBinding) {
            // Detect change in hover target instead of the continuous state.
            if(targetModule != previousTarget) {
                SetupHover();
            }
        }
        else {
            // Modules that need no binding are treated like empty space, and the window fades out.
            targetModule = null;
            HideWindow();
        }
    }

    /// <summary>
    /// Sets the GUI to show the information associated with the bound key.
    /// </summary>
    private void SetupHover() {
        if(targetModule == null) {
            throw new Exception("targetModule is null.");
        }

        // Hover display requires a primary binding, and a module without one throws.
        if(!keyBinding.IsInitialized(0)) {
            throw new ArgumentException(
              "The key binding object does not have a primary binding.");
        }

        SetText(0);

        if(keyBinding.IsInitialized(1)) {
            SetText(1);
            windowMode = Mode.DoubleHover;
        }
        else {
            // In single-hover mode the second slot is hidden.
            guiImage[1].enabled = false;
            guiMappingField[1].enabled = false;
            windowMode = Mode.SingleHover;
        }

        guiCloseButton.enabled = false;
        guiAddBindingButton.enabled = false;

        ShowWindow();
    }
    #endregion

    #region Misc
    private void SetWindowPosition(Point gridPosition) {
        float cellSize = 1f;

        Vector3 wp = grid.GetWorldPosition(gridPosition);

        // These are the two opposite corners, offset by cellSize on both axes around the cell's
        // world position.
        Vector3 worldPoint1 = wp + new Vector3(cellSize, cellSize);
        Vector3 worldPoint2 = wp - new Vector3(cellSize, cellSize);

        Point point1 = ToGUISpace(worldPoint1);
        Point point2 = ToGUISpace(worldPoint2);

        // Test if the window goes outside the screen boundaries.
        if(point1.x + guiWindow.width >= EvtWidgetManager.Width) {
            // If the window would run past the right edge, it is placed so it ends at the other
            // corner's x instead.
            point1.x = point2.x - (int)guiWindow.width;
        }

        if(point1.y + guiWindow.height >= EvtWidgetManager.Height) {
            // The same applies vertically: the window moves to end at the other corner's y.
            point1.y = point2.y - (int)guiWindow.height;
        }

        guiWindow.x = point1.x;
        guiWindow.y = point1.y;
    }

    /// <summary>
    /// Converts a point in the world space to the Event System GUI space.
    /// </summary>
    /// <returns>
    /// The world position to GUI position.
    /// </returns>
    /// <param name="worldPosition">
    /// World position.
    /// </param>
    private Point ToGUISpace(Vector3 worldPosition) {
        var point = new Point(Camera.main.WorldToScreenPoint(worldPosition));
        // Screen space has y growing upward, while GUI space has it growing downward, so y is
        // flipped before scaling.
        point.y = Screen.height - point.y;
        // This scales pixels to the widget manager's virtual resolution. For example, with
        // Screen.width 1920 and Width 1280, x = 960 becomes 640.
        point.x = (int)((float)point.x / Screen.width * EvtWidgetManager.Width);
        point.y = (int)((float)point.y / Screen.height * EvtWidgetManager.Height);

        return point;
    }

    private void SetText(int bindingIndex) {
        if(keyBinding.IsInitialized(bindingIndex)) {
            if(keyBinding.IsKeyboardBinding(bindingIndex)) {
                guiImage[bindingIndex].content.image = settings.inputTypeKeyboard;
            }
            else {
                guiImage[bindingIndex].content.image = settings.inputTypeGamepad;
            }

            guiMappingField[bindingIndex].content.text =
              settings.mappingNames.GetName(keyBinding, bindingIndex);
        }
        else {
            guiImage[bindingIndex].content.image = settings.inputTypeMixed;
            guiMappingField[bindingIndex].content.text = string.Empty;
        }

        guiImage[bindingIndex].enabled = true;
        guiMappingField[bindingIndex].enabled = true;
    }
    #endregion
    #endregion

    #region Window
    private void ShowWindow() {
        // The widget is registered only when the window is not already visible, so repeated calls
        // never add it twice.
        if(!windowVisible) {
            EvtWidgetManager.AddWidget(guiWindow);
        }

        windowVisible = true;
        // Setting abortFading makes a running FadeOutWindow coroutine stop at its next check. Fade
        // is restored to full at once.
        abortFading = true;
        isWindowFading = false;
        guiWindow.Fade = 1f;

        UpdateGUI();
    }

    /// <summary>
    /// Aborts the current mapping process and clears the target module without
    /// doing any clean up. This is should only be used when the ship is being
    /// closed.
    /// </summary>
    public void AbortMapping() {
        EvtWidgetManager.RemoveWidget(guiWindow);
        abortFading = true;
        windowVisible = false;
        isWindowFading = false;
    }

    private void HideWindow() {
        if(windowVisible && !isWindowFading) {
            // abortFading is reset before the coroutine starts, or the coroutine would quit after
            // its first yield. The isWindowFading guard keeps a second fade from starting.
            abortFading = false;
            isWindowFading = true;
            controller.StartCoroutine(FadeOutWindow());
        }
    }
    #endregion

    #region Coroutine
    private IEnumerator FadeOutWindow() {
        // Wait for it
        float timer = 0;
        while(timer < settings.fadeWaitTime) {
            timer += Time.deltaTime;
            yield return null;

            // This is checked after every yield, so ShowWindow or AbortMapping during the wait or
            // the fade cancels the removal.
            if(abortFading) {
                isWindowFading = false;
                yield break;
            }
        }

        // Fade-o-tron
        while(guiWindow.Fade > 0) {
            guiWindow.Fade -= Time.deltaTime / settings.fadeTime;
            yield return null;

            if(abortFading) {
                isWindowFading = false;
                yield break;
            }
        }

        // Terminate window
        EvtWidgetManager.RemoveWidget(guiWindow);
        windowVisible = false;
        isWindowFading = false;
        // Clearing the target means the next hover over the same module counts as a change and
        // runs SetupHover again.
        targetModule = null;

        yield break;
    }
    #endregion

    #region GUI
    private void CreateGUI() {
        guiImage = new EvtLabel[2];
        guiMappingField = new EvtButton[2];

        // All widgets start with the single-hover setup. UpdateGUI restyles them for the current
        // mode.
        guiWindow = CreateWindow(settings.singleHoverMode.window);
        guiHeader = CreateLabel(settings.singleHoverMode.header);
        guiInstructions = CreateLabel(settings.singleHoverMode.instructions);
        guiImage[0] = CreateLabel(settings.singleHoverMode.image1);
        guiImage[1] = CreateLabel(settings.singleHoverMode.image2);
        guiMappingField[0] = CreateButton(settings.singleHoverMode.mappingField1);
        guiMappingField[1] = CreateButton(settings.singleHoverMode.mappingField2);
        guiAddBindingButton = CreateButton(settings.singleHoverMode.addBindingButton);
        guiCloseButton = CreateButton(settings.singleHoverMode.closeButton);

        // Animation label
        guiMappingAnimation = new EvtLabel();
        guiMappingAnimation.content = new GUIContent(mappingAnimation.CurrentFrame);
        guiMappingAnimation.style = new GUIStyle();
        guiMappingAnimation.enabled = false;

        // Event injections
        guiMappingField[0].Pressed += OnMappingField1Pressed;
        guiMappingField[1].Pressed += OnMappingField2Pressed;
        guiAddBindingButton.Pressed += OnAddBindingButtonPressed;
        guiCloseButton.Pressed += OnCloseButtonPressed;

        // Add widgets to window
        guiWindow.AddWidget(guiHeader);
        guiWindow.AddWidget(guiInstructions);
        guiWindow.AddWidget(guiImage[0]);
        guiWindow.AddWidget(guiImage[1]);
        guiWindow.AddWidget(guiMappingField[0]);
        guiWindow.AddWidget(guiMappingField[1]);
        guiWindow.AddWidget(guiAddBindingButton);
        guiWindow.AddWidget(guiCloseButton);
        guiWindow.AddWidget(guiMappingAnimation);
    }

    private ModuleMapperSettingData GetCurrentSetting() {
        switch(windowMode) {
            case Mode.SingleHover:
                return settings.singleHoverMode;

            case Mode.DoubleHover:
                return settings.doubleHoverMode;

            case Mode.SingleMapping:
                return settings.singleMappingMode;

            case Mode.DoubleMapping:
                return settings.doubleMappingMode;

            default:
                throw new Exception(
                  string.Format("Invalid mode value {0}.", windowMode));
        }
    }

    private void UpdateGUI() {
        ModuleMapperSettingData setting = GetCurrentSetting();
        // UpdateWindow overwrites the position from the mode setup. x and y are saved and restored
        // so the placement near the module survives a mode change.
        float posX = guiWindow.x;
        float posY = guiWindow.y;

        UpdateWindow(guiWindow, setting.window);
        guiWindow.x = posX;
        guiWindow.y = posY;

        if(targetModule != null) {
            // The window is re-anchored to the module every GUI update, so it follows the module's
            // cell.
            SetWindowPosition(targetModule.AttachedCell.GridPosition);
        }

        UpdateLabel(guiHeader, setting.header);
        UpdateLabel(guiInstructions, setting.instructions);
        guiInstructions.content.text = setting.instructionsText;
        UpdateLabel(guiImage[0], setting.image1);
        UpdateLabel(guiImage[1], setting.image2);
        UpdateButton(guiMappingField[0], setting.mappingField1);
        UpdateButton(guiMappingField[1], setting.mappingField2);
        UpdateButton(guiAddBindingButton, setting.addBindingButton);
        UpdateButton(guiCloseButton, setting.closeButton);

        // The animation sits beside whichever slot is being edited.
        if(bindingTarget == 0) {
            guiMappingAnimation.position = setting.mappingAnimation1;
        }
        else {
            guiMappingAnimation.position = setting.mappingAnimation2;
        }
        // The animation only advances on frames where UpdateGUI runs, so it pauses while fading or
        // while modules are selected.
        mappingAnimation.Update();
        guiMappingAnimation.content.image = mappingAnimation.CurrentFrame;
    }
    #endregion

    #region Events
    private void OnMappingField1Pressed(IEvtWidget sender) {
        if(IgnoreInput) {
            return;
        }

        // Clicking a field switches the slot that the next key press will fill.
        SetBindingTarget(0);
    }

    private void OnMappingField2Pressed(IEvtWidget sender) {
        if(IgnoreInput) {
            return;
        }

        SetBindingTarget(1);
    }

    private void OnAddBindingButtonPressed(IEvtWidget sender) {
        if(IgnoreInput) {
            return;
        }

        EnableAlternativeBinding();
        // Marks the primary as already acquired, so capturing the alternative ends the session
        // instead of cycling back to the primary.
        acquiredBinding[0] = true;
    }

    private void OnCloseButtonPressed(IEvtWidget sender) {
        if(IgnoreInput) {
            return;
        }

        QueueExit();
    }
    #endregion

    #region GUIPartCreation
    private EvtWindow CreateWindow(SimpleWidgetSetup setup) {
        EvtWindow window = new EvtWindow();
        window.TitleContent = NewMainMenu.Content(setup.content);
        window.position = setup.position;
        window.WindowStyle = setup.style;
        return window;
    }

    private EvtLabel CreateLabel(SimpleWidgetSetup setup) {
        EvtLabel label = new EvtLabel();
        label.content = NewMainMenu.Content(setup.content);
        label.position = setup.position;
        label.style = setup.style;
        return label;
    }

    private EvtButton CreateButton(SimpleWidgetSetup setup) {
        var button = new EvtButton();
        button.content = NewMainMenu.Content(setup.content);
        button.position = setup.position;
        button.enabledStyle = setup.style;
        return button;
    }

    private EvtButton CreateButton(SimpleButtonSetup setup) {
        var button = new EvtButton();
        button.content = NewMainMenu.Content(setup.content);
        button.position = setup.position;
        button.enabledStyle = setup.enabledStyle;
        button.disabledStyle = setup.disabledStyle;
        return button;
    }

    private void UpdateWindow(EvtWindow window, SimpleWidgetSetup setup) {
        window.position = setup.position;
        window.WindowStyle = setup.style;
    }

    private void UpdateLabel(EvtLabel label, SimpleWidgetSetup setup) {
        label.position = setup.position;
        label.style = setup.style;
    }

    private void UpdateButton(EvtButton button, SimpleWidgetSetup setup) {
        button.position = setup.position;
        button.enabledStyle = setup.style;
    }

    private void UpdateButton(EvtButton button, SimpleButtonSetup setup) {
        button.position = setup.position;
        button.enabledStyle = setup.enabledStyle;
        button.disabledStyle = setup.disabledStyle;
    }
    #endregion
}
