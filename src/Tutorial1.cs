using System.Collections.Generic;
using UnityEngine;

// Basic editing tutorial. Tells the user how to:
// -- rotate a module
// -- grab a module
// -- drop a module and have it snap to a snap point
// -- drop a module and have it snap to a snap point and match the prebuilt ship
// -- replace any missing modules using the left-hand panel
public class Tutorial1 : ITutorialScript
{
    /// <summary>
    /// Each StepN message pairs with StepNPosition, and both are shown by SetupStepN.
    /// </summary>
    public string Step1Message;
    public WindowPositions Step1Position;
    public string Step2aMessage;
    public WindowPositions Step2aPosition;
    public string Step2bMessage;
    public WindowPositions Step2bPosition;
    public string Step2cMessage;
    public WindowPositions Step2cPosition;
    public string Step3Message;
    public WindowPositions Step3Position;
    public string Step4Message;
    public WindowPositions Step4Position;
    public string Step5Message;
    public WindowPositions Step5Position;
    public string Step6Message;
    public WindowPositions Step6Position;
    public string Step7Message;
    public WindowPositions Step7Position;

    /// <summary>
    /// Declaration order is the tutorial order. NextState and PreviousState add or subtract 1 from
    /// the enum value, so reordering or inserting values changes the flow.
    /// </summary>
    private enum State
    {
        Step1,  // Explain that the player is looking at a vertically nonsymmetrical ship
        Step2a, // Ask the player to place the next module. Highlight the ModuleY button
        Step2b, // Ask to put the module in the right place. ModuleY must be rotated correctly
        Step2c, // Ask to put the module in the right place. ModuleY must be rotated correctly
        Step3,  // Explain that the extra module is automatically rotated 
        Step4,  // Highlight the ModuleI button and ask for that module to be placed
        Step5,  // Explain that the wrong module was snapped in place
        Step6,  // Explain that they can click 'Undo' (undo is also done in this state)
        Step7,  // Explain exiting the GUI
        /// <summary>
        /// Has no setup or cleanup case, so both switches throw for it.
        /// </summary>
        EndState,
    }

    private State currentState;
    private TutorialMessage message;
    /// <summary>
    /// Set by the not-matched handlers and consumed by the next Update.
    /// </summary>
    private bool queueUndo;
    private EvtSelectableToolItem step2aHighligt;
    private EvtSelectableToolItem step4Highligt;
    /// <summary>
    /// Cleared at the end of every Update. A discard therefore only suppresses the undo for a
    /// not-matched event in the same frame.
    /// </summary>
    private bool step2cModuleDiscarded;
    private bool step4ModuleDiscarded;

    private ShipModuleBlueprint moduleYBlueprint;

    public override void Initialize()
    {
        // Setup message GUI box
        message = new TutorialMessage();
        message.OnNextPressed += NextPressed;
        // Skip can end the tutorial from any step.
        message.OnSkippedPressed += TutorialDone;

        queueUndo = false;

        // The 2b and 2c target: ModuleY at 90 degrees. Step 2b advances once the module reaches
        // exactly this rotation.
        moduleYBlueprint = new ShipModuleBlueprint("Standard", "ModuleY", Rotation45._90);

        // The tutorial ship loads before step 1 is set up, so the first message is shown over it.
        LoadPrebuiltShip();

        // Initial state
        SetupState(State.Step1);
    }

    public override void Cleanup()
    {
        CleanupState(currentState);
        message.Hide();
    }

    public override void Update()
    {
        message.Update();

        // We add an undo only when the player drops a module that
        // did not match the prebuilt ship. This makes the tutorial
        // cleaner as it does not look like the player made the wrong
        // move yet.
        if (queueUndo)
        {
            controller.Undo();
            queueUndo = false;
        }

        // Resets each frame, e.g. discard in frame N, not-matched in frame N+1 still queues an
        // undo.
        step2cModuleDiscarded = false;
        step4ModuleDiscarded = false;
    }

    // Replace the ship displayed by the GUI with a special one for
    // the tutorial
    private void LoadPrebuiltShip()
    {
        ShipBlueprint bp = ShipBlueprint.LoadTutorialShip("Tutorial1");

        controller.ReplaceCurrentShip(bp, false);
    }

