/*
 * Shows a modal help window that pages through the images of a HelpScreenSettings asset. Update
 * builds the widgets once, the first time settings is non-null, and then re-applies skin styles,
 * sizes and positions from settings on every call, so Show needs Update to have run at least once.
 * Show switches off the builder's input, hotkeys, editing and buttons through the ShipBuilderGui
 * flags, goes back to the first image and adds the window to EvtWidgetManager. Hide or the close
 * button removes the window and clears those flags again.
 */
using UnityEngine;

using System;

public class HelpScreen {
    private ShipBuilderGui gui;
    private HelpScreenSettings settings;

    private EvtWindow guiWindow;
    private EvtBox guiWindowFrame;
    private EvtLabel guiHeading;
    private EvtButton guiImage;
    private EvtButton guiNextButton;
    private EvtButton guiPreviousButton;
    private EvtButton guiCloseButton;
    
    /// <summary>
    /// Position in settings.Images of the image on show; NextImage and PreviousImage keep it
    /// between 0 and Images.Length - 1.
    /// </summary>
    private int currentImageIndex;
    
    private bool firstRun = true;
    
    public HelpScreen (ShipBuilderGui gui) {
        if (gui == null) {
            throw new System.ArgumentNullException ("gui");
        }
        
        this.gui = gui;
    }
    
    public HelpScreenSettings Settings {
        get { return this.settings; }
        set { this.settings = value; }
    }
    
    /// <summary>
    /// Uses the widgets made by CreateGUI. It always opens on the first image, with previous
    /// disabled and next enabled.
    /// </summary>
    public void Show () {
        this.DisableGUI ();
        
        this.currentImageIndex = 0;
        
        this.guiPreviousButton.buttonEnabled = false;
        this.guiNextButton.buttonEnabled = true;
        
        this.ChangeImage ();
        
        EvtWidgetManager.AddWidget (this.guiWindow);
    }
    
    /// <summary>
    /// Sets every disabling flag to false, not back to whatever it held before Show.
    /// </summary>
    public void Hide () {
        EvtWidgetManager.RemoveWidget (this.guiWindow);
        
        this.EnableGUI ();
    }
    
    /// <summary>
    /// While settings is null nothing happens, so settings can be assigned later and the window is
    /// built on the next Update after that.
    /// </summary>
    public void Update () {
        if (this.settings != null) {
            if (this.firstRun) {
                this.CreateGUI ();
            }
            
            this.UpdateGUI ();
        }
    }
    
    
    private void ChangeImage () {
        this.guiImage.content.image = this.settings.Images[this.currentImageIndex];
    }
    
    /// <summary>
    /// At the last image it only plays the cancel sound. Otherwise it moves forward one image,
    /// re-enables previous, and disables next on reaching the end: with 3 images, going from index
    /// 1 to 2 disables next.
    /// </summary>
    private void NextImage (IEvtWidget sender) {
        if (this.currentImageIndex == this.settings.Images.Length - 1) {
            this.gui.shipBuilder.CancelSound.Play ();
            return;
        }
        
        this.gui.shipBuilder.ConfirmSound.Play ();
        
        this.currentImageIndex ++;
        this.guiPreviousButton.buttonEnabled = true;
        this.ChangeImage ();
        
        if (this.currentImageIndex == this.settings.Images.Length - 1) {
            this.guiNextButton.buttonEnabled = false;
        }
    }
    
    /// <summary>
    /// Mirror of NextImage: at index 0 it only plays the cancel sound; otherwise it steps back,
    /// re-enables next, and disables previous on reaching index 0.
    /// </summary>
    private void PreviousImage (IEvtWidget sender) {
        if (this.currentImageIndex == 0) {
            this.gui.shipBuilder.CancelSound.Play ();
            return;
        }
        
        this.gui.shipBuilder.ConfirmSound.Play ();
        
        this.currentImageIndex --;
        this.guiNextButton.buttonEnabled = true;
        this.ChangeImage ();
        
        if (this.currentImageIndex == 0) {
            this.guiPreviousButton.buttonEnabled = false;
        }
    }
    
    /// <summary>
    /// Handler for the close button's Pressed event; it ignores the sender and hides the window
    /// before the sound plays.
    /// </summary>
    private void Hide (IEvtWidget sender) {
        this.Hide ();
        this.gui.shipBuilder.CancelSound.Play ();
    }
    
    
    
