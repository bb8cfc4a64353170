/*
 * Runs a five-step tutorial as a linear state machine. Initialize loads a prebuilt ship and enters
 * Step1; each step's Setup method shows its message and subscribes handlers, and a handler firing
 * calls that step's Cleanup and then the next Setup. Steps 1, 4 and 5 block GUI input and advance
 * only on Next. Step 2 advances on Next or when the player places the targeted rocket module, and
 * step 3 on Next or when a module key is bound. Finishing step 5, or skipping, ends the tutorial
 * through TutorialDone, and each Cleanup removes the OnNextPressed handler its Setup added.
 */
using System;

public class Tutorial3 : ITutorialScript
{
    public string Step1Message;
    public WindowPositions Step1Position;

    public string Step2Message;
    public WindowPositions Step2Position;

    public string Step3Message;
    public WindowPositions Step3Position;

    public string Step4Message;
    public WindowPositions Step4Position;

    public string Step5Message;
    public WindowPositions Step5Position;

    /// <summary>
    /// Set by a not-matched event during step 2 and consumed on the next Update, which performs the
    /// undo then.
    /// </summary>
    private bool state2UndoNextFrame;
    private State currentState;
    private TutorialMessage message;

    /// <summary>
    /// Records that a discard came before the next not-matched event, which suppresses the undo for
    /// that one event.
    /// </summary>
    private bool state2Discarded = false;

    private enum State
    {
        Step1,
        Step2,
        Step3,
        Step4,
        Step5
    }

    public Tutorial3()
    {
    }

    public override void Initialize()
    {
        message = new TutorialMessage();
        LoadPrebuiltShip();
        SetupState(State.Step1);
    }

    private void LoadPrebuiltShip()
    {
        var ship = ShipBlueprint.LoadTutorialShip("Tutorial3");

        controller.ReplaceCurrentShip(ship, false);
    }

    public override void Update()
    {
        // The state check drops a pending undo if step 2 has already ended before this Update
        // runs.
        if (state2UndoNextFrame && currentState == State.Step2)
        {
            controller.Undo();
            state2UndoNextFrame = false;
        }
        message.Update();
    }

    #region General state stuff
    /// <summary>
    /// Throws for any value outside the five members, such as an integer cast to State.
    /// </summary>
    private void SetupState(State state)
    {
        switch (state)
        {
            case State.Step1:
                SetupState1();
                break;
            case State.Step2:
                SetupState2();
                break;
            case State.Step3:
                SetupState3();
                break;
            case State.Step4:
                SetupState4();
                break;
            case State.Step5:
                SetupState5();
                break;

            default:
                throw new Exception("Invalid state enum");
        }
    }

    private void CleanupState(State state)
    {
        switch (state)
        {
            case State.Step1:
                CleanupState1();
                break;
            case State.Step2:
                CleanupState2();
                break;
            case State.Step3:
                CleanupState3();
                break;
            case State.Step4:
                CleanupState4();
                break;
            case State.Step5:
                CleanupState5();
                break;

            default:
                throw new Exception("Invalid state enum");
        }
    }

    /// <summary>
    /// Cleanup runs before setup so the old step's handlers are detached before the next step
    /// subscribes its own.
    /// </summary>
    private void OnNext_State1()
    {
        CleanupState(State.Step1);
        SetupState(State.Step2);
    }

    private void OnNext_State2()
    {
        CleanupState(State.Step2);
        SetupState(State.Step3);
    }

    private void OnNext_State3()
    {
        CleanupState(State.Step3);
        SetupState(State.Step4);
    }

    private void OnNext_State4()
    {
        CleanupState(State.Step4);
        SetupState(State.Step5);
    }

    private void OnNext_State5()
    {
        CleanupState(State.Step5);
        TutorialDone();
    }
    #endregion

    private void SetupState1()
    {
        currentState = State.Step1;

        message.Show(Step1Position, Step1Message, forwardOnly: true , explicitlyForwardOnly: true);
        message.OnNextPressed += OnNext_State1;
        // This skip handler is attached only here and is not removed by any step cleanup, so
        // skipping stays available through all later steps.
        message.OnSkippedPressed += message_OnSkippedPressed;

        gui.BlockInput = true;
    }

    void message_OnSkippedPressed()
    {
        Cleanup();
    }