    private void NextPressed()
    {
        NextState();
    }

    // Changes to the next state. Cleanup any extra messages etc
    // from the current state and starts the new state.
    private void NextState()
    {
        // Cleanup must run before the next setup. Every setup subscribes with +=, so skipping
        // cleanup would make handlers fire twice.
        CleanupState(currentState);

        // E.g. Step2a (1) becomes Step2b (2). From Step7 this yields EndState, which SetupState
        // rejects.
        State newState = (State)((int)currentState + 1);
        SetupState(newState);
    }

    // As NextState but in the opposite direction
    private void PreviousState()
    {
        CleanupState(currentState);

        // Called only from the Step2b and Step2c handlers. From Step1 it would give -1 and throw.
        State newState = (State)((int)currentState - 1);
        SetupState(newState);
    }

    // Reset the state that we're currently on
    private void RestartStep()
    {
        CleanupState(currentState);
        SetupState(currentState);
    }

    // Starts new state. Performs any state-specific setup that
    // implies the GUI messages and any other 'starting' state.
    private void SetupState(State state)
    {
        // This switch does not set currentState; each SetupStepN assigns it itself.
        switch (state)
        {
            case State.Step1:
                SetupStep1();
                break;

            case State.Step2a:
                SetupStep2a();
                break;

            case State.Step2b:
                SetupStep2b();
                break;

            case State.Step2c:
                SetupStep2c();
                break;

            case State.Step3:
                SetupStep3();
                break;

            case State.Step4:
                SetupStep4();
                break;

            case State.Step5:
                SetupStep5();
                break;

            case State.Step6:
                SetupStep6();
                break;

            case State.Step7:
                SetupStep7();
                break;

            default:
                throw new System.Exception("Invalid state enum " + (int)state);
        }
    }

    // Cleanup any state-specific stuff so that we can move onto another state.
    // This removes GUI messages etc.
    private void CleanupState(State state)
    {
        // Each CleanupStepN must undo exactly what its SetupStepN subscribed and highlighted.
        switch(state)
        {
            case State.Step1:
                CleanupStep1();
                break;

            case State.Step2a:
                CleanupStep2a();
                break;

            case State.Step2b:
                CleanupStep2b();
                break;

            case State.Step2c:
                CleanupStep2c();
                break;

            case State.Step3:
                CleanupStep3();
                break;

            case State.Step4:
                CleanupStep4();
                break;

            case State.Step5:
                CleanupStep5();
                break;

            case State.Step6:
                CleanupStep6();
                break;

            case State.Step7:
                CleanupStep7();
                break;

            default:
                throw new System.Exception("Invalid state enum " + (int)state);
        }
    }

    // !!! STEP 1 !!!
    // Explain that the ship is asymmetrical
    private void SetupStep1()
    {
        currentState = State.Step1;

        message.Show(Step1Position, Step1Message);
        OnlyEnableExit();
    }

    private void CleanupStep1()
    {
        // Info steps only lift the OnlyEnableExit lock. The next setup applies its own preset.
        EnableAll();
    }

    // !!! STEP 2 !!!
    // Explain how to rotate a module. Ask them to drop ModuleY onto the
    // editing grid and rotate it to the target rotation.
    private void SetupStep2a()
    {
        currentState = State.Step2a;

        message.Show(Step2aPosition, Step2aMessage, false);

        // The button is kept so that cleanup clears the highlight on the same button.
        step2aHighligt = gui.GetModuleButton("ModuleY");
        step2aHighligt.SelectionVisible = true;

        EnableGUIModule();

        gui.OnModuleSelected += Step2aModuleSelected;
    }

    private void CleanupStep2a()
    {
        gui.OnModuleSelected -= Step2aModuleSelected;
        step2aHighligt.SelectionVisible = false;

        EnableAll();
    }

    private void Step2aModuleSelected(string moduleName)
    {
        // Only ModuleY advances. Any other selection is dropped and the step stays.
        if (moduleName == "ModuleY")
        {
            // Move onto the next state
            NextState();
        }
        else
        {
            // Drop the selection, don't reset the grid though because
            // it seems a bit heavyhanded.
            controller.DiscardSelection(false);
        }
    }