    /// <summary>
    /// Runs once. Texts are read from settings only here, so later changes to the title or tooltip
    /// strings are not picked up; styles and positions are left to UpdateGUI.
    /// </summary>
    private void CreateGUI () {
        this.guiWindow = new EvtWindow();
        this.guiWindowFrame = new EvtBox();
        this.guiHeading = new EvtLabel();
        this.guiImage = new EvtButton();
        this.guiNextButton = new EvtButton ();
        this.guiPreviousButton = new EvtButton ();
        this.guiCloseButton = new EvtButton();
        
        this.guiWindowFrame.content = GUIContent.none;
        this.guiImage.content = new GUIContent();
        this.guiHeading.content = new GUIContent (this.settings.TitleString);
        // The buttons carry no text; each tooltip is the settings string behind TimedTooltip's
        // prefix, and the look comes from skin styles set in UpdateGUI.
        this.guiNextButton.content = new GUIContent (string.Empty, TimedTooltip.TooltipPrefix + this.settings.NextString);
        this.guiPreviousButton.content = new GUIContent (string.Empty, TimedTooltip.TooltipPrefix + this.settings.PrevString);
        this.guiCloseButton.content = new GUIContent (string.Empty, TimedTooltip.TooltipPrefix + this.settings.CloseString);
        
        
        this.guiImage.enabledStyle = new GUIStyle ();
        this.guiImage.enabledStyle.alignment = TextAnchor.MiddleCenter;
        this.guiImage.enabledStyle.imagePosition = ImagePosition.ImageOnly;
        
        
        // Clicking the image itself moves forward, just as the next button does.
        this.guiImage.Pressed += this.NextImage;
        this.guiNextButton.Pressed += this.NextImage;
        this.guiPreviousButton.Pressed += this.PreviousImage;
        this.guiCloseButton.Pressed += this.Hide;

        
        this.guiWindow.AddWidget (this.guiWindowFrame);
        this.guiWindow.AddWidget (this.guiImage);
        this.guiWindow.AddWidget (this.guiHeading);
        this.guiWindow.AddWidget (this.guiNextButton);
        this.guiWindow.AddWidget (this.guiPreviousButton);
        this.guiWindow.AddWidget (this.guiCloseButton);
        
        this.firstRun = false;
    }
    
    /// <summary>
    /// Called on every Update, so styles and layout follow any change made to settings at run time.
    /// </summary>
    private void UpdateGUI () {
        this.guiWindowFrame.style = this.settings.Skin.FindStyle ("WindowBG");
        this.guiHeading.style = this.settings.Skin.FindStyle ("HeaderDialog");
        this.guiNextButton.enabledStyle = this.settings.Skin.FindStyle ("HelpNext");
        this.guiNextButton.disabledStyle = this.settings.Skin.FindStyle ("HelpNextDisabled");
        
        this.guiPreviousButton.enabledStyle = this.settings.Skin.FindStyle ("HelpPrevious");
        this.guiPreviousButton.disabledStyle = this.settings.Skin.FindStyle ("HelpPreviousDisabled");
        
        this.guiCloseButton.enabledStyle = this.settings.Skin.FindStyle ("ButtonExit");


        
        // The frame fills the window from its own origin, and the window is centered on screen: a
        // 1280-wide screen and an 800-wide window give x = (1280 - 800) / 2 = 240.
        this.guiWindowFrame.position = new Rect(0, 0, this.settings.WindowSize.Width, this.settings.WindowSize.Height);
        this.guiWindow.position = new Rect ((EvtWidgetManager.Width - this.settings.WindowSize.Width) / 2f, (EvtWidgetManager.Height - this.settings.WindowSize.Height) / 2f, this.settings.WindowSize.Width, this.settings.WindowSize.Height);
        
        // The heading spans the full window width and is as tall as its style needs to fit the
        // title at that width.
        float headingHeight = this.guiHeading.style.CalcHeight (this.guiHeading.content, this.settings.WindowSize.Width);
        this.guiHeading.position = new Rect (0, 0, this.settings.WindowSize.Width, headingHeight);
        
        
        this.guiImage.position = this.settings.Image;
        this.guiNextButton.position = this.settings.NextButton;
        this.guiPreviousButton.position = this.settings.PreviousButton;
        this.guiCloseButton.position = this.settings.CloseButton;
    }
    
    
    
    private void EnableGUI () {
        this.gui.BlockInput = false;
        this.gui.DisableHotKeys = false;
        this.gui.DisableUndoRedo = false;
        this.gui.DisableSaveLoad = false;
        this.gui.DisableHoverEffects = false;
        this.gui.DisableClone = false;
        this.gui.DisableGroupGrab = false;
        this.gui.DisableGrab = false;
        this.gui.DisableRotate = false;
        this.gui.DisableToolbarButtons = false;
        this.gui.DisableModuleButtons = false;
    }
    
    /// <summary>
    /// Switches off input and editing features of the ship builder while the help window is open.
    /// </summary>
    private void DisableGUI () {
        this.gui.BlockInput = true;
        this.gui.DisableHotKeys = true;
        this.gui.DisableUndoRedo = true;
        this.gui.DisableSaveLoad = true;
        this.gui.DisableHoverEffects = true;
        this.gui.DisableClone = true;
        this.gui.DisableGroupGrab = true;
        this.gui.DisableGrab = true;
        this.gui.DisableRotate = true;
        this.gui.DisableToolbarButtons = true;
        this.gui.DisableModuleButtons = true;
    }
}
