/*
 * Provides the base for ship-builder tutorials as ScriptableObject assets. A host assigns the
 * controller, grid and GUI through write-only properties, then drives the subclass through
 * Initialize, Update and Cleanup. Subclasses switch between protected presets that each set the
 * same group of GUI disable flags, and call TutorialDone to restore full editing and raise
 * OnTutorialDone. WindowPositions keeps one rectangle per aspect ratio and picks one when read,
 * and a serializable switcher converts to the English or German tutorial asset.
 */
using System;
using UnityEngine;

public abstract class ITutorialScript : ScriptableObject
{
    [Serializable]
    public class WindowPositions
    {
        public Rect WindowPosition43;
        public Rect WindowPosition1610;
        public Rect WindowPosition169;

        /// <summary>
        /// Picked on each read from the current EvtWidgetManager.AspectRatio; for example A16_9
        /// returns WindowPosition169, and any other ratio yields a default Rect instead of an
        /// error.
        /// </summary>
        public Rect Position
        {
            get
            {
                switch (EvtWidgetManager.AspectRatio)
                {
                    case AspectRatio.A4_3:
                        return WindowPosition43;

                    case AspectRatio.A16_10:
                        return WindowPosition1610;

                    case AspectRatio.A16_9:
                        return WindowPosition169;

                    default:
                        return new Rect();
                }
            }
        }
    }

    public abstract void Initialize();
    public abstract void Cleanup();
    public abstract void Update();

    /// <summary>
    /// The presets below dereference gui, and EnableAll also dereferences controller, so both must
    /// be assigned through the setters before any preset or TutorialDone runs.
    /// </summary>
    protected ShipBuilderController controller;
    protected ShipBuilderGrid grid;
    protected ShipBuilderGui gui;

    public ShipBuilderController Controller { set { controller = value; } }
    public ShipBuilderGrid Grid { set { grid = value; } }
    public ShipBuilderGui GUI { set { gui = value; } }

    // Send this when the tutorial is done to revert the ship editor
    // back into non-tutorial mode.
    public event Action OnTutorialDone;

    /// <summary>
    /// Full editing is restored before the event fires, so handlers already see an unlocked editor;
    /// the null check skips the call when nothing has subscribed.
    /// </summary>
    protected void TutorialDone()
    {
        // Enable full functionality
        EnableAll();

        // Tell interested parties we are done
        if (OnTutorialDone != null)
        {
            OnTutorialDone();
        }
    }

    // Sets up the ship builder so that all elements are enabled.
    protected void EnableAll()
    {
        gui.BlockInput = false;
        gui.DisableHotKeys = false;
        gui.DisableUndoRedo = false;
        gui.DisableSaveLoad = false;
        gui.DisableHoverEffects = false;
        gui.DisableClone = false;
        gui.DisableGroupGrab = false;
        gui.DisableGrab = false;
        gui.DisableRotate = false;
        gui.DisableToolbarButtons = false;
        gui.DisableModuleButtons = false;

        // Only this preset touches the open-slot effect; the other presets leave it as it was.
        controller.DisableOpenSlotEffect = false;
    }

    // As above but allow module-related actions
    protected void EnableGUIModule()
    {
        gui.BlockInput = false;
        gui.DisableHotKeys = true;
        gui.DisableUndoRedo = true;
        gui.DisableSaveLoad = true;
        gui.DisableHoverEffects = true;
        gui.DisableClone = true;
        gui.DisableGroupGrab = true;
        gui.DisableGrab = true;
        gui.DisableRotate = true;
        gui.DisableToolbarButtons = true;
        gui.DisableModuleButtons = false;
    }

    // As above but allow rotation actions
    protected void EnableRotate()
    {
        gui.BlockInput = false;
        gui.DisableHotKeys = true;
        gui.DisableUndoRedo = true;
        gui.DisableSaveLoad = true;
        gui.DisableHoverEffects = true;
        gui.DisableClone = true;
        gui.DisableGroupGrab = true;
        gui.DisableGrab = true;
        gui.DisableRotate = false;
        gui.DisableToolbarButtons = true;
        gui.DisableModuleButtons = true;
    }

    // Locks the UInterface to simply allow access to the exit button
    protected void OnlyEnableExit()
    {
        // Every disable flag is set while BlockInput stays false, so input still reaches anything
        // these flags do not gate.
        gui.BlockInput = false;
        gui.DisableHotKeys = true;
        gui.DisableUndoRedo = true;
        gui.DisableSaveLoad = true;
        gui.DisableHoverEffects = true;
        gui.DisableClone = true;
        gui.DisableGroupGrab = true;
        gui.DisableGrab = true;
        gui.DisableRotate = true;
        gui.DisableToolbarButtons = true;
        gui.DisableModuleButtons = true;
    }
}

[System.Serializable]
public class ITutorialScript_LanguageSwitcher
{
    [Obsolete("Do not use. For Unity access only.")]
    public ITutorialScript english;
    [Obsolete("Do not use. For Unity access only.")]
    public ITutorialScript german;

    /// <summary>
    /// Reads CurrentLanguage.ActiveLanguage when the conversion runs, so assigning the switcher to
    /// an ITutorialScript picks the language at that moment; any language other than English or
    /// German throws.
    /// </summary>
    public static implicit operator ITutorialScript(ITutorialScript_LanguageSwitcher source)
    {
        switch (CurrentLanguage.ActiveLanguage)
        {
            case Language.English:
                return source.english;

            case Language.German:
                return source.german;

            default:
                throw new Exception("Unknown language '" + CurrentLanguage.ActiveLanguage + "'");
        }
    }
}