    private void SetupStep2b()
    {
        currentState = State.Step2b;

        message.Show(Step2bPosition, Step2bMessage, false);

        EnableRotate();

        // Stop modules from snapping while the player rotates
        controller.DisableSnapping = true;

        // Enable target module so that they'll match
        Point position = new Point(12, 12);
        // Grid cell (12,12). Step 2c reuses the same cell and blueprint so the rotated module can
        // match.
        controller.SetTargetModule(position, moduleYBlueprint);

        controller.ShowOpenSnapPoints();

        gui.OnModulesRotated += Step2bModulesRotated;
        controller.OnModuleDiscarded += Step2bModuleDiscarded;
        controller.OnModuleSnapped += Step2bModuleSnapped;
    }

    private void CleanupStep2b()
    {
        gui.OnModulesRotated -= Step2bModulesRotated;

        controller.OnModuleDiscarded -= Step2bModuleDiscarded;
        controller.OnModuleSnapped -= Step2bModuleSnapped;

        // Snapping was held off only while rotating in 2b.
        controller.DisableSnapping = false;
        controller.RemoveTarget();

        EnableAll();
    }

    /// <summary>
    /// Snapping or discarding before the rotation is right returns to 2a, where ModuleY must be
    /// selected again.
    /// </summary>
    private void Step2bModuleSnapped(ShipModuleSB module)
    {
        // Go back to the place where we asked for the module
        // to be dropped on the grid
        PreviousState();
    }

    private void Step2bModuleDiscarded(ShipModuleSB module)
    {
        // Go back to the place where we asked for the module
        // to be dropped on the grid
        PreviousState();
    }

    private void Step2bModulesRotated(List<ShipModuleSB> modules)
    {
        // Advances only for a single ModuleY at 90 degrees. Other rotations keep the step, and
        // anything else logs and stays.
        if (modules.Count == 1 && modules[0].Blueprint.Name == "ModuleY")
        {
            if (modules[0].Rotation == Rotation45._90)
                NextState();
        }
        else
        {
            Debug.LogError("Invalid number of modules or wrong type of module");
        }
    }

    private void SetupStep2c()
    {
        currentState = State.Step2c;

        message.Show(Step2cPosition, Step2cMessage, false);
        EnableRotate();

        // Allow modules to snap so that they try to match the target
        controller.DisableSnapping = false;

        // Disable autorotation so that the user has to match the module
        controller.DisableAutoRotate = true;

        // Enable target module so that they'll match
        Point position = new Point(12, 12);
        controller.SetTargetModule(position, moduleYBlueprint);

        controller.OnModuleMatched += Step2cModuleMatched;
        controller.OnModuleNotMatched += Step2cModuleNotMatched;

        gui.OnModulesRotated += Step2cModulesRotated;
        controller.OnModuleDiscarded += Step2cModuleDiscarded;

        // Starts clean so that an earlier discard cannot suppress the undo.
        step2cModuleDiscarded = false;
    }

    private void CleanupStep2c()
    {
        controller.OnModuleMatched -= Step2cModuleMatched;
        controller.OnModuleNotMatched -= Step2cModuleNotMatched;

        gui.OnModulesRotated -= Step2cModulesRotated;
        controller.OnModuleDiscarded -= Step2cModuleDiscarded;

        controller.DisableSnapping = false;
        controller.DisableAutoRotate = false;

        // No EnableAll here. Every state reachable from 2c applies its own preset.
        controller.RemoveTarget();
    }

    private void Step2cModuleMatched()
    {
        // Yay! person put the module in the right ship and matched
        // the target
        NextState();
    }

    private void Step2cModuleNotMatched()
    {
        // Setup to queue an undo action the next time
        // the player drops a module
        if (!step2cModuleDiscarded)
        {
            // The undo is skipped when the module was discarded in the same frame.
            queueUndo = true;
        }

        // Cleaned up by hand because SetupState does not clean up. It jumps straight to 2a, two
        // states back, which PreviousState cannot do.
        CleanupStep2c();
        SetupState(State.Step2a);
    }

    private void Step2cModuleDiscarded(ShipModuleSB module)
    {
        step2cModuleDiscarded = true;
    }

