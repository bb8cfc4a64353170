/*
 * Lists the game's virtual buttons and axes as InputSetting entries. Several entries share a name,
 * each adding further keys to it, and one key can serve several names: Escape appears under
 * MenuCancel, Pause and BindingCancel, and Return under MenuAccept and SkipLevelIntroText.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>The virtual buttons and axes the game reads: the plain form of Unity's InputManager asset.</summary>
    public static class InputSettings
    {
        /// <summary>
        /// Each call builds a new list, so a caller can change the one it gets without affecting
        /// later calls.
        /// </summary>
        public static List<InputSetting> Table()
        {
            // The menu entries use JoystickButton codes, while the axis entries use the
            // Joystick1Button codes 0 to 13, so some axis buttons share numbers with menu buttons,
            // such as 0 with MenuAccept and 7 with Pause.
            return new List<InputSetting>
            {
                new InputSetting("MenuAccept", KeyCode.Return, KeyCode.KeypadEnter),
                new InputSetting("MenuAccept", KeyCode.JoystickButton0),
                new InputSetting("MenuCancel", KeyCode.Escape, KeyCode.Backspace),
                new InputSetting("MenuCancel", KeyCode.JoystickButton1),
                new InputSetting("MenuUp", KeyCode.UpArrow),
                new InputSetting("MenuDown", KeyCode.DownArrow),
                new InputSetting("Pause", KeyCode.Escape, KeyCode.P),
                new InputSetting("Pause", KeyCode.JoystickButton7),
                new InputSetting("PauseMenuRestart", KeyCode.F5),
                new InputSetting("Reset", KeyCode.R),
                new InputSetting("Reset", KeyCode.JoystickButton3),
                new InputSetting("EnterShipBuilder", KeyCode.E),
                new InputSetting("EnterShipBuilder", KeyCode.JoystickButton2),
                new InputSetting("SkipLevelIntroText", KeyCode.Space, KeyCode.Return),
                new InputSetting("BindingRemove", KeyCode.Delete),
                new InputSetting("BindingCancel", KeyCode.Escape),
                // The gamepad axes a module can be bound to (KeyBinding.ValidAxes); the stand-in has no
                // analog input, so two gamepad buttons stand for each axis' directions.
                new InputSetting("GamepadLeftStickX", KeyCode.Joystick1Button0, KeyCode.None, KeyCode.Joystick1Button1),
                new InputSetting("GamepadLeftStickY", KeyCode.Joystick1Button2, KeyCode.None, KeyCode.Joystick1Button3),
                new InputSetting("GamepadTriggers", KeyCode.Joystick1Button4, KeyCode.None, KeyCode.Joystick1Button5),
                new InputSetting("GamepadRightStickX", KeyCode.Joystick1Button6, KeyCode.None, KeyCode.Joystick1Button7),
                new InputSetting("GamepadRightStickY", KeyCode.Joystick1Button8, KeyCode.None, KeyCode.Joystick1Button9),
                new InputSetting("GamepadDPadX", KeyCode.Joystick1Button10, KeyCode.None, KeyCode.Joystick1Button11),
                new InputSetting("GamepadDPadY", KeyCode.Joystick1Button12, KeyCode.None, KeyCode.Joystick1Button13),
            };
        }
    }
}