    private void SetupState2()
    {
        currentState = State.Step2;

        message.Show(Step2Position, Step2Message, forwardOnly: false , explicitlyForwardOnly: true);
        message.OnNextPressed += OnNext_State2;

        gui.GetModuleButton("RocketMedium").SelectionVisible = true;
        // Placing the medium rocket at cell (10, 8) with rotation Rotation45._0 raises
        // OnModuleMatched, which moves the tutorial to step 3.
        controller.SetTargetModule(new Point(10, 8), new ShipModuleBlueprint("Standard", "RocketMedium", Rotation45._0));
        controller.OnModuleMatched += OnModuleMatchedState2;
        controller.OnModuleDiscarded += OnModuleDiscardedState2;
        controller.OnModuleNotMatched += OnModuleNotMatchedState2;

        // Reset on entry so that a discard or pending undo from earlier events does not carry into
        // this step.
        state2Discarded = false;
        state2UndoNextFrame = false;

        EnableGUIModule();
    }

    void OnModuleDiscardedState2(ShipModuleSB module)
    {
        state2Discarded = true;
    }

    void OnModuleNotMatchedState2()
    {
        // when deleting modules erroneously, we have to undo them.
        // this is done after the update() function, in case the frame
        // contains the discard and not-match module events, because the energy module
        // is being added too early
        if (!state2Discarded) state2UndoNextFrame = true;
        // Cleared after every not-matched event: a discard followed by a not-match undoes nothing,
        // while a not-match alone schedules an undo for the next Update.
        state2Discarded = false;

    }

    /// <summary>
    /// Makes the same transition as pressing Next in step 2.
    /// </summary>
    void OnModuleMatchedState2()
    {
        CleanupState(State.Step2);
        SetupState(State.Step3);
    }

    private void SetupState3()
    {
        currentState = State.Step3;

        message.Show(Step3Position, Step3Message, forwardOnly: false , explicitlyForwardOnly: true);
        // Binding a key to a module and pressing Next both end step 3, whichever comes first;
        // CleanupState3 detaches both handlers.
        gui.OnModuleKeyBound += OnModuleKeyBoundState3;
        message.OnNextPressed += OnNext_State3;
    }

    private void OnModuleKeyBoundState3()
    {
        CleanupState(State.Step3);
        SetupState(State.Step4);
    }

    private void SetupState4()
    {
        currentState = State.Step4;

        message.Show(Step4Position, Step4Message, forwardOnly: true , explicitlyForwardOnly: true);
        message.OnNextPressed += OnNext_State4;

        gui.BlockInput = true;
    }

    private void SetupState5()
    {
        currentState = State.Step5;

        message.Show(Step5Position, Step5Message, forwardOnly: true, explicitlyForwardOnly: true);
        message.OnNextPressed += OnNext_State5;

        gui.BlockInput = true;
    }

    private void CleanupState1()
    {
        gui.BlockInput = false;
        message.OnNextPressed -= OnNext_State1;
    }

    /// <summary>
    /// Reverses what SetupState2 attached: the Next handler, the rocket button highlight, the
    /// target and the three controller events.
    /// </summary>
    private void CleanupState2()
    {
        message.OnNextPressed -= OnNext_State2;

        gui.GetModuleButton("RocketMedium").SelectionVisible = false;

        controller.RemoveTarget();
        controller.OnModuleMatched -= OnModuleMatchedState2;
        controller.OnModuleDiscarded -= OnModuleDiscardedState2;
        controller.OnModuleNotMatched -= OnModuleNotMatchedState2;

        EnableAll();
    }

    private void CleanupState3()
    {
        gui.BlockInput = false;
        message.OnNextPressed -= OnNext_State3;
        gui.OnModuleKeyBound -= OnModuleKeyBoundState3;
    }

    private void CleanupState4()
    {
        gui.BlockInput = false;
        message.OnNextPressed -= OnNext_State4;
    }

    private void CleanupState5()
    {
        gui.BlockInput = false;
        message.OnNextPressed -= OnNext_State5;
    }

    /// <summary>
    /// Also reached from the skip button at any step. Cleans up the step that currentState names,
    /// hides the message, then calls TutorialDone.
    /// </summary>
    public override void Cleanup()
    {
        CleanupState(currentState);

        message.Hide();
        TutorialDone();
    }
}