    private void Step2cModulesRotated(List<ShipModuleSB> modules)
    {
        // Go back to step 2b if they rotated it away from the target rotation
        if (modules.Count == 1)
        {
            // Only rotation is checked. Moving away from 90 degrees returns to 2b, which turns
            // snapping off again.
            if (modules[0].Rotation != Rotation45._90)
                PreviousState();
        }
        else
        {
            Debug.LogError("Invalid number of modules or wrong type of module");
        }
    }

    // !!! STEP 3 !!!
    // Explain that the ships module can be changed since it does not rotate to
    // match the target
    private void SetupStep3()
    {
        currentState = State.Step3;

        message.Show(Step3Position, Step3Message);
        OnlyEnableExit();
    }

    private void CleanupStep3()
    {
        EnableAll();
    }

    // !!! STEP 4 !!!
    // Highlight the ModuleI button. Have them drag this module on and rotate it,
    // even allowing exit
    private void SetupStep4()
    {
        currentState = State.Step4;

        message.Show(Step4Position, Step4Message, false);

        // Disable everything except the module button
        // Rest are enabled so they can easily exit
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
        gui.DisableModuleButtons = false;
        
        step4Highligt = gui.GetModuleButton("ModuleI");
        step4Highligt.SelectionVisible = true;

        // Enable target module so that they'll match
        Point position = new Point(13, 12);
        // ModuleI target at (13,12), the cell beside the ModuleY target at (12,12).
        controller.SetTargetModule(position, new ShipModuleBlueprint("Standard", "ModuleI", Rotation45._90));

        controller.OnModuleMatched += Step4ModuleMatched;

        gui.OnModuleSelected += Step4ModuleSelected;
        // Unlike 2c, a mismatch here keeps the step and only queues an undo.
        controller.OnModuleNotMatched += Step4ModuleNotMatched;
        controller.OnModuleDiscarded += Step4ModuleDiscarded;

        step4ModuleDiscarded = false;
    }

    private void CleanupStep4()
    {
        controller.RemoveTarget();

        controller.OnModuleMatched -= Step4ModuleMatched;
        gui.OnModuleSelected -= Step4ModuleSelected;
        controller.OnModuleNotMatched -= Step4ModuleNotMatched;
        controller.OnModuleDiscarded -= Step4ModuleDiscarded;

        step4Highligt.SelectionVisible = false;

        EnableAll();
    }

    private void Step4ModuleMatched()
    {
        NextState();
    }

    private void Step4ModuleSelected(string moduleName)
    {
        // They must drop this module
        if (moduleName != "ModuleI")
        {
            // Other modules are dropped. The state does not change.
            controller.DiscardSelection(false);
        }
    }

    private void Step4ModuleNotMatched()
    {
        // We want to undo the last action but only if the player
        // got it wrong. Basically everything except discarding the module
        if (!step4ModuleDiscarded)
        {
            queueUndo = true;
        }
    }

    private void Step4ModuleDiscarded(ShipModuleSB module)
    {
        step4ModuleDiscarded = true;
    }

    // !!! STEP 5 !!!
    // Explain that the wrong module was added
    private void SetupStep5()
    {
        currentState = State.Step5;

        message.Show(Step5Position, Step5Message);
        OnlyEnableExit();
    }

    private void CleanupStep5()
    {
        EnableAll();
    }

    // !!! STEP 6 !!!
    // Explain that the user can undo
    private void SetupStep6()
    {
        currentState = State.Step6;

        message.Show(Step6Position, Step6Message);
        OnlyEnableExit();
    }

    private void CleanupStep6()
    {
        EnableAll();
    }

    // !!! STEP 7 !!!
    // Explain the exiting process
    private void SetupStep7()
    {
        currentState = State.Step7;

        // Only exit is enabled, and the exit button is highlighted until CleanupStep7.
        message.Show(Step7Position, Step7Message, false);

        OnlyEnableExit();

        gui.GetExitButton().SelectionVisible = true;
    }    

    private void CleanupStep7()
    {
        gui.GetExitButton().SelectionVisible = false;

        // Get rid of message box
        message.Hide();

        EnableAll();
    }
}
