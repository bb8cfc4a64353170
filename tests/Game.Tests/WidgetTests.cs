/*
 * Tests the game's dialogs and Evt widgets by building them in code, driving a GameRun with
 * scripted commands ("frames", "click", "key", "type", "screen") and checking either the text dump
 * that "screen" returns or the records in GUIHost.LastFrame. Level starts a run whose only scene
 * object is the widget manager. Window puts test widgets into a window registered with
 * EvtWidgetManager, and GUIDialogs supplies the message and confirm dialogs. AssertLaidOut checks
 * the geometry of whatever dialog the last frame drew. Each [Fact] passes this class and the name
 * of a private static method to Fresh.Run, and that method holds the test body.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The dialogs every screen uses (GUIDialogs, filled from the Player's dialog assets) and the
    /// Evt widgets, on a level of the test's own that holds only the widget manager (EvtWidgetManagerComponent).
    /// </summary>
    public class WidgetTests
    {
        /// <summary>
        /// Each fact only names its body method, so a renamed body method must also be renamed in
        /// the nameof here.
        /// </summary>
        [Fact] public void MessageDialogShowsItsTextAndOkCallsBackOnce() => Fresh.Run(typeof(WidgetTests), nameof(Message_));
        [Fact] public void ConfirmDialogAnswersTheButtonClicked() => Fresh.Run(typeof(WidgetTests), nameof(Confirm_));
        [Fact] public void DisabledButtonAndClickOutsideEveryControlRaiseNothing() => Fresh.Run(typeof(WidgetTests), nameof(NoControl_));
        [Fact] public void ToggleSliderAndToolbarReportTheUsersChangeOnly() => Fresh.Run(typeof(WidgetTests), nameof(ToggleSlider_));
        [Fact] public void TextFieldKeepsToMaxLengthAndReadOnlyTakesNoTyping() => Fresh.Run(typeof(WidgetTests), nameof(TextField_));
        [Fact] public void DelayedTooltipShowsBesideTheCursorAndLeavesTheClick() => Fresh.Run(typeof(WidgetTests), nameof(Tooltip_));
        [Fact] public void DropDownListSelectsTheItemClickedAndShowsEveryItem() => Fresh.Run(typeof(WidgetTests), nameof(DropDown_));
        [Fact] public void GridsMeasureAtTheWidthAskedAndAnAnimationWrapsALongStep() => Fresh.Run(typeof(WidgetTests), nameof(GridAnimation_));
        [Fact] public void TutorialMessageReplacesTheOneShown() => Fresh.Run(typeof(WidgetTests), nameof(TutorialMessage_));

        /// <summary>The level: the widget manager alone, whose Awake initializes GUIDialogs (and so the profiles).</summary>
        static GameRun Level()
        {
            // The setup callback registers level 90, "Widgets", whose builder creates one "GUI"
            // object carrying EvtWidgetManagerComponent and nothing else.
            return new GameRun("Widgets", null, () => Engine.RegisterLevel(90, "Widgets", () => new GameObject("GUI").AddComponent<EvtWidgetManagerComponent>()));
        }

        /// <summary>A window of the test's own, as a screen puts one up, holding the widgets.</summary>
        static void Window(Rect position, params BaseWidget[] widgets)
        {
            EvtWindow window = new EvtWindow();
            // Widget positions are relative to this window, so a button at (140, 20) in a window
            // at (100, 100) appears in the dump at (240, 120).
            window.position = position;
            foreach (BaseWidget widget in widgets)
            {
                window.AddWidget(widget);
            }
            EvtWidgetManager.AddWidget(window);
        }

        /// <summary>The last frame's dialog: its text and buttons inside the window (clear of its edges, so not clipped), none over another.</summary>
        static void AssertLaidOut()
        {
            // Only the last Window record of the frame is checked, so this must be called right
            // after the dialog under test was drawn.
            GUIRecord window = GUIHost.LastFrame.Last(r => r.Kind == "Window");
            // Records are matched to the dialog through their Window field; only labels and
            // buttons count, so other control kinds are not checked.
            GUIRecord[] controls = GUIHost.LastFrame.Where(r => r.Window == window.Window && (r.Kind == "Label" || r.Kind == "Button")).ToArray();
            Assert.NotEmpty(controls);
            foreach (GUIRecord c in controls)
            {
                Rect w = window.Rect, r = c.Rect;
                // The comparisons are strict, so a control touching an edge of the window fails as
                // well as one crossing it.
                Assert.True(r.xMin > w.xMin && r.yMin > w.yMin && r.xMax < w.xMax && r.yMax < w.yMax, c + " outside " + window);
                // Every pair is compared, in both orders.
                Assert.DoesNotContain(controls, o => o != c && o.Rect.Overlaps(c.Rect));
            }
        }

        static void Message_()
        {
            GameRun run = Level();
            int calls = 0;
            // The counter shows how often the OK callback runs; it must stay 1 across a second
            // click.
            GUIDialogs.MessageDialog.Show(() => calls++, "Your ship was saved.", "OK");
            string shown = run.Do("frames 2\nscreen");
            Assert.Contains("Label \"Your ship was saved.\"", shown);
            // Dialog buttons carry their caption in a "~"-prefixed tooltip instead of in their
            // text, and the click command still finds them by the caption.
            Assert.Contains("Button tip=\"~OK\"", shown);
            AssertLaidOut();

            run.Do("click OK\nframes 2");
            Assert.Equal(1, calls);
            Assert.False(GUIDialogs.MessageDialog.DialogActive);
            // Once the dialog is closed, the run's whole output is the missing-control notice;
            // carriage returns are removed so the comparison holds with either line ending.
            Assert.Equal("no control 'OK'\n", run.Do("click OK\nframes 2").Replace("\r", ""));
            Assert.Equal(1, calls);

            // OK may show the next message, whose OK then answers
            GUIDialogs.MessageDialog.Show(() => GUIDialogs.MessageDialog.Show(() => calls++, "Saved again.", "OK"), "Your ship was saved.", "OK");
            run.Do("frames 2\nclick OK\nframes 2");
            // The callback opened a new dialog from inside the old one's OK, so the dialog must
            // still be active; closing after the callback would hide the second message.
            Assert.True(GUIDialogs.MessageDialog.DialogActive);
            run.Do("click OK\nframes 2");
            Assert.Equal(2, calls);
            run.AssertNoErrors();
        }

        static void Confirm_()
        {
            GameRun run = Level();
            ConfirmDialog.Result? answer = null;
            foreach ((string click, ConfirmDialog.Result result) in new[] { ("Yes", ConfirmDialog.Result.Yes), ("No", ConfirmDialog.Result.No), ("Cancel", ConfirmDialog.Result.Cancel) })
            {
                // Reset on each pass so a stale answer from the previous button cannot satisfy the
                // assertion.
                answer = null;
                GUIDialogs.ConfirmDialog.Show(r => answer = r, "Do you want to save your ship?", "Yes", "No", "Cancel");
                string shown = run.Do("frames 2\nscreen");
                Assert.Contains("Label \"Do you want to save your ship?\"", shown);
                // Exactly three text-less buttons with "~" tooltips, one for each caption given.
                Assert.Equal(3, GUIHost.LastFrame.Count(r => r.Kind == "Button" && r.Text == "" && r.Tooltip.StartsWith("~")));
                AssertLaidOut();
                run.Do("click " + click + "\nframes 2");
                Assert.Equal(result, answer);
                Assert.False(GUIDialogs.ConfirmDialog.DialogActive);
            }

            // OK/Cancel: two buttons, the second answers Cancel; MenuAccept (Return) answers OK
            GUIDialogs.ConfirmDialog.Show(r => answer = r, "Delete the profile?", "Delete", "Keep");
            string okCancel = run.Do("frames 2\nscreen");
            Assert.Contains("tip=\"~Delete\"", okCancel);
            Assert.DoesNotContain("~No", okCancel);
            AssertLaidOut();
            run.Do("click Keep\nframes 2");
            Assert.Equal(ConfirmDialog.Result.Cancel, answer);
            GUIDialogs.ConfirmDialog.Show(r => answer = r, "Delete the profile?", "Delete", "Keep");
            // No click here, only the Return key.
            run.Do("frames 2\nkey Return\nframes 2");
            Assert.Equal(ConfirmDialog.Result.OK, answer);

            // Yes may ask a second question, whose buttons then answer
            GUIDialogs.ConfirmDialog.Show(r => GUIDialogs.ConfirmDialog.Show(r2 => answer = r2, "Really?", "Yes", "No", "Cancel"), "Quit?", "Yes", "No", "Cancel");
            // Yes opens the second question from inside the first one's callback.
            run.Do("frames 2\nclick Yes\nframes 2");
            Assert.True(GUIDialogs.ConfirmDialog.DialogActive);
            run.Do("click No\nframes 2");
            Assert.Equal(ConfirmDialog.Result.No, answer);
            run.AssertNoErrors();
        }

        static void NoControl_()
        {
            GameRun run = Level();
            int go = 0, locked = 0;
            EvtButton goButton = new EvtButton { content = new GUIContent("Go"), position = new Rect(20, 20, 100, 40) };
            EvtButton lockedButton = new EvtButton { content = new GUIContent("Locked"), position = new Rect(140, 20, 100, 40), buttonEnabled = false };
            goButton.Pressed += s => go++;
            lockedButton.Pressed += s => locked++;
            Window(new Rect(100, 100, 400, 200), goButton, lockedButton);
            ConfirmDialog.Result? answer = null;

            // Window (100, 100) plus button offset (140, 20) gives the reported (240, 120).
            Assert.Contains("Button \"Locked\" (240, 120, 100, 40) disabled", run.Do("frames 2\nscreen"));
            // (300, 250) lies inside the window but on no button; (900, 700) lies outside the
            // window. Neither, nor the disabled button, may raise Pressed.
            run.Do("click Locked\nframes 2\nclick 300 250\nframes 2\nclick 900 700\nframes 2\nclick Go\nframes 2");
            Assert.Equal(0, locked);
            Assert.Equal(1, go);

            // a click on a dialog beside its buttons, or outside it, answers nothing: the dialog stays
            GUIDialogs.ConfirmDialog.Show(r => answer = r, "Quit?", "Yes", "No", "Cancel");
            run.Do("frames 2\nclick 320 290\nframes 2\nclick 900 700\nframes 2");
            Assert.Null(answer);
            Assert.True(GUIDialogs.ConfirmDialog.DialogActive);
            // The clicks on the dialog must not have reached the Go button under or beside it
            // either.
            Assert.Equal(1, go);
            run.AssertNoErrors();
        }

        static void ToggleSlider_()
        {
            GameRun run = Level();
            List<string> changes = new List<string>();
            EvtToggle toggle = new EvtToggle { content = new GUIContent("Fullscreen"), position = new Rect(20, 20, 200, 30) };
            EvtSlider slider = new EvtSlider { start = 0, end = 1, value = 0.5f, position = new Rect(20, 60, 200, 20) };
            EvtToolbar toolbar = new EvtToolbar { contents = { new GUIContent("Low"), new GUIContent("High") }, position = new Rect(20, 100, 200, 30) };
            toggle.ValueChanged += (s, v) => changes.Add("toggle " + v);
            slider.ValueChanged += (s, v) => changes.Add("slider " + v);
            toolbar.SelectedIndexChanged += (s, v) => changes.Add("toolbar " + v);
            Window(new Rect(100, 100, 400, 200), toggle, slider, toolbar);

            run.Do("frames 2");
            // Values set from code: the assertion below requires that no ValueChanged handler runs
            // for them.
            toggle.toggleValue = true;
            slider.value = 0.2f;
            string shown = run.Do("frames 2\nscreen");
            Assert.Contains("Toggle \"Fullscreen\" (120, 120, 200, 30) on", shown);
            Assert.Contains("HorizontalSlider (120, 160, 200, 20) value=0.2", shown);
            Assert.Empty(changes);

            // The slider's screen rect is x 120 to 320; x 270 is 150 of 200 pixels, 0.75 of the 0
            // to 1 range. The toggle flips from true to false, and High is toolbar index 1.
            run.Do("click Fullscreen\nframes 2\nclick 270 170\nframes 2\nclick High\nframes 2");
            Assert.Equal(new[] { "toggle False", "slider 0.75", "toolbar 1" }, changes);
            Assert.False(toggle.toggleValue);
            Assert.Equal(0.75f, slider.value);
            run.AssertNoErrors();
        }

        static void TextField_()
        {
            GameRun run = Level();
            List<string> changes = new List<string>();
            // maxLength 5: "Bo" plus the typed "b the builder" keeps only "Bob t".
            EvtTextField name = new EvtTextField { text = "Bo", maxLength = 5, position = new Rect(20, 20, 200, 30) };
            EvtTextField fixedName = new EvtTextField { text = "Fixed", readOnly = true, position = new Rect(20, 60, 200, 30) };
            name.TextChanged += (s, t) => changes.Add(t);
            fixedName.TextChanged += (s, t) => changes.Add(t);
            Window(new Rect(100, 100, 400, 200), name, fixedName);

            // The click on "Bo" gives the field focus before typing.
            run.Do("frames 2\nclick Bo\ntype b the builder\nframes 2");
            Assert.Equal("Bob t", name.text);
            // Clicking the read-only field moves focus off the first field, so these keystrokes
            // reach neither field, which the next two assertions check.
            run.Do("click Fixed\ntype xyz\nframes 2");
            Assert.Equal("Fixed", fixedName.text);
            Assert.Equal("Bob t", name.text);
            Assert.Contains("TextField \"Fixed\"", run.Do("frames 1\nscreen"));
            // A single TextChanged, carrying the already truncated text, is expected for the whole
            // typed string, and none from the read-only field.
            Assert.Equal(new[] { "Bob t" }, changes);
            run.AssertNoErrors();
        }

        static void Tooltip_()
        {
            GameRun run = Level();
            int deleted = 0;
            // The "~" prefix marks the tooltip; the drawn Box shows it without the prefix.
            EvtButton delete = new EvtButton { content = new GUIContent("Delete", "~Delete the profile"), position = new Rect(150, 40, 100, 40) };
            delete.Pressed += s => deleted++;
            // The button lands at screen (462, 424, 100, 40).
            Window(new Rect(312, 384, 400, 120), delete);

            // the message dialog's OK lies over Delete: once it is gone, the mouse rests on Delete
            GUIDialogs.MessageDialog.Show(() => { }, "Profile limit reached.", "OK");
            // Clicking OK must not also press Delete underneath it.
            run.Do("frames 2\nclick OK\nframes 10");
            Assert.Equal(0, deleted);
            // Ten frames after the mouse came to rest are not enough for the tooltip.
            Assert.DoesNotContain("Box \"Delete the profile\"", run.Do("screen"));
            string shown = run.Do("frames 20\nscreen");
            // After twenty more frames the tooltip box appears, offset to the right of and below
            // the button's corner.
            Assert.Contains("Box \"Delete the profile\" (528, 464,", shown);

            run.Do("click Delete\nframes 2");
            Assert.Equal(1, deleted);
            // A click hides the tooltip again.
            Assert.DoesNotContain("Box \"Delete the profile\"", run.Do("screen"));
            run.AssertNoErrors();
        }

        /// <summary>Draws a drop down list, as a screen's OnGUI does.</summary>
        class DropDownHost : MonoBehaviour
        {
            /// <summary>
            /// Assigned right after the component is added; OnGUI uses it without a null check.
            /// </summary>
            public DropDownList List;

            void OnGUI()
            {
                // The same header rect every frame, so the closed list's button always reports
                // (100, 100, 120, 20).
                List.DoGUI(new Rect(100, 100, 120, 20));
            }
        }

        static void DropDown_()
        {
            GameRun run = Level();
            GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
            // The skin holds just these three styles, named as the list looks them up.
            skin.customStyles = new[] { new GUIStyle { name = "ClosedButton" }, new GUIStyle { name = "OpenButton" }, new GUIStyle { name = "Item" } };
            DropDownList list = new GameObject("DropDown").AddComponent<DropDownList>();
            list.SetSkin(skin);
            list.SetList(new List<string> { "Red", "Green", "Blue" });
            new GameObject("Screen").AddComponent<DropDownHost>().List = list;

            // open: the header and the three items, each a line high, inside the window
            run.Do("frames 2\nclick Red\nframes 2");
            GUIRecord window = GUIHost.LastFrame.Last(r => r.Kind == "Window");
            GUIRecord blue = GUIHost.LastFrame.Single(r => r.Text == "Blue");
            // Each item is 16 pixels high, and the last one must end inside the window.
            Assert.Equal(16, blue.Rect.height);
            Assert.True(blue.Rect.yMax <= window.Rect.yMax, blue + " outside " + window);
            // Choosing an item closes the list and shows it on the header button.
            Assert.Contains("Button \"Blue\" (100, 100, 120, 20)", run.Do("click Blue\nframes 2\nscreen"));

            // a shorter list drops the selection that it no longer holds
            list.SetList(new List<string> { "Red", "Green" });
            Assert.Contains("Button \"Red\" (100, 100, 120, 20)", run.Do("frames 2\nscreen"));
            run.AssertNoErrors();
        }

        static void GridAnimation_()
        {
            // Only the manager's setup is needed, so the run itself is not kept.
            Level();
            EvtWidgetGrid widgets = new EvtWidgetGrid { position = new Rect(0, 0, 1000, 300) };
            EvtToolGrid tools = new EvtToolGrid { position = new Rect(0, 0, 1000, 300) };
            for (int i = 0; i < 4; i++)
            {
                widgets.Items.Add(new EvtButton());
                // Null items suffice for the tool grid: its size depends on the item count alone.
                tools.Items.Add(null);
            }
            // at 150 wide two 64-pixel items with 8 between fit a row: two rows of two
            Assert.Equal(new Rect(0, 0, 136, 136), widgets.GetClientSize(150));
            Assert.Equal(new Rect(0, 0, 136, 136), tools.GetClientSize(150));

            // a long frame that steps past the end twice over lands on a frame of the animation
            Texture2D[] frames = { new Texture2D(1, 1), new Texture2D(1, 1) };
            // With two frames, wrapping past the end twice ends on index 1.
            GUIAnimation animation = new GUIAnimation { Frames = frames, FPS = 250 };
            animation.Update();
            Assert.Same(frames[1], animation.CurrentFrame);
        }

        static void TutorialMessage_()
        {
            GameRun run = Level();
            // All three aspect-ratio positions are the same rect, so the message sits in one place
            // whatever the screen's shape.
            ITutorialScript.WindowPositions at = new ITutorialScript.WindowPositions { WindowPosition43 = new Rect(100, 100, 400, 130), WindowPosition1610 = new Rect(100, 100, 400, 130), WindowPosition169 = new Rect(100, 100, 400, 130) };
            new TutorialMessage().Show(at, "Take the Y beam.");
            // A second, separate instance: its message replaces the first one's, so the shown
            // message is shared between instances.
            new TutorialMessage().Show(at, "Turn the Y beam.");
            string shown = run.Do("frames 2\nscreen");
            Assert.Contains("Turn the Y beam.", shown);
            Assert.DoesNotContain("Take the Y beam.", shown);
            run.AssertNoErrors();
        }
    }
}
